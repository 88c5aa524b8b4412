/*
 * Holds option settings in form controls that the caller fills and reads back through the public
 * properties. The browser-choice setter and the radio Click handlers keep the path box and Browse
 * button enabled only while the specified-browser option is chosen. OK closes the form with
 * DialogResult.OK unless that option is chosen with a blank path. Clearing the data-removal
 * warning checkbox first asks for confirmation and restores the check if the user declines.
 */
using System;
using System.Windows.Forms;

namespace MelreDex
{
    /// <summary>
    /// オプション設定のダイアログ
    /// </summary>
    public class OptionDialog : System.Windows.Forms.Form
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBoxWarning;
        private System.Windows.Forms.CheckBox checkBoxWarningRemoveData;
        private System.Windows.Forms.CheckBox checkBoxWarningStartup;
        private System.Windows.Forms.GroupBox groupBoxOpenMapService;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.RadioButton radioBrowseDefault;
        private System.Windows.Forms.RadioButton radioBrowseSpecified;
        private System.Windows.Forms.Button buttonRefBrowser;
        private System.Windows.Forms.TextBox textBoxBrowser;

        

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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxWarning = new System.Windows.Forms.GroupBox();
            this.checkBoxWarningRemoveData = new System.Windows.Forms.CheckBox();
            this.checkBoxWarningStartup = new System.Windows.Forms.CheckBox();
            this.groupBoxOpenMapService = new System.Windows.Forms.GroupBox();
            this.buttonRefBrowser = new System.Windows.Forms.Button();
            this.textBoxBrowser = new System.Windows.Forms.TextBox();
            this.radioBrowseSpecified = new System.Windows.Forms.RadioButton();
            this.radioBrowseDefault = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxWarning.SuspendLayout();
            this.groupBoxOpenMapService.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxWarning
            // 
            this.groupBoxWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxWarning.Controls.Add(this.checkBoxWarningRemoveData);
            this.groupBoxWarning.Controls.Add(this.checkBoxWarningStartup);
            this.groupBoxWarning.Location = new System.Drawing.Point(2, 2);
            this.groupBoxWarning.Name = "groupBoxWarning";
            this.groupBoxWarning.Size = new System.Drawing.Size(390, 66);
            this.groupBoxWarning.TabIndex = 0;
            this.groupBoxWarning.TabStop = false;
            this.groupBoxWarning.Text = "警告メッセージの有無(&W)";
            // 
            // checkBoxWarningRemoveData
            // 
            this.checkBoxWarningRemoveData.AutoSize = true;
            this.checkBoxWarningRemoveData.Location = new System.Drawing.Point(10, 40);
            this.checkBoxWarningRemoveData.Name = "checkBoxWarningRemoveData";
            this.checkBoxWarningRemoveData.Size = new System.Drawing.Size(166, 16);
            this.checkBoxWarningRemoveData.TabIndex = 1;
            this.checkBoxWarningRemoveData.Text = "データの削除時に確認する(&R)";
            this.checkBoxWarningRemoveData.UseVisualStyleBackColor = true;
            this.checkBoxWarningRemoveData.CheckedChanged += new System.EventHandler(this.checkBoxWarningRemoveData_CheckedChanged);
            // 
            // checkBoxWarningStartup
            // 
            this.checkBoxWarningStartup.AutoSize = true;
            this.checkBoxWarningStartup.Location = new System.Drawing.Point(10, 18);
            this.checkBoxWarningStartup.Name = "checkBoxWarningStartup";
            this.checkBoxWarningStartup.Size = new System.Drawing.Size(210, 16);
            this.checkBoxWarningStartup.TabIndex = 0;
            this.checkBoxWarningStartup.Text = "起動時にファイルのバックアップを促す(&B)";
            this.checkBoxWarningStartup.UseVisualStyleBackColor = true;
            // 
            // groupBoxOpenMapService
            // 
            this.groupBoxOpenMapService.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxOpenMapService.Controls.Add(this.buttonRefBrowser);
            this.groupBoxOpenMapService.Controls.Add(this.textBoxBrowser);
            this.groupBoxOpenMapService.Controls.Add(this.radioBrowseSpecified);
            this.groupBoxOpenMapService.Controls.Add(this.radioBrowseDefault);
            this.groupBoxOpenMapService.Location = new System.Drawing.Point(2, 75);
            this.groupBoxOpenMapService.Name = "groupBoxOpenMapService";
            this.groupBoxOpenMapService.Size = new System.Drawing.Size(390, 93);
            this.groupBoxOpenMapService.TabIndex = 1;
            this.groupBoxOpenMapService.TabStop = false;
            this.groupBoxOpenMapService.Text = "オンライン地図サービスを開く時の動作(&O)";
            // 
            // buttonRefBrowser
            // 
            this.buttonRefBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefBrowser.Location = new System.Drawing.Point(323, 60);
            this.buttonRefBrowser.Name = "buttonRefBrowser";
            this.buttonRefBrowser.Size = new System.Drawing.Size(57, 23);
            this.buttonRefBrowser.TabIndex = 3;
            this.buttonRefBrowser.Text = "参照(&E)";
            this.buttonRefBrowser.UseVisualStyleBackColor = true;
            this.buttonRefBrowser.Click += new System.EventHandler(this.buttonRefBrowser_Click);
            // 
            // textBoxBrowser
            // 
            this.textBoxBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxBrowser.Location = new System.Drawing.Point(27, 62);
            this.textBoxBrowser.Name = "textBoxBrowser";
            this.textBoxBrowser.Size = new System.Drawing.Size(290, 19);
            this.textBoxBrowser.TabIndex = 2;
            // 
            // radioBrowseSpecified
            // 
            this.radioBrowseSpecified.AutoSize = true;
            this.radioBrowseSpecified.Location = new System.Drawing.Point(10, 40);
            this.radioBrowseSpecified.Name = "radioBrowseSpecified";
            this.radioBrowseSpecified.Size = new System.Drawing.Size(144, 16);
            this.radioBrowseSpecified.TabIndex = 1;
            this.radioBrowseSpecified.TabStop = true;
            this.radioBrowseSpecified.Text = "指定したブラウザで開く(&S)";
            this.radioBrowseSpecified.UseVisualStyleBackColor = true;
            this.radioBrowseSpecified.Click += new System.EventHandler(this.radioBrowseSpecified_CheckedChanged);
            // 
            // radioBrowseDefault
            // 
            this.radioBrowseDefault.AutoSize = true;
            this.radioBrowseDefault.Location = new System.Drawing.Point(10, 18);
            this.radioBrowseDefault.Name = "radioBrowseDefault";
            this.radioBrowseDefault.Size = new System.Drawing.Size(137, 16);
            this.radioBrowseDefault.TabIndex = 0;
            this.radioBrowseDefault.TabStop = true;
            this.radioBrowseDefault.Text = "標準のブラウザで開く(&D)";
            this.radioBrowseDefault.UseVisualStyleBackColor = true;
            this.radioBrowseDefault.Click += new System.EventHandler(this.radioBrowseDefault_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(307, 180);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // OptionDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 215);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxOpenMapService);
            this.Controls.Add(this.groupBoxWarning);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "オプション設定";
            this.groupBoxWarning.ResumeLayout(false);
            this.groupBoxWarning.PerformLayout();
            this.groupBoxOpenMapService.ResumeLayout(false);
            this.groupBoxOpenMapService.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// オンライン地図サービスを開く時に指定した Web ブラウザを使用するか
        /// </summary>
        public bool OpenSpecifiedBrowser
        {
            // Reads only the specified-browser radio, so the result is false whenever that radio
            // is unchecked, including when neither radio is checked.
            get { return this.radioBrowseSpecified.Checked; }
            set
            { 
                // Both radios and both enable flags are set here because assigning Checked in code
                // does not raise the Click events that the radio handlers are wired to, so those
                // handlers would not update the enabled state.
                if (value)
                {
                    this.radioBrowseDefault.Checked = false;
                    this.radioBrowseSpecified.Checked = true;
                    this.textBoxBrowser.Enabled = true;
                    this.buttonRefBrowser.Enabled = true; 
                }
                else
                {
                    this.radioBrowseDefault.Checked = true;
                    this.radioBrowseSpecified.Checked = false;
                    this.textBoxBrowser.Enabled = false;
                    this.buttonRefBrowser.Enabled = false; 
                }
            }
        }

        /// <summary>
        /// Web ブラウザのフルパスの設定と取得
        /// </summary>
        public string BrowserFullPathName
        {
            // Returns the raw text, untrimmed; whitespace-only text comes back as is, and the OK
            // handler trims it only to validate.
            get { return this.textBoxBrowser.Text; }
            set 
            {
                // A null or empty value is ignored and the previous text stays, so this setter
                // cannot clear the box; assigning "" after "C:\b.exe" still returns "C:\b.exe".
                if (value != null && value.Length > 0)
                {
                    this.textBoxBrowser.Text = value; 
                }
            }
        }

        /// <summary>
        /// バックアップの確認メッセージを有効にするか
        /// </summary>
        public bool EnableBackupWarning
        {
            get { return this.checkBoxWarningStartup.Checked; }
            set { this.checkBoxWarningStartup.Checked = value; }
        }

        /// <summary>
        /// データの削除時の確認ダイアログを有効にするか
        /// </summary>
        public bool EnableRemoveWarning
        {
            get { return this.checkBoxWarningRemoveData.Checked; }
            set { this.checkBoxWarningRemoveData.Checked = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OptionDialog()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// OK ボタン押下イベント
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With the specified browser chosen, OK closes the dialog only when the path box holds
            // at least one non-whitespace character. Otherwise the dialog stays open with a
            // warning and DialogResult stays unset.
            if (this.OpenSpecifiedBrowser && this.textBoxBrowser.Text.Trim().Length == 0)
            {
                // Owned by this form so the warning stays above the dialog; nothing is assigned,
                // so the dialog remains open for correction.
                MessageBox.Show(this, "ブラウザを指定してください", "オプション設定", 
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// ブラウザ参照ボタン押下イベント
        /// </summary>
        private void buttonRefBrowser_Click(object sender, EventArgs e)
        {
            // The file dialog opens at the current path text and lists only .exe files; on cancel
            // the path is left unchanged.
            OpenFileDialog d = new OpenFileDialog();
            d.FileName = this.BrowserFullPathName;
            d.Filter = "実行ファイル(*.exe)|*.exe";
            if (d.ShowDialog() == DialogResult.OK)
            {
                // Goes through the property setter, so an empty FileName would be ignored rather
                // than clearing the box.
                BrowserFullPathName = d.FileName;
            }
        }

        /// <summary>
        /// デフォルトのブラウザ指定ラジオボタンのイベント
        /// </summary>
        private void radioBrowseDefault_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to Click, so it runs on a user click; the path box and button are disabled,
            // but their text is kept.
            this.textBoxBrowser.Enabled = false;
            this.buttonRefBrowser.Enabled = false;
        }

        /// <summary>
        /// ブラウザの指定ラジオボタンのイベント
        /// </summary>
        private void radioBrowseSpecified_CheckedChanged(object sender, EventArgs e)
        {
            // Counterpart of the default-radio handler: re-enables the path input on a user click.
            this.textBoxBrowser.Enabled = true;
            this.buttonRefBrowser.Enabled = true;
        }

        /// <summary>
        /// データ削除時の確認設定メッセージ
        /// </summary>
        private void checkBoxWarningRemoveData_CheckedChanged(object sender, EventArgs e)
        {
            // Only unchecking is confirmed; checking the box raises no prompt.
            if (!this.checkBoxWarningRemoveData.Checked)
            {
                // The prompt defaults to No (Button2), so pressing Enter keeps the warning
                // enabled.
                if (MessageBox.Show("このチェックを外すと確認無しに地点登録データが削除されます。\n"
                    + "誤操作によるデータ削除を防ぐため、できる限りこのチェックは外さないでください。\n\n"
                    + "チェックを外しますか？", MainForm.strAppName, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, 
                    MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    // Re-checking raises CheckedChanged again, but Checked is then true, so the
                    // prompt is skipped and no loop occurs.
                    this.checkBoxWarningRemoveData.Checked = true;
                }
            }
        }
    }
}
