namespace InstalledProgramScanner
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Compares two subkey names ignoring case, in the culture order that Array.Sort uses, so a
    /// binary search over the sorted names finds "foo app" for "Foo App".
    /// </summary>
    internal class SubKeyNameComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
