using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;

namespace MelreDex
{
	public class VersionDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private PictureBox pictureBox1;
		private Label label;
		private Button buttonOK;
		private LinkLabel linkLabel;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナ生成コード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.linkLabel = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::MelreDex.Properties.Resources.mayopo;
			this.pictureBox1.Location = new System.Drawing.Point(13, 22);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// label
			// 
			this.label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label.Location = new System.Drawing.Point(68, 13);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(315, 41);
			this.label.TabIndex = 1;
			this.label.UseMnemonic = false;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.Location = new System.Drawing.Point(323, 63);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(59, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "閉じる";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// linkLabel
			// 
			this.linkLabel.AutoSize = true;
			this.linkLabel.Location = new System.Drawing.Point(70, 71);
			this.linkLabel.Name = "linkLabel";
			this.linkLabel.Size = new System.Drawing.Size(218, 12);
			this.linkLabel.TabIndex = 3;
			this.linkLabel.TabStop = true;
			this.linkLabel.Text = "http://author-page.example/";
			this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// VersionDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(395, 98);
			this.Controls.Add(this.linkLabel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.label);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VersionDialog";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public VersionDialog()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			this.Text = MainForm.strAppName + " のバージョン情報";

			Assembly asm = Assembly.GetEntryAssembly();
			string copyright = "-";
			object[] atts = asm.GetCustomAttributes(typeof(AssemblyCopyrightAttribute),false);
			if (atts != null && atts.Length > 0)
				copyright = ((AssemblyCopyrightAttribute)atts[0]).Copyright;

			// The fallback line is the app name plus the product version. A title attribute, when
			// present, replaces this whole line, so the version then appears only if the title
			// itself contains it.
			string appname = MainForm.strAppName + "  Version " + Application.ProductVersion;
			atts = asm.GetCustomAttributes(typeof(AssemblyTitleAttribute),false);
			if (atts != null && atts.Length > 0)
				appname = ((AssemblyTitleAttribute)atts[0]).Title;

			this.label.Text = appname + "\n\n" + copyright;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try 
			{
				// The link's own text is the target. The link is marked visited only after a
				// successful start, and any failure is reported in a message box instead of
				// propagating.
				Process.Start(linkLabel.Text);
				e.Link.Visited = true;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(this.linkLabel.Text + "\nを表示できませんでした。\n" + ex.Message,MainForm.strAppName,MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}
	}
}
