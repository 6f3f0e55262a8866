namespace UninstallEntries
{
    /// <summary>
    /// The fields of one uninstall report, read from the chosen Uninstall entry.
    /// </summary>
    internal class UninstallInfo
    {

        string version;

        string installDate;

        public string SoftwareName;

        public string Publisher;

        public string EstimatedSize;

        public string GetVersion()
        {
            return this.version;
        }

        public void SetVersion(string value)
        {
            this.version = value;
        }

        public string GetInstallDate()
        {
            return this.installDate;
        }

        public void SetInstallDate(string value)
        {
            this.installDate = value;
        }
    }
}
