namespace MenuUninstaller
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using Session;
    using StringLookup;

    /// <summary>
    /// The start, and the hidden tray form that keeps the program alive while the entry is looked up.
    /// </summary>
    internal class ApplicationHost : Form
    {
        public static frmMain frmmain;
        public static ApplicationHost mainForm;
        public static string appFolder = Application.StartupPath;
        public static string shortcutPath;
        public static string parsedString;

        public SystemTrayNotification.SystemTrayNotification m_SysTrayNotify;

        /// <summary>The uninstall dialog owns promptUpgrade's message box, since it is TopMost.</summary>
        public static IWin32Window sUninstaller
        {
            get { return frmmain; }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            SystemHelper.Timer = new Stopwatch();
            SystemHelper.RunStartupTasks();
            if (args.Length == 0)
            {
                return;
            }
            shortcutPath = args[0];
            string name = Path.GetFileNameWithoutExtension(shortcutPath);
            // The shell link branch reads the file; any other file, such as a ClickOnce reference,
            // is looked up by its name only.
            string mode = Path.GetExtension(shortcutPath).ToLower() == ".lnk" ? LocalizedStrings.GetString(9886) : LocalizedStrings.GetString(9862);
            mainForm = new ApplicationHost();
            mainForm.m_SysTrayNotify = new SystemTrayNotification.SystemTrayNotification(name);
            mainForm.m_SysTrayNotify.Visibility = true;
            mainForm.CreateHandle();
            Thread lookup = new Thread(() =>
            {
                SystemHelper.controlUninstall(name, mode);
                // Where no dialog was shown, nothing closed the tray form yet.
                if (mainForm.IsHandleCreated)
                {
                    mainForm.BeginInvoke(new MethodInvoker(mainForm.Close));
                }
            });
            lookup.SetApartmentState(ApartmentState.STA);
            lookup.Start();
            Application.Run(mainForm);
            mainForm.m_SysTrayNotify.Visibility = false;
        }

        public ApplicationHost()
        {
            ShowInTaskbar = false;
        }

        protected override void SetVisibleCore(bool value)
        {
            // The tray form is never seen.
            base.SetVisibleCore(false);
        }
    }
}
