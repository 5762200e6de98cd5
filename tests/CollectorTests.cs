/*
 * Tests for the collector assembly, reached through the ADEnums alias. They cover its permission
 * tables, mask arithmetic, store errors, licence check, configuration reading, share-key pattern
 * and domain-controller mapping. Most tests reach internal members by reflection, invoking methods
 * by name through TestData and reading fields with Field. The table test depends on TestData.Seed
 * having built the database. The store and configuration tests create and remove files around the
 * code under test so that each run starts clean.
 */
extern alias ADEnums;
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using ADFolder;
using Xunit;

namespace ADFolder.Tests
{
    /// <summary>収集プログラム ADEnums (C1) の集計・権限合成・ライセンス・設定読込の規則</summary>
    public class CollectorTests
    {
        /// <summary>
        /// The table name and clause are concatenated into the query text, so callers pass complete
        /// SQL fragments such as those built by Sid.
        /// </summary>
        static long Mask(string table, string where)
        {
            return Convert.ToInt64(TestData.Scalar("SELECT AccessMask FROM " + table + " WHERE " + where));
        }

        static long Complex(string table, string where)
        {
            return Convert.ToInt64(TestData.Scalar("SELECT ComplexAcls FROM " + table + " WHERE " + where));
        }

        /// <summary>
        /// Quotes the SID as an SQL string literal compared against the AccountSID column.
        /// </summary>
        static string Sid(string sid)
        {
            return "AccountSID = '" + sid + "'";
        }

        /// <summary>
        /// Checks the tables derived from the seeded data, from group membership through to the
        /// combined share-and-folder totals.
        /// </summary>
        [Fact]
        public void C1_CalcTablesFillMembersBelongsMergesAndTotals()
        {
            TestData.Seed();
            // Everyone のメンバは同じ AccountDomain の利用者 alice と bob
            Assert.Equal(TestData.Alice + "," + TestData.Bob, TestData.Scalar(
                "SELECT group_concat(MemberSID) FROM (SELECT MemberSID FROM Members WHERE GroupSID = 'S-1-1-0' ORDER BY MemberSID)"));
            // 入れ子の所属: alice は Team 経由で Staff にも所属
            Assert.Equal(1L, Convert.ToInt64(TestData.Scalar(
                "SELECT count(*) FROM Belongs WHERE " + Sid(TestData.Alice) + " AND BelongSID = '" + TestData.Staff + "' AND BelongFlg = 1")));
            // MergeAcl: 共有の bob 拒否 278 を フォルダの bob フル 2032127 から除く
            Assert.Equal(2031849L, Mask("MergeAcl", Sid(TestData.Bob)));
            // MergeAcl: Everyone 共有フル 2032127 と フォルダ読み取り 1179785 の積
            Assert.Equal(1179785L, Mask("MergeAcl", Sid(TestData.Everyone) + " AND ShareName = 'data'"));
            // MergeBelongAcl: alice は共有を Everyone、フォルダを Staff (入れ子) から得る
            Assert.Equal(1245631L, Mask("MergeBelongAcl", Sid(TestData.Alice) + @" AND FolderPath = '\\SRV\data'"
                + " AND SGroupSID = 'S-1-1-0' AND FGroupSID = '" + TestData.Staff + "'"));
            // 共有合計: bob は Everyone 許可 2032127 の後に自分の拒否 278
            Assert.Equal(2031849L, Complex("ShareComplexAcl", Sid(TestData.Bob) + " AND ShareName = 'data'"));
            // For alice, the share total equals the Everyone allow of 2032127, with nothing
            // removed.
            Assert.Equal(2032127L, Complex("ShareComplexAcl", Sid(TestData.Alice) + " AND ShareName = 'data'"));
            // フォルダ合計: alice の \\SRV\data は Staff 1245631 | Everyone 1179785
            Assert.Equal(1245631L, Complex("FolderComplexAcl", Sid(TestData.Alice) + @" AND FolderPath = '\\SRV\data'"));
            // 合成合計: 共有合計と フォルダ合計の積
            Assert.Equal(1245631L, Complex("MergeComplexAcl", Sid(TestData.Alice) + @" AND FolderPath = '\\SRV\data'"));
            // For the subfolder hr, the combined total is 2032127, unlike the 1245631 of its
            // parent folder.
            Assert.Equal(2032127L, Complex("MergeComplexAcl", Sid(TestData.Alice) + @" AND FolderPath = '\\SRV\data\hr'"));
            Assert.Equal(2031849L, Complex("MergeComplexAcl", Sid(TestData.Bob) + @" AND FolderPath = '\\SRV\data'"));
        }

