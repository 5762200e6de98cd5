using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Configuration;
using System.Globalization;
using ADFolder.Properties;

namespace ADFolder
{
        /// <summary>
        /// Small fixed about box with no control box, so buttonQuit is the way to close it.
        /// </summary>
        public class FormVersions : System.Windows.Forms.Form
	{
		#region 変数

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The four borderless, read-only text boxes act as centred labels; frmVersions_Load fills
		/// them in order.
		/// </summary>
		private System.Windows.Forms.TextBox textVersion1;
		private System.Windows.Forms.TextBox textVersion2;
		private System.Windows.Forms.TextBox textVersion3;
		private System.Windows.Forms.TextBox textVersion4;
		private System.Windows.Forms.Button buttonQuit;

		#endregion

		#region コンストラクタ

		public FormVersions()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

		}

		#endregion

		#region イベントプロシージャ

		private void frmVersions_Load(object sender, System.EventArgs e)
		{
			// バージョン
			string sVersion = Application.ProductVersion;

			// タイトル
			string sTitle = Application.ProductName;

			// 会社名
			string sCompany = Application.CompanyName;

			System.Reflection.Assembly acinfo = Assembly.GetEntryAssembly();

			// 著作権情報
			string sCopyright = "-";
			object[] objCopyright = acinfo.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
			if (objCopyright != null && objCopyright.Length > 0)
			{
				sCopyright = ((System.Reflection.AssemblyCopyrightAttribute)objCopyright[0]).Copyright;
			}

			// アセンブリ説明
			string sDescription = "-";
			object[] objDescription = acinfo.GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);
			if (objDescription != null && objDescription.Length > 0)
			{
				sDescription = ((System.Reflection.AssemblyDescriptionAttribute)objDescription[0]).Description;
			}
			textVersion1.Text = sCompany + " " + sTitle;
			textVersion2.Text = "Version " + sVersion;
			textVersion3.Text = sCopyright;
			textVersion4.Text = sDescription;
		}

		private void frmVersions_Click(object sender, System.EventArgs e)
		{
			
		}

		private void buttonQuit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Dispose

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.textVersion1 = new System.Windows.Forms.TextBox();
			this.textVersion2 = new System.Windows.Forms.TextBox();
			this.textVersion3 = new System.Windows.Forms.TextBox();
			this.textVersion4 = new System.Windows.Forms.TextBox();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textVersion1
			// 
			this.textVersion1.Anchor =
				((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textVersion1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textVersion1.Location = new System.Drawing.Point(12, 12);
			this.textVersion1.Name = "textVersion1";
			this.textVersion1.ReadOnly = true;
			this.textVersion1.Size = new System.Drawing.Size(255, 12);
			this.textVersion1.TabIndex = 0;
			this.textVersion1.TabStop = false;
			this.textVersion1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textVersion1.Click += new System.EventHandler(this.frmVersions_Click);
			// 
			// textVersion2
			// 
			this.textVersion2.Anchor =
				((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textVersion2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textVersion2.Location = new System.Drawing.Point(12, 37);
			this.textVersion2.Name = "textVersion2";
			this.textVersion2.ReadOnly = true;
			this.textVersion2.Size = new System.Drawing.Size(255, 12);
			this.textVersion2.TabIndex = 1;
			this.textVersion2.TabStop = false;
			this.textVersion2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textVersion2.Click += new System.EventHandler(this.frmVersions_Click);
			// 
			// textVersion3
			// 
			this.textVersion3.Anchor =
				((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textVersion3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textVersion3.Location = new System.Drawing.Point(12, 62);
			this.textVersion3.Name = "textVersion3";
			this.textVersion3.ReadOnly = true;
			this.textVersion3.Size = new System.Drawing.Size(255, 12);
			this.textVersion3.TabIndex = 2;
			this.textVersion3.TabStop = false;
			this.textVersion3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textVersion3.Click += new System.EventHandler(this.frmVersions_Click);
			// 
			// textVersion4
			// 
			this.textVersion4.Anchor =
				((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textVersion4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textVersion4.Location = new System.Drawing.Point(12, 87);
			this.textVersion4.Name = "textVersion4";
			this.textVersion4.ReadOnly = true;
			this.textVersion4.Size = new System.Drawing.Size(255, 12);
			this.textVersion4.TabIndex = 3;
			this.textVersion4.TabStop = false;
			this.textVersion4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textVersion4.Click += new System.EventHandler(this.frmVersions_Click);
			// 
			// buttonQuit
			// 
			this.buttonQuit.Anchor =
				((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left)));
			this.buttonQuit.Location = new System.Drawing.Point(100, 115);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(75, 23);
			this.buttonQuit.TabIndex = 4;
			this.buttonQuit.Text = "閉じる";
			this.buttonQuit.UseVisualStyleBackColor = true;
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// frmVersions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(279, 149);
			this.ControlBox = false;
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.textVersion4);
			this.Controls.Add(this.textVersion3);
			this.Controls.Add(this.textVersion2);
			this.Controls.Add(this.textVersion1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmVersions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.Load += new System.EventHandler(this.frmVersions_Load);
			this.Click += new System.EventHandler(this.frmVersions_Click);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
        /// <summary>
        /// Holds the search folder list only in listSearchFolder until saveDefs writes it; the
        /// Level column shows 0–9 or 無制限, which is stored as -1.
        /// </summary>
        public class FormSetting : System.Windows.Forms.Form
	{
		#region 変数

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label labelFolderPath;
		private System.Windows.Forms.TextBox textFolderPath;
		private System.Windows.Forms.Label labelRccLevel;
		private System.Windows.Forms.ComboBox comboRccLevel;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.TextBox textDataPath;
		private System.Windows.Forms.Button buttonDataPath;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonQuit;
		private System.Windows.Forms.Button buttonExec;
		private System.Windows.Forms.Label labelDataPath;
		private System.Windows.Forms.ListView listSearchFolder;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;

		/// <summary>
		/// Set by add, delete and data path edits; saveDefs writes the configuration only when it
		/// is true.
		/// </summary>
		private bool bChangeFlg;

		/// <summary>
		/// True only while Alt, Ctrl and Shift are all down on buttonExec, which makes
		/// buttonExec_Click prompt for an admin ID and password.
		/// </summary>
		private bool bExtendFlg;

		#endregion

		#region Dispose

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.labelFolderPath = new System.Windows.Forms.Label();
			this.textFolderPath = new System.Windows.Forms.TextBox();
			this.labelRccLevel = new System.Windows.Forms.Label();
			this.comboRccLevel = new System.Windows.Forms.ComboBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.textDataPath = new System.Windows.Forms.TextBox();
			this.buttonDataPath = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.buttonExec = new System.Windows.Forms.Button();
			this.labelDataPath = new System.Windows.Forms.Label();
			this.listSearchFolder = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// labelFolderPath
			// 
			this.labelFolderPath.AutoSize = true;
			this.labelFolderPath.Location = new System.Drawing.Point(12, 9);
			this.labelFolderPath.Name = "labelFolderPath";
			this.labelFolderPath.Size = new System.Drawing.Size(69, 12);
			this.labelFolderPath.TabIndex = 0;
			this.labelFolderPath.Text = "フォルダーパス";
			// 
			// textFolderPath
			// 
			this.textFolderPath.Anchor =
				((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textFolderPath.Location = new System.Drawing.Point(12, 26);
			this.textFolderPath.Name = "textFolderPath";
			this.textFolderPath.Size = new System.Drawing.Size(260, 19);
			this.textFolderPath.TabIndex = 2;
			// 
			// labelRccLevel
			// 
			this.labelRccLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelRccLevel.AutoSize = true;
			this.labelRccLevel.Location = new System.Drawing.Point(276, 9);
			this.labelRccLevel.Name = "labelRccLevel";
			this.labelRccLevel.Size = new System.Drawing.Size(53, 12);
			this.labelRccLevel.TabIndex = 1;
			this.labelRccLevel.Text = "探索階層";
			// 
			// comboRccLevel
			// 
			this.comboRccLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.comboRccLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboRccLevel.Items.AddRange(new object[] {
				"0",
				"1",
				"2",
				"3",
				"4",
				"5",
				"6",
				"7",
				"8",
				"9",
				"無制限"});
			this.comboRccLevel.Location = new System.Drawing.Point(278, 26);
			this.comboRccLevel.Name = "comboRccLevel";
			this.comboRccLevel.Size = new System.Drawing.Size(81, 20);
			this.comboRccLevel.TabIndex = 3;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAdd.Location = new System.Drawing.Point(365, 24);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(45, 23);
			this.buttonAdd.TabIndex = 4;
			this.buttonAdd.Text = "追加";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDelete.Enabled = false;
			this.buttonDelete.Location = new System.Drawing.Point(416, 24);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(45, 23);
			this.buttonDelete.TabIndex = 5;
			this.buttonDelete.Text = "削除";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// textDataPath
			// 
			this.textDataPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textDataPath.Location = new System.Drawing.Point(93, 206);
			this.textDataPath.Name = "textDataPath";
			this.textDataPath.Size = new System.Drawing.Size(317, 19);
			this.textDataPath.TabIndex = 8;
			this.textDataPath.TextChanged += new System.EventHandler(this.textDataPath_TextChanged);
			// 
			// buttonDataPath
			// 
			this.buttonDataPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDataPath.Location = new System.Drawing.Point(416, 204);
			this.buttonDataPath.Name = "buttonDataPath";
			this.buttonDataPath.Size = new System.Drawing.Size(45, 23);
			this.buttonDataPath.TabIndex = 9;
			this.buttonDataPath.Text = "参照";
			this.buttonDataPath.UseVisualStyleBackColor = true;
			this.buttonDataPath.Click += new System.EventHandler(this.buttonDataPath_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonSave.Location = new System.Drawing.Point(12, 245);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 10;
			this.buttonSave.Text = "設定保存";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonQuit
			// 
			this.buttonQuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonQuit.Location = new System.Drawing.Point(386, 245);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(75, 23);
			this.buttonQuit.TabIndex = 12;
			this.buttonQuit.Text = "閉じる";
			this.buttonQuit.UseVisualStyleBackColor = true;
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// buttonExec
			// 
			this.buttonExec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExec.Location = new System.Drawing.Point(280, 245);
			this.buttonExec.Name = "buttonExec";
			this.buttonExec.Size = new System.Drawing.Size(100, 23);
			this.buttonExec.TabIndex = 11;
			this.buttonExec.Text = "今すぐデータ取得";
			this.buttonExec.UseVisualStyleBackColor = true;
			this.buttonExec.Click += new System.EventHandler(this.buttonExec_Click);
			this.buttonExec.KeyUp += new System.Windows.Forms.KeyEventHandler(this.buttonExec_KeyUp);
			this.buttonExec.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonExec_KeyDown);
			// 
			// labelDataPath
			// 
			this.labelDataPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelDataPath.AutoSize = true;
			this.labelDataPath.Location = new System.Drawing.Point(12, 209);
			this.labelDataPath.Name = "labelDataPath";
			this.labelDataPath.Size = new System.Drawing.Size(76, 12);
			this.labelDataPath.TabIndex = 7;
			this.labelDataPath.Text = "データ保存パス";
			// 
			// listSearchFolder
			// 
			this.listSearchFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.listSearchFolder.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2});
			this.listSearchFolder.Location = new System.Drawing.Point(12, 53);
			this.listSearchFolder.MultiSelect = false;
			this.listSearchFolder.Name = "listSearchFolder";
			this.listSearchFolder.Size = new System.Drawing.Size(449, 145);
			this.listSearchFolder.TabIndex = 13;
			this.listSearchFolder.UseCompatibleStateImageBehavior = false;
			this.listSearchFolder.View = System.Windows.Forms.View.Details;
			this.listSearchFolder.SelectedIndexChanged += new System.EventHandler(this.listSearchFolder_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "フォルダーパス";
			this.columnHeader1.Width = 260;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "探索階層";
			this.columnHeader2.Width = 80;
			// 
			// frmSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(473, 280);
			this.ControlBox = false;
			this.Controls.Add(this.listSearchFolder);
			this.Controls.Add(this.labelDataPath);
			this.Controls.Add(this.buttonExec);
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonDataPath);
			this.Controls.Add(this.textDataPath);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.comboRccLevel);
			this.Controls.Add(this.labelRccLevel);
			this.Controls.Add(this.textFolderPath);
			this.Controls.Add(this.labelFolderPath);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 250);
			this.Name = "frmSetting";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "データ取得設定";
			this.Load += new System.EventHandler(this.frmSetting_Load);
			this.SizeChanged += new System.EventHandler(this.frmSetting_SizeChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region コンストラクタ

		public FormSetting()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Default depth; "1" matches an existing item, which a DropDownList combo requires.
			comboRccLevel.Text = "1";
		}

		#endregion

		#region イベントプロシージャ

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if (string.IsNullOrEmpty(textFolderPath.Text))
			{
				ADFolderWinUtil.MsgBox("W探索パスを入力してください。");
				textFolderPath.Focus();
				return;
			}

			// The text must contain two backslashes, some characters, a backslash and more
			// characters, so \\srv\share passes and C:\data fails.
			if (!Regex.IsMatch(textFolderPath.Text, @"\\\\.+\\.+"))
			{
				ADFolderWinUtil.MsgBox("W\\\\server\\share 形式で入力してください。");
				textFolderPath.Focus();
				return;
			}

			int iIdx = -1;
			string sFldPath = this.textFolderPath.Text;
			string sFldLevel = this.comboRccLevel.Text;

			// Paths compare case-insensitively, so \\SRV\Share and \\srv\share are one row: the
			// existing row takes the new casing and level instead of a second row being added.
			for (int i = 0; i < this.listSearchFolder.Items.Count; i++)
			{
				if (sFldPath.ToUpper(CultureInfo.CurrentCulture).Equals(this.listSearchFolder.Items[i].Text.ToUpper(CultureInfo.CurrentCulture)))
				{
					iIdx = i;
					this.listSearchFolder.Items[i].Text = sFldPath;
					this.listSearchFolder.Items[i].SubItems[1].Text = sFldLevel;
					break;
				}
			}

			// No matching row was found, so a new row is appended with path and level as its two
			// columns.
			if (0 > iIdx)
			{
				this.listSearchFolder.Items.Add(new ListViewItem(new string[] {sFldPath, sFldLevel}));
			}

			//init
			this.textFolderPath.Text = "";
			this.comboRccLevel.Text = "1";
			this.textFolderPath.Enabled = true;
			this.buttonDelete.Enabled = false;
			this.buttonAdd.Text = "追加";
			bChangeFlg = true;
		}

		private void buttonQuit_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		#endregion

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// Delete is enabled only while a row is selected, and MultiSelect is off, so index 0
			// is the single selected row.
			this.listSearchFolder.Items.RemoveAt(this.listSearchFolder.SelectedIndices[0]);

			//init
			this.textFolderPath.Text = "";
			this.comboRccLevel.Text = "1";
			this.textFolderPath.Enabled = true;
			this.buttonDelete.Enabled = false;
			this.buttonAdd.Text = "追加";
			bChangeFlg = true;
		}

		private void buttonDataPath_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog folderDialog = new FolderBrowserDialog();

			folderDialog.Description = "フォルダーを選んでください";
			folderDialog.SelectedPath = textDataPath.Text;
			System.Windows.Forms.DialogResult result = folderDialog.ShowDialog();

			if (result == System.Windows.Forms.DialogResult.OK) {
				textDataPath.Text = folderDialog.SelectedPath;
			}
		}

		/// <summary>
		/// 今すぐ取得
		/// </summary>
		private void buttonExec_Click(object sender, System.EventArgs e)
		{
			// Stay empty unless the Alt+Ctrl+Shift mode prompts for them.
			string stAdmin = "";
			string stAdminPass = "";

			// 設定保存
			if (!saveDefs())
			{
				return;
			}

			if (System.Windows.Forms.DialogResult.Yes != ADFolderWinUtil.MsgBox("Q処理には定義により数十分以上の時間がかかる場合があります。\n本当に実行しますか？"))
			{
				return;
			}
			if (this.bExtendFlg) {
				stAdmin = Microsoft.VisualBasic.Interaction.InputBox("AdminID");
				stAdminPass = Microsoft.VisualBasic.Interaction.InputBox("Password");
			}

			this.Cursor = Cursors.WaitCursor;
			
			DateTime dtStart = DateTime.Now;
			// ADEnums.exe, sqlite3.exe and ADFolder.db are all looked for in the folder of this
			// assembly.
			string tmpADEnumsPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			if (!tmpADEnumsPath.EndsWith(@"\"))
			{
				tmpADEnumsPath += @"\";
			}
			Process p1 = new System.Diagnostics.Process();
			p1.StartInfo.FileName = tmpADEnumsPath + "ADEnums.exe";
			// Credentials are empty strings unless Alt+Ctrl+Shift was held on the button. The
			// collector receives the config and the AdminID as arguments; the password goes to its
			// standard input, so it never shows on the command line.
			p1.StartInfo.Arguments = string.Format("{0} {1}", quoteArg(Assembly.GetExecutingAssembly().Location), quoteArg(stAdmin)); 
			p1.StartInfo.UseShellExecute = false;
			p1.StartInfo.RedirectStandardInput = true;
			p1.StartInfo.RedirectStandardOutput = true;
			p1.StartInfo.CreateNoWindow=true; 

			p1.Start(); 
			// Closing standard input after the password lets the collector see end of input.
			p1.StandardInput.WriteLine(stAdminPass);
			p1.StandardInput.Close();
			// Output is read to the end before WaitForExit, so the child cannot block on a full
			// output pipe while this thread waits for it.
			string sMessage = p1.StandardOutput.ReadToEnd();
			p1.WaitForExit();

			// A non-zero exit skips the export and shows the exit code together with everything
			// the collector printed.
			if (p1.ExitCode != 0)
			{
				ADFolderWinUtil.MsgBox(string.Format("E正しく処理できませんでした。\n\n[ExitCode {0}]\n{1}\n\n", p1.ExitCode, sMessage));
			}
			else
			{
				// テキスト出力
				string prtPath = ConfigurationManager.AppSettings["DataPath"];
				if (!prtPath.EndsWith(@"\"))
				{
					prtPath += @"\";
				}

				string sTextOutputMode = Settings.Default.TextOutputMode;

				Process p2 = new System.Diagnostics.Process();

				p2.StartInfo.FileName = tmpADEnumsPath + "sqlite3.exe";
				p2.StartInfo.Arguments = "\"" + tmpADEnumsPath + "ADFolder.db\"";
				p2.StartInfo.RedirectStandardInput = true;
				p2.StartInfo.UseShellExecute = false;
				p2.StartInfo.RedirectStandardOutput = true;
				p2.StartInfo.CreateNoWindow = true;

				p2.Start();
				// The sqlite3 shell gets the mode from the TextOutputMode setting and prints
				// column headers.
				p2.StandardInput.Write(".mode {0}\n.headers on\n", sTextOutputMode);
				// Each .output line sends the next SELECT to a file named after its table; the
				// data path has its backslashes doubled first, so D:\out\ appears as D:\\out\\ and
				// Accounts is written with the path D:\\out\\Accounts.txt.
				p2.StandardInput.Write(@".output '{0}{1}.txt'
SELECT * FROM {1};
.output '{0}{2}.txt'
SELECT * FROM {2};
.output '{0}{3}.txt'
SELECT * FROM {3};
.output '{0}{4}.txt'
SELECT * FROM {4};
.output '{0}{5}.txt'
SELECT * FROM {5};
.output '{0}{6}.txt'
SELECT * FROM {6};
.output '{0}{7}.txt'
SELECT * FROM {7};
.output '{0}{8}.txt'
SELECT * FROM {8};
.output '{0}{9}.txt'
SELECT * FROM {9};
.output '{0}{10}.txt'
SELECT * FROM {10};
.output '{0}{11}.txt'
SELECT * FROM {11};
.output '{0}{12}.txt'
SELECT * FROM {12};
", prtPath.Replace(@"\", @"\\"), "Accounts", "Members", "Belongs"
 , "Shares", "ShareAcl", "Folders", "FolderAcl", "MergeAcl", "MergeBelongAcl"
 , "ShareComplexAcl", "FolderComplexAcl", "MergeComplexAcl");
			
				// .exit ends the shell; its output is drained before waiting, as with the
				// collector.
				p2.StandardInput.Write(".exit\n");
				p2.StandardOutput.ReadToEnd();
				p2.WaitForExit();
				p2.Dispose();
				ADFolderWinUtil.MsgBox("Iデータ取得が終了しました。\n" + dtStart + " ～ " + DateTime.Now);
			}
			p1.Dispose();

			this.Cursor = Cursors.Default;

			// The dialog closes with OK after a run, whether the collector succeeded or not.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		/// <summary>
		/// 設定保存
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			// The dialog stays open when validation in saveDefs fails, so the user can correct the
			// field it focused.
			if (saveDefs())
			{
				ADFolderWinUtil.MsgBox("I設定を保存しました。");
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();		
			}
		}

		private void frmSetting_Load(object sender, System.EventArgs e)
		{
			// An IREGAL or EXPIRE status disables running and saving; the form title is also
			// rewritten for the status.
			ADFolderUtil.LisenceStatusEnum LisenceStat = ADFolderUtil.checkFileVal(ConfigurationSettings.AppSettings["CheckVal"]);

			this.Text = ADFolderUtil.cvsFormHeader(this.Text, LisenceStat);

			switch (LisenceStat) {
			case ADFolderUtil.LisenceStatusEnum.IREGAL:
			case ADFolderUtil.LisenceStatusEnum.EXPIRE:
				this.buttonExec.Enabled = false;
				this.buttonSave.Enabled = false;
				break;
			}


			this.textDataPath.Text = ConfigurationSettings.AppSettings["DataPath"];

			string strMaxCount = ConfigurationSettings.AppSettings["SearchCount"];
			this.listSearchFolder.Items.Clear();
			// Keys are numbered from 1 to SearchCount; a stored level below zero is shown as 無制限,
			// so -1 reads back as 無制限 and 3 as 3.
			if (0 < int.Parse(strMaxCount)) {
               for (int i = 1; i <= int.Parse(strMaxCount); i++)
               {
				   string strLevel = ConfigurationSettings.AppSettings[string.Format("SearchFolder{0}Level", i)];
				   this.listSearchFolder.Items.Add(
						new ListViewItem(new string[] 
							{
								ConfigurationSettings.AppSettings[string.Format("SearchFolder{0}Path", i)],
								0 <= int.Parse(strLevel) ? strLevel : "無制限"
							}));
               }
			}

		}

		/// <summary>
		/// A selected row is copied into the editors with the path locked, so buttonAdd (labelled
		/// 変更) finds that same row and only its level changes; clearing the selection restores add
		/// mode.
		/// </summary>
		private void listSearchFolder_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (0 < listSearchFolder.SelectedItems.Count)
			{
				this.textFolderPath.Text = listSearchFolder.SelectedItems[0].Text;
				this.comboRccLevel.Text = listSearchFolder.SelectedItems[0].SubItems[1].Text;
				this.textFolderPath.Enabled = false;
				this.buttonDelete.Enabled = true;
				this.buttonAdd.Text = "変更";
				
			}
			else
			{
				this.textFolderPath.Text = "";
				this.comboRccLevel.Text = "1";
				this.textFolderPath.Enabled = true;
				this.buttonDelete.Enabled = false;
				this.buttonAdd.Text = "追加";
			}
		}

		private void frmSetting_SizeChanged(object sender, System.EventArgs e)
		{
			// Keeps the path column as wide as the path text box above it when the form is
			// resized.
			this.listSearchFolder.Columns[0].Width = this.textFolderPath.Width;
		}

		private void textDataPath_TextChanged(object sender, System.EventArgs e)
		{
			this.bChangeFlg = true;
		}

		private void buttonExec_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Recomputed on both key down and key up, so releasing any one of the three keys
			// clears the mode.
			this.bExtendFlg = e.Alt && e.Control && e.Shift;
		}

		private void buttonExec_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.bExtendFlg = e.Alt && e.Control && e.Shift;
		}

		#region プライベート関数
		/// <summary>
		/// 各種パラメータ保存
		/// </summary>
		private bool saveDefs()
		{

			// Validation runs in this order and stops at the first failure, focusing the field to
			// correct: at least one folder, a non-empty data path, then a data path that exists.
			if (this.listSearchFolder.Items.Count <= 0)
			{
				ADFolderWinUtil.MsgBox("W探索パスを1個以上設定してください。");
				textFolderPath.Focus();
				return false;
			}

			if (string.IsNullOrEmpty(textDataPath.Text))
			{
				ADFolderWinUtil.MsgBox("W保存先フォルダを入力してください。");
				textDataPath.Focus();
				return false;
			}

			if (!Directory.Exists(textDataPath.Text))
			{
				ADFolderWinUtil.MsgBox("E保存先フォルダが存在しません。");
				textDataPath.Focus();
				return false;
			}

			if (bChangeFlg)
			{
				this.Cursor = Cursors.WaitCursor;

				Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
				// CheckVal is replaced with a value built from today's date only when checkFileVal
				// reports UNDEF. Later saves keep it.
				if (ADFolderUtil.checkFileVal(config.AppSettings.Settings["CheckVal"].Value) == ADFolderUtil.LisenceStatusEnum.UNDEF)
				{
					config.AppSettings.Settings["CheckVal"].Value = ADFolderUtil.cnvNewChkStr(DateTime.Now.ToShortDateString());
				}

				if (!textDataPath.Text.EndsWith(@"\", StringComparison.CurrentCulture))
				{
					textDataPath.Text += @"\";
				}
				config.AppSettings.Settings["DataPath"].Value = textDataPath.Text;

				// The old count comes from the loaded appSettings, so every old numbered key is
				// removed first; with 3 saved rows and 2 in the list, keys 1–3 are removed, keys
				// 1–2 are written and SearchCount becomes 2.
				string strOldCount = ConfigurationSettings.AppSettings["SearchCount"];
				for (int i = 1; i <= int.Parse(strOldCount, CultureInfo.CurrentCulture); i++)
				{
					config.AppSettings.Settings.Remove("SearchFolder" + i.ToString(CultureInfo.CurrentCulture) + "Path");
					config.AppSettings.Settings.Remove("SearchFolder" + i.ToString(CultureInfo.CurrentCulture) + "Level");
				}

				config.AppSettings.Settings["SearchCount"].Value = this.listSearchFolder.Items.Count.ToString(CultureInfo.CurrentCulture);
				for (int i = 0; i < this.listSearchFolder.Items.Count; i++)
				{
					config.AppSettings.Settings.Add("SearchFolder" + (i + 1).ToString(CultureInfo.CurrentCulture) + "Path", this.listSearchFolder.Items[i].Text);
					// 無制限 is written as -1, the value frmSetting_Load turns back into 無制限.
					config.AppSettings.Settings.Add("SearchFolder" + (i + 1).ToString(CultureInfo.CurrentCulture) + "Level",
						"無制限".Equals(this.listSearchFolder.Items[i].SubItems[1].Text) ? "-1" : this.listSearchFolder.Items[i].SubItems[1].Text);
				}

				// RefreshSection makes later ConfigurationManager and ConfigurationSettings reads
				// in this process return the saved values instead of the cached ones.
				config.Save(ConfigurationSaveMode.Modified);
				ConfigurationManager.RefreshSection("appSettings");

				this.Cursor = Cursors.Default;
			}

			return true;

		}

		/// <summary>
		/// コマンドライン引数のクォート
		/// </summary>
		private static string quoteArg(string value)
		{
			// Follows the Windows command-line quoting rules: backslashes before a quote are
			// doubled and the quote is escaped, so a"b becomes a\"b; trailing backslashes are
			// doubled so they cannot escape the closing quote, so C:\x\ becomes "C:\x\\".
			string escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
			escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
			return "\"" + escaped + "\"";
		}
		#endregion


	}
}
