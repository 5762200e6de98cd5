/*
 * Shows one access-control entry in a read-only dialog. The caller passes a display name, a folder
 * path and an "AceType\AccessMask\AceFlags" string, and SetFormArgs turns each part into text with
 * ADFolderUtil converters. It also ticks a checklist of the individual rights set in the mask.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace ADFolder
{
	public class FormAclDetail : System.Windows.Forms.Form
	{
		#region 変数

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label labelCaption;
		private System.Windows.Forms.TextBox textCaption;
		private System.Windows.Forms.Label labelFolderPath;
		private System.Windows.Forms.TextBox textFolderPath;
		private System.Windows.Forms.Label labelAceType;
		private System.Windows.Forms.TextBox textAceType;
		private System.Windows.Forms.Label labelAceFlags;
		private System.Windows.Forms.TextBox textAceFlags;
		private System.Windows.Forms.Label labelAccessMask;
		private System.Windows.Forms.TextBox textAccessMask;
		private System.Windows.Forms.CheckedListBox checkedListRights;
		private System.Windows.Forms.Button buttonQuit;

		// 個別の権限（cnvSubAclCaclsMask が単独ビットで名前を返す値）
		private static readonly ulong[] aulRightBits = {
			1, 2, 4, 8, 16, 32, 64, 128, 256,
			65536, 131072, 262144, 524288, 1048576 };

		#endregion

		#region コンストラクタ

		public FormAclDetail()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		#endregion

		#region 公開関数

		/// <summary>
		/// 引数設定（表示名、フォルダパス、"AceType\AccessMask\AceFlags"）
		/// </summary>
		public void SetFormArgs(string caption, string folderPath, string ace)
		{
			// The string must have at least three backslash-separated parts; fewer parts throw
			// IndexOutOfRangeException.
			string[] asAce = ace.Split('\\');
			string sAceType = asAce[0];
			string sAccessMask = asAce[1];
			string sAceFlags = asAce[2];

			this.textCaption.Text = caption;
			this.textFolderPath.Text = folderPath;

			// cnvSubAclCaclsType は許可で ""、拒否で "(拒否)" を返す
			string sType = ADFolderUtil.cnvSubAclCaclsType(sAceType);
			// For example, "(拒否)" is shown as 拒否.
			this.textAceType.Text = string.IsNullOrEmpty(sType) ? "許可" : sType.Trim('(', ')');
			this.textAceFlags.Text = ADFolderUtil.cnvSubAclCaclsFlags(sAceFlags).Trim();
			this.textAccessMask.Text = ADFolderUtil.cnvSubAclCaclsMask(sAccessMask);

			// The mask must be a decimal unsigned number; for example, 5 ticks the rows for bits 1
			// and 4.
			ulong ulAccessMask = ulong.Parse(sAccessMask, CultureInfo.InvariantCulture);
			this.checkedListRights.Items.Clear();
			foreach (ulong ulBit in aulRightBits)
			{
				// Each row's label comes from converting that single bit on its own, and the row
				// is checked when the bit is set in the mask.
				this.checkedListRights.Items.Add(
					ADFolderUtil.cnvSubAclCaclsMask(ulBit.ToString(CultureInfo.InvariantCulture)),
					0 != (ulAccessMask & ulBit));
			}
		}

		#endregion

		#region イベントプロシージャ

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
			this.labelCaption = new System.Windows.Forms.Label();
			this.textCaption = new System.Windows.Forms.TextBox();
			this.labelFolderPath = new System.Windows.Forms.Label();
			this.textFolderPath = new System.Windows.Forms.TextBox();
			this.labelAceType = new System.Windows.Forms.Label();
			this.textAceType = new System.Windows.Forms.TextBox();
			this.labelAceFlags = new System.Windows.Forms.Label();
			this.textAceFlags = new System.Windows.Forms.TextBox();
			this.labelAccessMask = new System.Windows.Forms.Label();
			this.textAccessMask = new System.Windows.Forms.TextBox();
			this.checkedListRights = new System.Windows.Forms.CheckedListBox();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelCaption
			// 
			this.labelCaption.AutoSize = true;
			this.labelCaption.Location = new System.Drawing.Point(12, 15);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(29, 12);
			this.labelCaption.TabIndex = 0;
			this.labelCaption.Text = "対象";
			// 
			// textCaption
			// 
			this.textCaption.Location = new System.Drawing.Point(90, 12);
			this.textCaption.Name = "textCaption";
			this.textCaption.ReadOnly = true;
			this.textCaption.Size = new System.Drawing.Size(280, 19);
			this.textCaption.TabIndex = 1;
			// 
			// labelFolderPath
			// 
			this.labelFolderPath.AutoSize = true;
			this.labelFolderPath.Location = new System.Drawing.Point(12, 40);
			this.labelFolderPath.Name = "labelFolderPath";
			this.labelFolderPath.Size = new System.Drawing.Size(69, 12);
			this.labelFolderPath.TabIndex = 2;
			this.labelFolderPath.Text = "フォルダーパス";
			// 
			// textFolderPath
			// 
			this.textFolderPath.Location = new System.Drawing.Point(90, 37);
			this.textFolderPath.Name = "textFolderPath";
			this.textFolderPath.ReadOnly = true;
			this.textFolderPath.Size = new System.Drawing.Size(280, 19);
			this.textFolderPath.TabIndex = 3;
			// 
			// labelAceType
			// 
			this.labelAceType.AutoSize = true;
			this.labelAceType.Location = new System.Drawing.Point(12, 65);
			this.labelAceType.Name = "labelAceType";
			this.labelAceType.Size = new System.Drawing.Size(29, 12);
			this.labelAceType.TabIndex = 4;
			this.labelAceType.Text = "種類";
			// 
			// textAceType
			// 
			this.textAceType.Location = new System.Drawing.Point(90, 62);
			this.textAceType.Name = "textAceType";
			this.textAceType.ReadOnly = true;
			this.textAceType.Size = new System.Drawing.Size(280, 19);
			this.textAceType.TabIndex = 5;
			// 
			// labelAceFlags
			// 
			this.labelAceFlags.AutoSize = true;
			this.labelAceFlags.Location = new System.Drawing.Point(12, 90);
			this.labelAceFlags.Name = "labelAceFlags";
			this.labelAceFlags.Size = new System.Drawing.Size(53, 12);
			this.labelAceFlags.TabIndex = 6;
			this.labelAceFlags.Text = "適用対象";
			// 
			// textAceFlags
			// 
			this.textAceFlags.Location = new System.Drawing.Point(90, 87);
			this.textAceFlags.Name = "textAceFlags";
			this.textAceFlags.ReadOnly = true;
			this.textAceFlags.Size = new System.Drawing.Size(280, 19);
			this.textAceFlags.TabIndex = 7;
			// 
			// labelAccessMask
			// 
			this.labelAccessMask.AutoSize = true;
			this.labelAccessMask.Location = new System.Drawing.Point(12, 115);
			this.labelAccessMask.Name = "labelAccessMask";
			this.labelAccessMask.Size = new System.Drawing.Size(29, 12);
			this.labelAccessMask.TabIndex = 8;
			this.labelAccessMask.Text = "権限";
			// 
			// textAccessMask
			// 
			this.textAccessMask.Location = new System.Drawing.Point(90, 112);
			this.textAccessMask.Name = "textAccessMask";
			this.textAccessMask.ReadOnly = true;
			this.textAccessMask.Size = new System.Drawing.Size(280, 19);
			this.textAccessMask.TabIndex = 9;
			// 
			// checkedListRights
			// 
			this.checkedListRights.FormattingEnabled = true;
			this.checkedListRights.IntegralHeight = false;
			this.checkedListRights.Location = new System.Drawing.Point(90, 137);
			this.checkedListRights.Name = "checkedListRights";
			this.checkedListRights.Size = new System.Drawing.Size(280, 240);
			this.checkedListRights.TabIndex = 10;
			// 
			// buttonQuit
			// 
			this.buttonQuit.Location = new System.Drawing.Point(295, 387);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(75, 23);
			this.buttonQuit.TabIndex = 11;
			this.buttonQuit.Text = "閉じる";
			this.buttonQuit.UseVisualStyleBackColor = true;
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// FormAclDetail
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonQuit;
			this.ClientSize = new System.Drawing.Size(382, 422);
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.checkedListRights);
			this.Controls.Add(this.textAccessMask);
			this.Controls.Add(this.labelAccessMask);
			this.Controls.Add(this.textAceFlags);
			this.Controls.Add(this.labelAceFlags);
			this.Controls.Add(this.textAceType);
			this.Controls.Add(this.labelAceType);
			this.Controls.Add(this.textFolderPath);
			this.Controls.Add(this.labelFolderPath);
			this.Controls.Add(this.textCaption);
			this.Controls.Add(this.labelCaption);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAclDetail";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "アクセス権の詳細";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