        /// <summary>
        /// Expects dataEnumException carrying the store access error code when the database path
        /// cannot be opened.
        /// </summary>
        [Fact]
        public void DataStoreClear_AStoreThatCannotOpenIsTheStoreErrorCode()
        {
            string db = Path.Combine(Path.GetDirectoryName(typeof(ADFolderStore).Assembly.Location), "ADFolder.db");
            File.Delete(db);
            // A directory standing at the database file's path cannot be opened as a file, which
            // forces the failure path.
            Directory.CreateDirectory(db);
            try
            {
                Exception ex = Assert.ThrowsAny<Exception>(() => TestData.Call("dataStoreClear"));
                Assert.Equal("ADFolder.ADEnums+dataEnumException", ex.GetType().FullName);
                // The resource string is parsed to int because the boxed field value read by
                // reflection only equals another boxed int.
                Assert.Equal(int.Parse(ADEnums::ADFolder.Properties.Resources.RetCodeStoreアクセスエラー), Field(ex, "dataEnumErrorCode"));
            }
            finally
            {
                // Removing the directory in finally lets later tests create the database file
                // again.
                Directory.Delete(db);
            }
        }

        /// <summary>
        /// The first and third arguments flag deny entries. Two allows intersect (2032127 &amp;
        /// 1179785 = 1179785). An allow with a deny, in either order, removes the denied bits
        /// (2032127 without 278 = 2031849). Two denies give 0.
        /// </summary>
        [Fact]
        public void MaskMerge_AllowIntersectsDenyRemovesBothDenyIsZero()
        {
            Assert.Equal(1179785L, TestData.Call("maskmerge", "0", "2032127", "0", "1179785"));
            Assert.Equal(2031849L, TestData.Call("maskmerge", "1", "278", "0", "2032127"));
            Assert.Equal(2031849L, TestData.Call("maskmerge", "0", "2032127", "1", "278"));
            Assert.Equal(0L, TestData.Call("maskmerge", "1", "278", "1", "278"));
        }

        /// <summary>
        /// complexadd folds one entry into a running total, with the flag before the mask selecting
        /// deny. An allow ORs the mask in (1 | 2 = 3); a deny clears its bits (3 without 1 = 2).
        /// complexmerge intersects two totals (31 &amp; 11 = 11).
        /// </summary>
        [Fact]
        public void ComplexAddAndMerge_AllowAddsDenyClearsTotalsIntersect()
        {
            Assert.Equal(3L, TestData.Call("complexadd", 1L, "0", "2", "0"));
            Assert.Equal(2L, TestData.Call("complexadd", 3L, "1", "1", "0"));
            Assert.Equal(11L, TestData.Call("complexmerge", "31", "11"));
        }

        [Fact]
        public void CheckFileVal_UndefTrialExpireAndIllegal()
        {
            Assert.Equal(ADFolderUtil.LisenceStatusEnum.UNDEF, ADFolderUtil.checkFileVal("Date:2008/08/01:0"));
            // The generated value splits on ':' into at least three parts, the third a number; the
            // mismatch case below adds one to that number.
            string trial = ADFolderUtil.cnvNewChkStr(DateTime.Now.ToShortDateString());
            Assert.Equal(ADFolderUtil.LisenceStatusEnum.TRIAL, ADFolderUtil.checkFileVal(trial));
            Assert.Equal(ADFolderUtil.LisenceStatusEnum.EXPIRE,
                ADFolderUtil.checkFileVal(ADFolderUtil.cnvNewChkStr(DateTime.Now.AddDays(-40).ToShortDateString())));
            // 日付と検査値が合わない試用値
            string[] p = trial.Split(':');
            Assert.Equal(ADFolderUtil.LisenceStatusEnum.IREGAL,
                ADFolderUtil.checkFileVal(p[0] + ":" + p[1] + ":" + (long.Parse(p[2]) + 1)));
            Assert.Equal(ADFolderUtil.LisenceStatusEnum.IREGAL, ADFolderUtil.checkFileVal("Regist:2026/01/01:12345"));
        }

        /// <summary>
        /// GetField without binding flags finds only public members, so naming a non-public field
        /// yields null and the call throws.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name).GetValue(o);
        }

