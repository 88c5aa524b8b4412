/*
 * Dialog for editing one registered point: either its name and optional genre, or, after a null
 * name is assigned, a direction. Coordinates are shown as decimal degrees or as degrees, minutes
 * and seconds. dNS and dEW hold the current coordinates. The decimal boxes write them directly,
 * while the sexagesimal boxes recompute them and push them through the NS and EW setters, which
 * also rewrite the decimal boxes. The caller sets the properties, positions the dialog with
 * setLocation, shows it and reads the values back, and FormClosing validates only an OK close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelreDex
{
    public partial class EditForm : Form
    {
        /// <summary>
        /// Current latitude (dNS) and longitude (dEW) in degrees; NS, EW and isDifferentFrom all
        /// read these fields rather than the text boxes.
        /// </summary>
        double dNS = 0;
        double dEW = 0;
        /// <summary>
        /// True while the radio handler fills the six sexagesimal boxes, so their TextChanged
        /// handlers do not recompute from partly filled boxes.
        /// </summary>
        bool bInChanging = false;

		/// <summary>
		/// The decimal boxes are stretched to cover the three sexagesimal boxes: with the designer
		/// values they start at 73 and end at 183+51=234, a width of 161.
		/// </summary>
		public EditForm()
        {
            InitializeComponent();

            // 10進表示の位置をここで決める
            textBoxEast.Location = new System.Drawing.Point(textE1.Location.X, textBoxEast.Location.Y);
            textBoxEast.Size = new System.Drawing.Size(textE3.Location.X + textE3.Size.Width - textE1.Location.X, textBoxEast.Size.Height);
            textBoxNorth.Location = new System.Drawing.Point(textN1.Location.X, textBoxNorth.Location.Y);
            textBoxNorth.Size = new System.Drawing.Size(textN3.Location.X + textN3.Size.Width - textN1.Location.X, textBoxNorth.Size.Height);
        }

        /// <summary>
        /// Setting e.Cancel keeps the dialog open after the error message; a Cancel close is never
        /// checked.
        /// </summary>
        private void EditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                // 名称先頭・末尾の空白を削除する
                textBoxName.Text = textBoxName.Text.Trim();

                // A name is required only in normal mode, where textBoxName stays enabled.
                if (textBoxName.Enabled && textBoxName.Text.Length == 0)
                {
                    MessageBox.Show(this, "名称を入力してください", MainForm.strAppName, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                if (!textBoxName.Enabled && (numDirection.Value < 0 || numDirection.Value > 360))
                {
                    MessageBox.Show(this, "方角には0～360までの値を指定してください", MainForm.strAppName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Both radios share this handler, and it reads only radio10.Checked, so either sender
        /// gives the same result.
        /// </summary>
        private void radio10_60_CheckedChanged(object sender, EventArgs e)
        {
            bool checked10 = radio10.Checked;

            // 10進表示と60進表示の入力欄を切り替える
            textBoxEast.Visible = checked10;
            textE1.Visible = !checked10;
            textE2.Visible = !checked10;
            textE3.Visible = !checked10;
            labelE1.Visible = !checked10;
            labelE2.Visible = !checked10;
            labelE3.Visible = !checked10;

            textBoxNorth.Visible = checked10;
            textN1.Visible = !checked10;
            textN2.Visible = !checked10;
            textN3.Visible = !checked10;
            labelN1.Visible = !checked10;
            labelN2.Visible = !checked10;
            labelN3.Visible = !checked10;
            
            // 60進モードに設定されたとき
            if (!checked10)
            {
                bInChanging = true;
                double dTemp;
                // Rounding to thousandths of a second before splitting avoids seconds like
                // 59.9999; 35.5 gives 127800 seconds, shown as 35, 30 and "0.000" right-aligned to
                // width 6.
                dTemp = Math.Round(dNS * 3600, 3);
                textN1.Text = ((int)(dTemp / 3600)).ToString();
                textN2.Text = ((int)(dTemp / 60) % 60).ToString();
                textN3.Text = string.Format("{0, 6:f3}", dTemp % 60);

                dTemp = Math.Round(dEW* 3600, 3);
                textE1.Text = ((int)(dTemp / 3600)).ToString();
                textE2.Text = ((int)(dTemp / 60) % 60).ToString();
                textE3.Text = string.Format("{0, 6:f3}", dTemp % 60);

                bInChanging = false;
            }
        }

        /// <summary>
        /// Parsing uses the current culture; unparsable text is ignored and dEW keeps its last
        /// value.
        /// </summary>
        private void textBoxEast10_TextChanged(object sender, EventArgs e)
        {
            try
            {
                dEW = double.Parse(textBoxEast.Text);
            }
            catch { }
        }

        private void textBoxNorth10_TextChanged(object sender, EventArgs e)
        {
            try
            {
                dNS = double.Parse(textBoxNorth.Text);
            }
            catch { }
        }

        /// <summary>
        /// Degrees and minutes must be whole numbers for short.Parse, while seconds may be
        /// fractional: 139, 45 and 30 give 139+0.75+0.008333=139.758333.
        /// </summary>
        private void textBoxEast60_TextChanged(object sender, EventArgs e)
        {
            if (bInChanging)
                return;

            try
            {
                double dTemp = 0;
                dTemp = short.Parse(textE1.Text);
                dTemp += short.Parse(textE2.Text) / 60.0;
                dTemp += double.Parse(textE3.Text) / 3600.0;
                // The EW setter rewrites textBoxEast, whose handler reparses the round-trip string
                // into the same value.
                EW = dTemp;
            }
            catch { }
        }

        private void textBoxNorth60_TextChanged(object sender, EventArgs e)
        {
            if (bInChanging)
                return;

            try
            {
                double dTemp = 0;
                dTemp = short.Parse(textN1.Text);
                dTemp += short.Parse(textN2.Text) / 60.0;
                dTemp += double.Parse(textN3.Text) / 3600.0;
                NS = dTemp;
            }
            catch { }
        }

        // オービスモード（ユーザー地点でのみ有効なモードだが）設定
        private void SetOrbisMode()
        {
            // 名称の行を消す
            textBoxName.Enabled = false;
            // Disabling textBoxName is the flag that FormClosing and isDifferentFrom use to
            // recognize direction mode.
            textBoxName.Visible = false;
            labelName.Visible = false;

            // 方角行の設定をする
            labelDirection.Visible = true;
            labelDirectionDesc.Visible = true;
            numDirection.Visible = true;
            checkBoxNoDirection.Visible = true;

            Control[] controls = new Control[] {
                labelEast,
                labelE1, labelE2, labelE3,
                textBoxEast, textE1, textE2, textE3,
                labelNorth,
                labelN1, labelN2, labelN3,
                textBoxNorth ,textN1, textN2, textN3,
                radio10, radio60,
                labelDirection, numDirection, labelDirectionDesc, checkBoxNoDirection,
            };

            // Every listed control moves up by one row, the gap between the east and name rows
            // (34-9=25), filling the space the hidden name row leaves.
            Point ptBase = labelEast.Location;
            int height = ptBase.Y - labelName.Location.Y;
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i].Location = new Point(controls[i].Location.X, controls[i].Location.Y - height);
            }
        }

        /// <summary>
        /// While checked, Direction reports 999 instead of the spinner value.
        /// </summary>
        private void checkBoxNoDirection_CheckedChanged(object sender, EventArgs e)
        {
            numDirection.Enabled = !checkBoxNoDirection.Checked;
        }

        // ジャンル欄を可視化する
        private void enableGenre()
        {
            // Called from the Genre setter, so the genre row appears only once a genre is
            // assigned.
            comboBoxGenre.Visible = true;
            labelGenre.Visible = true;
        }

        /// <summary>
        /// Compares coordinates in the point's native datum using exact double equality, then
        /// compares name and genre in normal mode or direction in direction mode.
        /// </summary>
        public bool isDifferentFrom(PoiEditor.IPoint2 pt)
        {
            if (pt.IsWGSNative)
            {
                if (dNS != pt.LatitudeWGS || dEW != pt.LongitudeWGS)
                    return true;
            }
            else
            {
                if (dNS != pt.LatitudeTokyo || dEW != pt.LongitudeTokyo)
                    return true;
            }
            if (textBoxName.Enabled)
            {
                // 通常地点の場合
                if (this.RenameText != pt.Name || this.Genre != pt.Genre)
                    return true;
            }
            else
            {
                // オービスの場合
                if (this.Direction != pt.Dir)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Places the dialog itemheight below pt, or just above pt if it would pass the bottom of
        /// the work area, and shifts it left to fit the right edge: right 1920, width 363, X 1700
        /// gives 1557.
        /// </summary>
        public void setLocation(Point pt, int itemheight)
        {
            // 指定位置を含むモニタの作業領域を調べる
            System.Drawing.Rectangle screen = Screen.GetWorkingArea(pt);

            // 右端・下端が切れる場合は、収まるように位置を調整する
            int s_width, s_height;
            s_width = (pt.X + Size.Width <= screen.Right) ? pt.X : screen.Right - Size.Width;
            s_height = (pt.Y + itemheight + Size.Height <= screen.Bottom) ? pt.Y + itemheight : pt.Y - this.Size.Height;

            // フォームの位置を設定する
            var size = ClientSize;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(s_width, s_height);
            ClientSize = size;
        }

        /// <summary>
        /// Assigning null switches the dialog into direction mode instead of setting the text.
        /// </summary>
        public string RenameText
        {
            get { return this.textBoxName.Text; }
            set 
            {
                if (value == null)
                {
                    // オービスモードの設定
                    SetOrbisMode();
                    return;
                }
                this.textBoxName.Text = value; 
            }
        }

        public double NS
        {
            set 
            { 
                this.dNS = value;
                // "R" formatting lets the text box parse back to the identical double; the
                // assignment raises textBoxNorth10_TextChanged.
                textBoxNorth.Text = this.dNS.ToString("R");
            }
            get { return this.dNS; }
        }

        public double EW
        {
            set 
            { 
                this.dEW = value;
                textBoxEast.Text = this.dEW.ToString("R");
            }
            get { return this.dEW; }
        }

        /// <summary>
        /// Getting returns 999 when no direction is given, and 360 maps to 0 through % 360; setting
        /// any value outside 0..360, such as 999, checks the no-direction box.
        /// </summary>
        public Int16 Direction
        {
            get 
            {
                if (this.checkBoxNoDirection.Checked)
                    return 999;
                else
                    return Decimal.ToInt16(this.numDirection.Value % 360);
            }
            set
            {
                if (value >= 0 && value <= 360)
                {
                    numDirection.Value = value;
                }
                else
                {
                    numDirection.Value = 0;
                    numDirection.Enabled = false;
                    checkBoxNoDirection.Checked = true;
                }
            }
        }

        /// <summary>
        /// Combo indexes 0..8 map to genres 2..10, for example 5 maps to index 3; no selection
        /// reads as 10, and an out-of-range value selects index 8.
        /// </summary>
        public byte Genre
        {
            get
            {
                if (this.comboBoxGenre.SelectedIndex < 0)
                    return 10;
                else
                    // 2スタートなので
                    return (byte)(this.comboBoxGenre.SelectedIndex + 2);
            }
            set
            {
                if (value < 2 || value > 10)
                    this.comboBoxGenre.SelectedIndex = 8;
                else
                    this.comboBoxGenre.SelectedIndex = value - 2;
                this.enableGenre();
            }
        }
    }
}
