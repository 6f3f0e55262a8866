namespace NLgQTp9qFQRkIhbk55
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Compares two subkey names ignoring case, in the culture order that Array.Sort uses, so a
    /// binary search over the sorted names finds "foo app" for "Foo App".
    /// </summary>
    internal class BgrEy8VdVLHSPPBx4V : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
