/*
 * A modal dialog that edits the search condition and the display count for one of the two tabs of
 * the main form. The caller passes the tab index and the current values through SetFormArgs before
 * showing the dialog. On OK, the count text must parse as an integer. Both texts are then written
 * back to the owner's folder-side or account-side properties, and the dialog closes with OK.
 * Cancel closes without touching the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace ADFolder
{
	public class FormFilter : System.Windows.Forms.Form
	{
		#region 変数

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label labelFilter;
		private System.Windows.Forms.TextBox textFilter;
		private System.Windows.Forms.Label labelDispCount;
		private System.Windows.Forms.TextBox textDispCount;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonQuit;

		// "0" フォルダ側、"1" アカウント側
		private string sTabIndex = "0";

		#endregion

		#region コンストラクタ

		public FormFilter()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		#endregion

		#region 公開関数

		/// <summary>
		/// 引数設定（タブ番号、検索条件、表示件数）
		/// </summary>
		public void SetFormArgs(string tabIndex, string filter, string count)
		{
			// Any value other than "1", including null, is treated as the folder side when OK is
			// pressed.
			this.sTabIndex = tabIndex;
			this.textFilter.Text = filter;
			this.textDispCount.Text = count;
		}

		#endregion

		#region イベントプロシージャ

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// 空欄は件数制限なし。呼び出し元は "0" + 件数 を long.Parse するので同じ形で確認する。
			long lCount;
			// Text such as "1a", or a number beyond the range of long, fails here and keeps the
			// dialog open with focus on the count box.
			if (!long.TryParse("0" + this.textDispCount.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out lCount))
			{
				ADFolderWinUtil.MsgBox(ADFolderUtil.CGS_Message201);
				this.textDispCount.Focus();
				return;
			}

			// The dialog must be shown with a FormMainForm as its owner; otherwise this cast
			// yields null and the assignments below cannot run.
			FormMainForm owner = this.Owner as FormMainForm;
			if ("1".Equals(this.sTabIndex))
			{
				owner.SAFilter = this.textFilter.Text;
				owner.SADispCount = this.textDispCount.Text;
			}
			else
			{
				owner.SFFilter = this.textFilter.Text;
				owner.SFDispCount = this.textDispCount.Text;
			}

			// Setting DialogResult before closing is what makes ShowDialog return OK to the
			// caller.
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
			this.labelFilter = new System.Windows.Forms.Label();
			this.textFilter = new System.Windows.Forms.TextBox();
			this.labelDispCount = new System.Windows.Forms.Label();
			this.textDispCount = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFilter
			// 
			this.labelFilter.AutoSize = true;
			this.labelFilter.Location = new System.Drawing.Point(12, 15);
			this.labelFilter.Name = "labelFilter";
			this.labelFilter.Size = new System.Drawing.Size(53, 12);
			this.labelFilter.TabIndex = 0;
			this.labelFilter.Text = "検索条件";
			// 
			// textFilter
			// 
			this.textFilter.Location = new System.Drawing.Point(90, 12);
			this.textFilter.Name = "textFilter";
			this.textFilter.Size = new System.Drawing.Size(180, 19);
			this.textFilter.TabIndex = 1;
			// 
			// labelDispCount
			// 
			this.labelDispCount.AutoSize = true;
			this.labelDispCount.Location = new System.Drawing.Point(12, 43);
			this.labelDispCount.Name = "labelDispCount";
			this.labelDispCount.Size = new System.Drawing.Size(53, 12);
			this.labelDispCount.TabIndex = 2;
			this.labelDispCount.Text = "表示件数";
			// 
			// textDispCount
			// 
			this.textDispCount.Location = new System.Drawing.Point(90, 40);
			this.textDispCount.Name = "textDispCount";
			this.textDispCount.Size = new System.Drawing.Size(80, 19);
			this.textDispCount.TabIndex = 3;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(114, 75);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 4;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonQuit
			// 
			this.buttonQuit.Location = new System.Drawing.Point(195, 75);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(75, 23);
			this.buttonQuit.TabIndex = 5;
			this.buttonQuit.Text = "キャンセル";
			this.buttonQuit.UseVisualStyleBackColor = true;
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// FormFilter
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonQuit;
			this.ClientSize = new System.Drawing.Size(282, 110);
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textDispCount);
			this.Controls.Add(this.labelDispCount);
			this.Controls.Add(this.textFilter);
			this.Controls.Add(this.labelFilter);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFilter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "検索条件";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
