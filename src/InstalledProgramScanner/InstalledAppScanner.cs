/*
 * Finds installed programs by reading the Windows uninstall registry keys under HKLM and HKCU and
 * the Windows Installer system products key, and it also writes and removes shell menu entries
 * under HKCR. FindInstalledProgram first reads the subkey names of each root. It passes them to
 * BuildSingleMatch, which looks for a subkey whose name matches the pattern, and to
 * SearchRegistryMatches, which matches the pattern against registry values. Each of these calls
 * yields a dictionary of scored InstalledProgram entries. RankByBestScore scores each dictionary
 * by its best entry, and the dictionaries are merged in score order. When an icon could be taken
 * from the location, CompareBitmaps adds 100 to an entry whose DisplayIcon has identical pixels.
 * CollectUninstallKeys and GetInstallerProducts return opened RegistryKey objects keyed by display
 * name, and the caller is left to close them.
 */
using Microsoft.Win32;
using InstalledPrograms;
using ProgramMatching;
using Session;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text.RegularExpressions;


namespace InstalledProgramScanner
{   
    internal partial class InstalledAppScanner
    {
        #region Constants - Used as hive/subkey locations in the Windows Registry
        /// <summary>
        /// These are the shell verb keys under the lnkfile and Application.Reference classes. Each
        /// has a paired "\command" subkey that holds the command line to run.
        /// </summary>
        public const string ShortcutMenuKey = "lnkfile\\shell\\NewMenuOption";
        public const string ShortcutMenuCommandKey = @"lnkfile\shell\NewMenuOption\command";
        public const string ReferenceMenuKey = @"Application.Reference\shell\NewMenuOption";
        public const string ReferenceMenuCommandKey = @"Application.Reference\shell\NewMenuOption\command";
        /// <summary>
        /// These uninstall, installer and cache paths are relative to a hive root (HKLM or HKCU).
        /// The methods below write the same paths inline rather than referring to these constants.
        /// </summary>
        public const string UninstallKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        public const string Wow64UninstallKeyPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// S-1-5-18 is the LocalSystem SID, so this path lists products installed for the whole
        /// machine by Windows Installer.
        /// </summary>
        public const string UserDataProductsPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products";
        public const string InstallerProductsSuffix = @"Installer\Products";
        public const string AppManagementCachePath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Management\YUCache";
        #endregion


        #region "Methods"

        /// <summary>
        /// Opens productCode as a subkey of the native Uninstall path first, then of the
        /// Wow6432Node path, so a native entry wins when both exist. The result has one entry,
        /// keyed by that key's ProductID value and holding the opened key. An empty code, a code
        /// found under neither path, or any exception gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, RegistryKey> FindUninstallKey(string productCode)
        {
            try
            {
                // A null productCode throws here; the catch logs it and the method returns null.
                if (productCode.Length > 0)
                {
                    Dictionary<string, RegistryKey> dictionary = new Dictionary<string, RegistryKey>();
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + productCode, false);
                    RegistryKey key2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\" + productCode, false);
                    if (key != null)
                    {
                        // If the key has no ProductID value, GetValue returns null and ToString
                        // throws, so the method returns null even though the key exists.
                        dictionary.Add(key.GetValue("ProductID").ToString(), key);
                        return dictionary;
                    }
                    if (key2 != null)
                    {
                        dictionary.Add(key2.GetValue("ProductID").ToString(), key2);
                        return dictionary;
                    }
                }
            }
            catch(Exception ex)
            {
                SystemHelper.LogException(ex);
            }
            return null;
        }

