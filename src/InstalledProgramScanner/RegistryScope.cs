namespace InstalledProgramScanner
{
    /// <summary>
    /// The hive that BuildSingleMatch opens a found subkey in.
    /// </summary>
    public enum RegistryScope
    {
        _Machine,
        _User
    }

    /// <summary>
    /// The subkey list and hive that SearchRegistryMatches searches.
    /// </summary>
    public enum SearchScope
    {
        _Machine,
        _User
    }
}
