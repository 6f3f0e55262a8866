namespace SystemTrayNotification
{
    using System.Windows.Forms;

    /// <summary>
    /// The tray icon shown while the program looks up the entry to uninstall.
    /// </summary>
    internal class SystemTrayNotification
    {
        private readonly NotifyIcon notifyIcon = new NotifyIcon();

        public SystemTrayNotification(string text)
        {
            notifyIcon.Icon = MenuUninstaller.Properties.Resources.SystemTrayApp;
            notifyIcon.Text = text;
        }

        public bool Visibility
        {
            get { return notifyIcon.Visible; }
            set { notifyIcon.Visible = value; }
        }
    }
}
