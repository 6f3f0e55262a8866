/*
 * Finds uninstall entries whose names share whole words with a typed name. A first pass counts,
 * per entry name, how many typed words appear as separate words in it, and keeps only entries with
 * a count above zero. A second pass walks those counts from highest to lowest and wraps each
 * surviving entry in an InstalledProgram with its registry key. Blank input, or input where
 * nothing survives, yields null rather than an empty dictionary.
 */
namespace ProgramMatching
{
    using InstalledPrograms;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;

    internal class ProgramFinder
    {
        /// <summary>Finds the installed programs whose names share words with the display name.</summary>
        /// <param name="displayName">The typed display name.</param>
        /// <returns>Dictionary&lt;System.String, InstalledPrograms.InstalledProgram&gt;, or null when nothing matches.</returns>
        public static Dictionary<string, InstalledProgram> FindMatches(string displayName, Dictionary<string, Microsoft.Win32.RegistryKey> uninstallKeys, string registryPath)
        {
            Dictionary<string, int> sharedWordCounts = new Dictionary<string, int>();

            char[] separators = new char[] { ' ', '-', '.', '\\' };
            if (displayName.Trim().Length > 0)
            {
                foreach (string entryName in uninstallKeys.Keys)
                {

                    Console.WriteLine("trying to match {0}", entryName);
                    // Splitting without RemoveEmptyEntries yields empty tokens between adjacent
                    // separators. The length check below skips them.
                    string[] typedWords = displayName.Trim().Split(separators);
                    int sharedWords = 0;


                    foreach (string typedWord in typedWords)
                    {
                        // Lowercasing both sides makes matching case-insensitive. The substring
                        // test only pre-filters, so "note" inside "Notepad" passes here but fails
                        // the exact word comparison below.
                        if ((typedWord.Trim().Length > 0) && entryName.ToLower().Contains(typedWord.ToLower()))
                        {
                            string[] entryWords = entryName.Split(separators);

                            foreach (string entryWord in entryWords)
                            {
                                if (entryWord.ToLower() == typedWord.ToLower())
                                {
                                    // Each typed word counts once, even where the entry
                                    // repeats it.
                                    sharedWords++;
                                    break;
                                }
                            }
                        }
                    }



                    // Entries sharing no words never enter the table, so the second pass sees only
                    // partial or full matches.
                    if (!sharedWordCounts.ContainsKey(entryName) && (sharedWords > 0))
                    {
                        foreach (string typedWord in typedWords)
                        {
                            if (!sharedWordCounts.ContainsKey(entryName))
                            {
                                sharedWordCounts.Add(entryName, sharedWords);
                            }
                        }
                    }

                }

                Console.WriteLine("match algorithm 1st pass complete.");


                Dictionary<string, InstalledProgram> matches = new Dictionary<string, InstalledProgram>();

                // For example, typing "Foo Bar" gives "Foo Bar Tools" a count of 2, which is kept,
                // while "Foo Viewer" gets 1 and is dropped.
                foreach (KeyValuePair<string, int> pair in sharedWordCounts.OrderByDescending(entry => entry.Value))
                {
                    Console.WriteLine("match:" + pair.Value + ".." + pair.Key);

                    string[] nonEmptyWords = displayName.Trim().Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    // Keeps an entry only if its count equals the number of words in the typed
                    // name. Empty tokens from adjacent separators are not counted.
                    if ((pair.Value == nonEmptyWords.Length) && !matches.ContainsKey(pair.Key))
                    {
                        matches.Add(pair.Key, new InstalledProgram(pair.Value, uninstallKeys[pair.Key.Trim()]));
                    }
                    else if (pair.Value == 1 && sharedWordCounts.Count < 2)
                    {
                        // The single-word fallback applies only when the table holds exactly one
                        // entry. That entry is then kept with a count of 1 even if it matched just
                        // one of several typed words.
                        matches.Add(pair.Key, new InstalledProgram(pair.Value, uninstallKeys[pair.Key.Trim()]));
                    }
                }

                Console.WriteLine("match algorithm 2nd pass complete.");


                if (matches.Count > 0)
                {
                    return matches;
                }
                Console.WriteLine("no matches.");

            }


            // Reached when the trimmed name is empty or neither pass kept an entry.
            return null;
        }
    }
}
