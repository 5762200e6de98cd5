/*
 * Builds the main window for browsing permissions from two sides: a folder tree whose selected
 * folder lists the accounts holding rights on it, and an account tree whose selected account lists
 * the folders it has rights on. Each side shows three tab pages (folder rights, share rights,
 * combined), each backed by its own TreeView. Trees are filled lazily: top levels come from
 * FolderTreeTop and AccountTreeTop, child nodes are added in BeforeExpand by expander classes, and
 * right-hand lists are rebuilt by the display helpers. State is shared through hidden text boxes
 * holding the current path and filter, the group-expand and compress toggles, and the string Tag
 * of each tree, which the tab handlers compare to decide whether a redraw is needed. Load runs
 * ADFolderUtil.inits, then the licence check, then dispInit; the settings menu repeats inits and
 * dispInit.
 */
using System;
using System.IO;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace ADFolder
{
    /// <summary>
    /// ADFolder メインフォーム
    /// </summary>
    public class FormMainForm : System.Windows.Forms.Form
    {
        #region デザイナ生成

        //----------------------------------------------------------------------
        // フォームデザイナ生成
        //----------------------------------------------------------------------
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Outer tab control: index 0 is the folder-tree side and index 1 the account-tree side,
        /// the two values tbcMainTree_SelectedIndexChanged and dispInit switch on.
        /// </summary>
        private System.Windows.Forms.TabControl tbcMainTree;
        private System.Windows.Forms.TabPage tabFolderTree;
        private System.Windows.Forms.TabPage tabAccountTree;
        private System.Windows.Forms.CheckBox checkFCsvRcc;
        private System.Windows.Forms.Button buttonFCsvExport;
        private System.Windows.Forms.TabControl tbcFolderAcl;
        private System.Windows.Forms.TabPage tabFolderAccount;
        /// <summary>
        /// Account list for the selected folder on the folder-rights tab; its node Names are split
        /// on '/' by the expand and double-click handlers.
        /// </summary>
        private System.Windows.Forms.TreeView treeFolderAccount;
        private System.Windows.Forms.TabPage tabShareAccount;
        /// <summary>
        /// Left-hand folder tree; node Name holds the folder path that AfterSelect copies into
        /// textFolderPath, and its Tag is compared with a fixed string before the top level is
        /// rebuilt.
        /// </summary>
        private System.Windows.Forms.TreeView treeFolderTree;
        private System.Windows.Forms.ImageList imageListFolder;
        private System.Windows.Forms.TextBox textFSearchFilter;
        private System.Windows.Forms.Button buttonFSearch;
        /// <summary>
        /// Read-only path of the selected folder; this text, not the tree selection, is what every
        /// folder-side redisplay, CSV export and detail dialog reads.
        /// </summary>
        private System.Windows.Forms.TextBox textFolderPath;
        private System.Windows.Forms.Label labelFolderPath;
        private System.Windows.Forms.TabPage tabMixAccount;
        private System.Windows.Forms.TreeView treeShareAccount;
        private System.Windows.Forms.TreeView treeMixAccount;
        private System.Windows.Forms.ImageList imageListAccount;
        /// <summary>
        /// Compress toggle; only enabled while checkFGroupExpand is checked, and cleared whenever
        /// that box is cleared, so compress is never on without expand.
        /// </summary>
        private System.Windows.Forms.CheckBox checkFGroupCompax;
        private System.Windows.Forms.CheckBox checkFGroupExpand;
        private System.Windows.Forms.SplitContainer splitAccountTree;
        private System.Windows.Forms.TreeView treeAccountTree;
        private System.Windows.Forms.CheckBox checkAGroupCompax;
        private System.Windows.Forms.CheckBox checkAGroupExpand;
        private System.Windows.Forms.TextBox textASearchFilter;
        private System.Windows.Forms.Button buttonASearch;
        private System.Windows.Forms.Label labelAccountPath;
        private System.Windows.Forms.CheckBox checkACsvRcc;
        private System.Windows.Forms.Button buttonACsvExport;
        private System.Windows.Forms.TabControl tbcAccountAcl;
        private System.Windows.Forms.TabPage tabAccountFolder;
        private System.Windows.Forms.TreeView treeAccountFolder;
        private System.Windows.Forms.TabPage tabAccountShare;
        private System.Windows.Forms.TreeView treeAccountShare;
        private System.Windows.Forms.TabPage tabAccountMix;
        private System.Windows.Forms.TreeView treeAccountMix;
        /// <summary>
        /// Hidden box holding the selected account node's Name, used as the key for account-side
        /// lists and CSV, while textAccountName shows the node Text.
        /// </summary>
        private System.Windows.Forms.TextBox textAccountPath;
        private System.Windows.Forms.MenuStrip menuForm;
        private System.Windows.Forms.ToolStripMenuItem menuEnd;
        private System.Windows.Forms.ToolStripMenuItem menuSetting;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.SplitContainer splitFolderTree;
        /// <summary>
        /// Visible account label taken from the node Text; the account-side double-click also
        /// compares it against path segments.
        /// </summary>
        private System.Windows.Forms.TextBox textAccountName;
        /// <summary>
        /// Hidden box holding the active folder-side name filter; display calls read the filter
        /// from here rather than from sFFilter.
        /// </summary>
        private System.Windows.Forms.TextBox textFFilter;
        /// <summary>
        /// Hidden box holding the folder-side result count limit as text; an empty value is parsed
        /// as 0 by the display helpers.
        /// </summary>
        private System.Windows.Forms.TextBox textFDispCount;
        /// <summary>
        /// Hidden box holding the active account-side name filter, copied from sAFilter after the
        /// filter dialog returns OK.
        /// </summary>
        private System.Windows.Forms.TextBox textAFilter;
        /// <summary>
        /// Hidden box holding the account-side result count limit as text, copied from sADispCount
        /// after the filter dialog returns OK.
        /// </summary>
        private System.Windows.Forms.TextBox textADispCount;
        private System.Windows.Forms.ToolStripMenuItem menuVersion;
        private System.Windows.Forms.ToolStripMenuItem menuRegist;
        private System.Windows.Forms.ToolStripMenuItem menuHelps;
        /// <summary>
        /// Link shown only when the licence status is not PERMIT; both links are hidden again after
        /// a successful registration dialog.
        /// </summary>
        private System.Windows.Forms.LinkLabel linkFolder;
        private System.Windows.Forms.LinkLabel linkAccount;

        #endregion

        #region メンバ変数

        /// <summary>
        /// These four fields are only changed from outside through the public properties below; the
        /// search handlers read them after the filter dialog closes with OK.
        /// </summary>
        private string sFFilter = "";		// ファイル検索条件
        private string sFDispCount = "";	// ファイル結果表示件数
        private string sAFilter = "";		// アカウント検索条件
        private string sADispCount = "";	// アカウント結果表示件数    

        #endregion --> メンバ変数

        #region 初期化処理

        //----------------------------------------------------------------------
        // フォームデザイナ生成
        //----------------------------------------------------------------------
        public FormMainForm()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        //----------------------------------------------------------------------
        // プロパティ取得・格納
        //----------------------------------------------------------------------
        public string SFFilter { get { return sFFilter; } set { sFFilter = value; } }
        /// <summary>
        /// Read and written as raw text; no check is made here that the count is numeric, but it is
        /// later parsed with a leading "0" prepended.
        /// </summary>
        public string SFDispCount { get { return sFDispCount; } set { sFDispCount = value; } }
        public string SAFilter { get { return sAFilter; } set { sAFilter = value; } }
        public string SADispCount { get { return sADispCount; } set { sADispCount = value; } }

        #endregion --> 初期化処理

        #region フォームイベント処理

        //----------------------------------------------------------------------
        // メインフォームロード
        //----------------------------------------------------------------------
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            // Called before the licence check and tree setup, and called again after the settings
            // dialog returns OK, right before dispInit rebuilds everything.
            ADFolderUtil.inits();
            // タイトルバー
            ADFolderUtil.LisenceStatusEnum status = ADFolderUtil.checkFileVal(ConfigurationSettings.AppSettings["CheckVal"]);
            // Title bar text is derived from the licence status read from the CheckVal app
            // setting; menuRegist_Click recomputes it the same way.
            Text = ADFolderUtil.cvsFormHeader("ADFolder", status);

            // Any status other than PERMIT shows the links on both tabs.
            if (ADFolderUtil.LisenceStatusEnum.PERMIT != status)
            {
                linkFolder.Visible = true;
                linkAccount.Visible = true;
            }

			// 体験版、正式ライセンス以外は解析を行わない
            if (ADFolderUtil.LisenceStatusEnum.IREGAL != status)
            {
                // With status IREGAL dispInit is skipped, so both trees stay empty and no data is
                // loaded.
                dispInit();
            }
        }
        #endregion  -->フォームイベント

        #region メニューイベント処理

        //----------------------------------------------------------------------
        // 終了
        //----------------------------------------------------------------------
        private void menuEnd_Click(object sender, System.EventArgs e)
        {
            // Any dialog result other than Yes cancels the exit.
            if (DialogResult.Yes != ADFolderWinUtil.MsgBox("Q終了します。よろしいですか？"))
            {
                return;
            }
            Application.Exit();
        }
        #endregion  -->メニューイベント

        #region	ツリー、タブイベント処理

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //フォルダ所属ユーザ一覧（ツリー）_フォルダー展開前
        //----------------------------------------------------------------------
        private void treeFolderTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Wait cursor is set for the lazy load and restored after the try block, whether
            // setTree succeeded or raised MyException.
            Cursor = Cursors.WaitCursor;
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
            //========== クラス生成
            FolderTreeExpand tree = new FolderTreeExpand(e.Node.Name);

            // Only MyException is caught: it is reported with a message box and its stack trace
            // written to the console, leaving the node as setTree left it.
            try
            {
                //========== オーナー構造設定
                tree.setTree(e.Node);
            }
            catch (MyException ex)
            {
                ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                Console.WriteLine(ex.StackTrace);
            }
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //フォルダ所属ユーザ一覧（ツリー）_フォルダー閉じる前
        //----------------------------------------------------------------------
        private void treeFolderTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //フォルダ所属ユーザ一覧（ツリー）_フォルダー選択
        //----------------------------------------------------------------------
        private void treeFolderTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Placeholder nodes carrying exactly this text, surrounding spaces included, are
            // ignored so no permission lookup runs for them.
            if (" データがありません ".Equals(e.Node.Text))
            {
                return;
            }
            // Selecting a folder copies its Name into textFolderPath and rebuilds only the list of
            // the currently selected rights tab, using the current toggles and filter.
            Cursor = Cursors.WaitCursor;
            // アカウント一覧・共有権限一覧・組み合わせ権限一覧				
            textFolderPath.Text = e.Node.Name;

            // 権限一覧表示
            dispFolderAccountAclTop(textFolderPath.Text, checkFGroupExpand.Checked, checkFGroupCompax.Checked
                , textFFilter.Text, textFDispCount.Text);

            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //アカウント一覧（ツリー）_フォルダー展開前
        //----------------------------------------------------------------------
        private void treeFolderAccount_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // The expander is keyed by the part of the node Name before the first '/'; appending
            // "/" before splitting keeps a name without '/' whole, e.g. "X/Y" gives "X" and "X"
            // gives "X".
            Cursor = Cursors.WaitCursor;
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
            //========== クラス生成
            FolderAccountAclExpand tree = new FolderAccountAclExpand((e.Node.Name + "/").Split('/')[0]);

            try
            {
                //========== オーナー構造設定
                tree.setTree(e.Node);
            }
            catch (MyException ex)
            {
                ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                Console.WriteLine(ex.StackTrace);
            }
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //アカウント一覧（ツリー）/フォルダー閉じる前
        //----------------------------------------------------------------------
        private void treeFolderAccount_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //アカウント一覧（ツリー）/ダブルクリック
        //----------------------------------------------------------------------
        private void treeFolderAccount_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Detail dialog only opens while compress is off; with compress on, a double-click
            // does nothing beyond the tree's default behaviour.
            if (!checkFGroupCompax.Checked)
            {
                // Appending " : " guarantees a match, so a text without the separator yields its
                // full length and the whole text is used, e.g. "Users : Read" gives 5 and "Users".
                int iSign = (e.Node.Text + " : ").IndexOf(" : ", System.StringComparison.CurrentCulture);
                string sTargetPath = e.Node.Name;
                string[] sPathParts = sTargetPath.Split('/');

                // Node Name is split on '/': with at most two parts, or when part 0 equals part 2,
                // only the account text is shown; otherwise part 2 is appended in brackets, e.g.
                // "A/B/C" gives "Users (C)".
                string sAccountDisp;
                // フォルダの場合
                if (2 >= sPathParts.Length || sPathParts[0].Equals(sPathParts[2], System.StringComparison.CurrentCulture))
                {
                    sAccountDisp = e.Node.Text.Substring(0, iSign);
                }
                // サブフォルダの場合
                else
                {
                    sAccountDisp = string.Format(CultureInfo.CurrentCulture, "{0} ({1})"
                                                , e.Node.Text.Substring(0, iSign), sPathParts[2]);
                }

                // Climbs to the root of the clicked branch, because the user value is taken from
                // the root node's Name, segment 1 after splitting on '/'.
                TreeNode oNode = e.Node;
                while (null != oNode.Parent)
                {
                    oNode = oNode.Parent;
                }
                string sUser = oNode.Name.Split('/')[1];
                // Dialog receives the display label, the current folder path from textFolderPath
                // and the root's user segment, and is shown modally over this form.
                FormAclDetail MyForm = new FormAclDetail();
                MyForm.SetFormArgs(sAccountDisp, textFolderPath.Text, sUser);
                MyForm.ShowDialog(this);

            }
        }

        //----------------------------------------------------------------------
        //[共有権限]
        //フォルダ所属ユーザ一覧（ツリー）_フォルダー展開前
        //----------------------------------------------------------------------
        private void treeShareAccount_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Same pattern as the folder-rights expander, but children come from
            // ShareAccountAclExpand keyed by the Name segment before the first '/'.
            Cursor = Cursors.WaitCursor;
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
            //========== クラス生成
            ShareAccountAclExpand tree = new ShareAccountAclExpand((e.Node.Name + "/").Split('/')[0]);

            // Failures of the share expander are reported the same way as the other expanders:
            // message box plus stack trace on the console.
            try
            {
                //========== オーナー構造設定
                tree.setTree(e.Node);
            }
            catch (MyException ex)
            {
                ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                Console.WriteLine(ex.StackTrace);
            }

            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[共有権限]
        //フォルダ所属ユーザ一覧（ツリー）_フォルダー閉じる前
        //----------------------------------------------------------------------
        private void treeShareAccount_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[組み合わせ権限]
        //フォルダ所属ユーザ一覧（ツリー）_フォルダー展開前
        //----------------------------------------------------------------------
        private void treeMixAccount_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Combined-rights expander, keyed like the other two by the Name segment before the
            // first '/'.
            Cursor = Cursors.WaitCursor;
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
            //========== クラス生成
            MergeAccountAclExpand tree = new MergeAccountAclExpand((e.Node.Name + "/").Split('/')[0]);

            // MyException from the combined expander is shown and logged; the cursor is reset
            // afterwards in every case handled here.
            try
            {
                //========== オーナー構造設定
                tree.setTree(e.Node);
            }
            catch (MyException ex)
            {
                ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                Console.WriteLine(ex.StackTrace);
            }

            Cursor = Cursors.Default;
        }
        //----------------------------------------------------------------------
        //[組み合わせ権限]
        //フォルダ所属ユーザ一覧（ツリー）_フォルダー閉じる前
        //----------------------------------------------------------------------
        private void treeMixAccount_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //フォルダ所属ユーザ一覧（リスト）_ グループを展開
        //----------------------------------------------------------------------
        private void checkFGroupExpand_Click(object sender, EventArgs e)
        {
            // Keeps the toggle rule: compress is enabled only with expand on, and turning expand
            // off also clears compress before the list is rebuilt.
            Cursor = Cursors.WaitCursor;
            checkFGroupCompax.Enabled = checkFGroupExpand.Checked;
            if (!checkFGroupExpand.Checked)
            {
                checkFGroupCompax.Checked = checkFGroupExpand.Checked;
            }
            // 権限一覧表示
            dispFolderAccountAclTop(textFolderPath.Text, checkFGroupExpand.Checked, checkFGroupCompax.Checked
                , textFFilter.Text, textFDispCount.Text);
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //フォルダ所属ユーザ一覧（リスト）_ 権限を圧縮
        //----------------------------------------------------------------------
        private void checkFGroupCompax_Click(object sender, EventArgs e)
        {
            // Rebuilds only the list of the selected rights tab with the new compress value;
            // expand is necessarily on here since compress is disabled otherwise.
            Cursor = Cursors.WaitCursor;
            // 権限一覧表示
            dispFolderAccountAclTop(textFolderPath.Text, checkFGroupExpand.Checked, checkFGroupCompax.Checked
                , textFFilter.Text, textFDispCount.Text);
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）_アカウント展開前
        //----------------------------------------------------------------------
        private void treeAccountTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Account tree children are loaded on demand by AccountTreeExpand, keyed by the full
            // node Name rather than a '/' segment.
            Cursor = Cursors.WaitCursor;
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
            //========== クラス生成
            AccountTreeExpand tree = new AccountTreeExpand(e.Node.Name);

            // A MyException leaves the node as setTree left it and is reported with a message box
            // and a console stack trace.
            try
            {
                //========== オーナー構造設定
                tree.setTree(e.Node);
            }
            catch (MyException ex)
            {
                ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                Console.WriteLine(ex.StackTrace);
            }
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）/アカウント閉じる前
        //----------------------------------------------------------------------
        private void treeAccountTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）_アカウント選択
        //----------------------------------------------------------------------
        private void treeAccountTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Names without a backslash stop here, so only names like "A\b" trigger a folder
            // lookup; IndexOf returns -1 when absent.
            if (0 > e.Node.Name.IndexOf("\\", System.StringComparison.CurrentCulture)) { return; }				// ドメインの場合は権限検索させない

            // Both the display text and the Name are stored, because later handlers use
            // textAccountPath as the lookup key and textAccountName for labels.
            Cursor = Cursors.WaitCursor;
            // フォルダ一覧・共有権限一覧・組み合わせ権限一覧		
            textAccountName.Text = e.Node.Text;
            textAccountPath.Text = e.Node.Name;

            // 権限一覧表示
            dispAccountFolderAclTop(e.Node.Name, checkAGroupExpand.Checked, checkAGroupCompax.Checked
                , textAFilter.Text, textADispCount.Text);

            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）_フォルダー展開前
        //----------------------------------------------------------------------
        private void treeAccountFolder_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）/フォルダー閉じる前
        //----------------------------------------------------------------------
        private void treeAccountFolder_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）/ダブルクリック
        //----------------------------------------------------------------------
        private void treeAccountFolder_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // As on the folder side, the detail dialog opens only while compress is off.
            if (!checkAGroupCompax.Checked)
            {
                // With at most two '/' parts, or when the account text starts with part 2, the
                // label is the account text alone; otherwise part 2 is added in brackets, e.g.
                // "P/U/S" with account "Bob" gives "Bob (S)".
                string sTargetPath = e.Node.Name;
                string[] sPathParts = sTargetPath.Split('/');
                string sFolderDisp;
                // フォルダの場合
                if (2 >= sPathParts.Length || textAccountName.Text.StartsWith(sPathParts[2], System.StringComparison.CurrentCulture))
                {
                    sFolderDisp = textAccountName.Text;
                }
                // サブフォルダの場合
                else
                {
                    sFolderDisp = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", textAccountName.Text, sPathParts[2]);
                }
                // Unlike the folder-side handler, this reads user segment 1 from the clicked node
                // itself, not from the root.
                TreeNode oNode = e.Node;
                string sUser = oNode.Name.Split('/')[1];
                // Folder path for the dialog is segment 0 of the clicked node's Name, not the
                // selected account path.
                FormAclDetail MyForm = new FormAclDetail();
                MyForm.SetFormArgs(sFolderDisp, e.Node.Name.Split('/')[0], sUser);
                MyForm.ShowDialog(this);
            }
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）_アカウント展開前
        //----------------------------------------------------------------------
        private void treeAccountShare_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）/アカウント閉じる前
        //----------------------------------------------------------------------
        private void treeAccountShare_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）_アカウント展開前
        //----------------------------------------------------------------------
        private void treeAccountMix_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（ツリー）/アカウント閉じる前
        //----------------------------------------------------------------------
        private void treeAccountMix_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // フォーカスをあわせておく
            e.Node.TreeView.SelectedNode = e.Node;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（リスト）_ グループを展開
        //----------------------------------------------------------------------
        private void checkAGroupExpand_Click(object sender, EventArgs e)
        {
            // Same toggle rule as the folder side: compress is enabled only with expand on and is
            // cleared when expand is cleared.
            Cursor = Cursors.WaitCursor;
            checkAGroupCompax.Enabled = checkAGroupExpand.Checked;
            if (!checkAGroupExpand.Checked)
            {
                checkAGroupCompax.Checked = checkAGroupExpand.Checked;
            }
            // 権限一覧表示
            dispAccountFolderAclTop(textAccountPath.Text, checkAGroupExpand.Checked, checkAGroupCompax.Checked
                , textAFilter.Text, textADispCount.Text);
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧（リスト）_ 権限を圧縮
        //----------------------------------------------------------------------
        private void checkAGroupCompax_Click(object sender, EventArgs e)
        {
            // Rebuilds the selected account-side rights tab using the stored account path and the
            // hidden filter and count boxes.
            Cursor = Cursors.WaitCursor;
            // 権限一覧表示
            dispAccountFolderAclTop(textAccountPath.Text, checkAGroupExpand.Checked, checkAGroupCompax.Checked
                , textAFilter.Text, textADispCount.Text);
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //メインタブコントロールの切替（アカウントによるフォルダー一覧/アカウント一覧）
        //----------------------------------------------------------------------
        private void tbcMainTree_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Switching main tabs rebuilds that side's top-level tree unless its Tag equals
            // exactly "\t0\t0"; dispInit sets the Tags to "", so the first switch after a reset
            // always reloads.
            Cursor = Cursors.WaitCursor;
            switch (tbcMainTree.SelectedIndex)
            {
                // フォルダー権限一覧
                case 0:
                    // Comparison is by string value, so a null Tag also counts as different and
                    // causes a rebuild.
                    if (!"\t0\t0".Equals(treeFolderTree.Tag))
                    {
                        setFolderTreeTop(treeFolderTree);
                    }
                    break;
                // アカウント権限一覧
                case 1:
                    if (!"\t0\t0".Equals(treeAccountTree.Tag))
                    {
                        setAccountTreeTop(treeAccountTree);
                    }
                    break;
                // Only two main tabs exist, so no other index is handled.
                default:
                    break;
            }
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[フォルダ情報]
        //アカウント一覧タブコントロールの切替（権限毎の一覧）
        //----------------------------------------------------------------------
        private void tbcFolderAcl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Reads the Tag of the tree belonging to the newly selected rights tab; a null Tag
            // becomes "" so it never matches.
            Cursor = Cursors.WaitCursor;
            // フォルダの情報
            string sPath = null;

            // The Tag strings read here are compared with path, expand and compress joined by tabs
            // below.
            switch (tbcFolderAcl.SelectedIndex)
            {
                case 0:
                    // フォルダのタグ情報（PATH/権限を圧縮）
                    sPath = (null == treeFolderTree.Tag) ? "" : treeFolderTree.Tag.ToString();
                    break;
                case 1:
                    // 共有一のタグ情報（PATH/権限を圧縮）
                    sPath = (null == treeShareAccount.Tag) ? "" : treeShareAccount.Tag.ToString();
                    break;
                case 2:
                    // 組み合わせのタグ情報（PATH/権限を圧縮）
                    sPath = (null == treeMixAccount.Tag) ? "" : treeMixAccount.Tag.ToString();
                    break;
                default:
                    break;
            }
            // 切り替えて表示するフォルダPATHと画面情報が異なるなら表示を切り替える
            if (!string.Format("{0}\t{1}\t{2}", textFolderPath.Text, checkFGroupExpand.Checked, checkFGroupCompax.Checked).Equals(sPath))
            {
                // When textFolderPath is empty this call returns at once, so switching tabs before
                // any folder is selected shows nothing.
                dispFolderAccountAclTop(textFolderPath.Text, checkFGroupExpand.Checked, checkFGroupCompax.Checked
                    , textFFilter.Text, textFDispCount.Text);
            }

            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[アカウント情報]
        //フォルダ一覧タブコントロールの切替（権限毎の一覧）
        //----------------------------------------------------------------------
        private void tbcAccountAcl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Account-side equivalent: reads the selected tab tree's Tag, null becoming "", to
            // decide on a redraw.
            Cursor = Cursors.WaitCursor;
            string sPath = null;

            // No default branch is needed; any other index leaves sPath null and the comparison
            // below forces a redraw.
            switch (tbcAccountAcl.SelectedIndex)
            {
                // フォルダのタグ情報（PATH/権限を圧縮）
                case 0:
                    sPath = (null == treeAccountFolder.Tag) ? "" : treeAccountFolder.Tag.ToString();
                    break;
                // 共有一のタグ情報（PATH/権限を圧縮）
                case 1:
                    sPath = (null == treeAccountShare.Tag) ? "" : treeAccountShare.Tag.ToString();
                    break;
                // 組み合わせのタグ情報（PATH/権限を圧縮）
                case 2:
                    sPath = (null == treeAccountMix.Tag) ? "" : treeAccountMix.Tag.ToString();
                    break;
            }
            // 切り替えて表示するフォルダPATHと画面情報が異なるなら表示を切り替える
            if (!string.Format("{0}\t{1}\t{2}", textAccountPath.Text, checkAGroupExpand.Checked, checkAGroupCompax.Checked).Equals(sPath))
            {
                // Returns early inside the helper when no account has been selected yet.
                dispAccountFolderAclTop(textAccountPath.Text, checkAGroupExpand.Checked, checkAGroupCompax.Checked
                    , textAFilter.Text, textADispCount.Text);
            }
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        //[フォルダ一覧]検索条件ボタン
        //----------------------------------------------------------------------
        private void buttonFSearch_Click(object sender, EventArgs e)
        {
            // Filter dialog gets the main tab index as text ("0" or "1") plus the current filter
            // and count; on OK the values are read back from sFFilter and sFDispCount.
            FormFilter MyForm = new FormFilter();
            MyForm.SetFormArgs(tbcMainTree.SelectedIndex.ToString(CultureInfo.CurrentCulture), sFFilter, sFDispCount);
            // 設定画面が呼ばれたら求め初期化
            if (DialogResult.OK == MyForm.ShowDialog(this))
            {
                // New values are copied into the hidden boxes, which the display calls read; the
                // summary line is built only when at least one of them is set.
                Cursor = Cursors.WaitCursor;
                textFFilter.Text = sFFilter;
                textFDispCount.Text = sFDispCount;

                if (string.IsNullOrEmpty(textFFilter.Text) && string.IsNullOrEmpty(textFDispCount.Text))
                {
                    textFSearchFilter.Text = "";
                }
                else
                {
                    // Summary format, e.g. filter "abc" and count "100" give "*abc* / 100件 のみ表示";
                    // count only gives " / 100件 のみ表示".
                    textFSearchFilter.Text = (string.IsNullOrEmpty(textFFilter.Text) ? "" : "*" + textFFilter.Text + "*")
                                + (string.IsNullOrEmpty(textFDispCount.Text) ? "" : " / " + textFDispCount.Text + "件") + " のみ表示";
                }

                // All three folder-side lists are emptied and their Tags cleared, so the other
                // tabs rebuild with the new filter when next selected, not only the current one.
                treeFolderAccount.Nodes.Clear();
                treeShareAccount.Nodes.Clear();
                treeMixAccount.Nodes.Clear();
                treeFolderAccount.Tag = "";
                treeShareAccount.Tag = "";
                treeMixAccount.Tag = "";
                // 権限一覧表示
                dispFolderAccountAclTop(textFolderPath.Text, checkFGroupExpand.Checked, checkFGroupCompax.Checked
                    , textFFilter.Text, textFDispCount.Text);
                Cursor = Cursors.Default;
            }
        }

        //----------------------------------------------------------------------
        //[アカウント一覧]検索条件ボタン
        //----------------------------------------------------------------------
        private void buttonASearch_Click(object sender, System.EventArgs e)
        {
            // Account-side filter dialog, seeded from sAFilter and sADispCount; same OK-only
            // handling as the folder side.
            FormFilter MyForm = new FormFilter();
            MyForm.SetFormArgs(tbcMainTree.SelectedIndex.ToString(CultureInfo.CurrentCulture), sAFilter, sADispCount);

            // 設定画面が呼ばれたら求め初期化
            if (DialogResult.OK == MyForm.ShowDialog(this))
            {
                // Copies the chosen filter and count into the hidden account-side boxes that later
                // display calls read.
                Cursor = Cursors.WaitCursor;
                textAFilter.Text = sAFilter;
                textADispCount.Text = sADispCount;

                // Summary is blank when both values are empty; otherwise the same "*filter* /
                // count件 のみ表示" format is used.
                if (string.IsNullOrEmpty(textAFilter.Text) && string.IsNullOrEmpty(textADispCount.Text))
                {
                    textASearchFilter.Text = "";
                }
                else
                {
                    textASearchFilter.Text = (string.IsNullOrEmpty(textAFilter.Text) ? "" : "*" + textAFilter.Text + "*")
                                + (string.IsNullOrEmpty(textADispCount.Text) ? "" : " / " + textADispCount.Text + "件") + " のみ表示";
                }
                // ノードを空に
                treeAccountFolder.Nodes.Clear();
                // Clearing all three account-side Tags forces each tab to rebuild with the new
                // filter when it is next selected.
                treeAccountShare.Nodes.Clear();
                treeAccountMix.Nodes.Clear();
                treeAccountFolder.Tag = "";
                treeAccountShare.Tag = "";
                treeAccountMix.Tag = "";
                // 権限一覧表示
                dispAccountFolderAclTop(textAccountPath.Text, checkAGroupExpand.Checked, checkAGroupCompax.Checked
                    , textAFilter.Text, textADispCount.Text);
                // Cursor is restored only on the OK path, the only path that set it.
                Cursor = Cursors.Default;
            }

        }

        //----------------------------------------------------------------------
        //[フォルダ一覧]CSV出力ボタン
        //----------------------------------------------------------------------
        private void buttonFCsvExport_Click(object sender, EventArgs e)
        {
            // Exporter type and default file name stem follow the selected rights tab; the folder
            // path and toggles come from the same controls the on-screen list uses.
            CsvViewBase CsvOuter = null;
            string sTabName = null;
            switch (tbcFolderAcl.SelectedIndex)
            {
                // フォルダ権限
                case 0:
                    // Folder-side exporters also receive the include-subfolders checkbox, which
                    // the account-side exporters do not take.
                    sTabName = "FolderAccount";
                    CsvOuter = new FolderAccountAclCsv(textFolderPath.Text, checkFGroupExpand.Checked
                                            , checkFGroupCompax.Checked, checkFCsvRcc.Checked);
                    break;
                // 共有権限
                case 1:
                    sTabName = "ShareAccount";
                    // The share export converts the folder path with cnvSharePath first, matching
                    // what dispFolderAccountAclTop does for the share tab.
                    string strPath = ADFolderUtil.cnvSharePath(textFolderPath.Text);
                    CsvOuter = new ShareAccountAclCsv(strPath, checkFGroupExpand.Checked, checkFGroupCompax.Checked, checkFCsvRcc.Checked);
                    break;
                // 組み合わせ権限
                case 2:
                    sTabName = "MergeAccount";
                    CsvOuter = new MergeAccountAclCsv(textFolderPath.Text, checkFGroupExpand.Checked
                                            , checkFGroupCompax.Checked, checkFCsvRcc.Checked);
                    break;
                default:
                    break;
            }

            // File name suffix is chosen from the expand and compress toggles inside outputCsv.
            outputCsv(CsvOuter, sTabName, checkFGroupExpand.Checked, checkFGroupCompax.Checked);
        }

        //----------------------------------------------------------------------
        //[アカウント一覧]CSV出力ボタン
        //----------------------------------------------------------------------
        private void buttonACsvExport_Click(object sender, EventArgs e)
        {
            // Account-side exporters are built from the hidden account path and the two toggles
            // only.
            CsvViewBase CsvOuter = null;
            string sTabName = null;
            switch (tbcAccountAcl.SelectedIndex)
            {
                // フォルダ権限
                case 0:
                    // The stem doubles as the default file name, e.g. "AccountFolder" with expand
                    // and compress on becomes "AccountFolderCompaxAcl.csv".
                    sTabName = "AccountFolder";
                    CsvOuter = new AccountFolderAclCsv(textAccountPath.Text, checkAGroupExpand.Checked, checkAGroupCompax.Checked);
                    break;
                // 共有権限
                case 1:
                    sTabName = "AccountShare";
                    CsvOuter = new AccountShareAclCsv(textAccountPath.Text, checkAGroupExpand.Checked, checkAGroupCompax.Checked);
                    break;
                // 組み合わせ権限
                case 2:
                    sTabName = "AccountMerge";
                    CsvOuter = new AccountMergeAclCsv(textAccountPath.Text, checkAGroupExpand.Checked, checkAGroupCompax.Checked);
                    break;
                default:
                    break;
            }
            // Same save dialog and error handling as the folder-side export.
            outputCsv(CsvOuter, sTabName, checkAGroupExpand.Checked, checkAGroupCompax.Checked);
        }

        #endregion --> ツリー、タブイベント

        #region メニューイベント処理

        //----------------------------------------------------------------------
        //[メニュー]パス検索条件
        //----------------------------------------------------------------------
        private void menuSetting_Click(object sender, System.EventArgs e)
        {
            // After OK the utility state is re-initialised and dispInit clears and reloads every
            // tree, discarding any selection, filter summary aside.
            FormSetting MyForm = new FormSetting();

            // 設定画面が呼ばれたら求め初期化
            if (DialogResult.OK == MyForm.ShowDialog(this))
            {
                ADFolderUtil.inits();
                dispInit();
            }
        }

        //----------------------------------------------------------------------
        //[メニュー]登録情報
        //----------------------------------------------------------------------
        private void menuRegist_Click(object sender, System.EventArgs e)
        {
            // On OK the title is recomputed from the current licence check and both links are
            // hidden.
            FormRegist MyForm = new FormRegist();

            // 情報画面から戻ったら製品版に切り替え
            if (DialogResult.OK == MyForm.ShowDialog(this))
            {
                // タイトルバー
                Text = ADFolderUtil.cvsFormHeader("ADFolder", ADFolderUtil.checkFileVal(ConfigurationSettings.AppSettings["CheckVal"]));
                linkFolder.Visible = false;
                linkAccount.Visible = false;
            }
        }

        //----------------------------------------------------------------------
        //[メニュー]バージョン情報
        //----------------------------------------------------------------------
        private void menuVersion_Click(object sender, System.EventArgs e)
        {
            // Shown without an owner, unlike the other dialogs opened from this form.
            FormVersions MyForm = new FormVersions();
            MyForm.ShowDialog();
        }

        //----------------------------------------------------------------------
        //[メニュー]Helps
        //----------------------------------------------------------------------
        private void menuHelps_Click(object sender, System.EventArgs e)
        {
            // Help page is looked up next to the running assembly; a trailing backslash is added
            // only when missing so the join has exactly one separator.
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!dir.EndsWith("\\")) { dir += "\\"; }
            Process.Start(dir + "ADFolderHelp.html");
        }

        //----------------------------------------------------------------------
        //[リンク]製品版案内（フォルダー）
        //----------------------------------------------------------------------
        private void linkFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vendor.example/products/ad-folder/");
        }

        //----------------------------------------------------------------------
        //[リンク]製品版案内（アカウント）
        //----------------------------------------------------------------------
        private void linkAccount_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vendor.example/products/ad-folder/");
        }

        #endregion  -->メニューイベント

        #region 自作メソッド

        //----------------------------------------------------------------------
        // 初期化処理
        //----------------------------------------------------------------------
        private void dispInit()
        {
            // Resets both sides to an empty state: trees, path boxes, tab selections, Tags and
            // toggles, then loads the folder top level.
            Cursor = Cursors.WaitCursor;
            // ツリーを空に
            treeFolderTree.Nodes.Clear();
            // Main tab is set to 0 next; if it was 1, that assignment raises SelectedIndexChanged,
            // whose handler runs before the Tags below are cleared.
            treeAccountTree.Nodes.Clear();
            // フォーカスをフォルダツリーに
            tbcMainTree.SelectedIndex = 0;
            // タグに空
            treeFolderTree.Tag = "";
            // Empty Tags never equal the "\t0\t0" marker, so the next switch to either main tab
            // reloads its top level.
            treeAccountTree.Tag = "";
            // テキストボックスを空に
            textFolderPath.Text = "";
            // ツリーを空に
            treeFolderAccount.Nodes.Clear();
            treeShareAccount.Nodes.Clear();
            treeMixAccount.Nodes.Clear();
            // タブフォーカスを一つ目に
            tbcFolderAcl.SelectedIndex = 0;
            // ノード情報を一つ目に
            treeFolderAccount.Tag = "";
            // Empty Tags also fail the path-and-toggle key compare in the rights tab handlers,
            // forcing a rebuild on the next tab change.
            treeShareAccount.Tag = "";
            treeMixAccount.Tag = "";
            // チェックボックス
            checkFGroupExpand.Checked = false;
            // Matches the designer state: compress off and disabled until expand is turned on.
            checkFGroupCompax.Checked = false;
            checkFGroupCompax.Enabled = false;

            // テキストボックスを空に
            textAccountPath.Text = "";
            // Clearing the account path makes dispAccountFolderAclTop return early until a new
            // account is selected.
            textAccountName.Text = "";
            // ツリーを空に
            treeAccountFolder.Nodes.Clear();
            // Account-side lists are emptied so no results from a previous account or settings
            // remain visible.
            treeAccountShare.Nodes.Clear();
            treeAccountMix.Nodes.Clear();
            // タブフォーカスを一つ目に
            tbcAccountAcl.SelectedIndex = 0;
            // ノード情報を一つ目に
            treeAccountFolder.Tag = "";
            // Cleared Tags force each account-side tab to redraw when it is next shown.
            treeAccountShare.Tag = "";
            treeAccountMix.Tag = "";
            // チェックボックス
            checkAGroupExpand.Checked = false;
            // Account-side compress is disabled here even though the designer leaves it enabled;
            // after this it follows the expand toggle.
            checkAGroupCompax.Checked = false;
            checkAGroupCompax.Enabled = false;

            // SelectedIndex was set to 0 above, so this switch takes the folder branch and loads
            // the folder tree's top level.
            switch (tbcMainTree.SelectedIndex)
            {
                // フォルダー権限一覧
                case 0:
                    setFolderTreeTop(treeFolderTree);
                    break;
                // アカウント権限一覧
                case 1:
                    setAccountTreeTop(treeAccountTree);
                    break;
                default:
                    break;
            }
            Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------
        // フォルダ情報_ツリー//第一階層のフォルダツリー構造設定
        //----------------------------------------------------------------------
        private static void setFolderTreeTop(TreeView oTree)
        {
            // Static helper: builds the first level of the given tree, reporting a MyException
            // with a message box and console stack trace instead of throwing.
            FolderTreeTop tree = new FolderTreeTop();
            try
            {
                tree.setTree(oTree);
            }
            catch (MyException ex)
            {
                ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                Console.WriteLine(ex.StackTrace);
            }
        }

        //----------------------------------------------------------------------
        // アカウント一覧_ツリー//第一階層のフォルダツリー構造設定
        //----------------------------------------------------------------------
        private static void setAccountTreeTop(TreeView oTree)
        {
            // Account-tree counterpart: fills the first level of the given tree and reports
            // MyException the same way.
            AccountTreeTop tree = new AccountTreeTop();
            try
            {
                tree.setTree(oTree);
            }
            catch (MyException ex)
            {
                ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                Console.WriteLine(ex.StackTrace);
            }
        }

        //----------------------------------------------------------------------
        //アカウント権限一覧[1]アカウントフォルダーのアカウント権限一覧の表示
        //----------------------------------------------------------------------
        private void dispFolderAccountAclTop(string sFolderPath, bool bExpand, bool bCompax, string sFilter, string sDispCount)
        {
            // Nothing is drawn until a folder has been selected; callers pass the path from
            // textFolderPath.
            if (string.IsNullOrEmpty(sFolderPath))
            {
                return;
            }

            // Builds the list for the selected rights tab only; each case constructs its own
            // builder and fills its own TreeView.
            TreeViewBase treeB;
            switch (tbcFolderAcl.SelectedIndex)
            {

                // フォルダ権限一覧
                case 0:
                    // The count text gets a leading "0" so an empty string parses as 0 and "50"
                    // becomes "050", i.e. 50.
                    treeB = new FolderAccountAclTop(sFolderPath, bExpand, bCompax, sFilter, long.Parse("0" + sDispCount, CultureInfo.CurrentCulture));
                    try
                    {
                        treeB.setTree(treeFolderAccount);
                    }
                    catch (MyException ex)
                    {
                        ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                        Console.WriteLine(ex.StackTrace);
                    }
                    break;
                // 共有権限一覧
                case 1:
                    // The share list uses the path converted by cnvSharePath, the same conversion
                    // the share CSV export applies.
                    string strPath = ADFolderUtil.cnvSharePath(sFolderPath);
                    treeB = new ShareAccountAclTop(strPath, bExpand, bCompax, sFilter, long.Parse("0" + sDispCount, CultureInfo.CurrentCulture));
                    try
                    {
                        treeB.setTree(treeShareAccount);
                    }
                    catch (MyException ex)
                    {
                        ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                        Console.WriteLine(ex.StackTrace);
                    }
                    break;
                case 2:
                    // Combined list uses the unconverted folder path, like the folder-rights list.
                    treeB = new MergeAccountAclTop(sFolderPath, bExpand, bCompax, sFilter, long.Parse("0" + sDispCount, CultureInfo.CurrentCulture));
                    try
                    {
                        treeB.setTree(treeMixAccount);
                    }
                    catch (MyException ex)
                    {
                        ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                        Console.WriteLine(ex.StackTrace);
                    }
                    break;
                default:
                    break;
            }
        }

        //----------------------------------------------------------------------
        //アカウント権限一覧[1]アカウントのアカウントフォルダー別権限一覧の表示
        //----------------------------------------------------------------------
        private void dispAccountFolderAclTop(string sAccountPath, bool bExpand, bool bCompax, string sFilter, string sDispCount)
        {
            // Nothing is drawn until an account with a backslash in its Name has been selected.
            if (string.IsNullOrEmpty(sAccountPath))
            {
                return;
            }

            TreeViewBase treeB;
            switch (tbcAccountAcl.SelectedIndex)
            {
                // フォルダ権限一覧
                case 0:
                    // Same "0" prefix parsing of the count limit: "" gives 0, "20" gives 20.
                    treeB = new AccountFolderAclTop(sAccountPath, bExpand, bCompax, sFilter, long.Parse("0" + sDispCount, CultureInfo.CurrentCulture));
                    try
                    {
                        treeB.setTree(treeAccountFolder);
                    }
                    catch (MyException ex)
                    {
                        ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                        Console.WriteLine(ex.StackTrace);
                    }
                    break;
                // 共有権限一覧
                case 1:
                    // Share list for the account, filling treeAccountShare.
                    treeB = new AccountShareAclTop(sAccountPath, bExpand, bCompax, sFilter, long.Parse("0" + sDispCount, CultureInfo.CurrentCulture));
                    try
                    {
                        treeB.setTree(treeAccountShare);
                    }
                    catch (MyException ex)
                    {
                        ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                        Console.WriteLine(ex.StackTrace);
                    }
                    break;
                // 組み合わせ権限一覧
                case 2:
                    // Combined list for the account, filling treeAccountMix.
                    treeB = new AccountMergeAclTop(sAccountPath, bExpand, bCompax, sFilter, long.Parse("0" + sDispCount, CultureInfo.CurrentCulture));
                    try
                    {
                        treeB.setTree(treeAccountMix);
                    }
                    catch (MyException ex)
                    {
                        ADFolderWinUtil.MsgBox("Eデータが参照できませんでした。");
                        Console.WriteLine(ex.StackTrace);
                    }
                    break;
                default:
                    break;
            }
        }

        //----------------------------------------------------------------------
        // CSVファイルを出力
        //----------------------------------------------------------------------			
        // csvOuter:出力データ, fileName:ファイルのタイトル, groupExpand:グループを展開, groupCompax:権限を圧縮
        //----------------------------------------------------------------------        
        private void outputCsv(CsvViewBase csvOuter, string fileName, bool groupExpand, bool groupCompax)
        {
            // The default file name is the stem plus a toggle suffix plus "Acl.csv": no suffix
            // with expand off, "Expand" with expand only, "Compax" with both, e.g.
            // "FolderAccountExpandAcl.csv".
            SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            if (!groupExpand) { fileName = fileName ?? ""; }
            else if (!groupCompax) { fileName += "Expand"; }
            else { fileName += "Compax"; }

            //標準ファイル名
            saveFileDialog1.FileName = fileName + "Acl.csv";

            // [ファイルの種類] に表示される選択肢を指定する
            saveFileDialog1.Filter = "CSVファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";

            //タイトル
            saveFileDialog1.Title = "保存ファイル指定";

            // Writing happens only after the user confirms a path; the exporter receives the
            // dialog itself and reads the chosen file from it.
            if (DialogResult.OK == saveFileDialog1.ShowDialog())
            {
                try
                {
                    // The success message is shown only if outCsv returns normally; MyException
                    // and IOException both produce the same failure message and a console stack
                    // trace.
                    csvOuter.outCsv(saveFileDialog1);
                    ADFolderWinUtil.MsgBox("ICSVを保存しました。");
                }
                catch (MyException ex)
                {
                    ADFolderWinUtil.MsgBox("ECSVが出力できませんでした。");
                    Console.WriteLine(ex.StackTrace);
                }
                catch (IOException ex)
                {
                    ADFolderWinUtil.MsgBox("ECSVが出力できませんでした。");
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }

        #endregion  -->自作メソッド

        #region デザイナ生成メソッド

        //----------------------------------------------------------------------
        // フォームで使用されているリソースに後処理を実行
        //----------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Components registered in the designer container, such as the two image lists, are
            // disposed only on explicit disposal and only when the container exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //----------------------------------------------------------------------
        // デザイナ サポートに必要なメソッドです。この部分の内容を
        // コード エディタで変更しないでください。
        //----------------------------------------------------------------------
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMainForm));
            this.tbcMainTree = new System.Windows.Forms.TabControl();
            this.tabFolderTree = new System.Windows.Forms.TabPage();
            this.splitFolderTree = new System.Windows.Forms.SplitContainer();
            this.treeFolderTree = new System.Windows.Forms.TreeView();
            this.imageListFolder = new System.Windows.Forms.ImageList(this.components);
            this.linkFolder = new System.Windows.Forms.LinkLabel();
            this.textFFilter = new System.Windows.Forms.TextBox();
            this.textFDispCount = new System.Windows.Forms.TextBox();
            this.labelFolderPath = new System.Windows.Forms.Label();
            this.checkFCsvRcc = new System.Windows.Forms.CheckBox();
            this.checkFGroupCompax = new System.Windows.Forms.CheckBox();
            this.buttonFCsvExport = new System.Windows.Forms.Button();
            this.textFolderPath = new System.Windows.Forms.TextBox();
            this.tbcFolderAcl = new System.Windows.Forms.TabControl();
            this.tabFolderAccount = new System.Windows.Forms.TabPage();
            this.treeFolderAccount = new System.Windows.Forms.TreeView();
            this.imageListAccount = new System.Windows.Forms.ImageList(this.components);
            this.tabShareAccount = new System.Windows.Forms.TabPage();
            this.treeShareAccount = new System.Windows.Forms.TreeView();
            this.tabMixAccount = new System.Windows.Forms.TabPage();
            this.treeMixAccount = new System.Windows.Forms.TreeView();
            this.checkFGroupExpand = new System.Windows.Forms.CheckBox();
            this.buttonFSearch = new System.Windows.Forms.Button();
            this.textFSearchFilter = new System.Windows.Forms.TextBox();
            this.tabAccountTree = new System.Windows.Forms.TabPage();
            this.splitAccountTree = new System.Windows.Forms.SplitContainer();
            this.treeAccountTree = new System.Windows.Forms.TreeView();
            this.linkAccount = new System.Windows.Forms.LinkLabel();
            this.textAFilter = new System.Windows.Forms.TextBox();
            this.textADispCount = new System.Windows.Forms.TextBox();
            this.textAccountName = new System.Windows.Forms.TextBox();
            this.textAccountPath = new System.Windows.Forms.TextBox();
            this.checkAGroupCompax = new System.Windows.Forms.CheckBox();
            this.checkAGroupExpand = new System.Windows.Forms.CheckBox();
            this.textASearchFilter = new System.Windows.Forms.TextBox();
            this.buttonASearch = new System.Windows.Forms.Button();
            this.labelAccountPath = new System.Windows.Forms.Label();
            this.checkACsvRcc = new System.Windows.Forms.CheckBox();
            this.buttonACsvExport = new System.Windows.Forms.Button();
            this.tbcAccountAcl = new System.Windows.Forms.TabControl();
            this.tabAccountFolder = new System.Windows.Forms.TabPage();
            this.treeAccountFolder = new System.Windows.Forms.TreeView();
            this.tabAccountShare = new System.Windows.Forms.TabPage();
            this.treeAccountShare = new System.Windows.Forms.TreeView();
            this.tabAccountMix = new System.Windows.Forms.TabPage();
            this.treeAccountMix = new System.Windows.Forms.TreeView();
            this.menuForm = new System.Windows.Forms.MenuStrip();
            this.menuEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelps = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRegist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.tbcMainTree.SuspendLayout();
            this.tabFolderTree.SuspendLayout();
            this.splitFolderTree.Panel1.SuspendLayout();
            this.splitFolderTree.Panel2.SuspendLayout();
            this.splitFolderTree.SuspendLayout();
            this.tbcFolderAcl.SuspendLayout();
            this.tabFolderAccount.SuspendLayout();
            this.tabShareAccount.SuspendLayout();
            this.tabMixAccount.SuspendLayout();
            this.tabAccountTree.SuspendLayout();
            this.splitAccountTree.Panel1.SuspendLayout();
            this.splitAccountTree.Panel2.SuspendLayout();
            this.splitAccountTree.SuspendLayout();
            this.tbcAccountAcl.SuspendLayout();
            this.tabAccountFolder.SuspendLayout();
            this.tabAccountShare.SuspendLayout();
            this.tabAccountMix.SuspendLayout();
            this.menuForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbcMainTree
            // 
            this.tbcMainTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbcMainTree.Controls.Add(this.tabFolderTree);
            this.tbcMainTree.Controls.Add(this.tabAccountTree);
            this.tbcMainTree.Location = new System.Drawing.Point(3, 27);
            this.tbcMainTree.Name = "tbcMainTree";
            this.tbcMainTree.SelectedIndex = 0;
            this.tbcMainTree.Size = new System.Drawing.Size(989, 659);
            this.tbcMainTree.TabIndex = 0;
            this.tbcMainTree.SelectedIndexChanged += new System.EventHandler(this.tbcMainTree_SelectedIndexChanged);
            // 
            // tabFolderTree
            // 
            this.tabFolderTree.BackColor = System.Drawing.SystemColors.Control;
            this.tabFolderTree.Controls.Add(this.splitFolderTree);
            this.tabFolderTree.Location = new System.Drawing.Point(4, 21);
            this.tabFolderTree.Name = "tabFolderTree";
            this.tabFolderTree.Size = new System.Drawing.Size(981, 634);
            this.tabFolderTree.TabIndex = 0;
            this.tabFolderTree.Text = "フォルダーツリー";
            // 
            // splitFolderTree
            // 
            this.splitFolderTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitFolderTree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitFolderTree.Location = new System.Drawing.Point(0, 0);
            this.splitFolderTree.Name = "splitFolderTree";
            // 
            // splitFolderTree.Panel1
            // 
            this.splitFolderTree.Panel1.Controls.Add(this.treeFolderTree);
            // 
            // splitFolderTree.Panel2
            // 
            this.splitFolderTree.Panel2.Controls.Add(this.linkFolder);
            this.splitFolderTree.Panel2.Controls.Add(this.textFFilter);
            this.splitFolderTree.Panel2.Controls.Add(this.textFDispCount);
            this.splitFolderTree.Panel2.Controls.Add(this.labelFolderPath);
            this.splitFolderTree.Panel2.Controls.Add(this.checkFCsvRcc);
            this.splitFolderTree.Panel2.Controls.Add(this.checkFGroupCompax);
            this.splitFolderTree.Panel2.Controls.Add(this.buttonFCsvExport);
            this.splitFolderTree.Panel2.Controls.Add(this.textFolderPath);
            this.splitFolderTree.Panel2.Controls.Add(this.tbcFolderAcl);
            this.splitFolderTree.Panel2.Controls.Add(this.checkFGroupExpand);
            this.splitFolderTree.Panel2.Controls.Add(this.buttonFSearch);
            this.splitFolderTree.Panel2.Controls.Add(this.textFSearchFilter);
            this.splitFolderTree.Size = new System.Drawing.Size(981, 634);
            this.splitFolderTree.SplitterDistance = 327;
            this.splitFolderTree.TabIndex = 10;
            // 
            // treeFolderTree
            // 
            this.treeFolderTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeFolderTree.ImageIndex = 0;
            this.treeFolderTree.ImageList = this.imageListFolder;
            this.treeFolderTree.Indent = 19;
            this.treeFolderTree.Location = new System.Drawing.Point(2, 3);
            this.treeFolderTree.Name = "treeFolderTree";
            this.treeFolderTree.SelectedImageIndex = 0;
            this.treeFolderTree.Size = new System.Drawing.Size(319, 625);
            this.treeFolderTree.TabIndex = 0;
            this.treeFolderTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFolderTree_BeforeExpand);
            this.treeFolderTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFolderTree_BeforeCollapse);
            this.treeFolderTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeFolderTree_AfterSelect);
            // 
            // imageListFolder
            // 
            this.imageListFolder.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFolder.ImageStream")));
            this.imageListFolder.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListFolder.Images.SetKeyName(0, "none");
            this.imageListFolder.Images.SetKeyName(1, "ShareClose");
            this.imageListFolder.Images.SetKeyName(2, "ShareOpen");
            this.imageListFolder.Images.SetKeyName(3, "FolderClose");
            this.imageListFolder.Images.SetKeyName(4, "FolderOpen");
            // 
            // linkFolder
            // 
            this.linkFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkFolder.AutoSize = true;
            this.linkFolder.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.linkFolder.Location = new System.Drawing.Point(240, 601);
            this.linkFolder.Name = "linkFolder";
            this.linkFolder.Size = new System.Drawing.Size(396, 24);
            this.linkFolder.TabIndex = 12;
            this.linkFolder.TabStop = true;
            this.linkFolder.Text = "『AD-Folder』 製品版のお求めはこちら";
            this.linkFolder.Visible = false;
            this.linkFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFolder_LinkClicked);
            // 
            // textFFilter
            // 
            this.textFFilter.BackColor = System.Drawing.Color.Red;
            this.textFFilter.Location = new System.Drawing.Point(65, 38);
            this.textFFilter.Name = "textFFilter";
            this.textFFilter.Size = new System.Drawing.Size(14, 19);
            this.textFFilter.TabIndex = 11;
            this.textFFilter.Visible = false;
            // 
            // textFDispCount
            // 
            this.textFDispCount.BackColor = System.Drawing.Color.Red;
            this.textFDispCount.Location = new System.Drawing.Point(56, 38);
            this.textFDispCount.Name = "textFDispCount";
            this.textFDispCount.Size = new System.Drawing.Size(14, 19);
            this.textFDispCount.TabIndex = 10;
            this.textFDispCount.Visible = false;
            // 
            // labelFolderPath
            // 
            this.labelFolderPath.AutoSize = true;
            this.labelFolderPath.Location = new System.Drawing.Point(7, 12);
            this.labelFolderPath.Name = "labelFolderPath";
            this.labelFolderPath.Size = new System.Drawing.Size(62, 12);
            this.labelFolderPath.TabIndex = 1;
            this.labelFolderPath.Text = "フォルダー名";
            // 
            // checkFCsvRcc
            // 
            this.checkFCsvRcc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkFCsvRcc.AutoSize = true;
            this.checkFCsvRcc.Location = new System.Drawing.Point(85, 605);
            this.checkFCsvRcc.Name = "checkFCsvRcc";
            this.checkFCsvRcc.Size = new System.Drawing.Size(79, 16);
            this.checkFCsvRcc.TabIndex = 7;
            this.checkFCsvRcc.Text = "下層を含む";
            this.checkFCsvRcc.UseVisualStyleBackColor = true;
            // 
            // checkFGroupCompax
            // 
            this.checkFGroupCompax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkFGroupCompax.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkFGroupCompax.AutoSize = true;
            this.checkFGroupCompax.Enabled = false;
            this.checkFGroupCompax.Location = new System.Drawing.Point(573, 36);
            this.checkFGroupCompax.Name = "checkFGroupCompax";
            this.checkFGroupCompax.Size = new System.Drawing.Size(63, 22);
            this.checkFGroupCompax.TabIndex = 5;
            this.checkFGroupCompax.Text = "権限圧縮";
            this.checkFGroupCompax.UseVisualStyleBackColor = true;
            this.checkFGroupCompax.Click += new System.EventHandler(this.checkFGroupCompax_Click);
            // 
            // buttonFCsvExport
            // 
            this.buttonFCsvExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonFCsvExport.Location = new System.Drawing.Point(7, 601);
            this.buttonFCsvExport.Name = "buttonFCsvExport";
            this.buttonFCsvExport.Size = new System.Drawing.Size(75, 23);
            this.buttonFCsvExport.TabIndex = 6;
            this.buttonFCsvExport.Text = "CSV出力";
            this.buttonFCsvExport.UseVisualStyleBackColor = true;
            this.buttonFCsvExport.Click += new System.EventHandler(this.buttonFCsvExport_Click);
            // 
            // textFolderPath
            // 
            this.textFolderPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textFolderPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textFolderPath.Location = new System.Drawing.Point(85, 12);
            this.textFolderPath.Name = "textFolderPath";
            this.textFolderPath.ReadOnly = true;
            this.textFolderPath.Size = new System.Drawing.Size(551, 12);
            this.textFolderPath.TabIndex = 2;
            this.textFolderPath.TabStop = false;
            // 
            // tbcFolderAcl
            // 
            this.tbcFolderAcl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbcFolderAcl.Controls.Add(this.tabFolderAccount);
            this.tbcFolderAcl.Controls.Add(this.tabShareAccount);
            this.tbcFolderAcl.Controls.Add(this.tabMixAccount);
            this.tbcFolderAcl.Location = new System.Drawing.Point(2, 65);
            this.tbcFolderAcl.Name = "tbcFolderAcl";
            this.tbcFolderAcl.SelectedIndex = 0;
            this.tbcFolderAcl.Size = new System.Drawing.Size(645, 530);
            this.tbcFolderAcl.TabIndex = 3;
            this.tbcFolderAcl.SelectedIndexChanged += new System.EventHandler(this.tbcFolderAcl_SelectedIndexChanged);
            // 
            // tabFolderAccount
            // 
            this.tabFolderAccount.Controls.Add(this.treeFolderAccount);
            this.tabFolderAccount.Location = new System.Drawing.Point(4, 21);
            this.tabFolderAccount.Name = "tabFolderAccount";
            this.tabFolderAccount.Size = new System.Drawing.Size(637, 505);
            this.tabFolderAccount.TabIndex = 0;
            this.tabFolderAccount.Text = "フォルダー権限";
            this.tabFolderAccount.UseVisualStyleBackColor = true;
            // 
            // treeFolderAccount
            // 
            this.treeFolderAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeFolderAccount.ImageIndex = 0;
            this.treeFolderAccount.ImageList = this.imageListAccount;
            this.treeFolderAccount.Indent = 19;
            this.treeFolderAccount.Location = new System.Drawing.Point(0, 3);
            this.treeFolderAccount.Name = "treeFolderAccount";
            this.treeFolderAccount.SelectedImageIndex = 0;
            this.treeFolderAccount.Size = new System.Drawing.Size(635, 499);
            this.treeFolderAccount.TabIndex = 0;
            this.treeFolderAccount.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeFolderAccount_NodeMouseDoubleClick);
            this.treeFolderAccount.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFolderAccount_BeforeExpand);
            this.treeFolderAccount.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFolderAccount_BeforeCollapse);
            // 
            // imageListAccount
            // 
            this.imageListAccount.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAccount.ImageStream")));
            this.imageListAccount.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListAccount.Images.SetKeyName(0, "none");
            this.imageListAccount.Images.SetKeyName(1, "DomainNormalUser");
            this.imageListAccount.Images.SetKeyName(2, "DomainDisableUser");
            this.imageListAccount.Images.SetKeyName(3, "DomainExpireUser");
            this.imageListAccount.Images.SetKeyName(4, "DomainGroup");
            this.imageListAccount.Images.SetKeyName(5, "DomainSystem");
            this.imageListAccount.Images.SetKeyName(6, "LocalNormalUser");
            this.imageListAccount.Images.SetKeyName(7, "LocalDisableUser");
            this.imageListAccount.Images.SetKeyName(8, "LocalExpireUse");
            this.imageListAccount.Images.SetKeyName(9, "LocalGroup");
            this.imageListAccount.Images.SetKeyName(10, "LocalSystem");
            // 
            // tabShareAccount
            // 
            this.tabShareAccount.Controls.Add(this.treeShareAccount);
            this.tabShareAccount.Location = new System.Drawing.Point(4, 21);
            this.tabShareAccount.Margin = new System.Windows.Forms.Padding(0);
            this.tabShareAccount.Name = "tabShareAccount";
            this.tabShareAccount.Padding = new System.Windows.Forms.Padding(3);
            this.tabShareAccount.Size = new System.Drawing.Size(637, 505);
            this.tabShareAccount.TabIndex = 1;
            this.tabShareAccount.Text = "共有権限";
            this.tabShareAccount.UseVisualStyleBackColor = true;
            // 
            // treeShareAccount
            // 
            this.treeShareAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeShareAccount.ImageIndex = 0;
            this.treeShareAccount.ImageList = this.imageListAccount;
            this.treeShareAccount.Indent = 19;
            this.treeShareAccount.Location = new System.Drawing.Point(0, 3);
            this.treeShareAccount.Name = "treeShareAccount";
            this.treeShareAccount.SelectedImageIndex = 0;
            this.treeShareAccount.Size = new System.Drawing.Size(635, 499);
            this.treeShareAccount.TabIndex = 0;
            this.treeShareAccount.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeShareAccount_BeforeExpand);
            this.treeShareAccount.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeShareAccount_BeforeCollapse);
            // 
            // tabMixAccount
            // 
            this.tabMixAccount.Controls.Add(this.treeMixAccount);
            this.tabMixAccount.Location = new System.Drawing.Point(4, 21);
            this.tabMixAccount.Name = "tabMixAccount";
            this.tabMixAccount.Padding = new System.Windows.Forms.Padding(3);
            this.tabMixAccount.Size = new System.Drawing.Size(637, 505);
            this.tabMixAccount.TabIndex = 2;
            this.tabMixAccount.Text = "組み合わせ";
            this.tabMixAccount.UseVisualStyleBackColor = true;
            // 
            // treeMixAccount
            // 
            this.treeMixAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeMixAccount.ImageIndex = 0;
            this.treeMixAccount.ImageList = this.imageListAccount;
            this.treeMixAccount.Indent = 19;
            this.treeMixAccount.Location = new System.Drawing.Point(0, 3);
            this.treeMixAccount.Name = "treeMixAccount";
            this.treeMixAccount.SelectedImageIndex = 0;
            this.treeMixAccount.Size = new System.Drawing.Size(635, 499);
            this.treeMixAccount.TabIndex = 0;
            this.treeMixAccount.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeMixAccount_BeforeExpand);
            this.treeMixAccount.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeMixAccount_BeforeCollapse);
            // 
            // checkFGroupExpand
            // 
            this.checkFGroupExpand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkFGroupExpand.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkFGroupExpand.AutoSize = true;
            this.checkFGroupExpand.Location = new System.Drawing.Point(490, 36);
            this.checkFGroupExpand.Name = "checkFGroupExpand";
            this.checkFGroupExpand.Size = new System.Drawing.Size(77, 22);
            this.checkFGroupExpand.TabIndex = 4;
            this.checkFGroupExpand.Text = "グループ展開";
            this.checkFGroupExpand.UseVisualStyleBackColor = true;
            this.checkFGroupExpand.Click += new System.EventHandler(this.checkFGroupExpand_Click);
            // 
            // buttonFSearch
            // 
            this.buttonFSearch.Location = new System.Drawing.Point(7, 36);
            this.buttonFSearch.Name = "buttonFSearch";
            this.buttonFSearch.Size = new System.Drawing.Size(75, 23);
            this.buttonFSearch.TabIndex = 8;
            this.buttonFSearch.Text = "検索条件";
            this.buttonFSearch.UseVisualStyleBackColor = true;
            this.buttonFSearch.Click += new System.EventHandler(this.buttonFSearch_Click);
            // 
            // textFSearchFilter
            // 
            this.textFSearchFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textFSearchFilter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textFSearchFilter.Location = new System.Drawing.Point(85, 38);
            this.textFSearchFilter.Name = "textFSearchFilter";
            this.textFSearchFilter.ReadOnly = true;
            this.textFSearchFilter.Size = new System.Drawing.Size(399, 12);
            this.textFSearchFilter.TabIndex = 9;
            this.textFSearchFilter.TabStop = false;
            // 
            // tabAccountTree
            // 
            this.tabAccountTree.BackColor = System.Drawing.SystemColors.Control;
            this.tabAccountTree.Controls.Add(this.splitAccountTree);
            this.tabAccountTree.Location = new System.Drawing.Point(4, 21);
            this.tabAccountTree.Name = "tabAccountTree";
            this.tabAccountTree.Size = new System.Drawing.Size(981, 634);
            this.tabAccountTree.TabIndex = 1;
            this.tabAccountTree.Text = "アカウントツリー";
            // 
            // splitAccountTree
            // 
            this.splitAccountTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitAccountTree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitAccountTree.Location = new System.Drawing.Point(0, 0);
            this.splitAccountTree.Name = "splitAccountTree";
            // 
            // splitAccountTree.Panel1
            // 
            this.splitAccountTree.Panel1.Controls.Add(this.treeAccountTree);
            // 
            // splitAccountTree.Panel2
            // 
            this.splitAccountTree.Panel2.Controls.Add(this.linkAccount);
            this.splitAccountTree.Panel2.Controls.Add(this.textAFilter);
            this.splitAccountTree.Panel2.Controls.Add(this.textADispCount);
            this.splitAccountTree.Panel2.Controls.Add(this.textAccountName);
            this.splitAccountTree.Panel2.Controls.Add(this.textAccountPath);
            this.splitAccountTree.Panel2.Controls.Add(this.checkAGroupCompax);
            this.splitAccountTree.Panel2.Controls.Add(this.checkAGroupExpand);
            this.splitAccountTree.Panel2.Controls.Add(this.textASearchFilter);
            this.splitAccountTree.Panel2.Controls.Add(this.buttonASearch);
            this.splitAccountTree.Panel2.Controls.Add(this.labelAccountPath);
            this.splitAccountTree.Panel2.Controls.Add(this.checkACsvRcc);
            this.splitAccountTree.Panel2.Controls.Add(this.buttonACsvExport);
            this.splitAccountTree.Panel2.Controls.Add(this.tbcAccountAcl);
            this.splitAccountTree.Size = new System.Drawing.Size(981, 634);
            this.splitAccountTree.SplitterDistance = 327;
            this.splitAccountTree.TabIndex = 1;
            // 
            // treeAccountTree
            // 
            this.treeAccountTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeAccountTree.ImageIndex = 0;
            this.treeAccountTree.ImageList = this.imageListAccount;
            this.treeAccountTree.Indent = 19;
            this.treeAccountTree.Location = new System.Drawing.Point(2, 3);
            this.treeAccountTree.Name = "treeAccountTree";
            this.treeAccountTree.SelectedImageIndex = 0;
            this.treeAccountTree.Size = new System.Drawing.Size(319, 625);
            this.treeAccountTree.TabIndex = 1;
            this.treeAccountTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeAccountTree_BeforeExpand);
            this.treeAccountTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeAccountTree_BeforeCollapse);
            this.treeAccountTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeAccountTree_AfterSelect);
            // 
            // linkAccount
            // 
            this.linkAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkAccount.AutoSize = true;
            this.linkAccount.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.linkAccount.Location = new System.Drawing.Point(240, 601);
            this.linkAccount.Name = "linkAccount";
            this.linkAccount.Size = new System.Drawing.Size(396, 24);
            this.linkAccount.TabIndex = 22;
            this.linkAccount.TabStop = true;
            this.linkAccount.Text = "『AD-Folder』 製品版のお求めはこちら";
            this.linkAccount.Visible = false;
            this.linkAccount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAccount_LinkClicked);
            // 
            // textAFilter
            // 
            this.textAFilter.BackColor = System.Drawing.Color.Red;
            this.textAFilter.Location = new System.Drawing.Point(65, 38);
            this.textAFilter.Name = "textAFilter";
            this.textAFilter.Size = new System.Drawing.Size(14, 19);
            this.textAFilter.TabIndex = 21;
            this.textAFilter.Visible = false;
            // 
            // textADispCount
            // 
            this.textADispCount.BackColor = System.Drawing.Color.Red;
            this.textADispCount.Location = new System.Drawing.Point(56, 38);
            this.textADispCount.Name = "textADispCount";
            this.textADispCount.Size = new System.Drawing.Size(14, 19);
            this.textADispCount.TabIndex = 20;
            this.textADispCount.Visible = false;
            // 
            // textAccountName
            // 
            this.textAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textAccountName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textAccountName.Location = new System.Drawing.Point(85, 12);
            this.textAccountName.Name = "textAccountName";
            this.textAccountName.ReadOnly = true;
            this.textAccountName.Size = new System.Drawing.Size(551, 12);
            this.textAccountName.TabIndex = 19;
            this.textAccountName.TabStop = false;
            // 
            // textAccountPath
            // 
            this.textAccountPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textAccountPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textAccountPath.Location = new System.Drawing.Point(85, 12);
            this.textAccountPath.Name = "textAccountPath";
            this.textAccountPath.ReadOnly = true;
            this.textAccountPath.Size = new System.Drawing.Size(551, 12);
            this.textAccountPath.TabIndex = 18;
            this.textAccountPath.TabStop = false;
            this.textAccountPath.Visible = false;
            // 
            // checkAGroupCompax
            // 
            this.checkAGroupCompax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkAGroupCompax.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkAGroupCompax.AutoSize = true;
            this.checkAGroupCompax.Location = new System.Drawing.Point(573, 36);
            this.checkAGroupCompax.Name = "checkAGroupCompax";
            this.checkAGroupCompax.Size = new System.Drawing.Size(63, 22);
            this.checkAGroupCompax.TabIndex = 13;
            this.checkAGroupCompax.Text = "権限圧縮";
            this.checkAGroupCompax.UseVisualStyleBackColor = true;
            this.checkAGroupCompax.Click += new System.EventHandler(this.checkAGroupCompax_Click);
            // 
            // checkAGroupExpand
            // 
            this.checkAGroupExpand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkAGroupExpand.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkAGroupExpand.AutoSize = true;
            this.checkAGroupExpand.Location = new System.Drawing.Point(490, 36);
            this.checkAGroupExpand.Name = "checkAGroupExpand";
            this.checkAGroupExpand.Size = new System.Drawing.Size(77, 22);
            this.checkAGroupExpand.TabIndex = 12;
            this.checkAGroupExpand.Text = "グループ展開";
            this.checkAGroupExpand.UseVisualStyleBackColor = true;
            this.checkAGroupExpand.Click += new System.EventHandler(this.checkAGroupExpand_Click);
            // 
            // textASearchFilter
            // 
            this.textASearchFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textASearchFilter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textASearchFilter.Location = new System.Drawing.Point(85, 38);
            this.textASearchFilter.Name = "textASearchFilter";
            this.textASearchFilter.ReadOnly = true;
            this.textASearchFilter.Size = new System.Drawing.Size(399, 12);
            this.textASearchFilter.TabIndex = 17;
            this.textASearchFilter.TabStop = false;
            // 
            // buttonASearch
            // 
            this.buttonASearch.Location = new System.Drawing.Point(7, 36);
            this.buttonASearch.Name = "buttonASearch";
            this.buttonASearch.Size = new System.Drawing.Size(75, 23);
            this.buttonASearch.TabIndex = 16;
            this.buttonASearch.Text = "検索条件";
            this.buttonASearch.UseVisualStyleBackColor = true;
            this.buttonASearch.Click += new System.EventHandler(this.buttonASearch_Click);
            // 
            // labelAccountPath
            // 
            this.labelAccountPath.AutoSize = true;
            this.labelAccountPath.Location = new System.Drawing.Point(7, 12);
            this.labelAccountPath.Name = "labelAccountPath";
            this.labelAccountPath.Size = new System.Drawing.Size(61, 12);
            this.labelAccountPath.TabIndex = 10;
            this.labelAccountPath.Text = "アカウント名";
            // 
            // checkACsvRcc
            // 
            this.checkACsvRcc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkACsvRcc.AutoSize = true;
            this.checkACsvRcc.Location = new System.Drawing.Point(85, 605);
            this.checkACsvRcc.Name = "checkACsvRcc";
            this.checkACsvRcc.Size = new System.Drawing.Size(79, 16);
            this.checkACsvRcc.TabIndex = 15;
            this.checkACsvRcc.Text = "下層を含む";
            this.checkACsvRcc.UseVisualStyleBackColor = true;
            this.checkACsvRcc.Visible = false;
            // 
            // buttonACsvExport
            // 
            this.buttonACsvExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonACsvExport.Location = new System.Drawing.Point(7, 601);
            this.buttonACsvExport.Name = "buttonACsvExport";
            this.buttonACsvExport.Size = new System.Drawing.Size(75, 23);
            this.buttonACsvExport.TabIndex = 14;
            this.buttonACsvExport.Text = "CSV出力";
            this.buttonACsvExport.UseVisualStyleBackColor = true;
            this.buttonACsvExport.Click += new System.EventHandler(this.buttonACsvExport_Click);
            // 
            // tbcAccountAcl
            // 
            this.tbcAccountAcl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbcAccountAcl.Controls.Add(this.tabAccountFolder);
            this.tbcAccountAcl.Controls.Add(this.tabAccountShare);
            this.tbcAccountAcl.Controls.Add(this.tabAccountMix);
            this.tbcAccountAcl.Location = new System.Drawing.Point(2, 65);
            this.tbcAccountAcl.Name = "tbcAccountAcl";
            this.tbcAccountAcl.SelectedIndex = 0;
            this.tbcAccountAcl.Size = new System.Drawing.Size(645, 530);
            this.tbcAccountAcl.TabIndex = 11;
            this.tbcAccountAcl.SelectedIndexChanged += new System.EventHandler(this.tbcAccountAcl_SelectedIndexChanged);
            // 
            // tabAccountFolder
            // 
            this.tabAccountFolder.Controls.Add(this.treeAccountFolder);
            this.tabAccountFolder.Location = new System.Drawing.Point(4, 21);
            this.tabAccountFolder.Name = "tabAccountFolder";
            this.tabAccountFolder.Size = new System.Drawing.Size(637, 505);
            this.tabAccountFolder.TabIndex = 0;
            this.tabAccountFolder.Text = "フォルダー権限";
            this.tabAccountFolder.UseVisualStyleBackColor = true;
            // 
            // treeAccountFolder
            // 
            this.treeAccountFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeAccountFolder.ImageIndex = 0;
            this.treeAccountFolder.ImageList = this.imageListFolder;
            this.treeAccountFolder.Indent = 19;
            this.treeAccountFolder.Location = new System.Drawing.Point(0, 3);
            this.treeAccountFolder.Name = "treeAccountFolder";
            this.treeAccountFolder.SelectedImageIndex = 0;
            this.treeAccountFolder.Size = new System.Drawing.Size(635, 499);
            this.treeAccountFolder.TabIndex = 0;
            this.treeAccountFolder.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeAccountFolder_NodeMouseDoubleClick);
            this.treeAccountFolder.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeAccountFolder_BeforeExpand);
            this.treeAccountFolder.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeAccountFolder_BeforeCollapse);
            // 
            // tabAccountShare
            // 
            this.tabAccountShare.Controls.Add(this.treeAccountShare);
            this.tabAccountShare.Location = new System.Drawing.Point(4, 21);
            this.tabAccountShare.Name = "tabAccountShare";
            this.tabAccountShare.Padding = new System.Windows.Forms.Padding(3);
            this.tabAccountShare.Size = new System.Drawing.Size(637, 505);
            this.tabAccountShare.TabIndex = 1;
            this.tabAccountShare.Text = "共有権限";
            this.tabAccountShare.UseVisualStyleBackColor = true;
            // 
            // treeAccountShare
            // 
            this.treeAccountShare.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeAccountShare.ImageIndex = 0;
            this.treeAccountShare.ImageList = this.imageListFolder;
            this.treeAccountShare.Indent = 19;
            this.treeAccountShare.Location = new System.Drawing.Point(0, 3);
            this.treeAccountShare.Name = "treeAccountShare";
            this.treeAccountShare.SelectedImageIndex = 0;
            this.treeAccountShare.Size = new System.Drawing.Size(635, 499);
            this.treeAccountShare.TabIndex = 0;
            this.treeAccountShare.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeAccountShare_BeforeExpand);
            this.treeAccountShare.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeAccountShare_BeforeCollapse);
            // 
            // tabAccountMix
            // 
            this.tabAccountMix.Controls.Add(this.treeAccountMix);
            this.tabAccountMix.Location = new System.Drawing.Point(4, 21);
            this.tabAccountMix.Name = "tabAccountMix";
            this.tabAccountMix.Padding = new System.Windows.Forms.Padding(3);
            this.tabAccountMix.Size = new System.Drawing.Size(637, 505);
            this.tabAccountMix.TabIndex = 2;
            this.tabAccountMix.Text = "組み合わせ";
            this.tabAccountMix.UseVisualStyleBackColor = true;
            // 
            // treeAccountMix
            // 
            this.treeAccountMix.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeAccountMix.ImageIndex = 0;
            this.treeAccountMix.ImageList = this.imageListFolder;
            this.treeAccountMix.Indent = 19;
            this.treeAccountMix.Location = new System.Drawing.Point(0, 3);
            this.treeAccountMix.Name = "treeAccountMix";
            this.treeAccountMix.SelectedImageIndex = 0;
            this.treeAccountMix.Size = new System.Drawing.Size(635, 499);
            this.treeAccountMix.TabIndex = 0;
            this.treeAccountMix.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeAccountMix_BeforeExpand);
            this.treeAccountMix.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeAccountMix_BeforeCollapse);
            // 
            // menuForm
            // 
            this.menuForm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEnd,
            this.menuSetting,
            this.menuHelp});
            this.menuForm.Location = new System.Drawing.Point(0, 0);
            this.menuForm.Name = "menuForm";
            this.menuForm.Size = new System.Drawing.Size(992, 24);
            this.menuForm.TabIndex = 3;
            this.menuForm.Text = "フォームメニュー";
            // 
            // menuEnd
            // 
            this.menuEnd.Name = "menuEnd";
            this.menuEnd.Size = new System.Drawing.Size(41, 20);
            this.menuEnd.Text = "終了";
            this.menuEnd.Click += new System.EventHandler(this.menuEnd_Click);
            // 
            // menuSetting
            // 
            this.menuSetting.Name = "menuSetting";
            this.menuSetting.Size = new System.Drawing.Size(93, 20);
            this.menuSetting.Text = "データ取得設定";
            this.menuSetting.Click += new System.EventHandler(this.menuSetting_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelps,
            this.menuRegist,
            this.menuVersion});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(46, 20);
            this.menuHelp.Text = "ヘルプ";
            // 
            // menuHelps
            // 
            this.menuHelps.Name = "menuHelps";
            this.menuHelps.Size = new System.Drawing.Size(139, 22);
            this.menuHelps.Text = "HELP";
            this.menuHelps.Click += new System.EventHandler(this.menuHelps_Click);
            // 
            // menuRegist
            // 
            this.menuRegist.Name = "menuRegist";
            this.menuRegist.Size = new System.Drawing.Size(139, 22);
            this.menuRegist.Text = "登録情報";
            this.menuRegist.Click += new System.EventHandler(this.menuRegist_Click);
            // 
            // menuVersion
            // 
            this.menuVersion.Name = "menuVersion";
            this.menuVersion.Size = new System.Drawing.Size(139, 22);
            this.menuVersion.Text = "バージョン情報";
            this.menuVersion.Click += new System.EventHandler(this.menuVersion_Click);
            // 
            // FormMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 688);
            this.Controls.Add(this.tbcMainTree);
            this.Controls.Add(this.menuForm);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuForm;
            this.Name = "FormMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AD-Folder";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tbcMainTree.ResumeLayout(false);
            this.tabFolderTree.ResumeLayout(false);
            this.splitFolderTree.Panel1.ResumeLayout(false);
            this.splitFolderTree.Panel2.ResumeLayout(false);
            this.splitFolderTree.Panel2.PerformLayout();
            this.splitFolderTree.ResumeLayout(false);
            this.tbcFolderAcl.ResumeLayout(false);
            this.tabFolderAccount.ResumeLayout(false);
            this.tabShareAccount.ResumeLayout(false);
            this.tabMixAccount.ResumeLayout(false);
            this.tabAccountTree.ResumeLayout(false);
            this.splitAccountTree.Panel1.ResumeLayout(false);
            this.splitAccountTree.Panel2.ResumeLayout(false);
            this.splitAccountTree.Panel2.PerformLayout();
            this.splitAccountTree.ResumeLayout(false);
            this.tbcAccountAcl.ResumeLayout(false);
            this.tabAccountFolder.ResumeLayout(false);
            this.tabAccountShare.ResumeLayout(false);
            this.tabAccountMix.ResumeLayout(false);
            this.menuForm.ResumeLayout(false);
            this.menuForm.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
