/*
 * Exercises the reference program's dialogs by driving real WinForms forms from xUnit. Private
 * controls and handlers are reached through reflection (Get, On, Click). Drive runs an action that
 * opens modal windows while a UI timer answers message boxes and feeds scripted steps to each
 * dialog, then returns the message texts it saw for the assertions. Tests that touch settings run
 * inside KeepingConfig, so the test domain's config file and the cached appSettings are restored
 * afterwards. Data comes from TestData's seeding, optionally extended with a deny entry for bob
 * before aggregation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ADFolder.Tests
{
    /// <summary>参照プログラムのダイアログ (V7 検索条件, V8 権限詳細, V10 設定, V11 登録)</summary>
    public class DialogTests
    {
        /// <summary>
        /// Private instance members only. A lookup with these flags returns null for public or
        /// static members, so a wrong name surfaces as a NullReferenceException at the call.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;

        // 14 の権限のうち、変更 + Synchronize (1245631) と書き込み (278) でチェックされるもの
        private const string ModifyRights = "ReadData,CreateFiles,AppendData,ReadExtendedAttributes,WriteExtendedAttributes,"
            + "ExecuteFile,ReadAttributes,WriteAttributes,Delete,ReadPermissions,Synchronize";
        /// <summary>
        /// Compared against the comma-joined CheckedItems of the rights list, so both the names and
        /// their order must match the list's item order exactly.
        /// </summary>
        private const string WriteRights = "CreateFiles,AppendData,WriteExtendedAttributes,WriteAttributes";

        /// <summary>
        /// Delegates to ViewerTests.Field, so only private instance fields are found, and a missing
        /// field throws instead of returning a default.
        /// </summary>
        private static T Get<T>(object o, string name) => ViewerTests.Field<T>(o, name);

        /// <summary>
        /// PerformClick raises the button's Click synchronously, so any message box the handler
        /// opens blocks here until Drive's timer closes it.
        /// </summary>
        private static void Click(object form, string button) => Get<Button>(form, button).PerformClick();

        /// <summary>フォームの private なイベントハンドラを呼ぶ</summary>
        private static void On(object form, string handler, EventArgs e = null) =>
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { null, e ?? EventArgs.Empty });

        /// <summary>
        /// act を実行する間、200ms ごとのタイマーで、開いているメッセージボックスの本文を記録して閉じ (Q には「はい」)、
        /// なければ開いているモーダルダイアログに steps を1つずつ順に行う。steps が尽きても約2秒残る
        /// ダイアログは "残った: 題名" と記録して閉じる (Xvfb で止まらないように)。記録を返す。
        /// Mono の MessageBox はモーダルな MessageBox+MessageBoxForm で、本文は msgbox_text に持つ。
        /// </summary>
        private static List<string> Drive(Action act, params Action<Form>[] steps)
        {
            // Holds message box texts, plus "残った:" entries for dialogs closed by timeout, in the
            // order they were handled.
            List<string> shown = new List<string>();
            // next indexes the following step to dispatch. idle counts consecutive ticks that find
            // a dialog open with no step left, and it is reset only when a step is sent.
            int next = 0, idle = 0;
            // A WinForms timer ticks on the UI thread only while a message loop runs, normally the
            // nested loop of a modal window that act opens. At 200 ms, the 11 idle ticks needed
            // for a timeout make roughly two seconds.
            Timer timer = new Timer { Interval = 200 };
            // Each tick handles at most one window: a message box first, otherwise one step or one
            // timeout for the chosen modal dialog.
            timer.Tick += delegate
            {
                Form dialog = null;
                // Iterates a copy so the open-forms list is not enumerated while it may change.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Matched by type name, which covers the Mono MessageBoxForm. The return skips
                    // step handling for this tick, so a dialog underneath waits until the box is
                    // gone.
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        // Null on a runtime without this private field; in that case the window
                        // caption is recorded instead of the body.
                        FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                        shown.Add(text == null ? f.Text : (string)text.GetValue(f));
                        // Setting DialogResult on a modal window ends its loop. Yes is used so
                        // that question boxes are answered yes, and boxes without that button
                        // still close.
                        f.DialogResult = DialogResult.Yes;
                        return;
                    }
                    // The last modal, visible form in the list wins, so when a dialog opens
                    // another dialog, the later one receives the steps.
                    dialog = f.Modal && f.Visible ? f : dialog;
                }
                // Steps are consumed in order across all dialogs, one per tick. A dialog that
                // stays open after a refusal simply gets the next step, as in the search and
                // registration tests.
                if (dialog != null && next < steps.Length)
                {
                    // The step is posted with the dialog as its argument, so it runs from the
                    // dialog's message queue after this handler returns.
                    idle = 0;
                    // Mono は Tick の中では同じタイマーを鳴らさないので、手順は Tick の外で行う
                    dialog.BeginInvoke(steps[next++], dialog);
                }
                else if (dialog != null && ++idle > 10)
                {
                    // A dialog still open after more than ten idle ticks is recorded and
                    // cancelled, so a test expecting no leftover dialog fails on its message list
                    // instead of hanging.
                    shown.Add("残った: " + dialog.Text);
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            // Ticks are delivered only while act pumps messages. An act that opens nothing modal
            // therefore returns an empty list.
            timer.Start();
            // Disposing the timer once act returns keeps its ticks from firing during later tests.
            using (timer)
            {
                act();
            }
            // Steps that were never used are not reported. Tests that need every step to run check
            // the recorded messages or the values the steps captured.
            return shown;
        }

        /// <summary>FormSetting と FormRegist が書く設定ファイル (Mono ではテスト AppDomain の .config)</summary>
        private static string ConfigPath => AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

        /// <summary>
        /// Reads the file from disk rather than through ConfigurationManager, so tests see exactly
        /// what was written. Duplicate keys make ToDictionary throw, and a missing appSettings
        /// element throws a NullReferenceException.
        /// </summary>
        private static Dictionary<string, string> ConfigSettings() => XDocument.Load(ConfigPath).Root
            .Element("appSettings").Elements("add").ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));

        /// <summary>test を行い、設定ファイルを元の内容に戻して appSettings を読み直させる</summary>
        private static void KeepingConfig(Action test)
        {
            // The whole file is copied as bytes so the restore is exact, including encoding and
            // layout.
            byte[] before = File.ReadAllBytes(ConfigPath);
            try
            {
                test();
            }
            finally
            {
                // Runs even when the test fails, so a failed save test cannot leave altered
                // settings for the next test.
                File.WriteAllBytes(ConfigPath, before);
                // ConfigurationManager caches appSettings; RefreshSection makes the next read come
                // from the restored file. The type is resolved by its assembly-qualified name, and
                // the true argument makes a failed lookup throw.
                Type.GetType("System.Configuration.ConfigurationManager, System.Configuration, Version=4.0.0.0, "
                    + "Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", true)
                    .GetMethod("RefreshSection").Invoke(null, new object[] { "appSettings" });
            }
        }

        private static FormMainForm ShowMain()
        {
            FormMainForm form = new FormMainForm();
            form.Show();
            // Processes the messages queued by Show, so the form's initial loading is done before
            // the test reads its trees.
            Application.DoEvents();
            return form;
        }

        /// <summary>基本データに bob の hr への書き込み拒否を足して集計する</summary>
        private static void SeedWithBobDeniedWriteOnHr()
        {
            // SeedRaw leaves the aggregated tables unbuilt. The extra row is therefore added first
            // and is included when execCalcTables runs afterwards.
            TestData.SeedRaw();
            // Has the same shape as the folder ACL rows in SeedRaw, on \\SRV\data\hr, with type
            // "1" and mask 278. The V8 deny test reads this entry back as 拒否 with the WriteRights
            // set.
            TestData.Insert(ADFolderStore.FolderAclStore.InsertScript, "SRV", "data", @"\\SRV\data\hr", "SRV",
                TestData.Bob, "1", "278", "0", DateTime.Now.ToString());
            TestData.Call("execCalcTables", DateTime.Now);
        }

        /// <summary>アカウント側のタブで bob を選ぶ (アカウントのフォルダ権限一覧が埋まる)</summary>
        private static void SelectBob(FormMainForm form)
        {
            // Index 1 is the account tab; the account-side controls are used from here on.
            Get<TabControl>(form, "tbcMainTree").SelectedIndex = 1;
            TreeView accounts = Get<TreeView>(form, "treeAccountTree");
            // Expanding the first root loads its accounts, so the key lookup below can find bob.
            // With only local accounts seeded, that root is SRV.
            accounts.Nodes[0].Expand();
            // Account node keys have the form domain\domain\SID.
            accounts.SelectedNode = accounts.Nodes[0].Nodes[@"SRV\SRV\" + TestData.Bob];
        }

        /// <summary>権限詳細ダイアログの表示: 対象, パス, 種類, 項目数, チェックされた権限</summary>
        private static string[] Describe(Form dialog)
        {
            // Items 0 to 4 match the order of the expected arrays in the V8 tests. The checked
            // names are joined with commas in list order.
            CheckedListBox rights = Get<CheckedListBox>(dialog, "checkedListRights");
            return new[] { Get<TextBox>(dialog, "textCaption").Text, Get<TextBox>(dialog, "textFolderPath").Text,
                Get<TextBox>(dialog, "textAceType").Text, rights.Items.Count.ToString(),
                string.Join(",", rights.CheckedItems.Cast<string>()) };
        }

        /// <summary>
        /// Builds one step for the search-condition dialog. An empty count is accepted and leaves
        /// the count out of the summary text, as the account-side test shows with "*hr* のみ表示".
        /// </summary>
        private static Action<Form> FillFilter(string filter, string count) => d =>
        {
            Get<TextBox>(d, "textFilter").Text = filter;
            Get<TextBox>(d, "textDispCount").Text = count;
            Click(d, "buttonOk");
        };

        /// <summary>
        /// With three entries on \\SRV\data, the filter "srv" matches by substring and the count 1
        /// keeps only the first match. The condition is stored in SFFilter and SFDispCount.
        /// </summary>
        [Fact]
        public void V7_FilterDialogNarrowsTheFolderList()
        {
            TestData.Seed();
            using (FormMainForm form = ShowMain())
            {
                TreeView folders = Get<TreeView>(form, "treeFolderTree");
                folders.SelectedNode = folders.Nodes[0];
                TreeView list = Get<TreeView>(form, "treeFolderAccount");
                Assert.Equal(3, list.Nodes.Count);   // Everyone, bob, Staff

                // "srv" は bob と Staff に合い、件数 1 でその先頭だけが残る
                Assert.Empty(Drive(() => On(form, "buttonFSearch_Click"), FillFilter("srv", "1")));
                // The form keeps the entered strings as typed, not as parsed values.
                Assert.Equal(new[] { "srv", "1" }, new[] { form.SFFilter, form.SFDispCount });
                Assert.Equal(new[] { @"SRV\bob : フルコントロール このフォルダ サブフォルダ ファイル" },
                    list.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The summary wraps the filter in asterisks and appends the count when one is
                // given.
                Assert.Equal("*srv* / 1件 のみ表示", Get<TextBox>(form, "textFSearchFilter").Text);
            }
        }

        [Fact]
        public void V7_AccountSideKeepsItsOwnFilter_AndANonNumericCountIsRefused()
        {
            // The extra deny entry gives bob a second row, on \\SRV\data\hr, for the filter to
            // pick out.
            SeedWithBobDeniedWriteOnHr();
            using (FormMainForm form = ShowMain())
            {
                SelectBob(form);
                TreeView list = Get<TreeView>(form, "treeAccountFolder");
                Assert.Equal(2, list.Nodes.Count);   // \\SRV\data と \\SRV\data\hr

                // タブ "1" の条件はアカウント側に届き、フォルダ側は空のまま
                Assert.Empty(Drive(() => On(form, "buttonASearch_Click"), FillFilter("hr", "")));
                Assert.Equal(new[] { "hr", "" }, new[] { form.SAFilter, form.SADispCount });
                Assert.Equal(new[] { "", "" }, new[] { form.SFFilter, form.SFDispCount });
                // Node names are the folder path, a slash, then type\mask\flags, so this checks
                // that the deny row is the one left.
                Assert.Equal(new[] { @"\\SRV\data\hr/1\278\0" }, list.Nodes.Cast<TreeNode>().Select(n => n.Name));
                Assert.Equal("*hr* のみ表示", Get<TextBox>(form, "textASearchFilter").Text);

                // 数値でない件数は W で拒否され、ダイアログに残る (キャンセルで閉じる)。前の条件はそのまま
                List<string> shown = Drive(() => On(form, "buttonASearch_Click"),
                    FillFilter("x", "abc"), d => Click(d, "buttonQuit"));
                // The refusal is the only message. The second step runs in the still-open dialog
                // and closes it with Quit.
                Assert.Equal(new[] { "数値で入力してください。" }, shown);
                // Cancelling after the refusal keeps both the stored condition and the summary
                // text from the earlier search.
                Assert.Equal(new[] { "hr", "" }, new[] { form.SAFilter, form.SADispCount });
                Assert.Equal("*hr* のみ表示", Get<TextBox>(form, "textASearchFilter").Text);
            }
        }

        [Fact]
        public void V8_DoubleClickOnAFolderEntryShowsItsRights()
        {
            TestData.Seed();
            using (FormMainForm form = ShowMain())
            {
                TreeView folders = Get<TreeView>(form, "treeFolderTree");
                folders.SelectedNode = folders.Nodes[0];
                // The key joins the account key and the entry's type\mask\flags with a slash; this
                // one is Staff's allow entry on \\SRV\data.
                TreeNode staff = Get<TreeView>(form, "treeFolderAccount").Nodes[@"SRV\SRV\" + TestData.Staff + @"/0\1245631\3"];
                string[] seen = null;
                // The handler is called directly with a left double-click on that node. The step
                // reads the details dialog, then closes it.
                List<string> shown = Drive(() => On(form, "treeFolderAccount_NodeMouseDoubleClick",
                    new TreeNodeMouseClickEventArgs(staff, MouseButtons.Left, 2, 0, 0)),
                    d => { seen = Describe(d); d.Close(); });
                Assert.Empty(shown);
                // Here the list holds 14 rights and checks those of the entry's mask. The caption
                // joins the domain and the account name.
                Assert.Equal(new[] { @"SRV\Staff", @"\\SRV\data", "許可", "14", ModifyRights }, seen);
            }
        }

        [Fact]
        public void V8_DenyEntryOnTheAccountSideShowsDenyAndOnlyItsBits()
        {
            SeedWithBobDeniedWriteOnHr();
            using (FormMainForm form = ShowMain())
            {
                SelectBob(form);
                // Found by the same key format as on the folder side, except that the folder path
                // comes first, followed by the deny entry's type\mask\flags.
                TreeNode deny = Get<TreeView>(form, "treeAccountFolder").Nodes[@"\\SRV\data\hr/1\278\0"];
                string[] seen = null;
                List<string> shown = Drive(() => On(form, "treeAccountFolder_NodeMouseDoubleClick",
                    new TreeNodeMouseClickEventArgs(deny, MouseButtons.Left, 2, 0, 0)),
                    d => { seen = Describe(d); d.Close(); });
                Assert.Empty(shown);
                // A deny entry shows 拒否 and checks only the rights of its own mask.
                Assert.Equal(new[] { @"SRV\bob", @"\\SRV\data\hr", "拒否", "14", WriteRights }, seen);
            }
        }

        [Fact]
        public void V10_SaveWritesPathsDepthsAndDataFolder_AndStartsTheTrial()
        {
            string data = Path.GetTempPath();   // 既にあるフォルダ
            KeepingConfig(() =>
            {
                // Before saving, the stored check value decodes to UNDEF; a successful save must
                // turn it into TRIAL.
                Assert.Equal(ADFolderUtil.LisenceStatusEnum.UNDEF, ADFolderUtil.checkFileVal(ConfigSettings()["CheckVal"]));
                using (FormSetting form = new FormSetting())
                {
                    form.Show();
                    Application.DoEvents();
                    TextBox path = Get<TextBox>(form, "textFolderPath");
                    ComboBox level = Get<ComboBox>(form, "comboRccLevel");
                    // No steps are needed, since Drive only has to close the confirmation box that
                    // the save shows.
                    List<string> shown = Drive(() =>
                    {
                        path.Text = @"\\SRV\data";
                        // The level is entered as text. 無制限 is stored as -1, as the assertions
                        // below check.
                        level.Text = "3";
                        Click(form, "buttonAdd");
                        path.Text = @"\\SRV\public";
                        level.Text = "無制限";
                        Click(form, "buttonAdd");
                        Get<TextBox>(form, "textDataPath").Text = data;
                        Click(form, "buttonSave");
                    });
                    // Only the confirmation appears, so neither Add click was refused.
                    Assert.Equal(new[] { "設定を保存しました。" }, shown);
                    // A successful save sets the form's DialogResult to OK.
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
                Dictionary<string, string> saved = ConfigSettings();
                // SearchCount holds the number of rows. Each row is stored under numbered
                // SearchFolderNPath and SearchFolderNLevel keys, starting at 1.
                Assert.Equal("2", saved["SearchCount"]);
                Assert.Equal(new[] { @"\\SRV\data", "3", @"\\SRV\public", "-1" }, new[] { saved["SearchFolder1Path"],
                    saved["SearchFolder1Level"], saved["SearchFolder2Path"], saved["SearchFolder2Level"] });
                // The data folder is saved as the entered text with a backslash appended.
                Assert.Equal(data + @"\", saved["DataPath"]);
                Assert.Equal(ADFolderUtil.LisenceStatusEnum.TRIAL, ADFolderUtil.checkFileVal(saved["CheckVal"]));
            });
        }

        [Fact]
        public void V10_CollectNowHandsTheAdminPasswordOnStandardInput()
        {
            // ADEnums.exe を、受け取った引数と標準入力の1行を表示して 1 で終わる代役に置き換える
            string exe = typeof(FormSetting).Assembly.Location;
            // The collector is looked for next to the program assembly. The original is moved
            // aside so a script can take its name; File.Move throws if the file is absent.
            string collector = Path.Combine(Path.GetDirectoryName(exe), "ADEnums.exe");
            File.Move(collector, collector + ".keep");
            try
            {
                // The script prints its arguments and one line read from standard input, waiting
                // at most five seconds. It then exits with 1, so its output and exit code reach
                // the result message.
                File.WriteAllText(collector, "#!/bin/bash\necho \"args: $*\"\nread -r -t 5 line\necho \"stdin: $line\"\nexit 1\n");
                // Marks the script as executable so the form can start it.
                System.Diagnostics.Process.Start("chmod", "+x " + collector).WaitForExit();
                KeepingConfig(() =>
                {
                    using (FormSetting form = new FormSetting())
                    {
                        form.Show();
                        Application.DoEvents();
                        Get<TextBox>(form, "textFolderPath").Text = @"\\SRV\data";
                        Click(form, "buttonAdd");
                        Get<TextBox>(form, "textDataPath").Text = Path.GetTempPath();
                        form.GetType().GetField("bExtendFlg", Any).SetValue(form, true);   // Alt+Ctrl+Shift を押したまま
                        // Two prompts follow in order, an account name and then a password. Each
                        // is a dialog with one text box, closed with OK.
                        List<string> shown = Drive(() => Click(form, "buttonExec"),
                            d => { d.Controls.OfType<TextBox>().Single().Text = "admin"; d.DialogResult = DialogResult.OK; },
                            d => { d.Controls.OfType<TextBox>().Single().Text = "S3cret"; d.DialogResult = DialogResult.OK; });
                        // Two messages are recorded, and the second is the collector's result.
                        Assert.Equal(2, shown.Count);
                        // The arguments hold the assembly path and the account name, while the
                        // password arrives only on standard input and does not appear in the
                        // argument line.
                        Assert.Contains("[ExitCode 1]\nargs: " + exe + " admin\nstdin: S3cret\n", shown[1]);
                    }
                });
            }
            finally
            {
                // Runs even on failure, so the real collector is back in place for other tests.
                File.Delete(collector);
                File.Move(collector + ".keep", collector);
            }
        }

        [Fact]
        public void V10_ChangeAndDeleteEditTheListInPlace()
        {
            // Needs no KeepingConfig because nothing is saved; only the list is edited.
            using (FormSetting form = new FormSetting())
            {
                form.Show();
                Application.DoEvents();
                TextBox path = Get<TextBox>(form, "textFolderPath");
                ListView list = Get<ListView>(form, "listSearchFolder");
                // Each Add with no row selected appends one row.
                foreach (string share in new[] { @"\\SRV\data", @"\\SRV\old" })
                {
                    path.Text = share;
                    Click(form, "buttonAdd");
                }
                list.Items[0].Selected = true;                // 行を選ぶと「変更」になり、階層だけ変えられる
                Get<ComboBox>(form, "comboRccLevel").Text = "5";
                // With a row selected, Add changes that row's level in place rather than
                // appending.
                Click(form, "buttonAdd");
                list.Items[1].Selected = true;
                // Delete removes the selected second row, leaving only the changed first row.
                Click(form, "buttonDelete");
                Assert.Equal(new[] { @"\\SRV\data", "5" },
                    list.Items.Cast<ListViewItem>().SelectMany(i => new[] { i.Text, i.SubItems[1].Text }));
            }
        }

        [Fact]
        public void V10_RefusesEmptyAndNonUncPaths_AndAnEmptyOrMissingDataFolder()
        {
            KeepingConfig(() =>
            {
                // Taken inside KeepingConfig, so the final comparison checks that none of the
                // refused saves wrote to the file.
                byte[] before = File.ReadAllBytes(ConfigPath);
                using (FormSetting form = new FormSetting())
                {
                    form.Show();
                    Application.DoEvents();
                    TextBox path = Get<TextBox>(form, "textFolderPath");
                    // Seven clicks give five messages: empty path, non-UNC path, save with no
                    // paths, save with an empty data folder, and save with a missing one. The
                    // valid Add shows nothing.
                    List<string> shown = Drive(() =>
                    {
                        Click(form, "buttonAdd");
                        path.Text = @"C:\data";
                        Click(form, "buttonAdd");
                        Click(form, "buttonSave");
                        path.Text = @"\\SRV\data";
                        Click(form, "buttonAdd");
                        Click(form, "buttonSave");
                        // A fresh GUID under the temp folder names a folder that does not exist.
                        Get<TextBox>(form, "textDataPath").Text = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                        Click(form, "buttonSave");
                    });
                    Assert.Equal(new[] { "探索パスを入力してください。", @"\\server\share 形式で入力してください。",
                        "探索パスを1個以上設定してください。", "保存先フォルダを入力してください。", "保存先フォルダが存在しません。" }, shown);
                    // Only the valid UNC path was added.
                    Assert.Single(Get<ListView>(form, "listSearchFolder").Items);
                    Assert.NotEqual(DialogResult.OK, form.DialogResult);
                }
                Assert.Equal(before, File.ReadAllBytes(ConfigPath));
            });
        }

        [Fact]
        public void V11_WrongRegistrationCodeIsRefusedAndNothingIsStored()
        {
            KeepingConfig(() =>
            {
                // Compared after the dialog closes, to show that a refused registration writes
                // nothing.
                byte[] before = File.ReadAllBytes(ConfigPath);
                DialogResult result = DialogResult.None;
                using (FormRegist dialog = new FormRegist())
                {
                    // 拒否の後もダイアログは開いたまま: 2 つ目の手順 (キャンセル) がそこで行われる
                    List<string> shown = Drive(() => result = dialog.ShowDialog(),
                        d => { Get<TextBox>(d, "textRegistCode").Text = "WRONG-CODE-123"; Click(d, "buttonRegist"); },
                        d => Click(d, "buttonQuit"));
                    // The refusal is the only message, and Quit makes ShowDialog return Cancel.
                    Assert.Equal(new[] { "登録できません。" }, shown);
                    Assert.Equal(DialogResult.Cancel, result);
                }
                Assert.Equal(before, File.ReadAllBytes(ConfigPath));
            });
        }
    }
}
