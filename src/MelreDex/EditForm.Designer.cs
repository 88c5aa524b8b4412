namespace MelreDex
{
    partial class EditForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxEast = new System.Windows.Forms.TextBox();
            this.labelGenre = new System.Windows.Forms.Label();
            this.comboBoxGenre = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelEast = new System.Windows.Forms.Label();
            this.textE1 = new System.Windows.Forms.TextBox();
            this.labelE1 = new System.Windows.Forms.Label();
            this.labelE2 = new System.Windows.Forms.Label();
            this.labelE3 = new System.Windows.Forms.Label();
            this.textE2 = new System.Windows.Forms.TextBox();
            this.textE3 = new System.Windows.Forms.TextBox();
            this.labelNorth = new System.Windows.Forms.Label();
            this.labelN1 = new System.Windows.Forms.Label();
            this.labelN2 = new System.Windows.Forms.Label();
            this.labelN3 = new System.Windows.Forms.Label();
            this.textBoxNorth = new System.Windows.Forms.TextBox();
            this.textN1 = new System.Windows.Forms.TextBox();
            this.textN2 = new System.Windows.Forms.TextBox();
            this.textN3 = new System.Windows.Forms.TextBox();
            this.radio10 = new System.Windows.Forms.RadioButton();
            this.radio60 = new System.Windows.Forms.RadioButton();
            this.labelDirection = new System.Windows.Forms.Label();
            this.numDirection = new System.Windows.Forms.NumericUpDown();
            this.labelDirectionDesc = new System.Windows.Forms.Label();
            this.checkBoxNoDirection = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numDirection)).BeginInit();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(10, 9);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(45, 12);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "名称(&A)";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(73, 6);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(272, 19);
            this.textBoxName.TabIndex = 1;
            // 
            // textBoxEast
            // 
            this.textBoxEast.Location = new System.Drawing.Point(251, 31);
            this.textBoxEast.Name = "textBoxEast";
            this.textBoxEast.Size = new System.Drawing.Size(16, 19);
            this.textBoxEast.TabIndex = 9;
            this.textBoxEast.TextChanged += new System.EventHandler(this.textBoxEast10_TextChanged);
            // 
            // labelGenre
            // 
            this.labelGenre.AutoSize = true;
            this.labelGenre.Location = new System.Drawing.Point(10, 84);
            this.labelGenre.Name = "labelGenre";
            this.labelGenre.Size = new System.Drawing.Size(58, 12);
            this.labelGenre.TabIndex = 20;
            this.labelGenre.Text = "ジャンル(&G)";
            this.labelGenre.Visible = false;
            // 
            // comboBoxGenre
            // 
            this.comboBoxGenre.DropDownHeight = 200;
            this.comboBoxGenre.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGenre.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBoxGenre.FormattingEnabled = true;
            this.comboBoxGenre.IntegralHeight = false;
            this.comboBoxGenre.Items.AddRange(new object[] {
            "観る",
            "食べる",
            "泊まる",
            "遊ぶ",
            "ドライブ",
            "仕事",
            "友人",
            "プライベート",
            "その他"});
            this.comboBoxGenre.Location = new System.Drawing.Point(73, 81);
            this.comboBoxGenre.Name = "comboBoxGenre";
            this.comboBoxGenre.Size = new System.Drawing.Size(92, 20);
            this.comboBoxGenre.TabIndex = 21;
            this.comboBoxGenre.Visible = false;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonOk.Location = new System.Drawing.Point(270, 109);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 26;
            this.buttonOk.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(189, 109);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 25;
            this.buttonCancel.Text = "キャンセル";
            // 
            // labelEast
            // 
            this.labelEast.AutoSize = true;
            this.labelEast.Location = new System.Drawing.Point(10, 34);
            this.labelEast.Name = "labelEast";
            this.labelEast.Size = new System.Drawing.Size(44, 12);
            this.labelEast.TabIndex = 2;
            this.labelEast.Text = "東経(&E)";
            // 
            // textE1
            // 
            this.textE1.Location = new System.Drawing.Point(73, 31);
            this.textE1.Name = "textE1";
            this.textE1.Size = new System.Drawing.Size(34, 19);
            this.textE1.TabIndex = 3;
            this.textE1.Visible = false;
            this.textE1.TextChanged += new System.EventHandler(this.textBoxEast60_TextChanged);
            // 
            // labelE1
            // 
            this.labelE1.AutoSize = true;
            this.labelE1.Location = new System.Drawing.Point(108, 34);
            this.labelE1.Name = "labelE1";
            this.labelE1.Size = new System.Drawing.Size(17, 12);
            this.labelE1.TabIndex = 4;
            this.labelE1.Text = "度";
            this.labelE1.Visible = false;
            // 
            // labelE2
            // 
            this.labelE2.AutoSize = true;
            this.labelE2.Location = new System.Drawing.Point(164, 34);
            this.labelE2.Name = "labelE2";
            this.labelE2.Size = new System.Drawing.Size(17, 12);
            this.labelE2.TabIndex = 6;
            this.labelE2.Text = "分";
            this.labelE2.Visible = false;
            // 
            // labelE3
            // 
            this.labelE3.AutoSize = true;
            this.labelE3.Location = new System.Drawing.Point(235, 34);
            this.labelE3.Name = "labelE3";
            this.labelE3.Size = new System.Drawing.Size(17, 12);
            this.labelE3.TabIndex = 8;
            this.labelE3.Text = "秒";
            this.labelE3.Visible = false;
            // 
            // textE2
            // 
            this.textE2.Location = new System.Drawing.Point(129, 31);
            this.textE2.Name = "textE2";
            this.textE2.Size = new System.Drawing.Size(34, 19);
            this.textE2.TabIndex = 5;
            this.textE2.Visible = false;
            this.textE2.TextChanged += new System.EventHandler(this.textBoxEast60_TextChanged);
            // 
            // textE3
            // 
            this.textE3.Location = new System.Drawing.Point(183, 31);
            this.textE3.Name = "textE3";
            this.textE3.Size = new System.Drawing.Size(51, 19);
            this.textE3.TabIndex = 7;
            this.textE3.Visible = false;
            this.textE3.TextChanged += new System.EventHandler(this.textBoxEast60_TextChanged);
            // 
            // labelNorth
            // 
            this.labelNorth.AutoSize = true;
            this.labelNorth.Location = new System.Drawing.Point(10, 59);
            this.labelNorth.Name = "labelNorth";
            this.labelNorth.Size = new System.Drawing.Size(45, 12);
            this.labelNorth.TabIndex = 10;
            this.labelNorth.Text = "北緯(&N)";
            // 
            // labelN1
            // 
            this.labelN1.AutoSize = true;
            this.labelN1.Location = new System.Drawing.Point(108, 59);
            this.labelN1.Name = "labelN1";
            this.labelN1.Size = new System.Drawing.Size(17, 12);
            this.labelN1.TabIndex = 12;
            this.labelN1.Text = "度";
            this.labelN1.Visible = false;
            // 
            // labelN2
            // 
            this.labelN2.AutoSize = true;
            this.labelN2.Location = new System.Drawing.Point(164, 59);
            this.labelN2.Name = "labelN2";
            this.labelN2.Size = new System.Drawing.Size(17, 12);
            this.labelN2.TabIndex = 14;
            this.labelN2.Text = "分";
            this.labelN2.Visible = false;
            // 
            // labelN3
            // 
            this.labelN3.AutoSize = true;
            this.labelN3.Location = new System.Drawing.Point(235, 59);
            this.labelN3.Name = "labelN3";
            this.labelN3.Size = new System.Drawing.Size(17, 12);
            this.labelN3.TabIndex = 16;
            this.labelN3.Text = "秒";
            this.labelN3.Visible = false;
            // 
            // textBoxNorth
            // 
            this.textBoxNorth.Location = new System.Drawing.Point(251, 56);
            this.textBoxNorth.Name = "textBoxNorth";
            this.textBoxNorth.Size = new System.Drawing.Size(16, 19);
            this.textBoxNorth.TabIndex = 17;
            this.textBoxNorth.TextChanged += new System.EventHandler(this.textBoxNorth10_TextChanged);
            // 
            // textN1
            // 
            this.textN1.Location = new System.Drawing.Point(73, 56);
            this.textN1.Name = "textN1";
            this.textN1.Size = new System.Drawing.Size(34, 19);
            this.textN1.TabIndex = 11;
            this.textN1.Visible = false;
            this.textN1.TextChanged += new System.EventHandler(this.textBoxNorth60_TextChanged);
            // 
            // textN2
            // 
            this.textN2.Location = new System.Drawing.Point(129, 56);
            this.textN2.Name = "textN2";
            this.textN2.Size = new System.Drawing.Size(34, 19);
            this.textN2.TabIndex = 13;
            this.textN2.Visible = false;
            this.textN2.TextChanged += new System.EventHandler(this.textBoxNorth60_TextChanged);
            // 
            // textN3
            // 
            this.textN3.Location = new System.Drawing.Point(183, 56);
            this.textN3.Name = "textN3";
            this.textN3.Size = new System.Drawing.Size(51, 19);
            this.textN3.TabIndex = 15;
            this.textN3.Visible = false;
            this.textN3.TextChanged += new System.EventHandler(this.textBoxNorth60_TextChanged);
            // 
            // radio10
            // 
            this.radio10.AutoSize = true;
            this.radio10.Checked = true;
            this.radio10.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radio10.Location = new System.Drawing.Point(272, 34);
            this.radio10.Name = "radio10";
            this.radio10.Size = new System.Drawing.Size(77, 17);
            this.radio10.TabIndex = 18;
            this.radio10.TabStop = true;
            this.radio10.Text = "&10進表示";
            this.radio10.UseVisualStyleBackColor = true;
            this.radio10.CheckedChanged += new System.EventHandler(this.radio10_60_CheckedChanged);
            // 
            // radio60
            // 
            this.radio60.AutoSize = true;
            this.radio60.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radio60.Location = new System.Drawing.Point(272, 55);
            this.radio60.Name = "radio60";
            this.radio60.Size = new System.Drawing.Size(77, 17);
            this.radio60.TabIndex = 19;
            this.radio60.Text = "&60進表示";
            this.radio60.UseVisualStyleBackColor = true;
            this.radio60.CheckedChanged += new System.EventHandler(this.radio10_60_CheckedChanged);
            // 
            // labelDirection
            // 
            this.labelDirection.AutoSize = true;
            this.labelDirection.Location = new System.Drawing.Point(10, 84);
            this.labelDirection.Name = "labelDirection";
            this.labelDirection.Size = new System.Drawing.Size(69, 12);
            this.labelDirection.TabIndex = 20;
            this.labelDirection.Text = "進行方向(&D)";
            this.labelDirection.Visible = false;
            // 
            // numDirection
            // 
            this.numDirection.Location = new System.Drawing.Point(89, 81);
            this.numDirection.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.numDirection.Name = "numDirection";
            this.numDirection.Size = new System.Drawing.Size(48, 19);
            this.numDirection.TabIndex = 22;
            this.numDirection.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numDirection.Visible = false;
            // 
            // labelDirectionDesc
            // 
            this.labelDirectionDesc.AutoSize = true;
            this.labelDirectionDesc.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelDirectionDesc.Location = new System.Drawing.Point(140, 84);
            this.labelDirectionDesc.Name = "labelDirectionDesc";
            this.labelDirectionDesc.Size = new System.Drawing.Size(159, 12);
            this.labelDirectionDesc.TabIndex = 23;
            this.labelDirectionDesc.Text = " （北=0 東=90 南=180 西=270）";
            this.labelDirectionDesc.Visible = false;
            // 
            // checkBoxNoDirection
            // 
            this.checkBoxNoDirection.AutoSize = true;
            this.checkBoxNoDirection.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxNoDirection.Location = new System.Drawing.Point(89, 106);
            this.checkBoxNoDirection.Name = "checkBoxNoDirection";
            this.checkBoxNoDirection.Size = new System.Drawing.Size(77, 17);
            this.checkBoxNoDirection.TabIndex = 24;
            this.checkBoxNoDirection.Text = "無指定(&I)";
            this.checkBoxNoDirection.UseVisualStyleBackColor = true;
            this.checkBoxNoDirection.Visible = false;
            this.checkBoxNoDirection.CheckedChanged += new System.EventHandler(this.checkBoxNoDirection_CheckedChanged);
            // 
            // EditForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(357, 144);
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxNoDirection);
            this.Controls.Add(this.numDirection);
            this.Controls.Add(this.radio60);
            this.Controls.Add(this.radio10);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.comboBoxGenre);
            this.Controls.Add(this.textN3);
            this.Controls.Add(this.textN2);
            this.Controls.Add(this.textE3);
            this.Controls.Add(this.textN1);
            this.Controls.Add(this.textE2);
            this.Controls.Add(this.textBoxNorth);
            this.Controls.Add(this.textE1);
            this.Controls.Add(this.textBoxEast);
            this.Controls.Add(this.labelDirectionDesc);
            this.Controls.Add(this.labelDirection);
            this.Controls.Add(this.labelGenre);
            this.Controls.Add(this.labelN3);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelN2);
            this.Controls.Add(this.labelE3);
            this.Controls.Add(this.labelN1);
            this.Controls.Add(this.labelE2);
            this.Controls.Add(this.labelNorth);
            this.Controls.Add(this.labelE1);
            this.Controls.Add(this.labelEast);
            this.Controls.Add(this.labelName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "登録地点情報編集";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numDirection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxEast;
        private System.Windows.Forms.Label labelGenre;
        private System.Windows.Forms.ComboBox comboBoxGenre;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelEast;
        private System.Windows.Forms.TextBox textE1;
        private System.Windows.Forms.Label labelE1;
        private System.Windows.Forms.Label labelE2;
        private System.Windows.Forms.Label labelE3;
        private System.Windows.Forms.TextBox textE2;
        private System.Windows.Forms.TextBox textE3;
        private System.Windows.Forms.Label labelNorth;
        private System.Windows.Forms.Label labelN1;
        private System.Windows.Forms.Label labelN2;
        private System.Windows.Forms.Label labelN3;
        private System.Windows.Forms.TextBox textBoxNorth;
        private System.Windows.Forms.TextBox textN1;
        private System.Windows.Forms.TextBox textN2;
        private System.Windows.Forms.TextBox textN3;
        private System.Windows.Forms.RadioButton radio10;
        private System.Windows.Forms.RadioButton radio60;
        private System.Windows.Forms.Label labelDirection;
        private System.Windows.Forms.NumericUpDown numDirection;
        private System.Windows.Forms.Label labelDirectionDesc;
        private System.Windows.Forms.CheckBox checkBoxNoDirection;
    }
}
