namespace ProgramMatching
{
    using InstalledPrograms;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Matches a typed display name against registry entry names by counting the words the two
    /// share, then keeps only the strongest matches.
    /// </summary>
    internal class ProgramFinder
    {


        private static Func<KeyValuePair<string, int>, int> valueSelector;

        /// <summary>Finds the installed programs whose names share words with the display name.</summary>
        /// <param name="dispname">The dispname.</param>
        /// <returns>Dictionary&lt;System.String, InstalledPrograms.InstalledProgram&gt;, or null when nothing matches.</returns>
        public static Dictionary<string, InstalledProgram> FindMatches(string dispname, Dictionary<string, Microsoft.Win32.RegistryKey> stringArray, string DisplayVersion)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();

            // Space, hyphen, dot and backslash all split words, so "Foo-Bar.exe" yields "Foo",
            // "Bar" and "exe".
            char[] anyOf = new char[] { ' ', '-', '.', '\\' };
            // A blank or whitespace-only name skips both passes and falls through to the null
            // return.
            if (dispname.Trim().Length > 0)
            {
                foreach (string str in stringArray.Keys)
                {

                    Console.WriteLine("trying to match {0}", str);
                    string[] strArray2 = dispname.Trim().Split(anyOf);
                    int num = 0;


                    foreach (string str2 in strArray2)
                    {
                        // The substring test filters out most tokens cheaply. The exact,
                        // case-insensitive word comparison below decides the count. Empty tokens
                        // from adjacent separators are skipped.
                        if ((str2.Trim().Length > 0) && str.ToLower().Contains(str2.ToLower()))
                        {
                            string[] strArray3 = str.Split(anyOf);

                            foreach (string str3 in strArray3)
                            {
                                if (str3.ToLower() == str2.ToLower())
                                {
                                    // Each typed word counts once, even where the entry
                                    // repeats it.
                                    num++;
                                    break;
                                }
                            }
                        }
                    }



                    // Only entries sharing at least one word go on to the second pass. The
                    // ContainsKey checks keep the first count seen for a name.
                    if (!dictionary.ContainsKey(str) && (num > 0))
                    {
                        foreach (string str4 in strArray2)
                        {
                            if (!dictionary.ContainsKey(str))
                            {
                                dictionary.Add(str, num);
                            }
                        }
                    }

                }

                Console.WriteLine("match algorithm 1st pass complete.");


                Dictionary<string, int> source = dictionary;
                Func<KeyValuePair<string, int>, int> keySelector;
                Dictionary<string, InstalledProgram> dictionary2 = new Dictionary<string, InstalledProgram>();

                // The selector delegate is built once and reused on later calls.
                if (valueSelector == null)
                {
                    valueSelector = SelectValue;
                }

                keySelector = valueSelector;
                foreach (KeyValuePair<string, int> pair in source.OrderByDescending(keySelector))
                {
                    Console.WriteLine("match:" + pair.Value + ".." + pair.Key);

                    string[] strArray4 = dispname.Trim().Split(anyOf, StringSplitOptions.RemoveEmptyEntries);
                    // Keeps an entry only if its count equals the number of words in the typed
                    // name. Empty tokens from adjacent separators are not counted.
                    if ((pair.Value == strArray4.Length) && !dictionary2.ContainsKey(pair.Key))
                    {
                        dictionary2.Add(pair.Key, new InstalledProgram(pair.Value, stringArray[pair.Key.Trim()]));
                    }
                    else if (pair.Value == 1 && source.Count() < 2)
                    {
                        dictionary2.Add(pair.Key, new InstalledProgram(pair.Value, stringArray[pair.Key.Trim()]));
                    }
                }

                Console.WriteLine("match algorithm 2nd pass complete.");


                if (dictionary2.Count > 0)
                {
                    return dictionary2;
                }
                Console.WriteLine("no matches.");

            }


            return null;
        }


        /// <summary>Selects the match count of an entry.</summary>
        /// <param name="entry">The entry.</param>
        /// <returns>The <see cref="int"/>.</returns>
        private static int SelectValue(KeyValuePair<string, int> entry)
        {
            return entry.Value;
        }
    }
}
