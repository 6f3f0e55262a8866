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
            // Windows takes at most 63 characters of tray text.
            notifyIcon.Text = text.Length > 63 ? text.Substring(0, 63) : text;
        }

        public bool Visibility
        {
            get { return notifyIcon.Visible; }
            set { notifyIcon.Visible = value; }
        }
    }
}
