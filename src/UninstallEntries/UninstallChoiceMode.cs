namespace UninstallEntries
{
    /// <summary>
    /// How RunUninstallCommands treats an entry: Standard runs its uninstall command.
    /// </summary>
    public enum UninstallChoiceMode
    {
        Standard
    }
}
