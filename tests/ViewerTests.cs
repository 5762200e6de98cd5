/*
 * Checks the viewer's tree builders against the TestData set. Each loader's setTree fills a blank
 * TreeView or node, and the Expand classes are called with a node's key, cut the same way the
 * form's handlers cut it. The Top loaders take a path or account key plus two flags, giving plain,
 * expanded and compact views, whose node texts are compared in full or by prefix. The last tests
 * cover the main form's start-up, the error reported when the database file is gone, and the
 * cached domain name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ADFolder.Tests
{
    /// <summary>参照プログラムの画面 (V1 から V6) と課題 9 の修正</summary>
    public class ViewerTests
    {
        /// <summary>
        /// Reads a private instance field; DialogTests uses it too.
        /// </summary>
        internal static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static TreeView Load(TreeViewBase loader)
        {
            TreeView tree = new TreeView();
            // setTree fills the given control directly, and a fresh TreeView keeps each view
            // separate.
            loader.setTree(tree);
            return tree;
        }

        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        static TreeNode Node(TreeNodeCollection nodes, string caption)
        {
            // Single throws unless exactly one node starts with the caption, so a prefix must be
            // specific enough.
            return nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith(caption, StringComparison.Ordinal));
        }

        // The account key of an ACL node, as the form's BeforeExpand handlers cut it.
        static string Key(TreeNode node)
        {
            // Appending a slash makes a name without one come back whole. For a name like
            // key/0\1245631\3, only the key part is kept.
            return (node.Name + "/").Split('/')[0];
        }

        // Staff (a group) also on the data share, so the share and combined tabs have a group.
        static void SeedStaffOnDataShare()
        {
            TestData.SeedRaw();
            // Added before execCalcTables, so the aggregated share and combined tables include
            // Staff.
            TestData.Insert(ADFolderStore.ShareAclStore.InsertScript, "SRV", "data", "SRV", TestData.Staff, "0", "1179817", "0", DateTime.Now.ToString());
            TestData.Call("execCalcTables", DateTime.Now);
        }

        static void InsertDomainAccount()
        {
            // Adds an account in the domain-type source DOM, inserted after seeding without a new
            // aggregation run.
            TestData.Insert(ADFolderStore.AccountsStore.InsertScript, "DOM", ADFolderUtil.CGS_DOMAIN_TYPE_DOMAIN, "DOM", "S-1-5-21-9-1100", "carol", "User", "", "", "0", "1970/01/01", "", DateTime.Now.ToString());
        }

        [Fact]
        public void V1_StartLoadsFolderTreeWithShares()
        {
            TestData.Seed();
            using (FormMainForm form = new FormMainForm())
            {
                form.Show();
                Application.DoEvents();
                TreeView tree = Field<TreeView>(form, "treeFolderTree");
                // The form's start-up load lists the two share roots, keyed by their UNC paths.
                Assert.Equal(2, tree.Nodes.Count);
                Assert.Equal(@"\\SRV\data", tree.Nodes[0].Name);
                Assert.Equal(@"\\SRV\public", tree.Nodes[1].Name);
                // The caption carries the trial marker.
                Assert.Contains("試用中！", form.Text);
                Assert.True(Field<LinkLabel>(form, "linkFolder").Visible);
                form.Close();
            }
        }

        [Fact]
        public void V2_FolderTreeListsSharesAndExpandsToSubfolders()
        {
            TestData.Seed();
            // Share roots show their description in brackets. Node names hold the full path, which
            // the expansion loader takes as its key.
            TreeView tree = Load(new FolderTreeTop());
            Assert.Equal(new[] { @"\\SRV\data [データ]", @"\\SRV\public [公開]" }, Texts(tree.Nodes));
            TreeNode data = tree.Nodes[0];
            new FolderTreeExpand(data.Name).setTree(data);
            Assert.Equal(new[] { "docs", "hr" }, Texts(data.Nodes));
            Assert.Equal(@"\\SRV\data\hr", data.Nodes[1].Name);
            // Expanding again finds no dummy child and must not add the subfolders twice.
            new FolderTreeExpand(data.Name).setTree(data);
            Assert.Equal(2, data.Nodes.Count);
        }

        [Fact]
        public void V3_FolderAclTabWithTogglesAndGroupMembers()
        {
            TestData.Seed();
            string data = @"\\SRV\data";
            // Direct entries only: Staff, Everyone and bob on \\SRV\data.
            TreeView plain = Load(new FolderAccountAclTop(data, false, false, null, 0));
            Assert.Equal(3, plain.Nodes.Count);
            Assert.Contains(@"SRV\bob : フルコントロール このフォルダ サブフォルダ ファイル", Texts(plain.Nodes));
            TreeNode staff = Node(plain.Nodes, @"SRV\Staff : 変更");
            // Expanding a group node lists its members, and expanding Team then reaches alice,
            // following the nested membership.
            new FolderAccountAclExpand(Key(staff)).setTree(staff);
            Assert.Equal(new[] { @"SRV\Team" }, Texts(staff.Nodes));
            TreeNode team = staff.Nodes[0];
            new FolderAccountAclExpand(Key(team)).setTree(team);
            Assert.Equal(new[] { @"SRV\alice [Alice Smith]" }, Texts(team.Nodes));

            // With the first flag, group members appear as their own rows tagged with the group
            // they come through, giving five rows.
            TreeView expanded = Load(new FolderAccountAclTop(data, true, false, null, 0));
            Assert.Equal(5, expanded.Nodes.Count);
            Assert.Contains(@"SRV\alice [Alice Smith] : 変更 このフォルダ サブフォルダ ファイル [SRV\Staff]", Texts(expanded.Nodes));
            // With both flags, rows are merged per account and show rights only; Everyone and
            // Staff are not in this list.
            TreeView compact = Load(new FolderAccountAclTop(data, true, true, null, 0));
            Assert.Equal(new[] { @"SRV\alice [Alice Smith] : 変更", @"SRV\bob : フルコントロール", @"SRV\Team : 変更" }, Texts(compact.Nodes));
            // The Tag records the path and both flags as 1 or 0, separated by tabs.
            Assert.Equal(data + "\t1\t1", compact.Tag);
        }

        [Fact]
        public void V4_ShareAclTabShowsTheShareOfTheSelectedFolder()
        {
            SeedStaffOnDataShare();
            // cnvSharePath reduces a folder path to its share root, \\SRV\data here, as the Tag
            // check shows.
            string share = ADFolderUtil.cnvSharePath(@"\\SRV\data\docs");
            TreeView plain = Load(new ShareAccountAclTop(share, false, false, null, 0));
            Assert.Equal(@"\\SRV\data" + "\t0\t0", plain.Tag);
            Assert.Equal(3, plain.Nodes.Count);
            // bob's deny on the share shows with the (拒否) marker and only the このフォルダ scope.
            Assert.Contains(@"SRV\bob : (拒否)書き込み このフォルダ", Texts(plain.Nodes));
            TreeNode staff = Node(plain.Nodes, @"SRV\Staff : 読み取りと実行");
            new ShareAccountAclExpand(Key(staff)).setTree(staff);
            Assert.Equal(new[] { @"SRV\Team" }, Texts(staff.Nodes));

            TreeView expanded = Load(new ShareAccountAclTop(share, true, false, null, 0));
            Assert.Equal(5, expanded.Nodes.Count);
            Assert.Contains(@"SRV\alice [Alice Smith] : 読み取りと実行 このフォルダ [SRV\Staff]", Texts(expanded.Nodes));
            TreeView compact = Load(new ShareAccountAclTop(share, true, true, null, 0));
            // In the compact view, bob's entries become one 特殊 value written with its hex mask.
            Assert.Equal(new[] { @"SRV\alice [Alice Smith] : フルコントロール", @"SRV\bob : 特殊(&H1F00E9)", @"SRV\Team : 読み取りと実行" }, Texts(compact.Nodes));
        }

        [Fact]
        public void V5_CombinedTabWithTogglesAndGroupMembers()
        {
            SeedStaffOnDataShare();
            string data = @"\\SRV\data";
            TreeView plain = Load(new MergeAccountAclTop(data, false, false, null, 0));
            Assert.Equal(3, plain.Nodes.Count);
            // The combined view shows bob's folder and share entries as one special mask on this
            // folder only.
            Assert.Contains(@"SRV\bob : 特殊(&H1F00E9) このフォルダ", Texts(plain.Nodes));
            TreeNode staff = Node(plain.Nodes, @"SRV\Staff : 読み取りと実行");
            new MergeAccountAclExpand(Key(staff)).setTree(staff);
            Assert.Equal(new[] { @"SRV\Team" }, Texts(staff.Nodes));

            TreeView expanded = Load(new MergeAccountAclTop(data, true, false, null, 0));
            // Expanded rows come from both the folder side and the share side, nine in all.
            Assert.Equal(9, expanded.Nodes.Count);
            // f[] and s[] name the group that gives the right on the folder and on the share.
            Assert.Contains(@"SRV\alice [Alice Smith] : 読み取りと実行 このフォルダ f[SRV\Staff] s[SRV\Staff]", Texts(expanded.Nodes));
            TreeView compact = Load(new MergeAccountAclTop(data, true, true, null, 0));
            Assert.Equal(new[] { @"SRV\alice [Alice Smith] : 変更", @"SRV\bob : 特殊(&H1F00E9)", @"SRV\Team : 読み取りと実行" }, Texts(compact.Nodes));

            // ドメインのアカウント自身の権限: 鍵はアカウントのドメイン、f[] s[] は付かない
            InsertDomainAccount();
            string carol = "S-1-5-21-9-1100";
            // Written straight into the merged table, so no aggregation run is needed; carol is
            // given in all three account positions of the row.
            TestData.Insert(ADFolderStore.MergeBelongAclStore.InsertScript, "SRV", "data", data, "DOM", "DOM", carol,
                "DOM", "DOM", carol, "DOM", "DOM", carol, "0", "2032127", "3", DateTime.Now.ToString());
            TreeNode own = Node(Load(new MergeAccountAclTop(data, true, false, null, 0)).Nodes, @"DOM\carol");
            Assert.Equal(@"DOM\carol : フルコントロール このフォルダ サブフォルダ ファイル", own.Text);
            // The key starts with the account's own domain DOM rather than the server.
            Assert.Equal(@"DOM\DOM\" + carol, Key(own));
        }

        [Fact]
        public void V6_AccountTreeAndTheSelectedAccountsTabs()
        {
            TestData.Seed();
            InsertDomainAccount();
            // Domains are listed with their type in parentheses and an image key per type.
            TreeView tree = Load(new AccountTreeTop());
            Assert.Equal(new[] { "DOM (Domain)", "SRV (Local)" }, Texts(tree.Nodes));
            Assert.Equal(new[] { "DomainGroup", "LocalGroup" }, tree.Nodes.Cast<TreeNode>().Select(n => n.ImageKey));
            TreeNode srv = tree.Nodes[1];
            new AccountTreeExpand(srv.Name).setTree(srv);
            // Expanding SRV lists its accounts in this order. Everyone, stored with an empty
            // domain, is not among them.
            Assert.Equal(new[] { @"SRV\alice [Alice Smith]", @"SRV\bob", @"SRV\Staff", @"SRV\Team" }, Texts(srv.Nodes));

            // The account node's name is the key that the per-account loaders take.
            string bob = srv.Nodes[1].Name;
            Assert.Equal(new[] { @"\\SRV\data : フルコントロール このフォルダ サブフォルダ ファイル" }, Texts(Load(new AccountFolderAclTop(bob, false, false, null, 0)).Nodes));
            Assert.Equal(new[] { @"\\SRV\data : (拒否)書き込み このフォルダ" }, Texts(Load(new AccountShareAclTop(bob, false, false, null, 0)).Nodes));
            Assert.Equal(new[] { @"\\SRV\data : 特殊(&H1F00E9) このフォルダ" }, Texts(Load(new AccountMergeAclTop(bob, false, false, null, 0)).Nodes));
            // Expanded: bob's own entries (no group bracket) among those reached through groups.
            string[] folders = Texts(Load(new AccountFolderAclTop(bob, true, false, null, 0)).Nodes);
            string[] shares = Texts(Load(new AccountShareAclTop(bob, true, false, null, 0)).Nodes);
            string[] merged = Texts(Load(new AccountMergeAclTop(bob, true, false, null, 0)).Nodes);
            // Expanded views also count entries reached through groups: three folder rows, three
            // share rows and five combined rows.
            Assert.Equal(new[] { 3, 3, 5 }, new[] { folders.Length, shares.Length, merged.Length });
            Assert.Contains(@"\\SRV\data : フルコントロール このフォルダ サブフォルダ ファイル", folders);
            Assert.Contains(@"\\SRV\data : (拒否)書き込み このフォルダ", shares);
            Assert.Contains(@"\\SRV\data : 特殊(&H1F00E9) このフォルダ", merged);
            // Compact views give one row per path with rights only.
            Assert.Equal(new[] { @"\\SRV\data : フルコントロール", @"\\SRV\public : 読み取りと実行" }, Texts(Load(new AccountFolderAclTop(bob, true, true, null, 0)).Nodes));
            Assert.Equal(new[] { @"\\SRV\data : 特殊(&H1F00E9)", @"\\SRV\public : 読み取りと実行" }, Texts(Load(new AccountShareAclTop(bob, true, true, null, 0)).Nodes));
            Assert.Equal(new[] { @"\\SRV\data : 特殊(&H1F00E9)", @"\\SRV\public : 読み取りと実行" }, Texts(Load(new AccountMergeAclTop(bob, true, true, null, 0)).Nodes));
        }

        [Fact]
        public void EmptyDatabaseIsReportedAsMyException()
        {
            TestData.Seed();
            // Removes the database file beside the program assembly after seeding, so the loaders
            // find no data file.
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(ADFolderStore).Assembly.Location), "ADFolder.db"));
            Assert.Throws<MyException>(() => new FolderTreeTop().setTree(new TreeView()));
            string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            using (SaveFileDialog dialog = new SaveFileDialog { FileName = csv })
            {
                // CSV export fails the same way and must not leave a file behind.
                Assert.Throws<MyException>(() => new FolderAccountAclCsv(@"\\SRV\data", false, false, false).outCsv(dialog));
            }
            Assert.False(File.Exists(csv));
        }

        [Fact]
        public void InitsDropsTheCachedDomainName()
        {
            TestData.Seed();
            // inits rereads the domain name: empty with only local accounts, DOM once a domain
            // account exists, and empty again after reseeding clears it.
            ADFolderUtil.inits();
            Assert.Equal("", ADFolderUtil.sDomainName);
            InsertDomainAccount();
            ADFolderUtil.inits();
            Assert.Equal("DOM", ADFolderUtil.sDomainName);
            TestData.Seed();
            ADFolderUtil.inits();
            Assert.Equal("", ADFolderUtil.sDomainName);
        }
    }
}
