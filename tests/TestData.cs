/*
 * Builds a known database for the viewer and dialog tests by calling into ADEnums through
 * reflection. SeedRaw sets a local-only DomainInfo, clears the store, then inserts rows through
 * each Store's insert script. Seed adds the aggregation step; tests that add rows of their own
 * must run aggregation after their inserts. Insert and Scalar both go through Run, which opens a
 * new connection per call and binds values as p1, p2 and so on.
 */
extern alias ADEnums;
using System;
using System.Data.Common;
using System.Reflection;
using System.Runtime.Serialization;
using ADFolder;

namespace ADFolder.Tests
{
    /// <summary>
    /// テストデータ: ADEnums の dataStoreClear で表を作り直し、各 Store の Insert スクリプトで
    /// ドメインに属さないサーバ SRV の共有・フォルダ・権限・アカウント・所属を登録する。
    /// alice は Team に、Team は Staff に所属 (alice は Staff にも入れ子で所属)。
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// Resolved from the assembly the ADEnums alias points to. The true argument makes a
        /// missing type throw during type initialisation.
        /// </summary>
        public static readonly Type ADEnumsType =
            typeof(ADEnums::ADFolder.ADFolderUtil).Assembly.GetType("ADFolder.ADEnums", true);

        /// <summary>
        /// SIDs used as account keys throughout; tests rebuild node keys from them.
        /// </summary>
        public const string Alice = "S-1-5-21-7-1001";
        public const string Bob = "S-1-5-21-7-1002";
        public const string Team = "S-1-5-21-7-2001";
        public const string Staff = "S-1-5-21-7-2002";
        public const string Everyone = "S-1-1-0";

        /// <summary>ADEnums の private static メソッドを呼ぶ</summary>
        public static object Call(string name, params object[] args)
        {
            // Only non-public static methods are found. An unknown name leaves m null, and the
            // Invoke below then throws NullReferenceException.
            MethodInfo m = ADEnumsType.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                return m.Invoke(null, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the method's own exception, so tests can assert its type, such as
                // MyException, instead of the reflection wrapper.
                throw ex.InnerException;
            }
        }

