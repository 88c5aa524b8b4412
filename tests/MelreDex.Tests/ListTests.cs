/*
 * Checks the list-editing commands of MainForm: delete with and without confirmation, insert, copy
 * and paste, pasting a map URL, editing, moving, drag and drop, renaming in place, opening a point
 * in a map service, and genres outside the tree's range. Each test opens a sample list, calls
 * private handlers by name and answers the dialogs they open through WhenShown callbacks. It then
 * checks the result with SaveAndRead, which writes the list and parses it back. Top-level tree
 * nodes are genre groups at index genre minus 2: Nodes[1] is genre 3 (食べる), Nodes[7] genre 9 and
 * Nodes[8] genre 10 (その他).
 */
using System.IO;
using System.Windows.Forms;
using PoiEditor;
using Xunit;
using static MelreDex.Tests.TestUtil;

namespace MelreDex.Tests
{
    public class ListTests
    {
        [Fact]
        public void DeleteAsksOnlyWhileTheOptionIsOn()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.REGIST34), out path);
            bool asked = false;
            Select(form, "大阪城");
            // Closing the confirmation box without accepting must leave the point in the list.
            using (WhenShown<Form>(box => { asked = true; box.Close(); }))
            {
                Click(form, "MenuItemFuncDelete_Click");
            }
            Assert.True(asked);
            Assert.Equal(3, Get<PoiData2>(form, "data").Count);

            // With the option off, the same click deletes at once and no box is shown.
            Get<MainForm.PoiEditorSetting>(form, "setting").RemoveDataWarning = false;
            asked = false;
            using (WhenShown<Form>(box => { asked = true; box.Close(); }))
            {
                Click(form, "MenuItemFuncDelete_Click");
            }
            Assert.False(asked);
            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(new[] { "東京タワー", "札幌" }, new[] { saved[0].Name, saved[1].Name });
        }

        [Fact]
        public void InsertInNew512MBDataStartsInTokyoAndAddsThePoint()
        {
            MainForm form = new MainForm(null);
            Get<PoiData2>(form, "data").setDataType(PoiDataType.REGIST12);
            // The view is rebuilt after changing the type, so the tree matches REGIST12.
            Call(form, "ResetView");
            double ns = 0, ew = 0;
            // The handler records the coordinates the dialog starts with, then names the point and
            // accepts.
            using (WhenShown<EditForm>(edit =>
            {
                ns = edit.NS;
                ew = edit.EW;
                edit.RenameText = "新しい地点";
                edit.DialogResult = DialogResult.OK;
            }))
            {
                Click(form, "MenuItemFuncInsert_Click");
            }
            // A new point starts near Tokyo, at 35.65 N and 139.74 E to two places.
            Assert.Equal(35.65, ns, 2);
            Assert.Equal(139.74, ew, 2);
            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(PoiDataType.REGIST12, saved.currentDataType);
            Assert.Equal("新しい地点", saved[0].Name);
            // The NS value from the dialog is stored as a Tokyo-datum latitude.
            Assert.Equal(35.65, saved[0].LatitudeTokyo, 2);
        }

        [Theory]
        [InlineData(PoiDataType.REGISTRMA4, "大阪城")]
        [InlineData(PoiDataType.ORBIS_RMA4, "E135.31.23, N34.41.03, Dir=90")]
        public void APastedCopyIsSavedInTheSameFormat(PoiDataType type, string name)
        {
            string path;
            MainForm form = Open(Sample(type), out path);
            Select(form, name);
            Click(form, "MenuItemFuncCopy_Click");
            Click(form, "MenuItemFuncPaste_Click");

            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(type, saved.currentDataType);
            Assert.Equal(4, saved.Count);
            IPoint2 copy = null, original = null;
            // Both entries share the name, so the first match is taken as the original and the
            // second as the copy.
            foreach (IPoint2 p in saved)
            {
                if (p.Name != name) continue;
                if (original == null) original = p; else copy = p;
            }
            Assert.NotNull(copy);
            // Exact equality: the pasted copy keeps the coordinates unrounded.
            Assert.Equal(original.LatitudeTokyo, copy.LatitudeTokyo);
            Assert.Equal(original.Genre, copy.Genre);
        }

        [Fact]
        public void AUrlOnTheClipboardBecomesAPoint()
        {
            string path;
            MainForm form = WithServices(Open(Sample(PoiDataType.REGIST34), out path));
            // Selecting a genre group makes it the target genre, 5, for the pasted point.
            Select(form, "遊ぶ(1)");
            // The URL's first line gives the coordinates and the second line gives the name.
            Clipboard.SetText("https://www.openstreetmap.org/?mlat=34.985849&mlon=135.758766&zoom=16\r\n京都駅");
            string name = null;
            double ns = 0;
            using (WhenShown<EditForm>(edit =>
            {
                name = edit.RenameText;
                ns = edit.NS;
                Assert.Equal(5, edit.Genre);
                edit.DialogResult = DialogResult.OK;
            }))
            {
                Click(form, "MenuItemFuncPasteUrl_Click");
            }
            Assert.Equal("京都駅", name);
            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(4, saved.Count);
            Assert.Equal("京都駅", saved[1].Name);
            // The NS shown in the dialog is the Tokyo latitude that ends up saved.
            Assert.Equal(ns, saved[1].LatitudeTokyo, 5);
            Assert.Equal(34.985849, saved[1].LatitudeWGS, 4);
            Assert.Equal(135.758766, saved[1].LongitudeWGS, 4);
            Assert.Equal(5, saved[1].Genre);

            // Text without coordinates gets a message and adds no point.
            Clipboard.SetText("no coordinates here");
            bool told = false;
            using (WhenShown<Form>(Answer(DialogResult.OK, () => told = true)))
            {
                Click(form, "MenuItemFuncPasteUrl_Click");
            }
            Assert.True(told);
            Assert.Equal(4, Get<PoiData2>(form, "data").Count);
        }

        [Fact]
        public void EditChangesNameGenreAndDirection()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.REGIST34), out path);
            Select(form, "東京タワー");
            using (WhenShown<EditForm>(edit =>
            {
                Assert.Equal(3, edit.Genre);
                edit.RenameText = "タワー";
                edit.Genre = 9;
                edit.NS = 35.5;
                edit.DialogResult = DialogResult.OK;
            }))
            {
                Click(form, "MenuItemFuncEdit_Click");
            }
            // Genre 9 moves the point to Nodes[7], 9 − 2, which now has one entry.
            Assert.Equal("プライベート(1)", Get<TreeView>(form, "treeView").Nodes[7].Text);
            PoiData2 saved = SaveAndRead(form);
            Assert.Equal("タワー", saved[1].Name);
            Assert.Equal(9, saved[1].Genre);
            Assert.Equal(35.5, saved[1].LatitudeTokyo, 5);

            form = Open(Sample(PoiDataType.ORBIS_V2), out path);
            Select(form, "E135.31.23, N34.41.03, Dir=90");
            using (WhenShown<EditForm>(edit =>
            {
                // Orbis points cannot be renamed, so the name box is disabled.
                Assert.False(Get<TextBox>(edit, "textBoxName").Enabled);
                Assert.Equal(90, edit.Direction);
                edit.Direction = 180;
                edit.DialogResult = DialogResult.OK;
            }))
            {
                Click(form, "MenuItemFuncEdit_Click");
            }
            Assert.Equal(180, SaveAndRead(form)[1].Dir);
        }

        [Fact]
        public void EditFormConvertsBetweenDecimalAndDegreesMinutesSeconds()
        {
            EditForm edit = new EditForm();
            edit.RenameText = "a";
            edit.NS = 35.5;
            edit.EW = 139.7459999;
            Get<RadioButton>(edit, "radio60").Checked = true;
            // 35.5 is 35° 30′ 0″. For the longitude, 0.7459999 × 60 = 44.759994, giving 44′, and
            // 0.759994 × 60 = 45.59964, which shows as 45.600″.
            Assert.Equal(new[] { "35", "30", " 0.000" }, new[] { Get<TextBox>(edit, "textN1").Text, Get<TextBox>(edit, "textN2").Text, Get<TextBox>(edit, "textN3").Text });
            Assert.Equal(new[] { "139", "44", "45.600" }, new[] { Get<TextBox>(edit, "textE1").Text, Get<TextBox>(edit, "textE2").Text, Get<TextBox>(edit, "textE3").Text });
            Get<TextBox>(edit, "textN2").Text = "45";
            // Changing the minutes to 45 gives 35 + 45/60 = 35.75.
            Assert.Equal(35.75, edit.NS, 9);
            Get<TextBox>(edit, "textN3").Text = "";
            // Empty seconds count as zero.
            Assert.Equal(35.75, edit.NS, 9);
            Get<TextBox>(edit, "textBoxEast").Text = "139.5";
            Assert.Equal(139.5, edit.EW);

            // A new form starts at genre 10, and setting 1 leaves it at 10.
            Assert.Equal(10, edit.Genre);
            edit.Genre = 1;
            Assert.Equal(10, edit.Genre);
            // 999 means no direction and ticks the no-direction box.
            edit.Direction = 999;
            Assert.Equal(999, edit.Direction);
            Assert.True(Get<CheckBox>(edit, "checkBoxNoDirection").Checked);
            Get<CheckBox>(edit, "checkBoxNoDirection").Checked = false;
            // With the box cleared, 360 reads back as 0.
            edit.Direction = 360;
            Assert.Equal(0, edit.Direction);

            IPoint2 p = Sample(PoiDataType.REGIST34)[0];
            edit.RenameText = p.Name;
            edit.NS = p.LatitudeTokyo;
            edit.EW = p.LongitudeTokyo;
            edit.Genre = p.Genre;
            // isDifferentFrom compares the name, coordinates and genre entered against the point.
            Assert.False(edit.isDifferentFrom(p));
            edit.Genre = 4;
            Assert.True(edit.isDifferentFrom(p));
        }

        [Fact]
        public void MovesStayInTheListOrGenreAndAreSaved()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.FAVLIST), out path);
            Select(form, "札幌");
            Click(form, "MenuItemFuncMoveUp_Click");
            Click(form, "MenuItemFuncMoveUp_Click");
            // 札幌 starts third. Two moves bring it to the top, and the third leaves it there.
            Click(form, "MenuItemFuncMoveUp_Click");
            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(new[] { "札幌", "東京タワー", "大阪城" }, new[] { saved[0].Name, saved[1].Name, saved[2].Name });

            PoiData2 data = Sample(PoiDataType.REGIST34);
            // Putting 大阪城 in genre 3 puts two points in the same group.
            data[1].Genre = 3;
            form = Open(data, out path);
            Select(form, "東京タワー");
            Click(form, "MenuItemFuncMoveDown_Click");
            // The second move down would cross into 札幌's genre 10, so 東京タワー stays below 大阪城 and
            // keeps genre 3.
            Click(form, "MenuItemFuncMoveDown_Click");
            saved = SaveAndRead(form);
            Assert.Equal(new[] { "大阪城", "東京タワー", "札幌" }, new[] { saved[0].Name, saved[1].Name, saved[2].Name });
            Assert.Equal(new byte[] { 3, 3, 10 }, new[] { saved[0].Genre, saved[1].Genre, saved[2].Genre });
        }

        [Fact]
        public void DragAndDropMovesPointsAndTurnsUrlsIntoPoints()
        {
            string path;
            MainForm form = WithServices(Open(Sample(PoiDataType.REGIST34), out path));
            Get<MainForm.PoiEditorSetting>(form, "setting").BackupWarning = false;
            form.Show();
            try
            {
                TreeView tree = Get<TreeView>(form, "treeView");
                TreeNode sapporo = Select(form, "札幌");
                // Dropping a point on a genre group gives it that genre, 3. The same node object
                // becomes the group's first child.
                Call(form, "treeView_DragDrop", tree, DropOn(tree, new DataObject(sapporo), tree.Nodes[1]));
                Assert.Equal("食べる(2)", tree.Nodes[1].Text);
                Assert.Same(sapporo, tree.Nodes[1].Nodes[0]);

                // Dropping one point on another places it before the target, in the target's
                // genre.
                Call(form, "treeView_DragDrop", tree, DropOn(tree, new DataObject(tree.Nodes[1].Nodes[1]), sapporo));
                Assert.Equal("東京タワー", tree.Nodes[1].Nodes[0].Text);

                Call(form, "treeView_DragDrop", tree, DropOn(tree,
                    new DataObject(DataFormats.Text, "https://www.google.com/maps?q=34.985849,135.758766\\京都駅"), tree.Nodes[5]));
                PoiData2 saved = SaveAndRead(form);
                Assert.Equal(new[] { "東京タワー", "札幌", "大阪城", "京都駅" }, new[] { saved[0].Name, saved[1].Name, saved[2].Name, saved[3].Name });
                Assert.Equal(new byte[] { 3, 3, 5, 7 }, new[] { saved[0].Genre, saved[1].Genre, saved[2].Genre, saved[3].Genre });
                Assert.Equal(34.985849, saved[3].LatitudeWGS, 5);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Node bounds are in tree coordinates and drop events use screen ones. The point is 2
        /// pixels inside the node's left edge, at half its height. The form is shown first so the
        /// nodes have laid-out bounds.
        /// </summary>
        static DragEventArgs DropOn(TreeView tree, IDataObject data, TreeNode node)
        {
            System.Drawing.Point at = tree.PointToScreen(new System.Drawing.Point(node.Bounds.Left + 2, node.Bounds.Top + node.Bounds.Height / 2));
            return Drop(data, at.X, at.Y);
        }

        [Fact]
        public void RenameInPlaceTakesTheTrimmedLabel()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.REGIST34), out path);
            Get<MainForm.PoiEditorSetting>(form, "setting").BackupWarning = false;
            form.Show();
            try
            {
                TreeView tree = Get<TreeView>(form, "treeView");
                ToolStripMenuItem delete = Get<ToolStripMenuItem>(form, "MenuItemFuncDelete");
                Select(form, "食べる(1)");
                // F2 on a genre group starts no edit, so Delete keeps its shortcut.
                Call(form, "treeView_KeyDown", tree, new KeyEventArgs(Keys.F2));
                Assert.Equal(Keys.Delete, delete.ShortcutKeys);

                TreeNode node = Select(form, "札幌");
                Call(form, "treeView_KeyDown", tree, new KeyEventArgs(Keys.F2));
                // While a point's label is edited, the Delete shortcut is taken off so the key
                // reaches the text box.
                Assert.Equal(Keys.None, delete.ShortcutKeys);
                NodeLabelEditEventArgs blank = new NodeLabelEditEventArgs(node, "  ");
                Call(form, "treeView_AfterLabelEdit", tree, blank);
                // A blank label cancels the edit, restores the shortcut and leaves the list
                // unmodified.
                Assert.True(blank.CancelEdit);
                Assert.Equal(Keys.Delete, delete.ShortcutKeys);
                Assert.DoesNotContain("*", form.Text);

                Call(form, "treeView_KeyDown", tree, new KeyEventArgs(Keys.F2));
                Call(form, "treeView_AfterLabelEdit", tree, new NodeLabelEditEventArgs(node, " 札幌駅 "));
                // A trailing * in the title marks unsaved changes. The saved name has the spaces
                // trimmed.
                Assert.EndsWith("*", form.Text);
                Assert.Equal("札幌駅", SaveAndRead(form)[2].Name);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void APointOpensInAMapServiceOrItsUrlGoesToTheClipboard()
        {
            string path;
            MainForm form = WithServices(Open(Sample(PoiDataType.REGIST34), out path));
            MapService osm = Get<MapServices>(form, "services")[0];
            ToolStripMenuItem item = new ToolStripMenuItem(osm.name + " で開く");
            // The handler finds its service through the menu item's Tag.
            item.Tag = osm;
            // RecordingBrowser returns a file that receives the URL passed to the browser.
            string received = RecordingBrowser(form);
            IPoint2 p = (IPoint2)Select(form, "大阪城").Tag;
            Call(form, "contextMenuService_Click", item, System.EventArgs.Empty);
            Assert.Equal(osm.getMapUrl(p), WaitForFile(received));
            Assert.StartsWith("https://www.openstreetmap.org/?mlat=34.6", osm.getMapUrl(p));

            // With the browser path missing, a message is shown and the URL is put on the
            // clipboard instead.
            Get<MainForm.PoiEditorSetting>(form, "setting").BrowserFullPathName = "/nonexistent/browser";
            Clipboard.SetText("before");
            using (WhenShown<Form>(Answer(DialogResult.OK)))
            {
                Call(form, "contextMenuService_Click", item, System.EventArgs.Empty);
            }
            Assert.Equal(osm.getMapUrl(p), Clipboard.GetText());
        }

        [Fact]
        public void GenresOutOfRangeAreLeftOutOrMovedToOthers()
        {
            PoiData2 data = Sample(PoiDataType.REGIST34);
            // Genre 1 and genre 12 both lie outside the tree's genres 2 to 10, so opening the file
            // shows a warning.
            data[0].Genre = 1;
            data[1].Genre = 12;
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Save(data));
            bool warned = false;
            MainForm form;
            using (WhenShown<Form>(Answer(DialogResult.OK, () => warned = true)))
            {
                form = new MainForm(path);
            }
            Assert.True(warned);
            TreeView tree = Get<TreeView>(form, "treeView");
            // 大阪城, set to genre 12, joins 札幌 under その他 with genre 10. 東京タワー, at genre 1, is in no
            // group, so Nodes[1] is empty.
            Assert.Equal("その他(2)", tree.Nodes[8].Text);
            Assert.Equal(0, tree.Nodes[1].Nodes.Count);
            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(new[] { "大阪城", "札幌", "東京タワー" }, new[] { saved[0].Name, saved[1].Name, saved[2].Name });
            // The point kept at genre 1 is saved last, after the points shown in the tree.
            Assert.Equal(new byte[] { 10, 10, 1 }, new[] { saved[0].Genre, saved[1].Genre, saved[2].Genre });
        }
    }
}