        /// <summary>
        /// Writes a small executable file and its .config into dir. It then constructs the
        /// non-public nested ColConfDefine type with that path, so settings come from this file
        /// rather than from the test host's configuration.
        /// </summary>
        static object NewColConfDefine(string dir, string settings)
        {
            string exe = Path.Combine(dir, "X.exe");
            File.WriteAllBytes(exe, new byte[] { 0x4D, 0x5A });
            // Every configuration gets a fresh trial CheckVal, a SearchCount of 2 and a complete
            // first folder entry; the settings argument supplies the second entry.
            File.WriteAllText(exe + ".config", "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>"
                + "<add key=\"CheckVal\" value=\"" + ADFolderUtil.cnvNewChkStr(DateTime.Now.ToShortDateString()) + "\" />"
                + "<add key=\"SearchCount\" value=\"2\" />"
                + "<add key=\"SearchFolder1Path\" value=\"\\\\srv\\data\\a\" /><add key=\"SearchFolder1Level\" value=\"3\" />"
                + settings + "</appSettings></configuration>");
            Type t = TestData.ADEnumsType.GetNestedType("ColConfDefine", BindingFlags.NonPublic);
            try
            {
                return Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new object[] { exe }, null);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrowing the inner exception lets callers assert on the dataEnumException
                // raised by the constructor instead of the reflection wrapper.
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Reads both folder entries with their levels and a TRIAL status, then shows that a second
        /// entry lacking its Level key fails with the configuration-file access error.
        /// </summary>
        [Fact]
        public void ColConfDefine_ReadsEntriesAndLicenceMissingLevelIsConfigError()
        {
            // A unique temp directory per run keeps files from colliding, and it is deleted
            // recursively afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "adf-conf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                object conf = NewColConfDefine(dir,
                    "<add key=\"SearchFolder2Path\" value=\"\\\\srv\\public\" /><add key=\"SearchFolder2Level\" value=\"1\" />");
                Assert.Equal("TRIAL", Field(conf, "lisenceStatus").ToString());
                Array defs = (Array)Field(conf, "configDefs");
                Assert.Equal(2, defs.Length);
                Assert.Equal(@"\\srv\data\a", Field(defs.GetValue(0), "pathName"));
                Assert.Equal(3, Field(defs.GetValue(0), "level"));
                Assert.Equal(@"\\srv\public", Field(defs.GetValue(1), "pathName"));
                Assert.Equal(1, Field(defs.GetValue(1), "level"));

                // 2件目の Level が無い設定は定義ファイルアクセスエラー
                Exception ex = Assert.ThrowsAny<Exception>(() =>
                    NewColConfDefine(dir, "<add key=\"SearchFolder2Path\" value=\"\\\\srv\\public\" />"));
                Assert.Equal("ADFolder.ADEnums+dataEnumException", ex.GetType().FullName);
                Assert.Equal(int.Parse(ADEnums::ADFolder.Properties.Resources.RetCode定義ファイルアクセスエラー),
                    Field(ex, "dataEnumErrorCode"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The pattern must reduce both a deep path and a bare share path to the server-and-share
        /// prefix through its SHARE group; upper-casing gives the key form.
        /// </summary>
        [Fact]
        public void ExecDataEnums_ShareKeyIsServerAndShareUpperCase()
        {
            // execDataEnums は Windows を呼ぶので、実際に使う正規表現を IL の ldstr から読む
            MethodInfo m = TestData.ADEnumsType.GetMethod("execDataEnums", BindingFlags.NonPublic | BindingFlags.Static);
            byte[] il = m.GetMethodBody().GetILAsByteArray();
            string pattern = null;
            // Each byte position is tried as an instruction followed by a four-byte token; i + 4 <
            // length keeps bytes i+1 to i+4 inside the array. False matches make ResolveString
            // throw ArgumentException, and those are skipped.
            for (int i = 0; i + 4 < il.Length && pattern == null; i++)
            {
                int token = BitConverter.ToInt32(il, i + 1);
                if (il[i] != 0x72 || (token >> 24) != 0x70) continue;
                try
                {
                    string s = m.Module.ResolveString(token);
                    if (s.Contains("<SHARE>")) pattern = s;
                }
                catch (ArgumentException) { }
            }
            // A null pattern means no string containing the SHARE group name was found in the
            // method body.
            Assert.NotNull(pattern);
            Assert.Equal(@"\\SRV\DATA", Regex.Replace(@"\\srv\data\a\b", pattern, "${SHARE}").ToUpper());
            Assert.Equal(@"\\SRV\DATA", Regex.Replace(@"\\srv\data", pattern, "${SHARE}").ToUpper());
        }

        /// <summary>
        /// cnvDc2Domain maps a name to the domain only when it equals a whole entry of the DC list.
        /// Prefixes of an entry come back unchanged, and localhost comes back as SRV.
        /// </summary>
        [Fact]
        public void CnvDc2Domain_OnlyWholeDcEntryMapsToDomain()
        {
            TestData.SetLocalDomainInfo(new[] { "DC10", "FILESRV" }, "DOM");
            try
            {
                object info = TestData.ADEnumsType.GetField("_DomainInfo", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                MethodInfo cnv = info.GetType().GetMethod("cnvDc2Domain");
                Func<string, object> f = s => cnv.Invoke(info, new object[] { s });
                Assert.Equal("DOM", f("DC10"));         // 先頭の DC
                Assert.Equal("DOM", f("FILESRV"));
                Assert.Equal("DC1", f("DC1"));          // DC10 の一部
                Assert.Equal("SRV", f("SRV"));          // FILESRV の一部
                Assert.Equal("SRV", f("localhost"));    // 自マシン
            }
            finally
            {
                // Runs even when an assertion fails, resetting the domain information this test
                // replaced so later tests do not see its DC list.
                TestData.SetLocalDomainInfo();
            }
        }
    }
}
