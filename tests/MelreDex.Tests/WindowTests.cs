/*
 * Drives the main window and its dialogs through their private handlers, using reflection helpers
 * from TestUtil. Modal message boxes and dialogs are answered by WhenShown timers, which are set
 * up before the click that opens them and disposed after it. Some tests start outside processes,
 * such as mono, ln and a recording browser script, or call libX11 directly, so they assume a Linux
 * X11 desktop under Mono. The program saves its settings beside the test host, at SettingPath, so
 * tests that save settings or close a window delete that file in finally to keep later tests at
 * the defaults.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PoiEditor;
using Xunit;
using static MelreDex.Tests.TestUtil;

namespace MelreDex.Tests
{
    public class WindowTests
    {
        [Fact]
        public void StartsEmptyAndWarnsAboutBackupsWhileAsked()
        {
            // A null path gives an empty new list.
            MainForm form = new MainForm(null);
            Assert.Equal("MelreDex - 新規", form.Text);
            Assert.Equal("データ数:0", Get<ToolStripStatusLabel>(form, "labelDataCount").Text);
            Assert.Equal("[2GB Registered]", Get<ToolStripStatusLabel>(form, "labelDataType").Text);
            MainForm.PoiEditorSetting setting = Get<MainForm.PoiEditorSetting>(form, "setting");
            Assert.True(setting.BackupWarning);

            bool warned = false;
            // A new form has BackupWarning set, so loading must show a modal box; the helper
            // records that it appeared and answers OK.
            using (WhenShown<Form>(Answer(DialogResult.OK, () => warned = true)))
            {
                Click(form, "MainForm_Load");
            }
            Assert.True(warned);

            setting.BackupWarning = false;
            warned = false;
            // With the warning turned off, no modal box may appear during Load.
            using (WhenShown<Form>(Answer(DialogResult.OK, () => warned = true)))
            {
                Click(form, "MainForm_Load");
            }
            Assert.False(warned);
        }

        [Fact]
        public void StartsWithAFileGroupedByGenre()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.REGISTRMA4), out path);
            Assert.Equal("MelreDex - " + Path.GetFileName(path), form.Text);
            Assert.Equal("データ数:3", Get<ToolStripStatusLabel>(form, "labelDataCount").Text);
            TreeView tree = Get<TreeView>(form, "treeView");
            // The tree is expected to hold 9 genre group nodes, each labelled with its count, even
            // though only three points are loaded.
            Assert.Equal(9, tree.Nodes.Count);
            Assert.Equal("食べる(1)", tree.Nodes[1].Text);
            Assert.Equal("東京タワー", tree.Nodes[1].Nodes[0].Text);
            Assert.Equal("その他(1)", tree.Nodes[8].Text);

            // An empty file cannot be read as a list, so the window opens as a new one instead.
            File.WriteAllText(path, "");
            Assert.Equal("MelreDex - 新規", new MainForm(path).Text);
        }

        [Fact]
        public void RemoveSwitchDeletesTheSettingsAndExits()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelreDex.exe");
            string setting = Path.ChangeExtension(exe, "setting");
            File.WriteAllText(setting, "<PoiEditorSetting />");
            // Runs the built program under mono with /Remove and gives it up to 60 seconds to
            // delete its settings file and exit.
            Process p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" /Remove") { UseShellExecute = false });
            Assert.True(p.WaitForExit(60000));
            Assert.False(File.Exists(setting));
        }

        [Fact]
        public void SettingsAreSavedOnCloseAndAppliedAtTheNextStart()
        {
            try
            {
                MainForm form = new MainForm(null);
                MainForm.PoiEditorSetting setting = Get<MainForm.PoiEditorSetting>(form, "setting");
                setting.BackupWarning = false;
                setting.PosX = 40;
                setting.PosY = 30;
                setting.Width = 500;
                setting.Height = 420;
                TreeView tree = Get<TreeView>(form, "treeView");
                // Font and colours are set on the tree directly and must survive the settings
                // round trip.
                tree.Font = new Font(FontFamily.GenericMonospace, 12F, FontStyle.Bold);
                tree.ForeColor = Color.FromArgb(255, 10, 20, 30);
                tree.BackColor = Color.FromArgb(255, 250, 240, 200);
                Get<ToolStripMenuItem>(form, "MenuItemDispAlwaysTop").Checked = true;
                Assert.True(form.TopMost);
                // A second window is built only after the settings are saved, because the
                // constructor reads the settings file.
                Call(form, "SaveSetting");

                MainForm next = new MainForm(null);
                TreeView nextTree = Get<TreeView>(next, "treeView");
                Assert.False(Get<MainForm.PoiEditorSetting>(next, "setting").BackupWarning);
                Assert.Equal(new Point(40, 30), next.Location);
                Assert.Equal(new Size(500, 420), next.ClientSize);
                Assert.Equal(tree.Font.Name, nextTree.Font.Name);
                Assert.Equal(12F, nextTree.Font.SizeInPoints);
                Assert.Equal(FontStyle.Bold, nextTree.Font.Style);
                // The colours are compared by ARGB value, because Color equality also compares how
                // the colour was named.
                Assert.Equal(tree.ForeColor.ToArgb(), nextTree.ForeColor.ToArgb());
                Assert.Equal(tree.BackColor.ToArgb(), nextTree.BackColor.ToArgb());
                Assert.True(next.TopMost);
            }
            finally
            {
                File.Delete(SettingPath);
            }
        }

        [Fact]
        public void ExitAsksToSaveWhenModifiedThenCloses()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.REGIST34), out path);
            // Turned off before Show, since showing runs Load, which would otherwise put up the
            // backup warning.
            Get<MainForm.PoiEditorSetting>(form, "setting").BackupWarning = false;
            form.Show();
            try
            {
                // Keeps Delete from asking for confirmation, so the click removes the point
                // straight away and marks the title with an asterisk.
                Get<MainForm.PoiEditorSetting>(form, "setting").RemoveDataWarning = false;
                Select(form, "札幌");
                Click(form, "MenuItemFuncDelete_Click");
                Assert.EndsWith("*", form.Text);

                bool asked = false;
                using (WhenShown<Form>(Answer(DialogResult.Cancel, () => asked = true)))
                {
                    Click(form, "MenuItemFileExit_Click");
                }
                Assert.True(asked);
                Assert.True(form.Visible);

                // Yes, then a save that fails as on a full disk: the window and the edit stay.
                string full = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".POI");
                // A symbolic link to /dev/full makes every write to the chosen file fail as if the
                // disk were full.
                Process.Start("ln", "-s /dev/full " + full).WaitForExit();
                IDisposable files = null, error = null;
                bool failed = false;
                // Yes opens the save dialog. The nested helper fills in the file name, turns off
                // the overwrite prompt that the existing link would trigger, arms a third helper
                // to acknowledge the expected error box, and then presses the dialog's save button
                // through its private handler.
                using (WhenShown<Form>(Answer(DialogResult.Yes, () => files = WhenShown<Form>(shown =>
                {
                    // In Mono the dialog is shown in a form whose "owner" field holds the
                    // FileDialog itself.
                    FileDialog dialog = Get<FileDialog>(shown, "owner");
                    ((SaveFileDialog)dialog).OverwritePrompt = false;
                    System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", own).GetValue(dialog)).Text = full;
                    error = WhenShown<Form>(Answer(DialogResult.OK, () => failed = true));
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", own).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                }))))
                {
                    Click(form, "MenuItemFileExit_Click");
                }
                // These timers are made inside the callbacks, so they are disposed only after the
                // exit click returns, in case they never fired.
                files.Dispose();
                error.Dispose();
                File.Delete(full);
                Assert.True(failed);
                Assert.True(form.Visible);
                Assert.EndsWith("*", form.Text);

                // No closes without saving, so the file on disk still holds all three points.
                using (WhenShown<Form>(Answer(DialogResult.No)))
                {
                    Click(form, "MenuItemFileExit_Click");
                }
                Assert.True(form.IsDisposed || !form.Visible);
                Assert.Equal(3, Read(File.ReadAllBytes(path)).Count);
            }
            finally
            {
                File.Delete(SettingPath);
            }
        }

        [Fact]
        public void OptionsAreTakenFromTheDialog()
        {
            MainForm form = new MainForm(null);
            using (WhenShown<OptionDialog>(dialog =>
            {
                Assert.True(dialog.EnableRemoveWarning);
                Assert.False(dialog.OpenSpecifiedBrowser);
                Assert.False(Get<TextBox>(dialog, "textBoxBrowser").Enabled);
                dialog.EnableBackupWarning = false;
                dialog.OpenSpecifiedBrowser = true;
                Assert.True(Get<TextBox>(dialog, "textBoxBrowser").Enabled);
                // The path is cleared first and then set, so the field holds only the new value.
                dialog.BrowserFullPathName = "";
                dialog.BrowserFullPathName = "/usr/bin/firefox";
                // OK copies the dialog's values into the form's settings, which the assertions
                // below read.
                Get<Button>(dialog, "buttonOK").PerformClick();
            }))
            {
                Click(form, "MenuItemDispOption_Click");
            }
            MainForm.PoiEditorSetting setting = Get<MainForm.PoiEditorSetting>(form, "setting");
            Assert.False(setting.BackupWarning);
            Assert.True(setting.RemoveDataWarning);
            Assert.True(setting.OpenSpecifiedBrowser);
            Assert.Equal("/usr/bin/firefox", setting.BrowserFullPathName);
        }

        [Fact]
        public void OptionDialogKeepsOpenWithoutABrowser()
        {
            // With a specified browser and no path, OK must warn and leave DialogResult at None,
            // which keeps the dialog open.
            OptionDialog dialog = new OptionDialog();
            dialog.OpenSpecifiedBrowser = true;
            bool warned = false;
            using (WhenShown<Form>(Answer(DialogResult.OK, () => warned = true)))
            {
                Click(dialog, "buttonOK_Click");
            }
            Assert.True(warned);
            Assert.Equal(DialogResult.None, dialog.DialogResult);

            // The default browser needs no path.
            dialog.OpenSpecifiedBrowser = false;
            warned = false;
            using (WhenShown<Form>(Answer(DialogResult.OK, () => warned = true)))
            {
                Click(dialog, "buttonOK_Click");
            }
            Assert.False(warned);
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
        }

        [Fact]
        public void ReadMeOpensInTheSpecifiedBrowser()
        {
            MainForm form = new MainForm(null);
            // The script writes the URL or path it receives to a file, which WaitForFile polls for
            // up to about ten seconds.
            string received = RecordingBrowser(form);
            Click(form, "MenuItemHelpShowReadMe_Click");
            string path = WaitForFile(received);
            Assert.Equal(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "ReadMe.htm"), path);
            Assert.Contains("MelreDex", File.ReadAllText(path));
        }

        [Fact]
        public void VersionDialogShowsTheProgramName()
        {
            // The dialog reads the entry assembly, which only the program's own start gives, so the
            // program is run in a domain of its own and the menu is clicked once its window is up.
            AppDomain domain = AppDomain.CreateDomain("MelreDex", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The idle handler is registered inside the new domain before the program starts
                // there, so it is already waiting when the program's message loop begins.
                domain.DoCallBack(ShowVersionWhenIdle);
                // The program asks the clipboard's owner for its formats as it starts; an owner in
                // this domain, blocked meanwhile, would keep it waiting until the request times out.
                ReleaseClipboard();
                // Blocks until the program's entry point returns, which happens after the idle
                // handler has closed its window; the values read below are stored in the domain's
                // data.
                domain.ExecuteAssembly(typeof(MainForm).Assembly.Location);
                Assert.Equal("MelreDex のバージョン情報", domain.GetData("title"));
                Assert.Equal("MelreDex\n\n-", domain.GetData("label"));
                Assert.Equal(true, domain.GetData("image"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(SettingPath);
            }
        }

        /// <summary>
        /// Direct libX11 calls, used only to drop ownership of the X clipboard selection before the
        /// program starts.
        /// </summary>
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] static extern int XSetSelectionOwner(IntPtr display, IntPtr selection, IntPtr owner, IntPtr time);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// Opens its own display connection, sets the CLIPBOARD selection owner to none, and closes
        /// the connection again.
        /// </summary>
        static void ReleaseClipboard()
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XSetSelectionOwner(display, XInternAtom(display, "CLIPBOARD", false), IntPtr.Zero, IntPtr.Zero);
            XCloseDisplay(display);
        }

        static void ShowVersionWhenIdle()
        {
            // Answers the first modal form the program shows at start, such as the backup warning;
            // the timer is never disposed, but it stops after that first hit.
            WhenShown<Form>(Answer(DialogResult.OK));
            EventHandler idle = null;
            idle = delegate
            {
                // Waits until the main window is the only open form. The handler then removes
                // itself so it runs just once, opens the version dialog, stores its title, label
                // and image state in the domain data, closes the dialog, and closes the main
                // window so the program can finish.
                if (Application.OpenForms.Count != 1) return;
                Application.Idle -= idle;
                MainForm form = (MainForm)Application.OpenForms[0];
                using (WhenShown<VersionDialog>(dialog =>
                {
                    AppDomain.CurrentDomain.SetData("title", dialog.Text);
                    AppDomain.CurrentDomain.SetData("label", Get<Label>(dialog, "label").Text);
                    AppDomain.CurrentDomain.SetData("image", Get<PictureBox>(dialog, "pictureBox1").Image != null);
                    dialog.Close();
                }))
                {
                    Click(form, "MenuItemHelpVersion_Click");
                }
                form.Close();
            };
            Application.Idle += idle;
        }
    }
}
