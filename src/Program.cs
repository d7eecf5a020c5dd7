/*
 * Starts the Windows Forms application and opens FrmMain. When the raw command line contains
 * "/up", it first reads a process ID from the arguments, asks that process to close its main
 * window and waits for it to exit, ignoring any failure. Either way, it then passes a ".old"
 * variant of Define.ApplicationFileName to FileAccess.DeleteFileSync. After that step, it hooks a
 * domain-wide handler that shows unhandled exceptions in message boxes.
 */
using System;
using System.Windows.Forms;
using ValriTia;

namespace DortaVio
{
    public static class Program
    {
        #region Public Methods

        /// <summary>
        /// Main
        /// </summary>
        [STAThread]
        public static void Main()
        {
            ApplicationLaunch();
        }

        /// <summary>
        /// MessageBoxで全てのエラーを表示
        /// </summary>
        public static void MyHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            MessageBox.Show("MyHandler caught : " + e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Source + "\r\n" + e.TargetSite);
            // Only one level of inner exception is shown, in a second message box.
            if (e.InnerException != null)
            {
                MessageBox.Show("\r\nMyHandler caught : " + e.InnerException.Message + "\r\n" + e.InnerException.StackTrace + "\r\n" + e.InnerException.Source + "\r\n" + e.InnerException.TargetSite);
            }

        }

        #endregion

        #region Methods

        /// <summary>
        /// コマンドラインを解析し、アプリケーションを起動する。
        /// </summary>
        private static void ApplicationLaunch()
        {
            // The check searches the whole command line string without regard to case, so "/up"
            // anywhere in it selects this path.
            if (Environment.CommandLine.IndexOf("/up", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                try
                {
                    string[] cmds = Environment.GetCommandLineArgs();

                    // Argument 0 is the program path, so for "app.exe /up 1234" this reads 1234; a
                    // missing or non-numeric value throws into the empty catch.
                    int processId = System.Convert.ToInt32(cmds[2]);
                    System.Diagnostics.Process beforeAppProcess;

                    beforeAppProcess = System.Diagnostics.Process.GetProcessById(processId);

                    beforeAppProcess.CloseMainWindow();
                    // Blocks until the earlier process ends, so the delete below runs only after
                    // it has exited or the lookup failed.
                    beforeAppProcess.WaitForExit();
                }
                catch
                {
                }

                FileAccess.DeleteFileSync(Define.ApplicationFileName.Replace(".exe", ".old"));
            }

            //全てのエラーを表示させる場合
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Registered after the update step, so failures in that step are not reported through
            // this handler.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyHandler);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }

        #endregion
    }
}
