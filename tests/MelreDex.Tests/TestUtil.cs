using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PoiEditor;
using Xunit;

// Mono's X11 driver is not safe for windows on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelreDex.Tests
{
    /// <summary>Reaches the private members of the forms, as their own handlers do.</summary>
    static class TestUtil
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, All).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, All).GetValue(target);
        }

        /// <summary>Runs a handler with EventArgs.Empty, as a menu click does.</summary>
        public static void Click(object form, string handler)
        {
            Call(form, handler, form, EventArgs.Empty);
        }

        /// <summary>Acts on the first modal form of type T once it shows; dispose to stop waiting.</summary>
        public static IDisposable WhenShown<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Modal)
                    {
                        timer.Stop();
                        act((T)f);
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>A main window on a temporary file of the data, with the list's nodes found by name.</summary>
        public static MainForm Open(PoiData2 data, out string path)
        {
            path = Path.GetTempFileName();
            File.WriteAllBytes(path, Save(data));
            return new MainForm(path);
        }

        public static TreeNode Select(MainForm form, string name)
        {
            TreeView tree = Get<TreeView>(form, "treeView");
            foreach (TreeNode top in tree.Nodes)
            {
                foreach (TreeNode node in new[] { top }.Concat(top.Nodes.Cast<TreeNode>()))
                {
                    if (node.Text == name || (node.Tag is IPoint2 && ((IPoint2)node.Tag).Name == name))
                    {
                        tree.SelectedNode = node;
                        return node;
                    }
                }
            }
            throw new ArgumentException(name);
        }

        /// <summary>Writes the window's list as 上書き保存 does and reads it back.</summary>
        public static PoiData2 SaveAndRead(MainForm form)
        {
            MemoryStream ms = new MemoryStream();
            Assert.True((bool)Call(form, "SaveData", ms));
            return Read(ms.ToArray());
        }

        /// <summary>Answers a message box or dialog as its button would.</summary>
        public static Action<Form> Answer(DialogResult result, Action asked = null)
        {
            return box =>
            {
                if (asked != null) asked();
                box.DialogResult = result;
            };
        }

        /// <summary>The settings file of the running program, which is the test host here.</summary>
        public static string SettingPath
        {
            get { return Path.ChangeExtension(Application.ExecutablePath, ".setting"); }
        }

        /// <summary>A main window with the shipped map services, as the program loads them beside itself.</summary>
        public static MainForm WithServices(MainForm form)
        {
            Get<MapServices>(form, "services").Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MapService.xml"));
            return form;
        }

        /// <summary>Points the form's 指定したブラウザ at a script that writes its argument to the returned file.</summary>
        public static string RecordingBrowser(MainForm form)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string script = Path.Combine(dir, "browser.sh");
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > \"$0.arg\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            MainForm.PoiEditorSetting setting = Get<MainForm.PoiEditorSetting>(form, "setting");
            setting.OpenSpecifiedBrowser = true;
            setting.BrowserFullPathName = script;
            return script + ".arg";
        }

        public static string WaitForFile(string path)
        {
            for (int i = 0; i < 100 && !File.Exists(path); i++) System.Threading.Thread.Sleep(100);
            System.Threading.Thread.Sleep(100);
            return File.ReadAllText(path).Trim();
        }

        public static DragEventArgs Drop(IDataObject data, int x = 0, int y = 0)
        {
            return new DragEventArgs(data, 0, x, y, DragDropEffects.All, DragDropEffects.Move);
        }

        /// <summary>Runs the action under a culture that writes "1.234,5" and dates as "14.12.2026".</summary>
        public static void InCommaCulture(Action act)
        {
            System.Globalization.CultureInfo before = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                act();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = before;
            }
        }

        public static byte[] Save(PoiData2 data)
        {
            MemoryStream ms = new MemoryStream();
            string err;
            if (!data.writeToStream(ms, out err)) throw new Exception(err);
            return ms.ToArray();
        }

        public static PoiData2 Read(byte[] bytes)
        {
            PoiData2 data = new PoiData2();
            string err;
            if (!data.readFromStream(new MemoryStream(bytes), out err)) throw new Exception(err);
            return data;
        }

        /// <summary>A list of the type with three points in Tokyo coordinates, genres 3, 5 and 10, directions 0, 90 and none.</summary>
        public static PoiData2 Sample(PoiDataType type)
        {
            PoiData2 data = new PoiData2();
            data.setDataType(type);
            string[] names = { "東京タワー", "大阪城", "札幌" };
            double[,] at = { { 35.6554, 139.7488 }, { 34.6842, 135.5232 }, { 43.0652, 141.3508 } };
            byte[] genres = { 3, 5, 10 };
            short[] dirs = { 0, 90, 999 };
            for (int i = 0; i < 3; i++)
            {
                IPoint2 p = data.createNewData();
                p.Name = names[i];
                p.setLocationTokyo(at[i, 0], at[i, 1]);
                p.Genre = genres[i];
                p.Dir = dirs[i];
                data.add(p);
            }
            return data;
        }
    }
}
