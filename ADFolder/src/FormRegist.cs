/*
 * A modal dialog that shows the current licence status and registers a code. On load, the status
 * is read from the CheckVal application setting and formatted for display. On Register, a value of
 * the form Regist:date:code is built from today's date and the trimmed input, then passed to
 * checkFileVal. Only when checkFileVal returns PERMIT is the value written to CheckVal in the
 * executable's configuration file, after which the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;

namespace ADFolder
{
	public class FormRegist : System.Windows.Forms.Form
	{
		#region 変数

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.TextBox textStatus;
		private System.Windows.Forms.Label labelRegistCode;
		private System.Windows.Forms.TextBox textRegistCode;
		private System.Windows.Forms.Button buttonRegist;
		private System.Windows.Forms.Button buttonQuit;

		#endregion

		#region コンストラクタ

		public FormRegist()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		#endregion

		#region イベントプロシージャ

		private void FormRegist_Load(object sender, System.EventArgs e)
		{
			// 現在の状態
			ADFolderUtil.LisenceStatusEnum LisenceStat = ADFolderUtil.checkFileVal(ConfigurationSettings.AppSettings["CheckVal"]);
			this.textStatus.Text = ADFolderUtil.cvsFormHeader("ADFolder", LisenceStat);
		}

		private void buttonRegist_Click(object sender, System.EventArgs e)
		{
			// checkFileVal は ':' で分割し a[0]=="Regist"、a[2]==登録コード を見るので、日付に ':' を含めない
			string sCheckVal = "Regist:" + DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture)
				+ ":" + this.textRegistCode.Text.Trim();

			// A code that is not accepted leaves the configuration unchanged and returns focus to
			// the input box so it can be corrected.
			if (ADFolderUtil.checkFileVal(sCheckVal) != ADFolderUtil.LisenceStatusEnum.PERMIT)
			{
				ADFolderWinUtil.MsgBox(ADFolderUtil.CGS_Message301);
				this.textRegistCode.Focus();
				return;
			}

			this.Cursor = Cursors.WaitCursor;

			// The configuration is opened for the executable itself rather than per user, and
			// saving with Modified writes only the changed entries.
			Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			config.AppSettings.Settings["CheckVal"].Value = sCheckVal;
			config.Save(ConfigurationSaveMode.Modified);
			// Refreshing the section makes later reads of AppSettings in this process see the new
			// CheckVal instead of the cached one.
			ConfigurationManager.RefreshSection("appSettings");

			this.Cursor = Cursors.Default;

			ADFolderWinUtil.MsgBox(ADFolderUtil.CGS_Message300);
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void buttonQuit_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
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
			this.labelStatus = new System.Windows.Forms.Label();
			this.textStatus = new System.Windows.Forms.TextBox();
			this.labelRegistCode = new System.Windows.Forms.Label();
			this.textRegistCode = new System.Windows.Forms.TextBox();
			this.buttonRegist = new System.Windows.Forms.Button();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelStatus
			// 
			this.labelStatus.AutoSize = true;
			this.labelStatus.Location = new System.Drawing.Point(12, 15);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(53, 12);
			this.labelStatus.TabIndex = 0;
			this.labelStatus.Text = "現在の状態";
			// 
			// textStatus
			// 
			this.textStatus.Location = new System.Drawing.Point(90, 12);
			this.textStatus.Name = "textStatus";
			this.textStatus.ReadOnly = true;
			this.textStatus.Size = new System.Drawing.Size(200, 19);
			this.textStatus.TabIndex = 1;
			this.textStatus.TabStop = false;
			// 
			// labelRegistCode
			// 
			this.labelRegistCode.AutoSize = true;
			this.labelRegistCode.Location = new System.Drawing.Point(12, 43);
			this.labelRegistCode.Name = "labelRegistCode";
			this.labelRegistCode.Size = new System.Drawing.Size(65, 12);
			this.labelRegistCode.TabIndex = 2;
			this.labelRegistCode.Text = "登録コード";
			// 
			// textRegistCode
			// 
			this.textRegistCode.Location = new System.Drawing.Point(90, 40);
			this.textRegistCode.Name = "textRegistCode";
			this.textRegistCode.Size = new System.Drawing.Size(200, 19);
			this.textRegistCode.TabIndex = 3;
			// 
			// buttonRegist
			// 
			this.buttonRegist.Location = new System.Drawing.Point(134, 75);
			this.buttonRegist.Name = "buttonRegist";
			this.buttonRegist.Size = new System.Drawing.Size(75, 23);
			this.buttonRegist.TabIndex = 4;
			this.buttonRegist.Text = "登録";
			this.buttonRegist.UseVisualStyleBackColor = true;
			this.buttonRegist.Click += new System.EventHandler(this.buttonRegist_Click);
			// 
			// buttonQuit
			// 
			this.buttonQuit.Location = new System.Drawing.Point(215, 75);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(75, 23);
			this.buttonQuit.TabIndex = 5;
			this.buttonQuit.Text = "キャンセル";
			this.buttonQuit.UseVisualStyleBackColor = true;
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// FormRegist
			// 
			this.AcceptButton = this.buttonRegist;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonQuit;
			this.ClientSize = new System.Drawing.Size(302, 110);
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.buttonRegist);
			this.Controls.Add(this.textRegistCode);
			this.Controls.Add(this.labelRegistCode);
			this.Controls.Add(this.textStatus);
			this.Controls.Add(this.labelStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormRegist";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "登録情報";
			this.Load += new System.EventHandler(this.FormRegist_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
