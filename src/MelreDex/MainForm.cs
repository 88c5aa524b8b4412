/*
 * Edits a list of registered map points: a PoiData2 collection is loaded from a file, shown in a
 * TreeView and written back. The tree is either a flat list or nine genre headers holding point
 * nodes, chosen by data.hasGenre. Each edit changes the tree and the point objects, sets bModified
 * and refreshes the title. The order of points in data is matched to the tree only by ReOrderData,
 * which runs just before saving. Window and list settings persist as XML beside the executable,
 * and services from MapService.xml add context menu commands that open a map URL for the selected
 * point.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Reflection;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using PoiEditor;

namespace MelreDex
{
    /// <summary>
    /// MainFormの概要の説明です。
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 設定クラス
        /// </summary>
        public class PoiEditorSetting
        {
            /// <summary>
            /// Public fields so XmlSerializer can read and write them in LoadSetting and
            /// SaveSetting. Position and client size are captured by MainForm_MoveResize only while
            /// the window is in the Normal state, so a maximised session still restores the last
            /// normal bounds.
            /// </summary>
            public int PosX;
            public int PosY;
            public int Width;
            public int Height;
            public FormWindowState WindowState;
            public bool TopMost;
            public bool BackupWarning;
            public bool RemoveDataWarning;
            public string ListFontName;
            public float ListFontSize;
            public FontStyle ListFontStyle;
            /// <summary>
            /// Colours are kept as ARGB integers so they round-trip through the XML file;
            /// SaveSetting fills them with Color.ToArgb and LoadSetting turns them back with
            /// Color.FromArgb.
            /// </summary>
            public int ListForeColor;
            public int ListBackColor;
            /// <summary>
            /// When true, map URLs and the ReadMe are started with BrowserFullPathName as the
            /// executable and the target as its argument. MenuItemDispOption_Click stores null in
            /// the path whenever this is switched off.
            /// </summary>
            public bool OpenSpecifiedBrowser;
            public string BrowserFullPathName;
        }

        /// <summary>
        /// The points being edited. loadCommon swaps in a fresh instance, while New and Save As
        /// change its data type in place.
        /// </summary>
        private PoiData2 data = new PoiData2();
        /// <summary>
        /// Top-level header nodes, where index i holds points whose Genre is i + 2. The list is
        /// filled only when data.hasGenre is true and is empty otherwise. Many handlers use
        /// genreNodes.IndexOf(node) &gt;= 0 to tell a header from a point node, and
        /// IndexOf(node.Parent) to find a point's genre slot.
        /// </summary>
        private List<TreeNode> genreNodes = new List<TreeNode>();
        /// <summary>
        /// Null means the data has no file yet: the title shows 新規 and Save falls through to Save
        /// As.
        /// </summary>
        private string strFileName = null;
        /// <summary>
        /// Set by every edit and cleared after a successful load or save. InquireSave asks the user
        /// only while this is true.
        /// </summary>
        private bool bModified = false;
        internal PoiEditorSetting setting = new PoiEditorSetting();
        internal static string strAppName = "MelreDex";
        /// <summary>
        /// Nine labels whose order fixes the genre values 2 to 10. Index 8, genre 10, is the
        /// fallback used for missing or out-of-range genres.
        /// </summary>
        private static string[] GenreNames = new string[] {
            "観る","食べる","泊まる","遊ぶ","ドライブ","仕事","友人","プライベート","その他",
        };
        /// <summary>
        /// The node whose focus rectangle was last painted straight onto the tree during a drag.
        /// Invalidating its bounds erases that rectangle on the next paint, so it is cleared
        /// whenever the target changes, the drag leaves or a drop completes.
        /// </summary>
        private TreeNode prevFocusDrawedNode = null;

        /// <summary>
        /// Map URL services. They are used both to build URLs for the context menu and to pull
        /// coordinates out of dropped or pasted text.
        /// </summary>
        private MapServices services = new MapServices();

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private ToolStripMenuItem MenuItemFile;
        private ToolStripMenuItem MenuItemFileNew;
        private ToolStripMenuItem MenuItemFileOpen;
        private ToolStripContainer toolStripContainer;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButtonEdit;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripButton toolStripButtonInsert;
        private ToolStripButton toolStripButtonCopy;
        private ToolStripButton toolStripButtonPaste;
        private ToolStripButton toolStripButtonMoveUp;
        private ToolStripButton toolStripButtonMoveDown;
        private ToolStripMenuItem MenuItemFileSave;
        private ToolStripMenuItem MenuItemFileSaveAs;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem MenuItemFileCsvExp;
        private ToolStripMenuItem MenuItemFileCsvImp;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem MenuItemFileExit;
        private ToolStripMenuItem MenuItemFunction;
        private ToolStripMenuItem MenuItemFuncRemoveDup;
        private ToolStripMenuItem MenuItemFuncPasteUrl;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem MenuItemFuncEdit;
        private ToolStripMenuItem MenuItemFuncDelete;
        private ToolStripMenuItem MenuItemFuncInsert;
        private ToolStripMenuItem MenuItemFuncCopy;
        private ToolStripMenuItem MenuItemFuncPaste;
        private ToolStripMenuItem MenuItemFuncMoveUp;
        private ToolStripMenuItem MenuItemFuncMoveDown;
        private ToolStripMenuItem MenuItemDisplay;
        private ToolStripMenuItem MenuItemDispAlwaysTop;
        private ToolStripMenuItem MenuItemDispListFont;
        private ToolStripMenuItem MenuItemDispListBkColor;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem MenuItemDispOption;
        private ToolStripMenuItem MenuItemHelp;
        private ToolStripMenuItem MenuItemHelpVersion;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem MenuItemContextEdit;
        private ToolStripMenuItem MenuItemContextDelete;
        private ToolStripStatusLabel labelDataCount;
        private ToolStripButton toolStripButtonURI;
        private ToolStripStatusLabel labelDataType;
        private ToolStripMenuItem MenuItemHelpShowReadMe;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem MenuItemFileKmlImp;

        /// <summary>
        /// The order matters. ResetView builds the empty tree first. A command-line file is then
        /// loaded with error messages off, so an unreadable file just leaves an empty list. The
        /// settings are applied after that.
        /// </summary>
        public MainForm(string param)
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            //
			// 初期化
			//
			ResetView();
			if (param!=null && File.Exists(param)) {
				loadCommon(param, false);
			}
			// If LoadSetting fails (no file, bad XML, bad font), both warnings default to on and
			// Windows chooses the start position. On success LoadSetting has already set Location,
			// ClientSize and Manual positioning.
			if (! LoadSetting()) {
				setting.BackupWarning = true;
				setting.RemoveDataWarning = true;
				this.StartPosition = FormStartPosition.WindowsDefaultLocation;
			}

			// 地図サービスのロード
            services.Load(Path.GetDirectoryName(Application.ExecutablePath)
                + Path.DirectorySeparatorChar + "MapService.xml");
            // Each service gets its own context menu item. The service object is stored in the
            // item's Tag so that contextMenuService_Click can recover it. The tooltip names the
            // datum (isTokyo selects the Japanese one) and appends the service comment on a new
            // line when there is one.
            if (services.Count > 0)
            {
                contextMenuStrip.Items.Add(new ToolStripSeparator());
                for (int i = 0; i < services.Count; i++)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(
                        services[i].name + " で開く", null, this.contextMenuService_Click);
                    item.Tag = services[i];
                    string tooltip;
                    if (services[i].isTokyo)
                    {
                        tooltip = "測地系：日本測地系";
                    }
                    else
                    {
                        tooltip = "測地系：世界測地系";
                    }
                    if (services[i].comment != null)
                    {
                        tooltip += "\n" + services[i].comment;
                    }
                    item.ToolTipText = tooltip;
                    contextMenuStrip.Items.Add(item);
                }
            }
		}

        /// <summary>
        /// The backup warning appears at every start while BackupWarning is true; the option dialog
        /// is the only place that turns it off.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            if (setting.BackupWarning)
            {
                MessageBox.Show(this,
                    "位置登録ファイルは必ずバックアップしてから編集してください。\n"+
                    "プログラム上の不具合によりデータが消失しても一切の責任を負いかねます。",
                    "警告 - "+strAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// A false result from InquireSave means the user cancelled or the save failed, so the
        /// close is cancelled and the settings are not written.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (! InquireSave())
            {
                e.Cancel = true;
                return;
            }

            // Called directly to capture the final normal-state bounds before SaveSetting copies
            // the remaining live values and writes the file.
            MainForm_MoveResize(this, null);
            SaveSetting();
        }

        /// <summary>
        /// Move and Resize can fire before the window exists, for example when LoadSetting assigns
        /// Location and ClientSize inside the constructor; those events are ignored. Minimised and
        /// maximised bounds are never recorded, so the normal-state size survives.
        /// </summary>
        private void MainForm_MoveResize(object sender, System.EventArgs e)
        {
            if (!this.Created)
            {
                return;
            }
            if (WindowState == FormWindowState.Normal)
            {
                setting.PosX = this.Location.X;
                setting.PosY = this.Location.Y;
                setting.Width = ClientSize.Width;
                setting.Height = ClientSize.Height;
            }
        }

        /// <summary>設定の読み込み</summary>
        private bool LoadSetting()
        {
            // Reads the file named after the executable with its extension changed to .setting.
            // Any exception returns false, but values applied before the failing step (for example
            // the deserialised setting object or the window bounds) stay in effect.
            try
            {
                // 設定の読み込み
                using (FileStream strm = new FileStream(
                    Path.ChangeExtension(Application.ExecutablePath, ".setting"),
                    FileMode.Open, FileAccess.Read, FileShare.Read)) {
                    XmlSerializer ser = new XmlSerializer(typeof(PoiEditorSetting));
                    setting = (PoiEditorSetting)ser.Deserialize(strm);
                }
                Location = new Point(setting.PosX, setting.PosY);
                ClientSize = new Size(setting.Width, setting.Height);
                this.StartPosition = FormStartPosition.Manual;
                // Only Maximized is restored; a window saved while minimised starts in the Normal
                // state.
                if (setting.WindowState == FormWindowState.Maximized)
                {
                    WindowState = FormWindowState.Maximized;
                }
                // リストのフォント色と背景色
                this.treeView.Font = new Font(setting.ListFontName, setting.ListFontSize, setting.ListFontStyle);
                this.treeView.ForeColor = Color.FromArgb(setting.ListForeColor);
                this.treeView.BackColor = Color.FromArgb(setting.ListBackColor);
                // 常に手前に表示
                if (setting.TopMost)
                {
                    MenuItemDispAlwaysTop.Checked = true;
                    TopMost = true;
                }
            }
            catch (Exception)
            {
                return false;    // 失敗
            }
            return true; // 成功
        }

        /// <summary>設定の書き込み</summary>
        private void SaveSetting()
        {
            // The font, colours and always-on-top state are changed directly on the controls while
            // the program runs, so they are copied into setting here, just before the file is
            // written.
            setting.WindowState = WindowState;
            setting.ListFontName = treeView.Font.Name;
            setting.ListFontSize = treeView.Font.SizeInPoints;
            setting.ListFontStyle = treeView.Font.Style;
            setting.ListForeColor = treeView.ForeColor.ToArgb();
            setting.ListBackColor = treeView.BackColor.ToArgb();
            setting.TopMost = MenuItemDispAlwaysTop.Checked;
            // FileMode.Create replaces any previous settings file. Every exception is swallowed,
            // so a failed write only means the next start uses defaults.
            try
            {
                // 設定を保存
                FileStream strm = new FileStream(
                    Path.ChangeExtension(Application.ExecutablePath, ".setting"),
                    FileMode.Create, FileAccess.Write, FileShare.None);
                XmlSerializer ser = new XmlSerializer(typeof(PoiEditorSetting));
                ser.Serialize(strm, setting);
                strm.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from data. Every earlier TreeNode is discarded and the selection
        /// is cleared. BeginUpdate/EndUpdate suppresses repaints while the nodes are added. The
        /// monitor on treeView is the same one ReOrderData takes.
        /// </summary>
        private void ResetView() {
            lock(treeView) {
                treeView.BeginUpdate();
                treeView.SelectedNode = null;
                treeView.Nodes.Clear();
                genreNodes.Clear();
                if (data != null) {
                    if (data.hasGenre) {
						foreach (string str in GenreNames) {
							genreNodes.Add(treeView.Nodes.Add(str));
						}
                        // The genre maps to a header as Genre - 2: Genre 2 goes under the first
                        // header. Genre 0 or 1 gives a negative index, so that point gets no node
                        // but stays in data. A value above 10 is reported and rewritten to 10.
                        // Example: Genre 12 gives index 10, which is >= 9, so it moves to index 8.
                        foreach (IPoint2 p in data) {
							int genreIndex = p.Genre-2;
							if (genreIndex >= 0) {
								if (genreIndex >= genreNodes.Count) {
                                    MessageBox.Show(String.Format(
                                        "地点「{0}」のジャンル({1})が異常です。\n" +
                                        "ジャンルをその他(10)に変更しました。",
                                        p.Name, p.Genre),
                                        "不明なジャンル値です");
                                    genreIndex = 8;
                                    p.Genre = 10;
                                }
                                TreeNode node = genreNodes[genreIndex].Nodes.Add(p.Name);
								node.Tag = p;
							}
						}
                        // Header labels are given their counts only after every point node has
                        // been placed.
                        updateGenreCount();
					} else {
                        // Flat mode: one top-level node per point, in data order, with the point
                        // object in Tag.
                        foreach (IPoint2 p in data) {
							TreeNode node = treeView.Nodes.Add(p.Name);
							node.Tag = p;
						}
					}
                    // Expands every genre and scrolls back to the first node, since a rebuilt tree
                    // would otherwise open collapsed.
                    if (treeView.Nodes.Count > 0) {
						treeView.ExpandAll();
                        treeView.Nodes[0].EnsureVisible();
                    }
                }
                treeView.EndUpdate();
                // Refreshed because the selection was cleared and the point count or data type may
                // have changed.
                updateToolButtonState();
                updateTitle();
            }
        }

        /// <summary>
        /// Counts the points per genre value 2 to 10 and ignores other values. A header shows its
        /// bare name when its count is 0, or "name(count)" otherwise; for example, three points
        /// with Genre 3 label the second header 食べる(3). The method depends on genreNodes having
        /// exactly GenreNames.Length entries, which holds whenever hasGenre is true after
        /// ResetView.
        /// </summary>
        private void updateGenreCount() {
            if (!data.hasGenre) return;
            int[] counts = new int[GenreNames.Length];
            foreach (IPoint2 p in data) {
                if (p.Genre >= 2 && p.Genre <= 10) {
                    counts[p.Genre-2]++;
                }
            }
            for(int i = 0; i < genreNodes.Count; i++) {
                if (counts[i] == 0) {
                    genreNodes[i].Text = GenreNames[i];
                } else {
                    genreNodes[i].Text = String.Format("{0}({1})", GenreNames[i], counts[i]);
                }
            }
        }

        /// <summary>
        /// Walks the tree in display order and swaps each point into the next slot of data, so
        /// after the walk positions 0 to site-1 match the tree. Example: data [A,B,C] with the tree
        /// showing C,A,B gives swap(0,2) → [C,B,A], then swap(1,2) → [C,A,B], and B is already at
        /// 2. Points with no node (Genre below 2) end up after all displayed ones. A point that
        /// indexOf cannot find is skipped and does not advance site.
        /// </summary>
        private void ReOrderData() {
            // ツリー上のデータの順序にデータ自身を合わせる
            lock (treeView) {
                int[] tempIndex = new int[data.Count];
                for (int i = 0; i < data.Count; i++) {
                    tempIndex[i] = i;
                }

                int site = 0;
                if (data.hasGenre) {
                    foreach (TreeNode genreNode in genreNodes) {
                        foreach (TreeNode node in genreNode.Nodes) {
                            IPoint2 p = node.Tag as IPoint2;
                            if (p != null) {
                                int oldindex = data.indexOf(p);
                                if (oldindex >= 0) {
                                    if (oldindex != site) {
                                        data.swapdata(site, oldindex);
                                    }
                                    site++;
                                }
                            }
                        }
                    }
                } else {
                    foreach (TreeNode node in treeView.Nodes) {
                        IPoint2 p = node.Tag as IPoint2;
                        if (p != null) {
                            int oldindex = data.indexOf(p);
                            if (oldindex >= 0) {
                                if (oldindex != site) {
                                    data.swapdata(site, oldindex);
                                }
                                site++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ReOrderData runs first so the written order is the order the user sees. A write failure
        /// is reported with the message from writeToStream and leaves bModified set.
        /// </summary>
        private bool SaveData(Stream strm) {
            string strErr = string.Empty;
            ReOrderData();
            if (!data.writeToStream(strm, out strErr)) {
                MessageBox.Show(this,
                    "ファイルの書き込みに失敗しました\n"+strErr,
                    MainForm.strAppName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
                return false;
            }
            bModified = false;
            updateTitle();
            return true;
        }

        /// <returns>保存した場合=true</returns>
        private bool InquireSave() {
            if (bModified) {
                DialogResult r = MessageBox.Show(
                    this,
                    "データが変更されています。保存しますか？",
                    "保存問い合わせ",
					MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1
                );
                if (r == DialogResult.Cancel)
                {
                    return false;
                }
                if (r == DialogResult.Yes) {
                    SaveFileDialog fileDialog = new SaveFileDialog();
                    fileDialog.DefaultExt = "POI";
                    fileDialog.Filter = "迷WAN登録地点ファイル(*.POI)|*.POI";
                    if (strFileName != null) {
                        fileDialog.FileName = strFileName;
                    }
                    if (fileDialog.ShowDialog(this) == DialogResult.Cancel) {
                        return false;
                    }
                    if (SaveData(fileDialog.OpenFile())) {
                        // The new file name is kept only after a successful write, so a failed
                        // save leaves the title and Save target unchanged.
                        strFileName = fileDialog.FileName;
                        bModified = false;
                        updateTitle();
                    } else {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds "MelreDex - name" with a trailing "*" while there are unsaved changes. For
        /// example, a modified C:\x\Registered.POI shows "MelreDex - Registered.POI*". The status
        /// labels are refreshed at the same time, because every caller has just changed the data.
        /// </summary>
        private void updateTitle() {
            string title;
            if (strFileName == null) {
                title = "新規";
            } else {
                title = Path.GetFileName(strFileName);
            }
            this.Text = String.Format("{0} - {1}{2}",
                strAppName,
                title,
                bModified ? "*" : ""
            );
            labelDataCount.Text = String.Format("データ数:{0}", data.Count);
            labelDataType.Text = String.Format("[{0}]", PoiData2.getDataTypeDisplayName(data.currentDataType));
        }

        //----------------イベント-------------------

        private void treeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            // Genre headers cannot be dragged. The dragged node is selected first so that the tool
            // buttons and the post-drop selection refer to it. The TreeNode itself is the drag
            // payload.
            TreeNode node = e.Item as TreeNode;
            if (genreNodes.IndexOf(node) >= 0) {
                return;
            }
			if (! node.IsSelected) {
				treeView.SelectedNode = node;
			}
            DoDragDrop(node, DragDropEffects.Move);
        }

        private void treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Also wired to the tree's DragEnter. There are three cases: an internal TreeNode
            // move, text from which services can extract coordinates, and anything else, which is
            // handed to MainForm_DragEnter so dropped files can still be opened. The effect stays
            // None unless a case accepts the data.
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(typeof(TreeNode))) {
                TreeNode dragNode = e.Data.GetData(typeof(TreeNode)) as TreeNode;
                TreeNode dropNode = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
                // A move is allowed onto any node except the dragged one. The rectangle is
                // repainted only when the target changes, and the old one is erased by
                // invalidating its bounds.
                if (dropNode != null && !Object.ReferenceEquals(dragNode, dropNode)) {
                    e.Effect = DragDropEffects.Move;
                    if (prevFocusDrawedNode == null || !Object.ReferenceEquals(dropNode, prevFocusDrawedNode)) {
                        Graphics g = treeView.CreateGraphics();
                        ControlPaint.DrawFocusRectangle(g, dropNode.Bounds);
                        g.Dispose();
                        if (prevFocusDrawedNode != null) {
                            treeView.Invalidate(prevFocusDrawedNode.Bounds);
                        }
                        prevFocusDrawedNode = dropNode;
                    }
                } else if (dropNode != null) {
					if (prevFocusDrawedNode != null) {
						treeView.Invalidate(prevFocusDrawedNode.Bounds);
						prevFocusDrawedNode = null;
					}
				}
            } else if(e.Data.GetDataPresent(DataFormats.Text)) {
				string text = (string)e.Data.GetData(DataFormats.Text);
				if (text != null) {
                    bool isWGS;
					// The text is accepted only when coordinates can be pulled from it, and the
					// effect then mirrors whatever the drag source allows.
					double[] geo = services.ExtractFromURI(text, out isWGS);
                    if (geo != null) {
						e.Effect = e.AllowedEffect;
						TreeNode dropNode = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
						if (dropNode != null && (prevFocusDrawedNode == null || !Object.ReferenceEquals(dropNode, prevFocusDrawedNode))) {
							Graphics g = treeView.CreateGraphics();
							ControlPaint.DrawFocusRectangle(g, dropNode.Bounds);
							g.Dispose();
							if (prevFocusDrawedNode != null) {
								treeView.Invalidate(prevFocusDrawedNode.Bounds);
							}
							prevFocusDrawedNode = dropNode;
						}
					}
				}
			} else {
                MainForm_DragEnter(sender, e);
            }
        }

		/// <summary>
		/// Erases any leftover target rectangle when the drag leaves the tree without dropping.
		/// </summary>
		private void treeView_DragLeave(object sender, EventArgs e) {
			if (prevFocusDrawedNode != null) {
				treeView.Invalidate(prevFocusDrawedNode.Bounds);
				prevFocusDrawedNode = null;
			}
		}

		/// <summary>
		/// Internal moves are taken only from nodes belonging to this tree. The point objects keep
		/// their place in data; only the tree order and possibly the Genre change, and ReOrderData
		/// reconciles the order at save time.
		/// </summary>
		private void treeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
			if (e.Data.GetDataPresent(typeof(TreeNode))) {
				TreeNode dropNode = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
				if (dropNode != null) {
					TreeNode dragNode = e.Data.GetData(typeof(TreeNode)) as TreeNode;
					if (dragNode != null && Object.ReferenceEquals(dragNode.TreeView, treeView)) {
						treeView.BeginUpdate();
						// fromidx and toidx are the header indexes of the two nodes' parents: 0 to
						// 8 for point nodes, and -1 for a header, whose parent is null.
						if (data.hasGenre) {
							int fromidx = genreNodes.IndexOf(dragNode.Parent);
							int toidx = genreNodes.IndexOf(dropNode.Parent);
							// Different slots mean a cross-genre move. Dropping on a point in
							// another genre copies that point's genre and inserts after it.
							// Dropping on any header, even the node's own, makes the node first
							// under that header with Genre = header index + 2; for example, the
							// third header gives Genre 4.
							if (fromidx != toidx) {
								// ジャンルを変更してドロップ
								IPoint2 p = (IPoint2)dragNode.Tag;
								dragNode.Remove();
								if (toidx >= 0) {
									// 新しいジャンル内の指定した項目の次に置く
									p.Genre = ((IPoint2)dropNode.Tag).Genre;
									dropNode.Parent.Nodes.Insert(dropNode.Index + 1, dragNode);
								} else { // 新しいジャンルに変更して先頭に挿入
									p.Genre = (byte)(genreNodes.IndexOf(dropNode)+2);
									dropNode.Nodes.Insert(0, dragNode);
									dropNode.Expand();
								}
								treeView.SelectedNode = dragNode;
							} else { // 同じジャンル内のドラッグアンドドロップ
								int dropPos = dropNode.Index;
								dragNode.Remove();
								genreNodes[toidx].Nodes.Insert(dropPos, dragNode);
								treeView.SelectedNode = dragNode;
							}
						} else { // 平面リスト
							// Same index rule as a same-genre move, applied to the top-level list.
							int dropPos = dropNode.Index;
							dragNode.Remove();
							treeView.Nodes.Insert(dropPos, dragNode);
							treeView.SelectedNode = dragNode;
						}
						if (prevFocusDrawedNode != null) {
							treeView.Invalidate(prevFocusDrawedNode.Bounds);
							prevFocusDrawedNode = null;
						}
						// Header counts are refreshed because a cross-genre move changes them.
						updateGenreCount();
						treeView.EndUpdate();
						bModified = true;
						updateTitle();
					}
				}
				return;
			} else {
				// External drop. The point name comes from the FileGroupDescriptor stream or from
				// the first dropped file's name without its extension, except when data.isOrbis,
				// where names are not used.
				string newname = null;
                if (!data.isOrbis) {
					if (e.Data.GetDataPresent("FileGroupDescriptor")) {
						Stream temp = (Stream) e.Data.GetData("FileGroupDescriptor");
						// Reads the bytes from offset 0x4c up to the first zero byte or the end of
						// the stream, and decodes them as Shift_JIS.
						temp.Seek(0x4c, SeekOrigin.Begin);
						int length;
						for (length = 0; (temp.ReadByte() > 0); length++)
							;

						byte[] buff = new byte[length];
						temp.Seek(0x4c, SeekOrigin.Begin);
						temp.Read(buff, 0, length);
						temp.Close();
						newname = Encoding.GetEncoding("Shift_JIS").GetString(buff);
						// The name is upper-cased only for the search, so ".url" in any case
						// matches. Everything from the last match onward is cut, but a match at
						// position 0 is left alone.
						int pos = newname.ToUpper().LastIndexOf(".URL");
						if (pos > 0) {
							newname = newname.Substring(0, pos);
						}
					} else if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
						string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
						if (files.Length > 0) {
							newname = Path.GetFileNameWithoutExtension(files[0]);
						}
					}
				}
				// With no name yet, text without a backslash serves as both the coordinate source
				// and the name. With a backslash, the part before the first backslash is parsed
				// and the second part becomes the name; for example, "u\Home" parses "u" and names
				// the point Home.
				if (e.Data.GetDataPresent(DataFormats.Text)) {
					string text = (string)e.Data.GetData(DataFormats.Text);
					if (text != null) {
						if (newname == null)
						{
						    if (text.IndexOf('\\') == -1)
						    {
						        newname = text;
						    }
						    else
						    {
						        string[] tmpsplit = text.Split(new char[] { '\\' });
						        text = tmpsplit[0];
						        newname = tmpsplit[1];
						    }
						}
                        bool isWGS;
						double[] geo = services.ExtractFromURI(text, out isWGS);
						// Both values are truncated to int only for the range check. geo[1] is
						// passed as latitude and geo[0] as longitude, in the same order as the URL
						// paste command.
						if (geo != null && PoiData2.isValidPoint((int)geo[0], (int)geo[1])) { //日本国内の座標の場合
							IPoint2 op = data.createNewData();
							op.Name = newname;
                            if (isWGS) {
                                op.setLocationWGS(geo[1], geo[0]);
                            } else {
                                op.setLocationTokyo(geo[1], geo[0]);
                            }
							op.Dir = 999;
							TreeNode dropNode = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
							// The genre comes from the node under the drop point, or 10 over empty
							// space. appendCommon is told to honour that genre.
							op.Genre = getNodeGenre(dropNode);
							appendCommon(op, true);
						}
					}
				} else {
					MainForm_DragDrop(sender, e);
				}
			}
        }

        /// <summary>
        /// Accepts the drag only when the first path names an existing file; File.Exists is false
        /// for directories.
        /// </summary>
        private void MainForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] arrFileName = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (arrFileName.Length > 0 && File.Exists(arrFileName[0])) {
					e.Effect = DragDropEffects.Move;
				}
			}
		}

        /// <summary>
        /// Only the first dropped file is opened, and loadCommon shows read errors and asks to save
        /// the current data.
        /// </summary>
        private void MainForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
			string[] arrFileName = (string[])e.Data.GetData(DataFormats.FileDrop);
			if (arrFileName.Length > 0) {
				loadCommon(arrFileName[0], true);
			}
		}

        /// <summary>
        /// Genre headers get no context menu. The clicked node is selected first, so the menu
        /// commands act on it rather than on the earlier selection.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right) {
				if (genreNodes.IndexOf(e.Node) >= 0) {
					return;
				}
                if (!e.Node.IsSelected) {
                    treeView.SelectedNode = e.Node;
                }
                contextMenuStrip.Show(treeView, e.Location);
            }
        }

        /// <summary>
        /// Opens the edit dialog. MenuItemFuncEdit_Click ignores headers because their Tag holds no
        /// point.
        /// </summary>
        private void treeView_NodeMouseDoubleClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e) {
	        MenuItemFuncEdit_Click(sender, null);
        }

        private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            updateToolButtonState();
        }

        /// <summary>
        /// In genre mode the point buttons are enabled only for point nodes, and the move limits
        /// are the node's position among its siblings. In flat mode any selection enables them,
        /// with MoveDown limited by data.Count - 1; for example, with 5 points and index 4
        /// selected, MoveDown is disabled.
        /// </summary>
        private void updateToolButtonState() {
            TreeNode selectedNode = treeView.SelectedNode;
            if (data.hasGenre) {
                if (selectedNode != null && selectedNode.Tag is IPoint2) {
			        toolStripButtonCopy.Enabled = true;
			        toolStripButtonDelete.Enabled = true;
			        toolStripButtonEdit.Enabled = true;
                    toolStripButtonMoveDown.Enabled = (selectedNode.Index < selectedNode.Parent.Nodes.Count - 1);
                    toolStripButtonMoveUp.Enabled = (selectedNode.Index > 0);
                } else {
			        toolStripButtonCopy.Enabled = false;
			        toolStripButtonDelete.Enabled = false;
			        toolStripButtonEdit.Enabled = false;
			        toolStripButtonMoveDown.Enabled = false;
			        toolStripButtonMoveUp.Enabled = false;
                }
            } else {
                if (selectedNode != null) {
			        toolStripButtonCopy.Enabled = true;
			        toolStripButtonDelete.Enabled = true;
			        toolStripButtonEdit.Enabled = true;
                    toolStripButtonMoveDown.Enabled = (selectedNode.Index < data.Count - 1);
                    toolStripButtonMoveUp.Enabled = (selectedNode.Index > 0);
                } else {
			        toolStripButtonCopy.Enabled = false;
			        toolStripButtonDelete.Enabled = false;
			        toolStripButtonEdit.Enabled = false;
			        toolStripButtonMoveDown.Enabled = false;
			        toolStripButtonMoveUp.Enabled = false;
                }
            }
			// Paste is enabled only when the clipboard holds an item under the current data type's
			// format name, so a point copied while another data type was loaded does not enable
			// it.
			toolStripButtonPaste.Enabled = Clipboard.ContainsData(data.currentDataTypeName);
        }

        private void treeView_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Enter opens the edit dialog. Handled stops the key from being processed further by
            // the tree.
            if (e.KeyChar == '\r') {
	            MenuItemFuncEdit_Click(sender, null);
                e.Handled = true;
            }
        }

        private void treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // F2 starts an in-place rename; BeforeLabelEdit rejects headers in genre mode.
            if (e.KeyCode == Keys.F2) {
                TreeNode node = treeView.SelectedNode;
                if (node != null) {
                    node.BeginEdit();
                }
            } else if (e.KeyCode == Keys.Delete) {
                MenuItemFuncDelete_Click(sender, null);
            } else if (e.KeyCode == Keys.Apps ||
                (e.KeyCode == Keys.F10 && e.Modifiers == Keys.Shift)) {
                TreeNode selectedNode = treeView.SelectedNode;
                if (selectedNode == null) {
                    return;
                }
                if (genreNodes.IndexOf(selectedNode) >= 0) {
                    return;
                }
                contextMenuStrip.Show(treeView, new Point(
                    (selectedNode.Bounds.Right + selectedNode.Bounds.Left) / 2,
                    selectedNode.Bounds.Bottom
                ));
            }
        }

        /// <summary>
        /// Header labels cannot be edited in genre mode. During an edit the Copy, Paste, Insert and
        /// Delete shortcuts are removed so that those keys reach the edit box instead of acting on
        /// points; AfterLabelEdit puts them back.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            if (data.hasGenre && genreNodes.IndexOf(e.Node) >= 0) {
                e.CancelEdit = true;
                return;
            }
            MenuItemFuncCopy.ShortcutKeys = Keys.None;
            MenuItemFuncPaste.ShortcutKeys = Keys.None;
            MenuItemFuncInsert.ShortcutKeys = Keys.None;
            MenuItemFuncDelete.ShortcutKeys = Keys.None;
        }

        /// <summary>
        /// e.Label is null when the edit ends without a change. A label that is empty after
        /// trimming, or equal to the current name, cancels the edit so the node text reverts. Only
        /// a real rename marks the data modified. The shortcuts are restored on every path.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            if (e.Label != null) {
                string strLabel = e.Label.Trim();
                if (strLabel.Length == 0) {
                    e.CancelEdit = true;
                } else {
                    IPoint2 p = e.Node.Tag as IPoint2;
                    if (p != null && p.Name != strLabel) {
                        p.Name = strLabel;
                        bModified = true;
                        updateTitle();
                    } else {
                        e.CancelEdit = true;
                    }
                }
            }
            MenuItemFuncCopy.ShortcutKeys = Keys.Control | Keys.C;
            MenuItemFuncPaste.ShortcutKeys = Keys.Control | Keys.V;
            MenuItemFuncInsert.ShortcutKeys = Keys.Insert;
            MenuItemFuncDelete.ShortcutKeys = Keys.Delete;
        }

        /// <summary>
        /// The URL comes from the service stored in the clicked item's Tag. If starting the browser
        /// or shell fails for any reason, the URL goes to the clipboard instead (true keeps it
        /// after the program exits) and the user is told.
        /// </summary>
        private void contextMenuService_Click(object sender, EventArgs e) {
            IPoint2 pt = treeView.SelectedNode.Tag as IPoint2;
            if (pt == null) {
				return;
			}
            ToolStripMenuItem menuitem = sender as ToolStripMenuItem;
            if (menuitem == null) {
                return;
            }
            MapService service = menuitem.Tag as MapService;
            if (service == null) {
                return;
            }
            string url = service.getMapUrl(pt);
            try {
                if (setting.OpenSpecifiedBrowser) {
                    Process.Start(setting.BrowserFullPathName, url);
                } else {
                    Process.Start(url);
                }
            } catch {
                Clipboard.SetDataObject(url, true);
                MessageBox.Show(
                    this,
                    "URLを開くことができなかったため、URLをクリップボードにコピーしました。",
                    strAppName
                );
            }
        }

        //--------------------------------------------------------------------------

		/// <summary>指定されたノードのジャンルを取得</summary>
		private byte getNodeGenre(TreeNode node) {
            // Returns 10 for null or for a node that maps to no header. For a header at index n it
            // returns n + 2, and for a point node it uses its parent's index + 2; for example, a
            // point under 泊まる, index 2, gives 4. In flat mode genreNodes is empty, so the result
            // is 10.
            byte result = 10;
			if (node != null) {
				if (node is IPoint2) {
                    result = ((IPoint2)node).Genre;
				} else {
                    int n = genreNodes.IndexOf(node);
                    if (n >= 0) {
                        result = (byte)(n + 2);
                    } else {
                        n = genreNodes.IndexOf(node.Parent);
                        if (n >= 0) {
                            result = (byte)(n + 2);
                        }
                    }
				}
			}
            return result;
		}

        /// <summary>
        /// Reads into a separate PoiData2 so a failed read leaves the current data untouched. The
        /// save question comes only after a successful read, so the user is never asked to save for
        /// a file that cannot be opened. Cancel at that question also keeps the current data.
        /// </summary>
        private void loadCommon(string filename, bool showErrorMsg) {
            bool bResult = false;
            PoiData2 readData = new PoiData2();
            string strErr = string.Empty;
            try {
                using(FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read)) {
                    bResult = readData.readFromStream(fs, out strErr);
                }
            } catch (Exception e) {
                strErr = e.Message;
            }
            if (!bResult) {
				if (showErrorMsg) {
					MessageBox.Show(this,
						"ファイルの読み込みに失敗しました\n" + strErr,
						strAppName, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error
					);
				}
                return;
            }
            if (!InquireSave()) {
                return;
            }
            // The new data replaces the old only after both checks, then the tree is rebuilt from
            // it.
            data = readData;
            bModified = false;
			strFileName = filename;
            ResetView();
        }

        /// <summary>
        /// The point is always appended at the end of data, while its tree position is chosen
        /// separately; ReOrderData reconciles the two at save time. Paste passes false so the clone
        /// adopts the selection's genre. The other callers pass true so a genre chosen elsewhere is
        /// kept.
        /// </summary>
        private void appendCommon(IPoint2 pt, bool usePointGenre) {
            data.add(pt);
            TreeNode node = new TreeNode(pt.Name);
            node.Tag = pt;
            TreeNode selectedNode = treeView.SelectedNode;
            if (data.hasGenre) {
                byte nodeGenre = getNodeGenre(selectedNode);
                // If the point's own genre differs from the selection's genre, it goes to the end
                // of its own genre; this needs Genre between 2 and 10. Otherwise it joins the
                // selection's genre, as handled below.
                if (usePointGenre && nodeGenre != pt.Genre) {
                    genreNodes[pt.Genre-2].Nodes.Add(node);
                } else {
                    // Nothing selected: genre 10, end of its list. A point selected: inserted
                    // before it, taking its genre. A header selected: first under that header.
                    // Example: selecting the 遊ぶ header (index 3) gives Genre 5 at position 0.
                    if (selectedNode == null) {
		                pt.Genre = 10;
				        genreNodes[8].Nodes.Add(node);
                    } else {
                        int iDestIndex = selectedNode.Index;
					    int genreIndex = genreNodes.IndexOf(selectedNode.Parent);
					    if (genreIndex < 0) {
						    iDestIndex = 0;
						    genreIndex = genreNodes.IndexOf(selectedNode);
						    if (genreIndex < 0) {
							    genreIndex = 8;
						    }
					    }
					    pt.Genre = (byte)(genreIndex + 2);
					    genreNodes[genreIndex].Nodes.Insert(iDestIndex, node);
                    }
				}
			} else if (selectedNode == null) {
                // Flat mode: appended when nothing is selected, or inserted before the selected
                // node.
                treeView.Nodes.Add(node);
            } else {
                treeView.Nodes.Insert(selectedNode.Index, node);
            }
            // Selects and reveals the new node, expanding its genre, then refreshes the title,
            // counts and buttons.
            treeView.SelectedNode = node;
            if (data.hasGenre) {
				node.Parent.Expand();
            }
            node.EnsureVisible();
            bModified = true;
            updateTitle();
            updateGenreCount();
            updateToolButtonState();
        }

        //----------------------メニューイベント------------------

        private void MenuItemFileNew_Click(object sender, System.EventArgs e) {
            // The current data type is offered as the default. The dialog's location is converted
            // from form coordinates to screen coordinates, and its client size is saved and
            // restored around that assignment.
            if (!InquireSave()) {
                return;
            }
            DataTypeSelectDialog dialog = new DataTypeSelectDialog("新規作成", data.currentDataType);
			Size szClient = dialog.ClientSize;
			dialog.Location = this.PointToScreen(dialog.Location);
			dialog.ClientSize = szClient;
            if (dialog.ShowDialog(this) != DialogResult.OK) {
                return;
            }
            // The type is changed on the existing data object; the file name is cleared so the
            // next Save asks where to write.
            data.setDataType(dialog.DataType);
            bModified = false;
            strFileName = null;
            ResetView();
        }

        private void MenuItemFileOpen_Click(object sender, System.EventArgs e) {
            if (!InquireSave()) {
                return;
            }
            OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Filter = "登録地点ファイル(*.POI,*.DAT)|*.POI;*.DAT|"
				+ "迷WAN登録地点ファイル(*.POI)|*.POI|XROAD RM-A4000登録地点ファイル|*.DAT|"
				+ "FavListファイル|*.txt|すべてのファイル|*.*";
            fileDialog.FileName = "Registered.POI";
            // InquireSave has already run, so clearing bModified here keeps loadCommon from asking
            // the same question again.
            if (fileDialog.ShowDialog(this) != DialogResult.Cancel) {
                bModified = false;	// エラー時にメッセージが出るがMDIではないのでバグはでない
                loadCommon(fileDialog.FileName, true);
			}
        }

        /// <summary>
        /// An untitled list goes through Save As. With no unsaved changes nothing is written.
        /// </summary>
        private void MenuItemFileSave_Click(object sender, System.EventArgs e) {
            if (strFileName == null) {
                MenuItemFileSaveAs_Click(sender, e);
                return;
            }
            if (bModified) {
                FileStream fs = null;
                try {
                    // FileMode.Create truncates the existing file; if it cannot be opened, an
                    // error message is shown and the data stays unsaved.
                    fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.None);
                } catch (Exception ex) {
                    MessageBox.Show(this,
                        "保存先ファイルが開けませんでした\n"+ex.Message,
                        strAppName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                    return;
                }
                if (SaveData(fs)) {
                    bModified = false;
                    updateTitle();
                }
            }
        }

        /// <summary>
        /// Offers only the formats of the current family, ORBIS types or the others. index is the
        /// 1-based filter position of the current type; for example, REGISTRMA4 or ORBIS_RMA4 gives
        /// 3, and MIN or ORBIS stays 1.
        /// </summary>
        private void MenuItemFileSaveAs_Click(object sender, System.EventArgs e) {
            SaveFileDialog fileDialog = new SaveFileDialog();
		    if (PoiData2.isOrbisType(data.currentDataType)) {
                fileDialog.Filter = String.Concat(
                    PoiData2.getDataTypeFilterName(PoiDataType.ORBIS), '|',
                    PoiData2.getDataTypeFilterName(PoiDataType.ORBIS_V2), '|',
                    PoiData2.getDataTypeFilterName(PoiDataType.ORBIS_RMA4));
            } else {
			    fileDialog.Filter = String.Concat(
                    PoiData2.getDataTypeFilterName(PoiDataType.MIN), '|',
                    PoiData2.getDataTypeFilterName(PoiDataType.REGIST34), '|',
                    PoiData2.getDataTypeFilterName(PoiDataType.REGISTRMA4), '|',
                    PoiData2.getDataTypeFilterName(PoiDataType.REGISTXR7), '|',
                    PoiData2.getDataTypeFilterName(PoiDataType.FAVLIST));
            }
            int index = 1;
            if (data.currentDataType == PoiDataType.REGIST34 ||
                data.currentDataType == PoiDataType.ORBIS_V2) {
                index = 2;
            } else if (data.currentDataType == PoiDataType.REGISTRMA4 ||
                data.currentDataType == PoiDataType.ORBIS_RMA4) {
                index = 3;
            } else if (data.currentDataType == PoiDataType.REGISTXR7) {
                index = 4;
            } else if(data.currentDataType == PoiDataType.FAVLIST) {
				index = 5;
			}
            fileDialog.FilterIndex = index;
            if (strFileName != null) {
                fileDialog.FileName = strFileName;
            }
            if (fileDialog.ShowDialog(this) == DialogResult.Cancel) {
                return;
            }
            // A different filter means a conversion, which must be confirmed. Going to filter 1
            // from a type with genres also warns that genres will be lost. Answering No to either
            // question returns without saving anything.
            if (index != fileDialog.FilterIndex) {
                // フォーマットを変更する場合の確認ダイアログ
                DialogResult drslt;
                drslt = MessageBox.Show(
                    this,
                    "現在のデータ形式とは異なる形式が選択されました。\n"+
                    "データを変換しますか？",
                    strAppName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2
                );
                if (drslt == DialogResult.No) {
                    return;
                }
                if (PoiData2.hasGenreType(data.currentDataType)
                    && fileDialog.FilterIndex == 1) {
                    drslt = MessageBox.Show(
                        this,
                        "選択された出力形式ではジャンル情報が失われます。\nよろしいですか？",
                        strAppName,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2
                    );
                    if (drslt == DialogResult.No) {
                        return;
                    }
                }
                // The filter position maps back to a type within the same family; for example,
                // filter 2 gives REGIST34 or ORBIS_V2.
                PoiDataType newType;
                if (PoiData2.isOrbisType(data.currentDataType)) {
                    newType =
                        fileDialog.FilterIndex == 1 ? PoiDataType.ORBIS :
                            (fileDialog.FilterIndex == 2 ? PoiDataType.ORBIS_V2 : PoiDataType.ORBIS_RMA4);
                } else {
                    newType =
                        fileDialog.FilterIndex == 1 ? PoiDataType.MIN :
                            (fileDialog.FilterIndex == 2 ? PoiDataType.REGIST34 :
                                fileDialog.FilterIndex == 3 ? PoiDataType.REGISTRMA4 :
                                    fileDialog.FilterIndex == 4 ? PoiDataType.REGISTXR7 : PoiDataType.FAVLIST);
                }
                bool bWasGenreUsed = data.hasGenre;
                data.convertFormat(newType);
                // The tree layout depends on hasGenre, so the tree is rebuilt only when the
                // conversion switches it on or off.
                if (data.hasGenre != bWasGenreUsed) {
                    ResetView();
                }
            }
            // Writes to the stream from the dialog's OpenFile. The file name and title change only
            // after a successful write.
            if (SaveData(fileDialog.OpenFile())) {
                strFileName = fileDialog.FileName;
                bModified = false;
                updateTitle();
            }
        }

        private void MenuItemFileCsvExp_Click(object sender, System.EventArgs e) {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.DefaultExt = "csv";
            fileDialog.Filter = "CSVファイル(*.csv)|*.csv";
            fileDialog.Title = "CSVファイルにエクスポート";
            if (fileDialog.ShowDialog(this) == DialogResult.Cancel) {
                return;
            }
            bool bResult = false;
            String strErr = String.Empty;
            try {
                // ReOrderData is not called here, so rows follow the order in data rather than any
                // later reordering in the tree. Exceptions are swallowed and reported through the
                // false result, whose message may then be empty.
                bResult = data.writeAsCsv(fileDialog.OpenFile(), out strErr);
            } catch (Exception) {
            }
            if (! bResult) {
                MessageBox.Show(this,
                    "ファイルの書き込みに失敗しました\n"+strErr,
                    strAppName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        private void MenuItemFileCsvImp_Click(object sender, System.EventArgs e) {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "CSVファイル(*.CSV)|*.CSV|すべてのファイル|*.*";
            fileDialog.Title = "CSVファイルからインポート";
            if (fileDialog.ShowDialog(this) == DialogResult.Cancel) {
                return;
            }
            bool bResult = false;
            Int32 importCount = 0;
            try {
                // Imported rows are added to the current data. The tree is rebuilt and marked
                // modified only when at least one row came in, but the count message appears even
                // for 0.
                bResult = data.ReadFromCsv(fileDialog.OpenFile(), out importCount);
            } catch (Exception) {
            }
            if (! bResult) {
                MessageBox.Show(this,
                    "CSVファイルの読み込みに失敗しました",
                    strAppName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
                return;
            }
            if (importCount > 0) {
                bModified = true;
                ResetView();
            }
            MessageBox.Show(this,
                String.Format("{0} 件のデータを追加しました", importCount),
                strAppName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
            );
        }

        private void MenuItemKmlImport_Click(object sender, EventArgs e) {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "KMLファイル(*.KML)|*.KML|すべてのファイル|*.*";
            fileDialog.Title = "KMLファイルからインポート";
            if (fileDialog.ShowDialog(this) == DialogResult.Cancel) {
                return;
            }
            try {
                // Each KML item becomes a new point located in WGS coordinates and is added to
                // data. The tree is rebuilt once after the loop, and any exception during reading
                // or adding shows the error with its message.
                KmlUtil.KmlData kmlData = KmlUtil.KmlData.FromStream(fileDialog.OpenFile());
                for (int i = 0; i < kmlData.Count; ++i) {
                    KmlUtil.KmlItem item = kmlData[i];
                    IPoint2 p = data.createNewData();
                    p.Name = item.name;
                    p.setLocationWGS(item.latitude, item.longitude);
                    data.add(p);
                }
                bModified = true;
                ResetView();
                MessageBox.Show(this,
                    String.Format("{0} 件のデータを追加しました", kmlData.Count),
                    strAppName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
            } catch (Exception ex) {
                MessageBox.Show(this,
                    "KMLファイルの読み込みに失敗しました。\n" + ex.Message,
                    strAppName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        /// <summary>
        /// bModified is cleared after InquireSave so that the FormClosing handler's own check does
        /// not ask a second time.
        /// </summary>
        private void MenuItemFileExit_Click(object sender, System.EventArgs e) {
            if (!InquireSave()) {
				return;
			}
			bModified = false;	// エラー時にメッセージが出るがMDIではないのでバグはでない
            Close();
        }

        private void MenuItemFuncRemoveDup_Click(object sender, System.EventArgs e) {
        }

        private void MenuItemFuncPasteUrl_Click(object sender, System.EventArgs e) {
            // Tries Unicode text first, then OEM text, then plain text; no text at all ends the
            // command silently.
            IDataObject oClipboardData = Clipboard.GetDataObject();
            if (oClipboardData == null) {
                return;
            }
            string strClipboardData = (string)oClipboardData.GetData(DataFormats.UnicodeText);
            if (strClipboardData == null) {
                strClipboardData = (string)oClipboardData.GetData(DataFormats.OemText);
                if (strClipboardData == null) {
                    strClipboardData = (string)oClipboardData.GetData(DataFormats.Text);
                    if (strClipboardData == null) {
                        return;
                    }
                }
            }
            bool isWGS;
            // Coordinates are read with the same service parsing used for dropped text. coord[1]
            // is latitude and coord[0] longitude, in the datum the service reports.
            double[] coord = services.ExtractFromURI(strClipboardData, out isWGS);
            if (coord == null) {
                MessageBox.Show(this, "クリップボード上の文字列から経緯度を取得できませんでした", strAppName);
                return;
            }
            IPoint2 pt = data.createNewData();
            if (isWGS) {
                pt.setLocationWGS(coord[1], coord[0]);
			}
			else {
				pt.setLocationTokyo(coord[1], coord[0]);
			}
            pt.Dir = 999;
            pt.Genre = getNodeGenre(treeView.SelectedNode);
            // The name comes from the clipboard's non-empty lines: the second line if there is
            // one, otherwise the first. For example, "u" and "Home" on two lines give the name
            // Home. ORBIS data keeps no name.
            string[] strData = strClipboardData.Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            if (!data.isOrbis && strData.Length > 0) {
                pt.Name = strData[strData.Length > 1 ? 1 : 0];
            }
            // The dialog opens near the tree. It shows coordinates in the point's native datum,
            // and the edited values are written back in the same datum.
            EditForm f = new EditForm();
            f.setLocation(treeView.PointToScreen(treeView.Location), 0);
            f.TopMost = TopMost;
            f.RenameText = (data.isOrbis ? null : pt.Name);
            if (pt.IsWGSNative) {
                f.NS = pt.LatitudeWGS;
			    f.EW = pt.LongitudeWGS;
            } else {
                f.NS = pt.LatitudeTokyo;
			    f.EW = pt.LongitudeTokyo;
            }
            if (data.hasGenre) {
                f.Genre = pt.Genre;
            }
            if (data.isOrbis) {
                f.Direction = pt.Dir;
            }
            if (f.ShowDialog(this) == DialogResult.OK) {
                pt.Name = f.RenameText;
                if (pt.IsWGSNative) {
                    pt.setLocationWGS(f.NS, f.EW);
                } else {
                    pt.setLocationTokyo(f.NS, f.EW);
                }
                pt.Dir = f.Direction;
                pt.Genre = f.Genre;
                // Passing true keeps the genre chosen in the dialog even when it differs from the
                // selection's genre.
                appendCommon(pt, true);
            }
        }

        // 編集
        private void MenuItemFuncEdit_Click(object sender, System.EventArgs e) {
            // Headers and empty selections are ignored. The dialog opens just below the node,
            // using the node's screen position and height.
            TreeNode node = treeView.SelectedNode;
			if(node == null) {
				return;
			}
            IPoint2 pt = node.Tag as IPoint2;
			if(pt != null) {
				Rectangle nodeBounds = treeView.RectangleToScreen(node.Bounds);
				EditForm f = new EditForm();
				f.setLocation(nodeBounds.Location, nodeBounds.Height);
                f.RenameText = (data.isOrbis ? null : pt.Name);
                if (pt.IsWGSNative) {
                    f.NS = pt.LatitudeWGS;
			        f.EW = pt.LongitudeWGS;
                } else {
                    f.NS = pt.LatitudeTokyo;
			        f.EW = pt.LongitudeTokyo;
                }
				if (data.isOrbis) {
					f.Direction = pt.Dir;
				}
                if (data.hasGenre) {
                    f.Genre = pt.Genre;
                }
                // Changes apply only when the user confirms and the form reports a difference from
                // the point, so an unchanged OK does not mark the data modified.
                if (f.ShowDialog(this) == DialogResult.OK && f.isDifferentFrom(pt)) {
                    pt.Name = f.RenameText;
                    if (pt.IsWGSNative) {
                        pt.setLocationWGS(f.NS, f.EW);
                    } else {
                        pt.setLocationTokyo(f.NS, f.EW);
                    }
                    // ORBIS data stores a direction instead of a genre. For other genre data, a
                    // genre change moves the node to the end of the new genre's list before the
                    // point's Genre is updated and the counts refreshed.
                    if (data.isOrbis) {
                        pt.Dir = f.Direction;
                    } else if (data.hasGenre && pt.Genre != f.Genre) {
                        node.Remove();
                        genreNodes[f.Genre-2].Nodes.Add(node);
                        pt.Genre = f.Genre;
                        updateGenreCount();
                    }
                    node.Text = pt.Name;
                    treeView.SelectedNode = node;
                    if (data.hasGenre) {
						node.Parent.Expand();
                    }
					node.EnsureVisible();
                    bModified = true;
                    updateTitle();
                    updateToolButtonState();
                }
			}
        }

        // 削除イベント
        private void MenuItemFuncDelete_Click(object sender, System.EventArgs e) {
            TreeNode node = treeView.SelectedNode;
			if (node == null) {
				return;
			}
            IPoint2 pt = node.Tag as IPoint2;
			if (pt == null) {
				return;
			}
            // Holding Shift, or turning RemoveDataWarning off, skips the confirmation.
            if ((ModifierKeys & Keys.Shift) == 0 && setting.RemoveDataWarning &&
                (DialogResult.Yes != MessageBox.Show(this,
                    "現在選択しているデータを削除しますか？",
                    strAppName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2
                ))) {
                return;
            }
            // The point is removed from data and its node from the tree together, so both stay in
            // step; headers never reach this point because their Tag holds no point.
            data.remove(pt);
            node.Remove();
            bModified = true;
            updateTitle();
            updateGenreCount();
            updateToolButtonState();
        }

        // 追加イベント
        private void MenuItemFuncInsert_Click(object sender, System.EventArgs e) {
            // A fresh point from createNewData supplies the initial coordinates shown in the
            // dialog. The dialog opens at the selected node, or at the tree's corner when nothing
            // is selected.
            IPoint2 pt = data.createNewData();
			TreeNode node = treeView.SelectedNode;
            EditForm f = new EditForm();
            f.Text = "登録地点追加";
			if (node == null) {
				f.setLocation(treeView.PointToScreen(treeView.Location), 0);
			} else {
				f.setLocation(treeView.RectangleToScreen(node.Bounds).Location, node.Bounds.Height);
			}
            f.TopMost = TopMost;
            f.RenameText = (data.isOrbis ? null : "");
            if (pt.IsWGSNative) {
                f.NS = pt.LatitudeWGS;
			    f.EW = pt.LongitudeWGS;
            } else {
                f.NS = pt.LatitudeTokyo;
			    f.EW = pt.LongitudeTokyo;
            }
			if (data.hasGenre) {
				// The genre is preset from the selection. If the user keeps it, appendCommon
				// inserts at the selection; if they change it, the point goes to the end of the
				// chosen genre.
				f.Genre = getNodeGenre(node);
			} else if(data.isOrbis) {
				f.Direction = pt.Dir;
			}
            if (f.ShowDialog(this) == DialogResult.OK) {
                pt.Name = f.RenameText;
                if (pt.IsWGSNative) {
                    pt.setLocationWGS(f.NS, f.EW);
                } else {
                    pt.setLocationTokyo(f.NS, f.EW);
                }
                if (data.isOrbis) {
                    pt.Dir = f.Direction;
                }
                if (data.hasGenre) {
                    pt.Genre = f.Genre;
                }
                appendCommon(pt, true);
            }
        }

        private void MenuItemFuncCopy_Click(object sender, System.EventArgs e) {
            TreeNode node = treeView.SelectedNode;
			if (node == null) {
				return;
			}
            IPoint2 pt = node.Tag as IPoint2;
			if(pt == null) {
				return;
			}
			IDataObject clip = new DataObject();
			// The point is stored under the current data type's name, which updateToolButtonState
			// checks to enable Paste. Passing true to SetDataObject keeps the data on the
			// clipboard after the program exits.
			clip.SetData(data.currentDataTypeName, false, pt);
			Clipboard.SetDataObject(clip, true);
			updateToolButtonState();
        }

        private void MenuItemFuncPaste_Click(object sender, System.EventArgs e) {
			String dataType = data.currentDataTypeName;
			IDataObject clip = Clipboard.GetDataObject();
			if (! clip.GetDataPresent(dataType)) {
				return;
			}
			IPoint2 pt = clip.GetData(dataType) as IPoint2;
			if (pt == null) {
				return;
			}
            // The clipboard object is cloned so the appended point is a separate instance from the
            // one on the clipboard. Passing false places it by the selection and gives it that
            // genre.
            appendCommon(pt.Clone(), false);
        }

        // 上へ
        private void MenuItemFuncMoveUp_Click(object sender, System.EventArgs e) {
            TreeNode node = treeView.SelectedNode;
			if (node == null) {
				return;
			}
			// The first node in its list cannot move up. In genre mode a header also stops at the
			// point check below.
			if (node.Index <= 0) {
				return;
			}
			if (data.hasGenre) {
                IPoint2 pt = node.Tag as IPoint2;
				if (pt == null) {
					return;
				}
				// Removing the node and inserting it one slot earlier under its own genre header
				// (found from Genre - 2) swaps it with its previous sibling. The node is then
				// reselected so it stays the focus.
				int insertPos = node.Index-1;
				node.Remove();
				genreNodes[pt.Genre-2].Nodes.Insert(insertPos, node);
				treeView.SelectedNode = node;
			} else {
				int insertPos = node.Index-1;
				node.Remove();
				treeView.Nodes.Insert(insertPos, node);
				treeView.SelectedNode = node;
			}
            bModified = true;
            updateTitle();
            updateToolButtonState();
        }

        // 下へ
        private void MenuItemFuncMoveDown_Click(object sender, System.EventArgs e) {
            TreeNode node = treeView.SelectedNode;
			if (node == null) {
				return;
			}
            if (data.hasGenre) {
                IPoint2 pt = node.Tag as IPoint2;
                if (pt == null) {
					return;
				}
				// In genre mode the limit is the last sibling under the same header; in flat mode
				// it is data.Count - 1.
				if (node.Index >= node.Parent.Nodes.Count-1) {
					return;
				}
                int insertPos = node.Index+1;
                node.Remove();
                genreNodes[pt.Genre-2].Nodes.Insert(insertPos, node);
                treeView.SelectedNode = node;
            } else {
				if (node.Index >= data.Count-1) {
					return;
				}
				int insertPos = node.Index+1;
				node.Remove();
				treeView.Nodes.Insert(insertPos, node);
				treeView.SelectedNode = node;
            }
            bModified = true;
            updateTitle();
            updateToolButtonState();
        }

        // 常に前面に表示
        private void MenuItemDispAlwaysTop_CheckStateChanged(object sender, System.EventArgs e) {
            // Also runs when LoadSetting sets Checked at start-up, so the menu check and the
            // window state always agree.
            TopMost = MenuItemDispAlwaysTop.Checked;
        }

        // 一覧のフォント
        private void MenuItemDispListFont_Click(object sender, System.EventArgs e) {
            // The colour chosen in the font dialog becomes the list's text colour. Both values are
            // saved by SaveSetting when the form closes.
            FontDialog fontDialog = new FontDialog();
            fontDialog.Font = treeView.Font;
            fontDialog.Color = treeView.ForeColor;
            fontDialog.ShowColor = true;
            fontDialog.ShowEffects = false;
            fontDialog.FontMustExist = true;
            if (fontDialog.ShowDialog(this) == DialogResult.OK) {
                treeView.Font = fontDialog.Font;
                treeView.ForeColor = fontDialog.Color;
            }
        }

        // 背景色
        private void MenuItemDispListBkColor_Click(object sender, System.EventArgs e) {
            ColorDialog colorDialog = new ColorDialog();
            colorDialog.Color = treeView.BackColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK) {
                treeView.BackColor = colorDialog.Color;
            }
        }

        /// <summary>
        /// When no browser path is stored, the dialog starts with the option off and a default path
        /// under Program Files filled in.
        /// </summary>
        private void MenuItemDispOption_Click(object sender, System.EventArgs e) {
            OptionDialog dialog = new OptionDialog();
            dialog.Location = treeView.PointToScreen(treeView.Location);
            dialog.EnableBackupWarning = setting.BackupWarning;
            dialog.EnableRemoveWarning = setting.RemoveDataWarning;
            dialog.TopMost = TopMost;
            if (setting.BrowserFullPathName != null) {
                dialog.OpenSpecifiedBrowser = setting.OpenSpecifiedBrowser;
                dialog.BrowserFullPathName = setting.BrowserFullPathName;
            } else {
                dialog.OpenSpecifiedBrowser = false;
                dialog.BrowserFullPathName = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                    @"Internet Explorer\IEXPLORE.EXE");
            }
            // The browser path is kept only while the option is on; otherwise it is set to null,
            // so the next time the dialog opens it shows the default path again.
            if(dialog.ShowDialog(this) == DialogResult.OK) {
                setting.BackupWarning = dialog.EnableBackupWarning;
                setting.RemoveDataWarning = dialog.EnableRemoveWarning;
                setting.OpenSpecifiedBrowser = dialog.OpenSpecifiedBrowser;
                if (setting.OpenSpecifiedBrowser) {
                    setting.BrowserFullPathName = dialog.BrowserFullPathName;
                } else {
                    setting.BrowserFullPathName = null;
                }
            }
        }

        private void MenuItemHelpShowReadMe_Click(object sender, EventArgs e) {
            // ReadMe.htm is looked up beside the running assembly. A missing file is raised as an
            // exception so it shares the same message box as a failed launch.
            string path = Path.Combine(
                Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location
                ),
                "ReadMe.htm"
            );
            try {
                if (!File.Exists(path)) {
                    throw new ApplicationException("ファイルがありません。");
                }
                if (setting.OpenSpecifiedBrowser) {
                    Process.Start(setting.BrowserFullPathName, path);
                } else {
                    Process.Start(path);
                }
            } catch (Exception ex) {
                MessageBox.Show(this, String.Format(
                    "{0}\nを表示できませんでした。\n{1}", path, ex.Message),
                    strAppName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
            }
        }

        // バージョン情報表示
        private void MenuItemHelpVersion_Click(object sender, System.EventArgs e) {
            VersionDialog dialog = new VersionDialog();
            dialog.ShowDialog(this);
        }

        //////////////////////////////////////////////////////////////////////////////
        //                                                                          //
        //  以下が自動生成コード                                                      //
        //                                                                          //
        //////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components holds the context menu, which was created with it as its container, so
            // disposing components releases it; base.Dispose then handles the form's child
            // controls.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.treeView = new System.Windows.Forms.TreeView();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.MenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemFileCsvExp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileCsvImp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileKmlImp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFunction = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFuncRemoveDup = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFuncPasteUrl = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemFuncEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFuncDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFuncInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFuncCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFuncPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFuncMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFuncMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemDispAlwaysTop = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemDispListFont = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemDispListBkColor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemDispOption = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemHelpShowReadMe = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemHelpVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.labelDataCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelDataType = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonInsert = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonURI = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItemContextEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemContextDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.RightToolStripPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.LabelEdit = true;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(280, 387);
            this.treeView.TabIndex = 0;
            this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            this.treeView.DragLeave += new System.EventHandler(this.treeView_DragLeave);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeView_KeyPress);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemFile,
            this.MenuItemFunction,
            this.MenuItemDisplay,
            this.MenuItemHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(332, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // MenuItemFile
            // 
            this.MenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemFileNew,
            this.MenuItemFileOpen,
            this.MenuItemFileSave,
            this.MenuItemFileSaveAs,
            this.toolStripSeparator1,
            this.MenuItemFileCsvExp,
            this.MenuItemFileCsvImp,
            this.MenuItemFileKmlImp,
            this.toolStripSeparator2,
            this.MenuItemFileExit});
            this.MenuItemFile.Name = "MenuItemFile";
            this.MenuItemFile.Size = new System.Drawing.Size(66, 20);
            this.MenuItemFile.Text = "ファイル(&F)";
            // 
            // MenuItemFileNew
            // 
            this.MenuItemFileNew.Name = "MenuItemFileNew";
            this.MenuItemFileNew.Size = new System.Drawing.Size(238, 22);
            this.MenuItemFileNew.Text = "新規作成(&N)";
            this.MenuItemFileNew.Click += new System.EventHandler(this.MenuItemFileNew_Click);
            // 
            // MenuItemFileOpen
            // 
            this.MenuItemFileOpen.Name = "MenuItemFileOpen";
            this.MenuItemFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.MenuItemFileOpen.Size = new System.Drawing.Size(238, 22);
            this.MenuItemFileOpen.Text = "開く(&O)...";
            this.MenuItemFileOpen.Click += new System.EventHandler(this.MenuItemFileOpen_Click);
            // 
            // MenuItemFileSave
            // 
            this.MenuItemFileSave.Name = "MenuItemFileSave";
            this.MenuItemFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.MenuItemFileSave.Size = new System.Drawing.Size(238, 22);
            this.MenuItemFileSave.Text = "上書き保存(&S)";
            this.MenuItemFileSave.Click += new System.EventHandler(this.MenuItemFileSave_Click);
            // 
            // MenuItemFileSaveAs
            // 
            this.MenuItemFileSaveAs.Name = "MenuItemFileSaveAs";
            this.MenuItemFileSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
            this.MenuItemFileSaveAs.Size = new System.Drawing.Size(238, 22);
            this.MenuItemFileSaveAs.Text = "名前をつけて保存(&A)";
            this.MenuItemFileSaveAs.Click += new System.EventHandler(this.MenuItemFileSaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(235, 6);
            // 
            // MenuItemFileCsvExp
            // 
            this.MenuItemFileCsvExp.Name = "MenuItemFileCsvExp";
            this.MenuItemFileCsvExp.Size = new System.Drawing.Size(238, 22);
            this.MenuItemFileCsvExp.Text = "CSVにエクスポート(&E)...";
            this.MenuItemFileCsvExp.Click += new System.EventHandler(this.MenuItemFileCsvExp_Click);
            // 
            // MenuItemFileCsvImp
            // 
            this.MenuItemFileCsvImp.Name = "MenuItemFileCsvImp";
            this.MenuItemFileCsvImp.Size = new System.Drawing.Size(238, 22);
            this.MenuItemFileCsvImp.Text = "CSVからインポート(&I)...";
            this.MenuItemFileCsvImp.Click += new System.EventHandler(this.MenuItemFileCsvImp_Click);
            // 
            // MenuItemFileKmlImp
            // 
            this.MenuItemFileKmlImp.Name = "MenuItemFileKmlImp";
            this.MenuItemFileKmlImp.Size = new System.Drawing.Size(238, 22);
            this.MenuItemFileKmlImp.Text = "&KMLからインポート...";
            this.MenuItemFileKmlImp.Click += new System.EventHandler(this.MenuItemKmlImport_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(235, 6);
            // 
            // MenuItemFileExit
            // 
            this.MenuItemFileExit.Name = "MenuItemFileExit";
            this.MenuItemFileExit.ShortcutKeyDisplayString = "Alt+F4";
            this.MenuItemFileExit.Size = new System.Drawing.Size(238, 22);
            this.MenuItemFileExit.Text = "終了(&X)";
            this.MenuItemFileExit.Click += new System.EventHandler(this.MenuItemFileExit_Click);
            // 
            // MenuItemFunction
            // 
            this.MenuItemFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemFuncRemoveDup,
            this.MenuItemFuncPasteUrl,
            this.toolStripSeparator3,
            this.MenuItemFuncEdit,
            this.MenuItemFuncDelete,
            this.MenuItemFuncInsert,
            this.MenuItemFuncCopy,
            this.MenuItemFuncPaste,
            this.MenuItemFuncMoveUp,
            this.MenuItemFuncMoveDown});
            this.MenuItemFunction.Name = "MenuItemFunction";
            this.MenuItemFunction.Size = new System.Drawing.Size(57, 20);
            this.MenuItemFunction.Text = "機能(&U)";
            // 
            // MenuItemFuncRemoveDup
            // 
            this.MenuItemFuncRemoveDup.Name = "MenuItemFuncRemoveDup";
            this.MenuItemFuncRemoveDup.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncRemoveDup.Text = "重複データの削除(&R)";
            this.MenuItemFuncRemoveDup.Visible = false;
            this.MenuItemFuncRemoveDup.Click += new System.EventHandler(this.MenuItemFuncRemoveDup_Click);
            // 
            // MenuItemFuncPasteUrl
            // 
            this.MenuItemFuncPasteUrl.Name = "MenuItemFuncPasteUrl";
            this.MenuItemFuncPasteUrl.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.MenuItemFuncPasteUrl.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncPasteUrl.Text = "URLから貼り付け(&P)";
            this.MenuItemFuncPasteUrl.Click += new System.EventHandler(this.MenuItemFuncPasteUrl_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(201, 6);
            // 
            // MenuItemFuncEdit
            // 
            this.MenuItemFuncEdit.Name = "MenuItemFuncEdit";
            this.MenuItemFuncEdit.ShortcutKeyDisplayString = "Enter";
            this.MenuItemFuncEdit.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncEdit.Text = "編集(&E)";
            this.MenuItemFuncEdit.Click += new System.EventHandler(this.MenuItemFuncEdit_Click);
            // 
            // MenuItemFuncDelete
            // 
            this.MenuItemFuncDelete.Name = "MenuItemFuncDelete";
            this.MenuItemFuncDelete.ShortcutKeyDisplayString = "Delete";
            this.MenuItemFuncDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.MenuItemFuncDelete.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncDelete.Text = "削除(&D)";
            this.MenuItemFuncDelete.Click += new System.EventHandler(this.MenuItemFuncDelete_Click);
            // 
            // MenuItemFuncInsert
            // 
            this.MenuItemFuncInsert.Name = "MenuItemFuncInsert";
            this.MenuItemFuncInsert.ShortcutKeyDisplayString = "Insert";
            this.MenuItemFuncInsert.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.MenuItemFuncInsert.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncInsert.Text = "追加(&A)";
            this.MenuItemFuncInsert.Click += new System.EventHandler(this.MenuItemFuncInsert_Click);
            // 
            // MenuItemFuncCopy
            // 
            this.MenuItemFuncCopy.Name = "MenuItemFuncCopy";
            this.MenuItemFuncCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.MenuItemFuncCopy.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncCopy.Text = "コピー(&C)";
            this.MenuItemFuncCopy.Click += new System.EventHandler(this.MenuItemFuncCopy_Click);
            // 
            // MenuItemFuncPaste
            // 
            this.MenuItemFuncPaste.Name = "MenuItemFuncPaste";
            this.MenuItemFuncPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.MenuItemFuncPaste.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncPaste.Text = "貼り付け(&V)";
            this.MenuItemFuncPaste.Click += new System.EventHandler(this.MenuItemFuncPaste_Click);
            // 
            // MenuItemFuncMoveUp
            // 
            this.MenuItemFuncMoveUp.Name = "MenuItemFuncMoveUp";
            this.MenuItemFuncMoveUp.ShortcutKeyDisplayString = "Alt+↑";
            this.MenuItemFuncMoveUp.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Up)));
            this.MenuItemFuncMoveUp.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncMoveUp.Text = "上へ移動(&U)";
            this.MenuItemFuncMoveUp.Click += new System.EventHandler(this.MenuItemFuncMoveUp_Click);
            // 
            // MenuItemFuncMoveDown
            // 
            this.MenuItemFuncMoveDown.Name = "MenuItemFuncMoveDown";
            this.MenuItemFuncMoveDown.ShortcutKeyDisplayString = "Alt+↓";
            this.MenuItemFuncMoveDown.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Down)));
            this.MenuItemFuncMoveDown.Size = new System.Drawing.Size(204, 22);
            this.MenuItemFuncMoveDown.Text = "下へ移動(&D)";
            this.MenuItemFuncMoveDown.Click += new System.EventHandler(this.MenuItemFuncMoveDown_Click);
            // 
            // MenuItemDisplay
            // 
            this.MenuItemDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemDispAlwaysTop,
            this.MenuItemDispListFont,
            this.MenuItemDispListBkColor,
            this.toolStripSeparator4,
            this.MenuItemDispOption});
            this.MenuItemDisplay.Name = "MenuItemDisplay";
            this.MenuItemDisplay.Size = new System.Drawing.Size(57, 20);
            this.MenuItemDisplay.Text = "表示(&D)";
            // 
            // MenuItemDispAlwaysTop
            // 
            this.MenuItemDispAlwaysTop.CheckOnClick = true;
            this.MenuItemDispAlwaysTop.Name = "MenuItemDispAlwaysTop";
            this.MenuItemDispAlwaysTop.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.MenuItemDispAlwaysTop.Size = new System.Drawing.Size(200, 22);
            this.MenuItemDispAlwaysTop.Text = "常に手前に表示(&T)";
            this.MenuItemDispAlwaysTop.CheckStateChanged += new System.EventHandler(this.MenuItemDispAlwaysTop_CheckStateChanged);
            // 
            // MenuItemDispListFont
            // 
            this.MenuItemDispListFont.Name = "MenuItemDispListFont";
            this.MenuItemDispListFont.Size = new System.Drawing.Size(200, 22);
            this.MenuItemDispListFont.Text = "一覧のフォント(&F)...";
            this.MenuItemDispListFont.Click += new System.EventHandler(this.MenuItemDispListFont_Click);
            // 
            // MenuItemDispListBkColor
            // 
            this.MenuItemDispListBkColor.Name = "MenuItemDispListBkColor";
            this.MenuItemDispListBkColor.Size = new System.Drawing.Size(200, 22);
            this.MenuItemDispListBkColor.Text = "一覧の背景色(&B)...";
            this.MenuItemDispListBkColor.Click += new System.EventHandler(this.MenuItemDispListBkColor_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(197, 6);
            // 
            // MenuItemDispOption
            // 
            this.MenuItemDispOption.Name = "MenuItemDispOption";
            this.MenuItemDispOption.Size = new System.Drawing.Size(200, 22);
            this.MenuItemDispOption.Text = "オプション(&O)...";
            this.MenuItemDispOption.Click += new System.EventHandler(this.MenuItemDispOption_Click);
            // 
            // MenuItemHelp
            // 
            this.MenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemHelpShowReadMe,
            this.toolStripSeparator5,
            this.MenuItemHelpVersion});
            this.MenuItemHelp.Name = "MenuItemHelp";
            this.MenuItemHelp.Size = new System.Drawing.Size(62, 20);
            this.MenuItemHelp.Text = "ヘルプ(&H)";
            // 
            // MenuItemHelpShowReadMe
            // 
            this.MenuItemHelpShowReadMe.Name = "MenuItemHelpShowReadMe";
            this.MenuItemHelpShowReadMe.Size = new System.Drawing.Size(155, 22);
            this.MenuItemHelpShowReadMe.Text = "&ReadMeを表示";
            this.MenuItemHelpShowReadMe.Click += new System.EventHandler(this.MenuItemHelpShowReadMe_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(152, 6);
            // 
            // MenuItemHelpVersion
            // 
            this.MenuItemHelpVersion.Name = "MenuItemHelpVersion";
            this.MenuItemHelpVersion.Size = new System.Drawing.Size(155, 22);
            this.MenuItemHelpVersion.Text = "バージョン情報(&V)";
            this.MenuItemHelpVersion.Click += new System.EventHandler(this.MenuItemHelpVersion_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelDataCount,
            this.labelDataType});
            this.statusStrip.Location = new System.Drawing.Point(0, 0);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip.Size = new System.Drawing.Size(332, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip";
            // 
            // labelDataCount
            // 
            this.labelDataCount.Name = "labelDataCount";
            this.labelDataCount.Size = new System.Drawing.Size(57, 17);
            this.labelDataCount.Text = "データ数:0";
            // 
            // labelDataType
            // 
            this.labelDataType.Name = "labelDataType";
            this.labelDataType.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.labelDataType.Size = new System.Drawing.Size(260, 17);
            this.labelDataType.Spring = true;
            this.labelDataType.Text = "[2GB Registered]";
            this.labelDataType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.treeView);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(280, 387);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            // 
            // toolStripContainer.RightToolStripPanel
            // 
            this.toolStripContainer.RightToolStripPanel.Controls.Add(this.toolStrip);
            this.toolStripContainer.Size = new System.Drawing.Size(332, 433);
            this.toolStripContainer.TabIndex = 0;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.menuStrip);
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonEdit,
            this.toolStripButtonDelete,
            this.toolStripButtonInsert,
            this.toolStripButtonCopy,
            this.toolStripButtonPaste,
            this.toolStripButtonMoveUp,
            this.toolStripButtonMoveDown,
            this.toolStripButtonURI});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip.Size = new System.Drawing.Size(52, 387);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip";
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEdit.Image")));
            this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonEdit.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonEdit.Size = new System.Drawing.Size(50, 20);
            this.toolStripButtonEdit.Text = "編集";
            this.toolStripButtonEdit.Click += new System.EventHandler(this.MenuItemFuncEdit_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonDelete.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonDelete.Size = new System.Drawing.Size(50, 20);
            this.toolStripButtonDelete.Text = "削除";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.MenuItemFuncDelete_Click);
            // 
            // toolStripButtonInsert
            // 
            this.toolStripButtonInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonInsert.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonInsert.Image")));
            this.toolStripButtonInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonInsert.Name = "toolStripButtonInsert";
            this.toolStripButtonInsert.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonInsert.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonInsert.Size = new System.Drawing.Size(50, 20);
            this.toolStripButtonInsert.Text = "追加";
            this.toolStripButtonInsert.Click += new System.EventHandler(this.MenuItemFuncInsert_Click);
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopy.Image")));
            this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonCopy.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonCopy.Size = new System.Drawing.Size(50, 20);
            this.toolStripButtonCopy.Text = "コピー";
            this.toolStripButtonCopy.Click += new System.EventHandler(this.MenuItemFuncCopy_Click);
            // 
            // toolStripButtonPaste
            // 
            this.toolStripButtonPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonPaste.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPaste.Image")));
            this.toolStripButtonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPaste.Name = "toolStripButtonPaste";
            this.toolStripButtonPaste.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonPaste.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonPaste.Size = new System.Drawing.Size(50, 20);
            this.toolStripButtonPaste.Text = "貼り付け";
            this.toolStripButtonPaste.Click += new System.EventHandler(this.MenuItemFuncPaste_Click);
            // 
            // toolStripButtonMoveUp
            // 
            this.toolStripButtonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveUp.Image")));
            this.toolStripButtonMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            this.toolStripButtonMoveUp.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonMoveUp.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonMoveUp.Size = new System.Drawing.Size(50, 24);
            this.toolStripButtonMoveUp.Text = "toolStripButton6";
            this.toolStripButtonMoveUp.ToolTipText = "上へ移動";
            this.toolStripButtonMoveUp.Click += new System.EventHandler(this.MenuItemFuncMoveUp_Click);
            // 
            // toolStripButtonMoveDown
            // 
            this.toolStripButtonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveDown.Image")));
            this.toolStripButtonMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";
            this.toolStripButtonMoveDown.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonMoveDown.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonMoveDown.Size = new System.Drawing.Size(50, 24);
            this.toolStripButtonMoveDown.Text = "toolStripButton7";
            this.toolStripButtonMoveDown.ToolTipText = "下へ移動";
            this.toolStripButtonMoveDown.Click += new System.EventHandler(this.MenuItemFuncMoveDown_Click);
            // 
            // toolStripButtonURI
            // 
            this.toolStripButtonURI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonURI.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonURI.Image")));
            this.toolStripButtonURI.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonURI.Name = "toolStripButtonURI";
            this.toolStripButtonURI.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonURI.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonURI.Size = new System.Drawing.Size(50, 20);
            this.toolStripButtonURI.Text = "URLから";
            this.toolStripButtonURI.ToolTipText = "URLから貼り付け";
            this.toolStripButtonURI.Click += new System.EventHandler(this.MenuItemFuncPasteUrl_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemContextEdit,
            this.MenuItemContextDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(158, 48);
            // 
            // MenuItemContextEdit
            // 
            this.MenuItemContextEdit.Name = "MenuItemContextEdit";
            this.MenuItemContextEdit.ShortcutKeyDisplayString = "Enter";
            this.MenuItemContextEdit.Size = new System.Drawing.Size(157, 22);
            this.MenuItemContextEdit.Text = "編集(&E)...";
            this.MenuItemContextEdit.Click += new System.EventHandler(this.MenuItemFuncEdit_Click);
            // 
            // MenuItemContextDelete
            // 
            this.MenuItemContextDelete.Name = "MenuItemContextDelete";
            this.MenuItemContextDelete.ShortcutKeyDisplayString = "Delete";
            this.MenuItemContextDelete.Size = new System.Drawing.Size(157, 22);
            this.MenuItemContextDelete.Text = "削除";
            this.MenuItemContextDelete.Click += new System.EventHandler(this.MenuItemFuncDelete_Click);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(332, 433);
            this.Controls.Add(this.toolStripContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(260, 320);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MelreDex";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.Move += new System.EventHandler(this.MainForm_MoveResize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Resize += new System.EventHandler(this.MainForm_MoveResize);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.RightToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.RightToolStripPanel.PerformLayout();
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