        /// <summary>ドメインに属さないマシン SRV の DomainInfo を、コンストラクタ (Windows 呼び出し) を通さずに置く</summary>
        public static void SetLocalDomainInfo(string[] dcServers = null, string domainName = null)
        {
            // DomainInfo is a private nested type, so it is fetched by name.
            Type t = ADEnumsType.GetNestedType("DomainInfo", BindingFlags.NonPublic);
            // Creates the object with every field at its default and no constructor run.
            object info = FormatterServices.GetUninitializedObject(t);
            t.GetField("machineName").SetValue(info, "SRV");
            t.GetField("domainName").SetValue(info, domainName);
            t.GetField("dcServers").SetValue(info, dcServers);
            // Stored in the static _DomainInfo field, so later ADEnums code that reads that field
            // sees this object until it is replaced.
            ADEnumsType.GetField("_DomainInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, info);
        }

        /// <summary>表を作り直して基本データを登録する (集計はしない)</summary>
        public static void SeedRaw()
        {
            // Set first so that the calls below run with the local SRV info.
            SetLocalDomainInfo();
            Call("dataStoreClear");
            // One timestamp, in the current culture's format, marks every row inserted here.
            string start = DateTime.Now.ToString();
            // Marks each account below as belonging to a local, non-domain source.
            string L = ADFolderUtil.CGS_DOMAIN_TYPE_LOCAL;
            Insert(ADFolderStore.AccountsStore.InsertScript, "SRV", L, "SRV", Alice, "alice", "User", "Alice Smith", "", "0", "1970/01/01", "", start);
            Insert(ADFolderStore.AccountsStore.InsertScript, "SRV", L, "SRV", Bob, "bob", "User", "", "", "2", "1970/01/01", "", start);
            Insert(ADFolderStore.AccountsStore.InsertScript, "SRV", L, "SRV", Team, "Team", "LocalGroup", "", "", null, null, null, start);
            Insert(ADFolderStore.AccountsStore.InsertScript, "SRV", L, "SRV", Staff, "Staff", "LocalGroup", "", "", null, null, null, start);
            // Everyone is inserted with an empty domain, and the ACL rows below also refer to it
            // with an empty domain.
            Insert(ADFolderStore.AccountsStore.InsertScript, "SRV", L, "", Everyone, "Everyone", "WellKnown", "", "", null, null, null, start);

            // These rows form a nested chain: Team contains alice and Staff contains Team, so
            // expanding Staff shows Team, and expanding Team shows alice.
            Insert(ADFolderStore.MembersStore.InsertScript, "SRV", "SRV", Team, "SRV", "SRV", Alice, start);
            Insert(ADFolderStore.MembersStore.InsertScript, "SRV", "SRV", Staff, "SRV", "SRV", Team, start);

            // The third value is the share description, which the folder tree shows in brackets.
            Insert(ADFolderStore.SharesStore.InsertScript, "SRV", "data", "データ", start);
            Insert(ADFolderStore.SharesStore.InsertScript, "SRV", "public", "公開", start);
            // 共有権限: data は Everyone フルコントロールと bob の書き込み拒否、public は Everyone 読み取り
            Insert(ADFolderStore.ShareAclStore.InsertScript, "SRV", "data", "", Everyone, "0", "2032127", "0", start);
            Insert(ADFolderStore.ShareAclStore.InsertScript, "SRV", "data", "SRV", Bob, "1", "278", "0", start);
            Insert(ADFolderStore.ShareAclStore.InsertScript, "SRV", "public", "", Everyone, "0", "1179817", "0", start);

            // Share roots have an empty parent path, while subfolders name their parent; the
            // folder tree's expansion follows these parent links.
            Insert(ADFolderStore.FoldersStore.InsertScript, "SRV", "data", @"\\SRV\data", "", "data", "SRV", Alice, start);
            Insert(ADFolderStore.FoldersStore.InsertScript, "SRV", "data", @"\\SRV\data\docs", @"\\SRV\data", "docs", "SRV", Alice, start);
            Insert(ADFolderStore.FoldersStore.InsertScript, "SRV", "data", @"\\SRV\data\hr", @"\\SRV\data", "hr", "SRV", Bob, start);
            Insert(ADFolderStore.FoldersStore.InsertScript, "SRV", "public", @"\\SRV\public", "", "public", "SRV", Alice, start);
            // フォルダ権限: data は Staff 変更・Everyone 読み取り・bob フル、docs は Staff 変更 (継承)、hr は alice フル
            Insert(ADFolderStore.FolderAclStore.InsertScript, "SRV", "data", @"\\SRV\data", "SRV", Staff, "0", "1245631", "3", start);
            Insert(ADFolderStore.FolderAclStore.InsertScript, "SRV", "data", @"\\SRV\data", "", Everyone, "0", "1179785", "3", start);
            Insert(ADFolderStore.FolderAclStore.InsertScript, "SRV", "data", @"\\SRV\data", "SRV", Bob, "0", "2032127", "3", start);
            Insert(ADFolderStore.FolderAclStore.InsertScript, "SRV", "data", @"\\SRV\data\docs", "SRV", Staff, "0", "1245631", "19", start);
            Insert(ADFolderStore.FolderAclStore.InsertScript, "SRV", "data", @"\\SRV\data\hr", "SRV", Alice, "0", "2032127", "3", start);
            Insert(ADFolderStore.FolderAclStore.InsertScript, "SRV", "public", @"\\SRV\public", "", Everyone, "0", "1179817", "3", start);
        }

        /// <summary>基本データを登録し、ADEnums の集計 (execCalcTables) まで行う</summary>
        public static void Seed()
        {
            // Aggregation runs after all inserts. Rows added later need another execCalcTables
            // call.
            SeedRaw();
            Call("execCalcTables", DateTime.Now);
        }

        /// <summary>
        /// Matches the Store insert-script methods, which hand back the SQL and its parameter
        /// count.
        /// </summary>
        public delegate string ScriptMaker(out string script, out int paramCount);

        /// <summary>Store の Insert スクリプトに値を順に渡して1行登録する</summary>
        public static int Insert(ScriptMaker maker, params string[] values)
        {
            string script;
            int paramCount;
            // Takes the script from the store; the values are then bound by position.
            maker(out script, out paramCount);
            // Returns the affected row count. Values must be given in the order the script numbers
            // its parameters.
            return (int)Run(script, cmd => cmd.ExecuteNonQuery(), values);
        }

        /// <summary>1つの値を返す SQL を実行する (検証用)</summary>
        public static object Scalar(string sql)
        {
            // Runs the SQL with no parameters and returns the first column of the first row.
            return Run(sql, cmd => cmd.ExecuteScalar());
        }

        // 値を p1, p2, ... に結び付けて SQL を実行する
        private static object Run(string sql, Func<DbCommand, object> execute, params string[] values)
        {
            // Uses the same provider and connection string as the program, so tests read and write
            // the program's own database.
            DbProviderFactory factory = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
            // A new connection per call. It is disposed once execute returns, so any result must
            // be fully read inside execute.
            using (DbConnection conn = factory.CreateConnection())
            {
                conn.ConnectionString = ADFolderStore.ConnectionString;
                conn.Open();
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter p = cmd.CreateParameter();
                    // Names are p1, p2 and so on by position, so the script must use the same
                    // names.
                    p.ParameterName = "p" + (i + 1);
                    // A null value becomes DBNull, so the column is stored as NULL.
                    p.Value = (object)values[i] ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }
                return execute(cmd);
            }
        }
    }
}