        /// <summary>
        /// Returns a Dictionary&lt;string, InstalledProgram&gt; typed as object, or null when
        /// nothing matched, when pattern is blank or on any exception. location is used only to
        /// take an icon for pixel comparison. workingDirectory is not read here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object FindInstalledProgram(string pattern, string workingDirectory, string location)
        {
            Icon icon = null;
            try
            {
                // Only a value containing a backslash is treated as a file path. Any extraction
                // failure is swallowed and leaves icon null, which turns off the +100 icon bonus
                // in both helpers.
                if (location.Contains("\\"))
                {
                    icon = Icon.ExtractAssociatedIcon(location);
                }
            }
            catch
            {

            }
 
            List<Dictionary<string, InstalledPrograms.InstalledProgram>> ret = new List<Dictionary<string, InstalledPrograms.InstalledProgram>>();
            Dictionary<string, InstalledPrograms.InstalledProgram> dictionary = null;
            Dictionary<Dictionary<string, InstalledPrograms.InstalledProgram>, int> sortedDict = null;
            string[] MachineSubKeys = null;
            string[] UserSubKeys = null;
            string[] Win32AppsSubKeys = null;
            RegistryKey Key = null;
            try
            {
                // The same RegistryKey variable is reused for three different roots, each closed
                // once its subkey names are read. Any root that cannot be opened leaves its subkey
                // array null, and the helpers treat a null array as "no candidates".
                Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", false);
                if (Key != null)
                {
                    MachineSubKeys = Key.GetSubKeyNames();
                    Key.Close();
                }

                Key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", false);
                if (Key != null)
                {
                    UserSubKeys = Key.GetSubKeyNames();
                    Key.Close();
                }

                Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products", false);
                if (Key != null)
                {
                    Win32AppsSubKeys = Key.GetSubKeyNames();
                    Key.Close();
                }



                // A null pattern throws in Trim and is logged by the outer catch. A blank pattern
                // skips every search, so RankByBestScore gets an empty list and the method returns
                // null.
                if (ret.Count() == 0 && pattern.Trim().Length > 0)
                {
                    
                    // BuildSingleMatch sorts the array it is given in place. MachineSubKeys,
                    // UserSubKeys and Win32AppsSubKeys are therefore reordered before they reach
                    // SearchRegistryMatches below.
                    dictionary = BuildSingleMatch(pattern, MachineSubKeys, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", RegistryScope._Machine, icon);
                    if (dictionary != null && dictionary.Count > 0)
                        ret.Add(dictionary);
                    
                    dictionary = BuildSingleMatch(pattern, UserSubKeys, @"Software\Microsoft\Windows\CurrentVersion\Uninstall", RegistryScope._User, icon);
                    if (dictionary != null && dictionary.Count > 0)
                        ret.Add(dictionary);
                    
                    if (Win32AppsSubKeys != null && Win32AppsSubKeys.Length > 0)
                    {
                        dictionary = BuildSingleMatch(pattern, Win32AppsSubKeys, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products", RegistryScope._Machine, icon);
                        if (dictionary != null && dictionary.Count > 0)
                            ret.Add(dictionary);
                    }

                    // These strings are passed as registry value names. With no hits on them,
                    // SearchRegistryMatches falls back to matching on UninstallString.
                    String[] valueNames = { "Publisher", "InstallLocation" };
                    // Each scope makes its own call. SearchRegistryMatches chooses the machine or
                    // user subkey list and hive from the SearchScope argument, even though both
                    // lists are passed every time.
                    dictionary = SearchRegistryMatches(valueNames, pattern, SearchScope._Machine, MachineSubKeys, UserSubKeys, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", @"Software\Microsoft\Windows\CurrentVersion\Uninstall", icon);
                    if (dictionary != null && dictionary.Count > 0)
                        ret.Add(dictionary);

                    dictionary = SearchRegistryMatches(valueNames, pattern, SearchScope._User, MachineSubKeys, UserSubKeys, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", @"Software\Microsoft\Windows\CurrentVersion\Uninstall", icon);
                    if (dictionary != null && dictionary.Count > 0)
                        ret.Add(dictionary);

                    if (Win32AppsSubKeys != null && Win32AppsSubKeys.Length > 0)
                    {
                        // Win32AppsSubKeys takes the machine-list slot here, and the Products path
                        // takes the machine path, so this call searches the installer products
                        // root under HKLM.
                        dictionary = SearchRegistryMatches(valueNames, pattern, SearchScope._Machine, Win32AppsSubKeys, UserSubKeys,
                            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products", @"Software\Microsoft\Windows\CurrentVersion\Uninstall", icon);
                        if (dictionary != null && dictionary.Count > 0)
                            ret.Add(dictionary);
                    }
                }

                // Each non-empty candidate dictionary becomes a key whose value is the highest
                // entry score in it. Dictionaries are hashed by reference, so two candidates with
                // the same contents stay separate entries.
                sortedDict = RankByBestScore(ret);
                if (sortedDict != null && sortedDict.Count > 0)
                {
                    // Enumerable.OrderBy is a stable sort. Ordering by size first and then by
                    // score therefore gives score descending, with the smaller dictionary first on
                    // a tie.
                    var items = from pair in sortedDict orderby pair.Key.Count ascending select pair;
                    var orderedItems = from pair in items orderby pair.Value descending select pair;
                    Dictionary<string, InstalledPrograms.InstalledProgram> currentdict = new Dictionary<string, InstalledPrograms.InstalledProgram>();

                    // The first dictionary to supply a name wins. For example, A = {X: 102} with
                    // best 102 and B = {X: 2, Y: 3} with best 3 merge to X from A and Y from B.
                    foreach (KeyValuePair<Dictionary<string, InstalledPrograms.InstalledProgram>, int> entry1 in orderedItems)
                    {
                        foreach (KeyValuePair<string, InstalledPrograms.InstalledProgram> entry in entry1.Key)
                        {
                            if (!currentdict.ContainsKey(entry.Key))
                            {
                                currentdict.Add(entry.Key, entry.Value);
                            }
                        }
                    }

                    return currentdict;
                }
            }
            catch (Exception ex)
            {
                SystemHelper.LogException(ex);
            }
            return null;
        }

        /// <summary>
        /// Finds at most one subkey whose name matches pattern under SubKeyNameComparer, in the
        /// HKLM or HKCU root chosen by scope. The result is empty when subKeys is null or there is
        /// no match. The entry's score is the word count of the subkey name plus 100 when the icons
        /// match. For example, a subkey "Foo Bar" with a matching icon scores 2 + 100 = 102.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, InstalledPrograms.InstalledProgram> BuildSingleMatch(string pattern, string[] subKeys, string regkey, RegistryScope scope, Icon icon)
        {
            Dictionary<string, InstalledPrograms.InstalledProgram> dict = new Dictionary<string, InstalledPrograms.InstalledProgram>();
            if (subKeys == null)
            {
                return dict;
            }
            RegistryKey key = null;
            // The array is sorted with the default string ordering. The binary search then uses
            // the custom comparer, and only the single index it returns is used, even if several
            // names would compare equal.
            Array.Sort(subKeys);
            SubKeyNameComparer comparer = new SubKeyNameComparer();
            int matches = 0;
            int c = Array.BinarySearch(subKeys, pattern, comparer);
            // A negative result means no entry compared equal, so the empty dictionary is
            // returned.
            if (c >= 0)
            {
                if (scope == RegistryScope._Machine)
                {
                    key = Registry.LocalMachine.OpenSubKey(regkey + @"\" + subKeys[c]);
                }
                else
                {
                    key = Registry.CurrentUser.OpenSubKey(regkey + @"\" + subKeys[c]);
                }

                if (key != null)
                {
                    // A subkey without DisplayName is not reported, even when its name matched.
                    if (key.GetValue("DisplayName") != null)
                    {
                        if (icon != null && key.GetValue("DisplayIcon") != null)
                        {
                            // If the DisplayIcon path cannot be read as an icon, the exception is
                            // swallowed. matches stays 0 and the entry is still added, without the
                            // bonus.
                            try
                            {
                                Bitmap displayIconBMP = icon.ToBitmap();
                                string iconPath = key.GetValue("DisplayIcon").ToString();
                                Bitmap file;
                                using (Icon displayIcon = Icon.ExtractAssociatedIcon(iconPath))
                                {
                                    file = displayIcon.ToBitmap();
                                }
                                if (file != null)
                                {
                                    matches = 0;
                                    bool same = CompareBitmaps(displayIconBMP, file);
                                    if (same)
                                    {
                                        matches = 100;
                                    }
                                    file.Dispose();
                                }
                                displayIconBMP.Dispose();
                            }
                            catch { }
                        }

                        // The key opened above stays open inside the returned InstalledProgram,
                        // and the caller owns it.
                        dict.Add(subKeys[c], new InstalledPrograms.InstalledProgram(CountWords(subKeys[c], false) + matches, key));
                    }
                }
            }

            return dict;
        }

        /// <summary>
        /// Returns the number of pieces after splitting on a single space, so empty segments count.
        /// "a  b" gives 3. When stripVersionText is true, version words, bracketed text, numbers
        /// and the listed tokens are removed first. "Foo 2.0" becomes "Foo ", which still splits
        /// into 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CountWords(string str, bool stripVersionText)
        {
            int words = 0;
            if (stripVersionText == false)
            {
                // Splitting on one space counts empty pieces, so leading, trailing or doubled
                // spaces each add one.
                words = str.Split(' ').Length;
            }
            else
            {
                // Alternatives are tried left to right at each position and are case-sensitive.
                // Doubled spaces are removed whole, which joins the words around them ("a  b"
                // becomes "ab", giving 1). "ver" and "v" also cut letters out of the middle of
                // words. "Visual Studio 2019" becomes "Visual Studio ", which gives 3.
                Regex rgx = new Regex(@"[ ]{2,}|Version|Desktop|ver|\(.*?\)|[0-9,.]+|v|x64");
                str = rgx.Replace(str, "");
                words = str.Split(' ').Length;
            }

            return words;
        }

        /// <summary>
        /// Collects the subkeys whose Publisher or InstallLocation value contains searchText,
        /// compared case-insensitively. Publisher hits take precedence over InstallLocation hits.
        /// If neither produced a hit, the result comes from ProgramFinder.FindMatches over the
        /// entries that have an UninstallString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, InstalledPrograms.InstalledProgram> SearchRegistryMatches(string[] valueNames, string searchText, SearchScope scope, string[] MachineSubKeys, string[] UserSubKeys, string regkey, string usrregkey, Icon icon)
        {
            // scope chooses the subkey list, the hive and the path: usrregkey for the user,
            // regkey for the machine.
            string[] keys = scope == SearchScope._User ? UserSubKeys : MachineSubKeys;
            // The opened root and the subkeys opened from it in the loops below are not closed in
            // this method.
            RegistryKey root = scope == SearchScope._User ? Registry.CurrentUser.OpenSubKey(usrregkey, false) : Registry.LocalMachine.OpenSubKey(regkey, false);
            Dictionary<string, InstalledPrograms.InstalledProgram> publisherMatches = new Dictionary<string, InstalledPrograms.InstalledProgram>();
            Dictionary<string, InstalledPrograms.InstalledProgram> locationMatches = new Dictionary<string, InstalledPrograms.InstalledProgram>();
            RegistryKey key;
            string DisplayName;
            int matches;
            string DisplayIconPath;
            Bitmap DisplayIconBMP, file;
            bool same;
            try
            {
                // A missing root or an empty key list skips the value scan. Both match
                // dictionaries stay empty, so the UninstallString fallback runs, and with no root
                // it passes an empty map.
                if (root != null && keys != null && keys.Length > 0)
                {
                    foreach (string k in keys)
                    {
                        foreach (string valueName in valueNames)
                        {
                            // Only the containment test ignores case, through ToLower on both
                            // sides. The Replace below is case-sensitive, so for searchText "acme"
                            // the Publisher "ACME Corp" matches but is stored under "ACME Corp"
                            // unchanged.
                            if (root.OpenSubKey(k) != null && root.OpenSubKey(k).GetValue(valueName) != null && root.OpenSubKey(k).GetValue("DisplayName") != null && root.OpenSubKey(k).GetValue(valueName).ToString().ToLower().Contains(searchText.ToLower()))
                            {
                                key = root.OpenSubKey(k);
                                if (key != null && key.GetValueNames().Contains(valueName))
                                {
                                    // The dictionary key is the matched value with the search
                                    // text removed. Several subkeys with the same stripped value
                                    // collapse to the first one found.
                                    DisplayName = key.GetValue(valueName).ToString().Trim().Replace(searchText, "");
                                    // All hits share the same base score, which is the word count
                                    // of searchText, so only the icon bonus separates them. For
                                    // "Acme Tools" an entry scores 2, or 102 when the icons match.
                                    matches = 0;
                                    if (icon != null && root.OpenSubKey(k).GetValue("DisplayIcon") != null)
                                    {
                                        try
                                        {
                                            DisplayIconPath = root.OpenSubKey(k).GetValue("DisplayIcon").ToString();
                                            DisplayIconBMP = icon.ToBitmap();
                                            using (Icon displayIcon = Icon.ExtractAssociatedIcon(DisplayIconPath))
                                            {
                                                file = displayIcon.ToBitmap();
                                            }

                                            if (file != null)
                                            {
                                                same = CompareBitmaps(DisplayIconBMP, file);
                                                if (same)
                                                {
                                                    matches = 100;
                                                }
                                                file.Dispose();
                                            }
                                            DisplayIconBMP.Dispose();
                                        }
                                        catch { }
                                    }

                                    // One subkey can land in both dictionaries, once per value
                                    // name it matches. Only one of the dictionaries is returned.
                                    switch (valueName)
                                    {
                                        case "Publisher":
                                            // Inside the switch, continue moves on to the next
                                            // value name for this subkey. A Publisher value that
                                            // still contains searchText after the replace is
                                            // skipped, as are duplicates.
                                            if (publisherMatches.ContainsKey(DisplayName) || DisplayName.Contains(searchText))
                                            {
                                                continue;
                                            }
                                            publisherMatches.Add(DisplayName, new InstalledPrograms.InstalledProgram(CountWords(searchText, false) + matches, key));
                                            break;
                                        case "InstallLocation":
                                            if (!locationMatches.ContainsKey(DisplayName))
                                            {
                                                locationMatches.Add(DisplayName, new InstalledPrograms.InstalledProgram(CountWords(searchText, false) + matches, key));
                                            }
                                            break;

                                    }
                                }
                            }
                        }
                    }
                }

                if (publisherMatches.Count > 0)
                {
                    return publisherMatches;
                }
                else if (locationMatches.Count > 0)
                {
                    return locationMatches;
                }
                else
                {
                    // This map is keyed by the trimmed, lowercased UninstallString, so subkeys
                    // that share one uninstall command keep only the first. Entries with a blank
                    // UninstallString or no DisplayName are left out.
                    Dictionary<string, RegistryKey> dict2 = new Dictionary<string, RegistryKey>();
                    if (root != null && keys != null)
                    {
                        foreach (string key2 in keys)
                        {
                            if (root.OpenSubKey(key2) != null && root.OpenSubKey(key2).GetValue("DisplayName") != null && root.OpenSubKey(key2).GetValue("UninstallString") != null && root.OpenSubKey(key2).GetValue("UninstallString").ToString().Trim().Length > 0)
                            {
                                RegistryKey uninstallKey = root.OpenSubKey(key2);
                                if (uninstallKey != null && uninstallKey.GetValueNames().Contains("UninstallString"))
                                {
                                    string OSUninstallString = uninstallKey.GetValue("UninstallString").ToString().Trim().ToLower();
                                    if (!dict2.ContainsKey(OSUninstallString.ToLower()))
                                    {
                                        dict2.Add(OSUninstallString, uninstallKey);
                                    }
                                }
                            }
                        }
                    }

                    // The machine path regkey is passed here even when scope is _User.
                    return ProgramFinder.FindMatches(searchText, dict2, regkey);
                }
            }
            catch (Exception ex)
            {
                // Every exception goes back to the caller. FindInstalledProgram's catch logs it
                // and returns null.
                throw ex;
            }
        }

        /// <summary>
        /// Reads the App Management YUCache subkeys and keeps each one whose Data1 child has both
        /// GUID and DisplayName values. The result maps display name to the opened Data1 key. If
        /// the cache key is missing the result is empty. An exception is logged and returns
        /// whatever was collected before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, RegistryKey> GetInstallerProducts()
        {
            Dictionary<string, RegistryKey> list = new Dictionary<string, RegistryKey>();
            RegistryKey AppMgmtKey;
            string[] AppMgmtKeys;
            RegistryKey AppMgmt;
            string displayName;
            try
            {
                AppMgmtKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Management\YUCache", false);
                if (AppMgmtKey != null && AppMgmtKey.GetSubKeyNames().Length > 0)
                {
                    AppMgmtKeys = AppMgmtKey.GetSubKeyNames();
                    foreach (string Guid in AppMgmtKeys)
                    {
                        AppMgmt = AppMgmtKey.OpenSubKey(Guid + @"\Data1");
                        if (AppMgmt != null && AppMgmt.GetValueNames().Contains("GUID") && AppMgmt.GetValueNames().Contains("DisplayName"))
                        {
                            displayName = AppMgmt.GetValue("DisplayName").ToString();
                            // The map is keyed by DisplayName, so a repeated DisplayName under a
                            // different GUID keeps the first entry.
                            if (!list.ContainsKey(displayName))
                            {
                                list.Add(displayName, AppMgmt);
                            }
                        }
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                SystemHelper.LogException(ex);
                return list;
            }
        }

        /// <summary>
        /// Builds one map from display name to opened uninstall key, filtered as
        /// PopulateUninstallKeysSkipHidden describes. Machine entries are added first, then
        /// current-user entries, then installer products, so an earlier root keeps a display name
        /// that appears in more than one. An exception is logged and ends the later stages, and the
        /// partial map is still returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, RegistryKey> CollectUninstallKeys(bool listAll, bool showHiddenPrograms)
        {
            Dictionary<string, RegistryKey> list = new Dictionary<string, RegistryKey>();
            try
            {
                string[] machineSubKeys = null;

                RegistryKey HKLMUninstall = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", false);
                if (HKLMUninstall != null && HKLMUninstall.GetSubKeyNames().Length > 0)
                {
                    machineSubKeys = HKLMUninstall.GetSubKeyNames();
                    PopulateUninstallKeysSkipHidden(HKLMUninstall, machineSubKeys, listAll, showHiddenPrograms, list);
                }

                // The HKCU and installer products roots are read only when the OS major version is
                // above 5. On older versions only the HKLM Uninstall list is used.
                if (SystemHelper.GetOsVersion().Major > 5)
                {
                    string[] win32AppSubKeys = null;
                    string[] userSubKeys = null;

                    RegistryKey loggedInUserUninstall = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", false);
                    if (loggedInUserUninstall != null && loggedInUserUninstall.GetSubKeyNames().Length > 0)
                    {
                        if (SystemHelper.GetOsVersion().Major > 5)
                        {
                            userSubKeys = loggedInUserUninstall.GetSubKeyNames();
                            PopulateUninstallKeysSkipHidden(loggedInUserUninstall, userSubKeys, listAll, showHiddenPrograms, list);
                        }
                    }

                    RegistryKey installer = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products", false);

                    if (installer != null && installer.GetSubKeyNames().Length > 0)
                    {
                        if (SystemHelper.GetOsVersion().Major > 5)
                        {
                            win32AppSubKeys = installer.GetSubKeyNames();
                            PopulateUninstallKeysSkipHidden(installer, win32AppSubKeys, listAll, showHiddenPrograms, list);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemHelper.LogException(ex);
            }

            return list;
        }

        /// <summary>
        /// Adds the subkeys that have both DisplayName and UninstallString to list, keyed by the
        /// trimmed DisplayName. With both flags false, it drops system components, child entries,
        /// updates, hotfixes and names containing braces. showHiddenPrograms alone lets
        /// SystemComponent entries through. listAll keeps every qualifying key and skips only
        /// duplicate names. A failure on one subkey is logged, and the loop goes on to the next.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PopulateUninstallKeysSkipHidden(RegistryKey root, string[] subkeys, bool listAll, bool showHiddenPrograms, Dictionary<string, RegistryKey> list)
        {
            RegistryKey key = null;
            string displayName;

            foreach (string a in subkeys)
            {
                try
                {
                    key = root.OpenSubKey(a);
                    if (key != null && key.GetValueNames().Contains("DisplayName") && key.GetValueNames().Contains("UninstallString"))
                    {
                        displayName = key.GetValue("DisplayName").ToString().Trim();
                        if (listAll == false && showHiddenPrograms == false)
                        {
                            // The key is dropped when SystemComponent is present at all, whatever
                            // its value. A Parent* value counts only when it is non-empty.
                            // ReleaseType removes only the exact text "Update".
                            if (!key.GetValueNames().Contains("SystemComponent")
                                    &&
                                (!key.GetValueNames().Contains("ParentKeyName") || key.GetValue("ParentKeyName").ToString() == string.Empty)
                                    &&
                                (!key.GetValueNames().Contains("ParentDisplayName") || key.GetValue("ParentDisplayName").ToString() == "")
                                    &&
                                (!key.GetValueNames().Contains("ParentKeyBranch") || key.GetValue("ParentKeyBranch").ToString() == "")
                                    &&
                                (!key.GetValueNames().Contains("ReleaseType") || key.GetValue("ReleaseType").ToString() != "Update")
                                    &&
                                (!displayName.StartsWith("{") && !displayName.StartsWith("Update for") && !displayName.StartsWith("Hotfix") && !displayName.Contains("Security Update") && !displayName.Contains("{") && !list.ContainsKey(displayName))
                                )
                            {
                                list.Add(displayName, key);
                            }
                        }
                        else if (listAll == false)
                        {
                            // This is the same filter as above without the SystemComponent test.
                            if (
                                    (!key.GetValueNames().Contains("ParentKeyName") || key.GetValue("ParentKeyName").ToString() == string.Empty)
                                            &&
                                    (!key.GetValueNames().Contains("ParentDisplayName") || key.GetValue("ParentDisplayName").ToString() == "")
                                            &&
                                    (!key.GetValueNames().Contains("ParentKeyBranch") || key.GetValue("ParentKeyBranch").ToString() == "")
                                            &&
                                    (!key.GetValueNames().Contains("ReleaseType") || key.GetValue("ReleaseType").ToString() != "Update")
                                            &&
                                    (!displayName.StartsWith("{") && !displayName.StartsWith("Update for") && !displayName.StartsWith("Hotfix") && !displayName.Contains("Security Update") && !displayName.Contains("{") && !list.ContainsKey(displayName))
                                )
                            {
                                list.Add(displayName, key);
                            }
                        }
                        else
                        {
                            // Every mode skips a display name that is already present, so the
                            // first root and subkey that supply it win.
                            if (!list.ContainsKey(displayName))
                            {
                                list.Add(displayName, key);
                            }
                        }
                    }
                    // A key that was not listed is not kept open.
                    if (key != null && !list.ContainsValue(key))
                    {
                        key.Close();
                    }
                }
                catch (Exception ex)
                {
                    SystemHelper.LogException(ex);
                }
            }

        }

        /// <summary>
        /// Maps each candidate dictionary to the highest GetScore() among its entries. An empty
        /// dictionary scores 0, and an empty list returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<Dictionary<string, InstalledPrograms.InstalledProgram>, int> RankByBestScore(List<Dictionary<string, InstalledPrograms.InstalledProgram>> ret)
        {
            // An empty dictionary scores 0. Scores that are 0 or below also leave bestScore at 0.
            int bestScore = 0;
            Dictionary<Dictionary<string, InstalledPrograms.InstalledProgram>, int> dict = new Dictionary<Dictionary<string, InstalledPrograms.InstalledProgram>, int>();
            foreach (Dictionary<string, InstalledPrograms.InstalledProgram> p in ret)
            {
                bestScore = 0;
                foreach (KeyValuePair<string, InstalledPrograms.InstalledProgram> entry in p)
                {
                    if (entry.Value.GetScore() > bestScore)
                    {
                        bestScore = entry.Value.GetScore();
                    }
                }
                // Add would throw if the same dictionary instance appeared twice in ret.
                // FindInstalledProgram adds a new instance each time.
                dict.Add(p, bestScore);
            }
            if (dict.Count > 0)
                return dict;

            return null;
        }

        /// <summary>
        /// Creates or opens three HKCR keys. The default value of commandName is set to text, and
        /// the default value of convertedClassName is set to className. commandName is then opened
        /// again to store uninstallCommand in its NewMenuOption value. The finally block closes
        /// every key that was opened, including when an exception goes back to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterShellMenu(string text, string className, string uninstallCommand, string commandName, string convertedClassName)
        {
            RegistryKey classNameKey = null;
            RegistryKey convertedClassNameKey = null;
            RegistryKey commandNamekey = null;
            try
            {
                classNameKey = Registry.ClassesRoot.CreateSubKey(commandName);
                if (classNameKey != null)
                {
                    classNameKey.SetValue("", text);
                }

                convertedClassNameKey = Registry.ClassesRoot.CreateSubKey(convertedClassName);
                if (convertedClassNameKey != null)
                {
                    convertedClassNameKey.SetValue("", className);
                }

                commandNamekey = Registry.ClassesRoot.CreateSubKey(commandName);
                if (commandNamekey != null)
                {
                    // ExpandString stores the value as REG_EXPAND_SZ, so environment references
                    // such as %SystemRoot% in the command are expanded when the value is read.
                    commandNamekey.SetValue("NewMenuOption", uninstallCommand, RegistryValueKind.ExpandString);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (classNameKey != null)
                    classNameKey.Close();

                if (convertedClassNameKey != null)
                    convertedClassNameKey.Close();

                if (commandNamekey != null)
                    commandNamekey.Close();
            }
        }

        /// <summary>
        /// DeleteSubKey fails when the key still has subkeys. convertedClassName is removed before
        /// commandName, so it must not be a parent of anything still present. Exceptions propagate
        /// to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UnregisterShellMenu(string commandName, string convertedClassName)
        {
            try
            {
                // Each key is checked before deletion because DeleteSubKey throws when the key
                // does not exist. The handle is closed before deleting.
                RegistryKey deleteKey = Registry.ClassesRoot.OpenSubKey(convertedClassName);
                if (deleteKey != null)
                {
                    deleteKey.Close();
                    Registry.ClassesRoot.DeleteSubKey(convertedClassName);
                }
                deleteKey = Registry.ClassesRoot.OpenSubKey(commandName);
                if (deleteKey != null)
                {
                    deleteKey.Close();
                    Registry.ClassesRoot.DeleteSubKey(commandName);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A code access security demand for write access to HKCR\.exe and to the exefile
        /// NewMenuOption verb. It throws a SecurityException when a caller on the stack lacks that
        /// permission, and it returns normally otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DemandRegistryWriteAccess()
        {
            RegistryPermission registryPermission = new RegistryPermission(RegistryPermissionAccess.Write, @"HKEY_CLASSES_ROOT\.exe");
            registryPermission.AddPathList(RegistryPermissionAccess.Write, @"HKEY_CLASSES_ROOT\exefile\shell\NewMenuOption");
            registryPermission.Demand();
        }

        /// <summary>
        /// Images of different size are never equal. Otherwise every pixel is compared through
        /// Color.ToString, which includes alpha and the RGB channels, so any difference in either
        /// makes the result false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CompareBitmaps(Bitmap bmp1, Bitmap bmp2)
        {
            bool equals = true;


            // Compare the images.
            string axx;
            string bxx;
            if (bmp1.Width == bmp2.Width && bmp1.Height == bmp2.Height)
            {
                for (int x = 0; x < bmp1.Width; ++x)
                {
                    for (int y = 0; y < bmp1.Height; ++y)
                    {
                        Color aPixel = bmp1.GetPixel(x, y);
                        axx = aPixel.ToString();
                        bxx = bmp2.GetPixel(x, y).ToString();
                        if (axx != bxx)
                        {
                            // break leaves only the current column. The outer loop goes on through
                            // the remaining columns, but equals stays false.
                            equals = false; break;
                        }
                    }
                }

                if (equals == false){  return false; } 

                return true;
            }

            return false;
        }


        /// <summary>
        /// This holds the PlatformID name of the running OS, for example "Win32NT". It is read
        /// once, when the class is first initialized.
        /// </summary>
        public static string PlatformName = System.Environment.OSVersion.Platform.ToString();
        #endregion
    }
}
