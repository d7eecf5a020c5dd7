using System;
using System.Windows.Forms;

namespace DortaVio
{
	/// <summary>
	/// ID・PASS確認ダイアログクラス
	/// </summary>
	public class FrmConfirmIdPassDialog : Form
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="prmId">ID</param>
		/// <param name="prmPass">PASS</param>
		public FrmConfirmIdPassDialog(string prmId, string prmPass)
		{
			// Text boxes are read-only, so the shown ID and PASS can be selected and copied but
			// not edited here.
			InitializeComponent();

			this.TxtId.Text = prmId;
			this.TxtPass.Text = prmPass;
		}

		/// <summary>
		/// OKボタンClick
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnOk_Click(object sender, EventArgs e)
		{
			// AcceptButton is BtnOk, so pressing Enter also runs this and closes the dialog.
			this.Close();
		}

		#region レイアウト
		private System.Windows.Forms.Label LblId;
		private System.Windows.Forms.TextBox TxtId;
		private System.Windows.Forms.Label LblPass;
		private System.Windows.Forms.TextBox TxtPass;
		private System.Windows.Forms.Button BtnOk;
		#endregion

		#region Windows フォーム デザイナで生成されたコード
		/// <summary> 
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.LblId = new System.Windows.Forms.Label();
			this.TxtId = new System.Windows.Forms.TextBox();
			this.LblPass = new System.Windows.Forms.Label();
			this.TxtPass = new System.Windows.Forms.TextBox();
			this.BtnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LblId
			// 
			this.LblId.AutoSize = true;
			this.LblId.Location = new System.Drawing.Point(12, 15);
			this.LblId.Name = "LblId";
			this.LblId.Size = new System.Drawing.Size(17, 12);
			this.LblId.TabIndex = 0;
			this.LblId.Text = "ID";
			// 
			// TxtId
			// 
			this.TxtId.Location = new System.Drawing.Point(60, 12);
			this.TxtId.Name = "TxtId";
			this.TxtId.ReadOnly = true;
			this.TxtId.Size = new System.Drawing.Size(220, 19);
			this.TxtId.TabIndex = 1;
			// 
			// LblPass
			// 
			this.LblPass.AutoSize = true;
			this.LblPass.Location = new System.Drawing.Point(12, 40);
			this.LblPass.Name = "LblPass";
			this.LblPass.Size = new System.Drawing.Size(35, 12);
			this.LblPass.TabIndex = 2;
			this.LblPass.Text = "PASS";
			// 
			// TxtPass
			// 
			this.TxtPass.Location = new System.Drawing.Point(60, 37);
			this.TxtPass.Name = "TxtPass";
			this.TxtPass.ReadOnly = true;
			this.TxtPass.Size = new System.Drawing.Size(220, 19);
			this.TxtPass.TabIndex = 3;
			// 
			// BtnOk
			// 
			this.BtnOk.Location = new System.Drawing.Point(205, 66);
			this.BtnOk.Name = "BtnOk";
			this.BtnOk.Size = new System.Drawing.Size(75, 23);
			this.BtnOk.TabIndex = 4;
			this.BtnOk.Text = "OK";
			this.BtnOk.UseVisualStyleBackColor = true;
			this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
			// 
			// FrmConfirmIdPassDialog
			// 
			this.AcceptButton = this.BtnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 101);
			this.Controls.Add(this.BtnOk);
			this.Controls.Add(this.TxtPass);
			this.Controls.Add(this.LblPass);
			this.Controls.Add(this.TxtId);
			this.Controls.Add(this.LblId);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmConfirmIdPassDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ID・PASS確認";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
