/*
 * Starts the application. A first command-line argument of exactly "/Remove" deletes the settings
 * file next to the executable and exits without opening a window. Any other first argument is
 * passed to MainForm as the file to open at startup.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MelreDex
{
    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    internal static class Program
    {
        /// <summary>アプリケーションのメイン エントリ ポイント.</summary>
        [STAThread]
        static void Main()
        {
            string filePathOnStart = null;

            // 読み込むファイル
            string[] cmds = Environment.GetCommandLineArgs();
            // GetCommandLineArgs puts the executable path at index 0, so index 1 is the first
            // argument the user gave.
            if (cmds.Length > 1)
            {
                if (string.Compare(cmds[1], "/Remove") == 0)
                {
                    removeSetting();
                    return;
                }
                else
                {
                    filePathOnStart = cmds[1];
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(filePathOnStart));
        }

        private static void removeSetting()
        {
            try
            {
                File.Delete(Path.ChangeExtension(Application.ExecutablePath, "setting"));
            }
            catch
            {
            }
        }
    }
}
