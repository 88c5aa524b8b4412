/*
 * Shows every data format by its display name in a list and reports the one the user picks. The
 * constructor fills the list from PoiDataType.MIN up to but not including MAX and preselects the
 * row for the passed type by its numeric value. The DataType getter reverses that mapping by
 * casting the selected row index back to PoiDataType. OK and Cancel close the form through their
 * DialogResult values, and Enter and Escape reach them through AcceptButton and CancelButton.
 */
using System;
using System.Windows.Forms;
using PoiEditor;

namespace MelreDex
{
    /// <summary>
    /// データ形式選択のダイアログ
    /// </summary>
    public class DataTypeSelectDialog : System.Windows.Forms.Form
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Row positions follow enum order, so a row index doubles as the PoiDataType value.
        /// </summary>
        private System.Windows.Forms.ListBox listBoxDataType;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Nothing in this class assigns components, so the null check is what lets Dispose run
            // without it.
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
            this.listBoxDataType = new System.Windows.Forms.ListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxDataType
            // 
            this.listBoxDataType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxDataType.IntegralHeight = false;
            this.listBoxDataType.Location = new System.Drawing.Point(8, 8);
            this.listBoxDataType.Name = "listBoxDataType";
            this.listBoxDataType.Size = new System.Drawing.Size(278, 112);
            this.listBoxDataType.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(130, 128);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(211, 128);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // DataTypeSelectDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(294, 159);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.listBoxDataType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataTypeSelectDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 選択されたデータ形式
        /// </summary>
        public PoiDataType DataType
        {
            // The list holds the types in enum order from MIN, so the index is the type value.
            get { return (PoiDataType)this.listBoxDataType.SelectedIndex; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="caption">ダイアログのタイトル</param>
        /// <param name="type">初期選択するデータ形式</param>
        public DataTypeSelectDialog(string caption, PoiDataType type)
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            this.Text = caption;
            // MAX is excluded, so it never gets a row; the test expects eight rows from this loop.
            for (PoiDataType t = PoiDataType.MIN; t < PoiDataType.MAX; t++)
            {
                this.listBoxDataType.Items.Add(PoiData2.getDataTypeFriendlyName(t));
            }
            // The passed type must fall between MIN and MAX minus one, or there is no row with
            // that index to select.
            this.listBoxDataType.SelectedIndex = (int)type;
        }
    }
}
