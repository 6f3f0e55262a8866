namespace Session
{
    /// <summary>
    /// The type of SystemHelper.Mode; no member of it is used.
    /// </summary>
    public enum OperationMode
    {
    }
}
