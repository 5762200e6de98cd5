/*
 * Tests the CSV export of the six ACL views against seeded data. Export drives each view's outCsv
 * with a SaveFileDialog pointing at a temp file and reads the bytes back. Lines checks the
 * expected encoding's byte-order mark and splits the rest into non-empty lines, while Row builds a
 * quoted, comma-joined line for exact comparison. One test covers headers, sample rows and the
 * CsvEncoding setting; the other compares row counts with and without subfolders.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ADFolder.Tests
{
    /// <summary>CSV 出力 (V9)</summary>
    public class CsvTests
    {
        // Writes through a SaveFileDialog whose FileName is set, as FormMainForm.outputCsv does.
        static byte[] Export(CsvViewBase csv)
        {
            // A GUID name per export keeps files apart, and finally deletes the file even when
            // writing or reading fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                using (SaveFileDialog dialog = new SaveFileDialog { FileName = path })
                {
                    csv.outCsv(dialog);
                }
                return File.ReadAllBytes(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        static string[] Lines(byte[] bytes, Encoding encoding)
        {
            // A file written in another encoding has a different preamble and fails this assertion
            // before any decoding.
            byte[] bom = encoding.GetPreamble();
            Assert.Equal(bom, bytes.Take(bom.Length).ToArray());
            // Splitting on both CRLF and LF and dropping empty entries keeps a trailing newline
            // from adding a blank line to the counts.
            return encoding.GetString(bytes, bom.Length, bytes.Length - bom.Length)
                .Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        static string Row(params string[] fields)
        {
            // Fields are wrapped in quotes but inner quotes are not doubled, so expected values
            // must not contain quotes.
            return string.Join(",", fields.Select(f => "\"" + f + "\""));
        }

        /// <summary>
        /// For each view kind, the first line must be its header and the given data row must
        /// appear. The constructor flags change the columns, as the UTF-16 part shows with fewer
        /// header fields.
        /// </summary>
        [Fact]
        public void V9_EachKindWritesHeaderAndRowsInTheSetEncoding()
        {
            TestData.Seed();
            string bob = @"SRV\SRV\" + TestData.Bob;
            const string all = " このフォルダ サブフォルダ ファイル";
            const string here = " このフォルダ";
            var kinds = new[]
            {
                Tuple.Create((CsvViewBase)new FolderAccountAclCsv(@"\\SRV\data", true, false, false),
                    Row("フォルダ", "アカウント", "名称", "所属", "拒否", "権限", "補足"),
                    Row(@"\\SRV\data", @"SRV\bob", "", @"SRV\bob", "", "フルコントロール", all)),
                Tuple.Create((CsvViewBase)new ShareAccountAclCsv(@"\\SRV\data", true, false, false),
                    Row("共有", "アカウント", "名称", "所属", "拒否", "権限", "補足"),
                    Row(@"\\SRV\data", @"SRV\bob", "", @"SRV\bob", "(拒否)", "書き込み", here)),
                Tuple.Create((CsvViewBase)new MergeAccountAclCsv(@"\\SRV\data", true, false, false),
                    Row("フォルダ", "アカウント", "名称", "フォルダ所属", "共有所属", "拒否", "権限", "補足"),
                    Row(@"\\SRV\data", @"SRV\bob", "", @"SRV\bob", @"SRV\bob", "", "特殊(&H1F00E9)", here)),
                Tuple.Create((CsvViewBase)new AccountFolderAclCsv(bob, true, false),
                    Row("アカウント", "名称", "所属", "フォルダ", "拒否", "権限", "補足"),
                    Row(@"SRV\bob", "", @"SRV\bob", @"\\SRV\data", "", "フルコントロール", all)),
                Tuple.Create((CsvViewBase)new AccountShareAclCsv(bob, true, false),
                    Row("アカウント", "名称", "所属", "共有", "拒否", "権限", "補足"),
                    Row(@"SRV\bob", "", @"SRV\bob", @"\\SRV\data", "(拒否)", "書き込み", here)),
                Tuple.Create((CsvViewBase)new AccountMergeAclCsv(bob, true, false),
                    Row("アカウント", "名称", "フォルダ所属", "共有所属", "フォルダ", "拒否", "権限", "補足"),
                    Row(@"SRV\bob", "", @"SRV\bob", @"SRV\bob", @"\\SRV\data", "", "特殊(&H1F00E9)", here)),
            };
            foreach (var kind in kinds)
            {
                string[] lines = Lines(Export(kind.Item1), Encoding.UTF8);
                Assert.Equal(kind.Item2, lines[0]);
                // At least three lines means the header plus two data rows.
                Assert.True(lines.Length >= 3, kind.Item2);
                Assert.Contains(kind.Item3, lines);
            }

            SettingsBase settings = ADFolder.Properties.Settings.Default;
            // The encoding is changed on the shared Settings.Default instance, so the saved value
            // is put back in finally for other tests.
            object saved = settings["CsvEncoding"];
            settings["CsvEncoding"] = "utf-16";
            try
            {
                // With the first flag false, the header loses the 所属 column, and the file must
                // start with the UTF-16 little-endian mark that Encoding.Unicode expects.
                string[] lines = Lines(Export(new FolderAccountAclCsv(@"\\SRV\data", false, false, false)), Encoding.Unicode);
                Assert.Equal(Row("フォルダ", "アカウント", "名称", "拒否", "権限", "補足"), lines[0]);
                // Four lines are the header plus three rows, the same count as the flat UTF-8
                // export in the next test.
                Assert.Equal(4, lines.Length);
            }
            finally
            {
                settings["CsvEncoding"] = saved;
            }
        }

        /// <summary>
        /// The last constructor flag adds subfolder rows. For \\SRV\data, the folder view grows
        /// from 4 to 6 lines, including alice's row for hr, and the merged view grows from 3 to 5.
        /// </summary>
        [Fact]
        public void V9_IncludeSubfoldersAddsTheSubfoldersRows()
        {
            TestData.Seed();
            string[] flat = Lines(Export(new FolderAccountAclCsv(@"\\SRV\data", false, false, false)), Encoding.UTF8);
            string[] deep = Lines(Export(new FolderAccountAclCsv(@"\\SRV\data", false, false, true)), Encoding.UTF8);
            Assert.Equal(4, flat.Length);
            Assert.Equal(6, deep.Length);
            Assert.Contains(Row(@"\\SRV\data\hr", @"SRV\alice", "Alice Smith", "", "フルコントロール", " このフォルダ サブフォルダ ファイル"), deep);
            Assert.Equal(3, Lines(Export(new MergeAccountAclCsv(@"\\SRV\data", true, true, false)), Encoding.UTF8).Length);
            Assert.Equal(5, Lines(Export(new MergeAccountAclCsv(@"\\SRV\data", true, true, true)), Encoding.UTF8).Length);
        }
    }
}
