/*
 * Resolves a shortcut file or a program name into uninstall registry keys, shows the main form's
 * uninstall dialog, runs the stored uninstall command and reports the choice over HTTP, alongside
 * small process, registry, file and logging helpers. controlUninstall drives the main path: it
 * creates ApplicationHost.frmmain, finds keys through InstalledAppScanner and probes connectivity.
 * It then starts fetchRatingSum on a background thread, which hands rating and feedback results
 * back to that form through Invoke. State is shared through public static fields: IsBusy, IsOnline
 * and Timer are touched by several methods, and SendUninstallReport reads RatingIndex, ReasonIndex
 * and ReasonText at the moment it runs. Many helpers catch errors and pass them to LogException;
 * RunStartupTasks and RunUninstallCommands also rethrow them.
 */
namespace Session {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Drawing;
    using MenuUninstaller;
    using IWshRuntimeLibrary;
    using System.Xml;
    using System.Data;
    using System.Threading;
    using System.Globalization;
    using InstalledPrograms;
    using UninstallEntries;
    using System.Diagnostics;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Linq;
    using InstalledProgramScanner;
    using ComponentOwl.BetterListView;
    using StringLookup;


    internal partial class SystemHelper {
        /// <summary>
        /// Delegate types used to hand work to the form's UI thread through Invoke and BeginInvoke.
        /// Their signatures must match the wrapped methods, such as SetRating and FillFeedbackList,
        /// because Invoke passes the object array to them as arguments.
        /// </summary>
        private delegate void RatingUpdater(int ratingIndex, int totalRates);
        private delegate void UserMessageHandler(string text);
        private delegate void ActionHandler();
        private delegate void RatingHandler();
        private delegate void FeedbackListUpdater(DataTable usersFeedback);
        /// <summary>
        /// Cleared by controlUninstall on both its normal and error paths, and by
        /// GetShortcutUninstallers after the name search. No method in this file sets it to true.
        /// </summary>
        public static bool IsBusy = false;
        public static bool IsInitialized = false;
        public static OperationMode Mode;
        public static DialogResult LastDialogResult;
        /// <summary>
        /// These three values are sent as they are in each uninstall report. If nothing has set
        /// them first, -1 and the empty text go out.
        /// </summary>
        public static int RatingIndex = -1;
        public static int ReasonIndex = -1;
        public static String ReasonText = String.Empty;
        /// <summary>
        /// Shared stopwatch for the timing output in controlUninstall. That method stops, resets
        /// and starts it but never creates it, so it must be assigned before the shortcut mode
        /// runs. If it is null there, the call throws and ends in the catch that logs it.
        /// </summary>
        public static Stopwatch Timer;
        /// <summary>
        /// Set from the socket probe in controlUninstall, then overwritten on the UI thread.
        /// ResetRatingOnFailure sets it false when the download fails, and
        /// InternetConnectionSucceeded sets it true when the reply has fewer than two tables.
        /// </summary>
        public static bool IsOnline = false;



        /// <summary>
        /// Returns the handle of the window the user is working in. IsProcessMainWindowForeground
        /// compares it with a process's main window handle.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Finds the last backslash and keeps it with everything after it. That backslash is then
        /// turned into '\r', so Trim strips it along with other edge whitespace. Example:
        /// "C:\Apps\Tool" gives startIndex 7, then the slice "\Tool", then "\rTool", then "Tool".
        /// With no backslash, startIndex stays 0 and the whole string comes back trimmed; an empty
        /// string gives an empty result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetLastPathSegment(String path) {
            int startIndex = 0;

            for (int i = path.Length - 1; i >= 0; i--) {
                if (path[i] == '\\') {
                    startIndex = i;
                    break;
                }
            }

            String programName = path.Substring(startIndex,
                path.Length - startIndex).Replace('\\', '\r').Trim();

            return programName;
        }

        /// <summary>
        /// Runs the access demand first and then registers two shell menu entries, each given two
        /// paths built from ApplicationHost.appFolder plus a fixed suffix. An exception from any of
        /// the three calls is logged and then rethrown, so the caller still sees the failure. If
        /// the second registration fails, the first stays in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunStartupTasks() {
            try {
                InstalledAppScanner.DemandRegistryWriteAccess();

                InstalledAppScanner.RegisterShellMenu(LocalizedStrings.GetString(8654),
                    ApplicationHost.appFolder + LocalizedStrings.GetString(8676),
                    ApplicationHost.appFolder + LocalizedStrings.GetString(8726),
                    LocalizedStrings.GetString(8764),
                    LocalizedStrings.GetString(8822));

                InstalledAppScanner.RegisterShellMenu(LocalizedStrings.GetString(8896),
                    ApplicationHost.appFolder + LocalizedStrings.GetString(8918),
                    ApplicationHost.appFolder + LocalizedStrings.GetString(8968),
                    LocalizedStrings.GetString(9006),
                    LocalizedStrings.GetString(9092));
            } catch (Exception ex) {
                LogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Appends one block per exception to a log file under the startup folder, opening it in
        /// append mode on each call. The stack frames come from the exception itself with file info
        /// requested, so frame 0 is the method where it was thrown; line and column read as 0 when
        /// no symbol file is present. If anything here throws, including a missing frame for an
        /// exception that was never thrown, the catch below takes over.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogException(Exception e) {
            StreamWriter sw = null;

            try {
                sw = new StreamWriter(Application.StartupPath +
                    LocalizedStrings.GetString(9194), true);

                StackTrace st = new StackTrace(e, true);
                StringBuilder sb = new StringBuilder();

                sb.AppendLine(LocalizedStrings.GetString(9224) + DateTime.Now);
                sb.AppendLine(LocalizedStrings.GetString(9252) + e.Message);
                sb.AppendLine(LocalizedStrings.GetString(9276) + e.StackTrace);
                sb.AppendLine(LocalizedStrings.GetString(9308) + e.TargetSite);
                sb.AppendLine(LocalizedStrings.GetString(9340) + e.Source);
                sb.AppendLine(LocalizedStrings.GetString(9362) + e.Data);
                sb.AppendLine(LocalizedStrings.GetString(9380) + st.GetFrame(0).GetMethod().Name);
                sb.AppendLine(LocalizedStrings.GetString(9398) + st.GetFrame(0).GetFileLineNumber());
                sb.AppendLine(LocalizedStrings.GetString(9416) + st.GetFrame(0).GetFileColumnNumber());
                sb.AppendLine();
                sb.AppendLine(LocalizedStrings.GetString(9438));

                sw.WriteLine(sb.ToString());
            } catch {
                // Fallback for when the log cannot be written: the message is put on the form, but
                // only when this is called off the form's thread. Called on that thread, it shows
                // nothing. BeginInvoke posts without waiting, so a worker thread is not held up by
                // the form.
                if (ApplicationHost.frmmain.InvokeRequired) {
                    ApplicationHost.frmmain.BeginInvoke(new UserMessageHandler(UpdateUsersSayText), new object[] { e.Message });
                }
            } finally {
                // The writer is closed even when building the text fails, so the log file is not
                // left open for the next call.
                if (sw != null) {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Runs on the form's thread, posted there by the fallback in LogException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateUsersSayText(string text) {
            ApplicationHost.frmmain.usersSay = text;
        }

        /// <summary>
        /// Appends the given line to a separate log file. Write failures are passed back to the
        /// caller after the writer is closed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AppendToLog(String path) {
            StreamWriter sw = null;

            try {
                sw = new StreamWriter(Application.StartupPath +
                    LocalizedStrings.GetString(9596), true);
                sw.WriteLine(path);
            } catch (Exception ex) {
                throw ex;
            } finally {
                if (sw != null) {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// True when a fixed subkey of HKEY_CLASSES_ROOT exists. The key is opened read-only and
        /// disposed at once; RunRegistryCommand uses this result as its gate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasClassesRootKey() {
            RegistryKey products = Registry.ClassesRoot;
            using (RegistryKey userAssist = products.OpenSubKey(LocalizedStrings.GetString(9626))) {
                return userAssist != null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Version GetOsVersion() {
            OperatingSystem os = Environment.OSVersion;
            return os.Version;
        }

        /// <summary>
        /// Sums the file lengths in d and, when asked, adds each subfolder's total by recursion,
        /// one call per folder level. An error from reading any folder, such as denied access, is
        /// not caught and ends the whole sum. Example: two files of 100 and 50 bytes plus a
        /// subfolder holding 25 give 175 with includeSubFolder true and 150 without.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetDirectorySize(DirectoryInfo d, bool includeSubFolder) {
            long Size = 0;

            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis) {
                Size += fi.Length;
            }

            if (includeSubFolder) {
                DirectoryInfo[] dis = d.GetDirectories();

                foreach (DirectoryInfo di in dis) {
                    Size += GetDirectorySize(di, true);
                }
            }

            return (Size);
        }

        /// <summary>
        /// The four suffixes are ordered largest unit first. magnitude starts at 1024 cubed and is
        /// divided by 1024 per step, pairing the suffixes with 1024^3, 1024^2, 1024 and 1. Example:
        /// 5,000,000 is not above 1,073,741,824 but is above 1,048,576, so it prints 5,000,000 /
        /// 1,048,576 ≈ 4.77 with the second suffix. The test is strict, so exactly 1024 is shown as
        /// 1024 with the last suffix, and 0, 1 and negative values reach the fixed string at the
        /// end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FormatByteSize(Int64 value) {
            string[] SizeSuffixes = { LocalizedStrings.GetString(9664), 
                                      LocalizedStrings.GetString(9672), 
                                      LocalizedStrings.GetString(9680), 
                                      LocalizedStrings.GetString(9688) };
            long magnitude = (long)Math.Pow(1024, SizeSuffixes.Length - 1);

            foreach (string suffix in SizeSuffixes) {
                if (value > magnitude) {
                    return string.Format(LocalizedStrings.GetString(9702), decimal.Divide(value, magnitude), 
                        suffix);
                }
                magnitude /= 1024;
            }

            return LocalizedStrings.GetString(9732);
        }

        /// <summary>
        /// Opens the shortcut through Windows Script Host and turns it into uninstall registry keys
        /// by one of two routes. The first route takes text found between a marker and an end
        /// marker in the target path, or else in the icon location. If that text holds both check
        /// strings, FindUninstallKey looks it up directly. Otherwise FindInstalledProgram searches
        /// by the shortcut's file name, working folder and target, and its InstalledProgram entries
        /// are converted to their registry keys. The result is null when the name search finds
        /// nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, RegistryKey> GetShortcutUninstallers(string linkPath) {
            WshShell shell = new WshShellClass();
            IWshShortcut link = (IWshShortcut)shell.CreateShortcut(linkPath);

            Dictionary<string, RegistryKey> keys = null;

            try {
                var fullPath = Path.GetFullPath(linkPath);

                // Same last-backslash scan as GetLastPathSegment. Here, though, the slice starts
                // one past the backslash and drops four more characters at the end, the length of
                // a ".lnk" extension. Example: "C:\Menu\App.lnk" gives startIndex 7 and a length
                // of 15 - 7 - 1 - 4 = 3, so the name is "App".
                int startIndexForFilename = 0;
                for (int i = fullPath.Length - 1; i >= 0; i--) {
                    if (fullPath[i] == '\\') {
                        startIndexForFilename = i;
                        break;
                    }
                }

                String programNameFromLink = fullPath.Substring(startIndexForFilename + 1,
                    fullPath.Length - startIndexForFilename - 1 - 4);

                // Only a folder and a target that exist on disk are passed on to the name search;
                // otherwise it receives empty strings.
                String workingDirFromLink = String.Empty;
                if (Directory.Exists(link.WorkingDirectory)) {
                    workingDirFromLink = link.WorkingDirectory;
                }

                String targetPathFromLink = String.Empty;
                if (System.IO.File.Exists(link.TargetPath)) {
                    targetPathFromLink = link.TargetPath;
                }

                String parsedString = String.Empty;
                int startIndexForParsedString = 0;
                int lastIndexForParsedString = 0;

                // The slice starts ten characters after the position of the second looked-up
                // string and runs to the end, and the end marker is then searched for within that
                // slice. The target path is tried first; the icon location is tried only when the
                // target lacks the marker.
                if (link.TargetPath.Length > 0 && link.TargetPath.Contains(LocalizedStrings.GetString(9750))) {
                    startIndexForParsedString = (link.TargetPath.IndexOf(LocalizedStrings.GetString(9772)) + 10);
                    parsedString = link.TargetPath.Substring(startIndexForParsedString, link.TargetPath.Length - startIndexForParsedString);
                    lastIndexForParsedString = parsedString.IndexOf(LocalizedStrings.GetString(9794));
                } else if (link.IconLocation.Length > 0 && link.IconLocation.Contains(LocalizedStrings.GetString(9800))) {
                    startIndexForParsedString = (link.IconLocation.IndexOf(LocalizedStrings.GetString(9822)) + 10);
                    parsedString = link.IconLocation.Substring(startIndexForParsedString, link.IconLocation.Length - startIndexForParsedString);
                    lastIndexForParsedString = parsedString.IndexOf(LocalizedStrings.GetString(9844));
                }

                // If neither branch matched, or the end marker is missing, the result is empty. The
                // check below then sends the lookup to the name-based search.
                parsedString = parsedString.Substring(0, Math.Max(lastIndexForParsedString, 0));

                // Both check strings must be present for the direct key lookup. A partial match
                // goes to the name search instead.
                if (parsedString.Contains(LocalizedStrings.GetString(9850)) && parsedString.Contains(LocalizedStrings.GetString(9856))) {
                    keys = InstalledAppScanner.FindUninstallKey(parsedString);
                } else {
                    Object result = InstalledAppScanner.FindInstalledProgram(programNameFromLink, workingDirFromLink, targetPathFromLink);
                    // Cleared as soon as the name search returns, whether or not it found
                    // anything.
                    IsBusy = false;

                    if (result != null) {
                        Dictionary<string, InstalledProgram> parsedKeys = (Dictionary<string, InstalledProgram>)result;

                        keys = new Dictionary<string, RegistryKey>();

                        // The source keys come from a dictionary, so Add cannot meet a duplicate
                        // here, and the key names carry over unchanged.
                        foreach (var item in parsedKeys) {
                            keys.Add(item.Key, item.Value.GetRegistryKey());
                            System.Console.WriteLine(item.Value.GetRegistryKey());
                        }
                    }
                }

                return keys;
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Handles one uninstall request: it builds a fresh main form, finds registry keys for o
        /// and shows the dialog; on OK it sends a report and runs the uninstall command. The
        /// shortcut at ApplicationHost.shortcutPath must exist and o must be non-null, otherwise
        /// only the error dialog is shown. o is cast to string, so any other type throws and ends
        /// in the catch that logs it. mode selects a name-only search or a shortcut-based search; a
        /// value matching neither leaves the key list empty and leads to the error dialog. Only the
        /// first key in the list is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void controlUninstall(Object o, String mode) {
            try {
                // Replaces the shared form on every call. LogException and the rating thread reach
                // the form through ApplicationHost.frmmain, so they work on this new instance.
                ApplicationHost.frmmain = new frmMain();

                if (System.IO.File.Exists(ApplicationHost.shortcutPath) && o != null) {
                    String value = String.Empty;

                    int startIndex = 0;
                    int lastIndex = 0;

                    IWshShortcut link = null;
                    List<RegistryKey> selectedRegKeys = new List<RegistryKey>();
                    string programName = (string)o;

                    // Name-only mode: working folder and target are passed empty, and only the
                    // first entry in the dictionary's enumeration order is kept.
                    if (mode == LocalizedStrings.GetString(9862)) {
                        Dictionary<string, InstalledProgram> mapForAll = 
                            (Dictionary<string, InstalledProgram>)InstalledAppScanner.FindInstalledProgram(programName, "", "");

                        if (mapForAll != null && mapForAll.Keys.Count > 0) {
                            foreach (var item in mapForAll) {
                                InstalledProgram itemResult = item.Value;
                                // only first item
                                selectedRegKeys.Add(itemResult.GetRegistryKey());
                                break;
                            }
                        }
                    }

                    // Shortcut mode tries two lookups in order: first the text parsed from the
                    // shortcut, then a name search helped by the shortcut's folder and target, run
                    // only if the first gave nothing. The parsed text is also stored in
                    // ApplicationHost.parsedString.
                    if (mode == LocalizedStrings.GetString(9886)) {
                        Console.WriteLine(LocalizedStrings.GetString(9898));
                        WshShell shell = new WshShellClass();
                        link = (IWshShortcut)shell.CreateShortcut(ApplicationHost.shortcutPath);

                        if (link.TargetPath.Length > 0 && link.TargetPath.Contains(LocalizedStrings.GetString(9932))) {
                            // The +10 skips ten characters past the found marker, so value starts
                            // just after it. The end marker found next bounds the slice taken
                            // below.
                            startIndex = (link.TargetPath.IndexOf(LocalizedStrings.GetString(9954)) + 10);
                            value = link.TargetPath.Substring(startIndex, link.TargetPath.Length - startIndex);
                            lastIndex = value.IndexOf(LocalizedStrings.GetString(9976));
                        } else if (link.IconLocation.Length > 0 && link.IconLocation.Contains(LocalizedStrings.GetString(9982))) {
                            startIndex = (link.IconLocation.IndexOf(LocalizedStrings.GetString(10004)) + 10);
                            value = link.IconLocation.Substring(startIndex, link.IconLocation.Length - startIndex);
                            lastIndex = value.IndexOf(LocalizedStrings.GetString(10026));
                        }

                        // If neither branch above matched, or the end marker is missing, parsedString
                        // becomes empty. The length check below then keeps this lookup from adding
                        // a key.
                        ApplicationHost.parsedString = value.Substring(0, Math.Max(lastIndex, 0));
                        Timer.Stop();
                        System.Console.WriteLine(LocalizedStrings.GetString(10032), Timer.Elapsed);
                        System.Console.WriteLine(LocalizedStrings.GetString(10070));
                        Timer.Reset();
                        Timer.Start();
                        // The lookup runs even when parsedString is empty. Its result is only used
                        // when the checks below pass.
                        Dictionary<string, RegistryKey> mapFromParsedString = InstalledAppScanner.FindUninstallKey(
                                ApplicationHost.parsedString);

                        // Accepted only when the parsed text is non-empty, contains both check
                        // strings and the lookup returned keys. The first key in enumeration order
                        // is taken.
                        if (ApplicationHost.parsedString.Length > 0 
                            && ApplicationHost.parsedString.Contains(LocalizedStrings.GetString(10124))
                            && ApplicationHost.parsedString.Contains(LocalizedStrings.GetString(10130)) 
                            && mapFromParsedString != null && mapFromParsedString.Count > 0) {
                            foreach (var item in mapFromParsedString) {
                                selectedRegKeys.Add(item.Value);
                                break;
                            }
                        }

                        Timer.Stop();
                        System.Console.WriteLine(LocalizedStrings.GetString(10136), Timer.Elapsed);
                        System.Console.WriteLine(LocalizedStrings.GetString(10174));
                        Timer.Reset();
                        Timer.Start();

                        // Fallback when the parsed text gave no key. As in
                        // GetShortcutUninstallers, the folder and target are passed only if they
                        // exist on disk.
                        if (selectedRegKeys.Count == 0) {
                            string workingDirFromLink = Directory.Exists(link.WorkingDirectory) ? link.WorkingDirectory : "";
                            string targetPathFromLink = System.IO.File.Exists(link.TargetPath) ? link.TargetPath : "";
                            Dictionary<string, InstalledProgram> parsedKeys = 
                                (Dictionary<string, InstalledProgram>)InstalledAppScanner.FindInstalledProgram(programName, workingDirFromLink, targetPathFromLink);

                            if (parsedKeys != null && parsedKeys.Keys.Count > 0) {
                                foreach (var item in parsedKeys) {
                                    InstalledProgram itemResult = item.Value;
                                    selectedRegKeys.Add(itemResult.GetRegistryKey());
                                    break;
                                }
                            }
                        }

                        Timer.Stop();
                        System.Console.WriteLine(LocalizedStrings.GetString(10230), Timer.Elapsed);
                    }

                    // An icon is extracted from the shortcut target only in shortcut mode, and
                    // only when the target contains a check string. If extraction fails, or in
                    // name-only mode where link stays null, the built-in question image is shown.
                    // When the check string is absent, the new form's default image is left.
                    if (selectedRegKeys.Count > 0) {
                        if (link != null) {
                            try {
                                if (link.TargetPath.Contains(LocalizedStrings.GetString(10268))) {
                                    ApplicationHost.frmmain.picIcon.Image = Icon.ExtractAssociatedIcon(link.TargetPath).ToBitmap();
                                }
                            } catch (Exception) {
                                ApplicationHost.frmmain.picIcon.Image = MenuUninstaller.Properties.Resources.question;
                            }
                        } else {
                            ApplicationHost.frmmain.picIcon.Image = MenuUninstaller.Properties.Resources.question;
                        }

                        // Read from the first key. If that value is missing, ToString throws and
                        // the call ends in the logging catch without a dialog. This same string is
                        // handed to the rating thread as its program name.
                        String uninstString = selectedRegKeys[0].GetValue(LocalizedStrings.GetString(10280)).ToString();

                        Console.WriteLine(LocalizedStrings.GetString(10306));

                        Timer.Reset();
                        Timer.Start();
                        // Blocks this thread for up to two seconds before the dialog appears. The
                        // result decides whether ratings are fetched at all.
                        IsOnline = CheckInternetConnection();
                        Timer.Stop();
                        System.Console.WriteLine(LocalizedStrings.GetString(10360), Timer.Elapsed);

                        if (IsOnline) {
                            System.Console.WriteLine(LocalizedStrings.GetString(10398));
                            Timer.Reset();
                            Timer.Start();
                            // The fetch runs on a background thread, so it cannot keep the process
                            // alive. The time printed below covers only starting the thread, not
                            // the download. fetchRatingSum updates the form only when
                            // InvokeRequired is true for it.
                            Thread ratingThread = new Thread(new ParameterizedThreadStart(fetchRatingSum));
                            ratingThread.IsBackground = true;
                            ratingThread.Start(uninstString);
                            Timer.Stop();
                            System.Console.WriteLine(LocalizedStrings.GetString(10440), Timer.Elapsed);
                        } else {
                            ApplicationHost.frmmain.rater1.LabelText =
                                LocalizedStrings.GetString(10478);
                        }

                        // The dialog opens at the mouse position. Only an OK result leads to the
                        // report and the uninstall; any other result ends the call with nothing
                        // run.
                        if (ApplicationHost.frmmain.showDialogUninstallMode(uninstString,
                            System.Windows.Forms.Cursor.Position) == DialogResult.OK) {
                            // Each optional registry value falls back to a fixed string when the
                            // key has no value of the checked name. The first value read has no
                            // fallback, so if it is missing the call throws into the logging catch
                            // before anything is uninstalled.
                            UninstallInfo uninstallInfo = new UninstallInfo();
                            uninstallInfo.SoftwareName = selectedRegKeys[0].GetValue(
                                LocalizedStrings.GetString(10510)).ToString();
                            uninstallInfo.SetVersion(selectedRegKeys[0].GetValueNames().Contains(LocalizedStrings.GetString(10536)) ?
                                selectedRegKeys[0].GetValue(LocalizedStrings.GetString(10630)).ToString() :
                                (selectedRegKeys[0].GetValueNames().Contains(LocalizedStrings.GetString(10554)) ?
                                    selectedRegKeys[0].GetValue(LocalizedStrings.GetString(10598)).ToString() :
                                    LocalizedStrings.GetString(10586)
                                )
                            );
                            uninstallInfo.Publisher = selectedRegKeys[0].GetValueNames().Contains(LocalizedStrings.GetString(10648)) ?
                                selectedRegKeys[0].GetValue(LocalizedStrings.GetString(10682)).ToString() :
                                    LocalizedStrings.GetString(10670);

                            uninstallInfo.SetInstallDate(selectedRegKeys[0].GetValueNames().Contains(LocalizedStrings.GetString(10704)) ?
                                selectedRegKeys[0].GetValue(LocalizedStrings.GetString(10742)).ToString() :
                                    LocalizedStrings.GetString(10730));

                            uninstallInfo.EstimatedSize = selectedRegKeys[0].GetValueNames().Contains(
                                LocalizedStrings.GetString(10768)) ?
                                selectedRegKeys[0].GetValue(LocalizedStrings.GetString(10804)).ToString() :
                                    LocalizedStrings.GetString(10798);

                            // Unlike the rating thread, this is a foreground thread, so the
                            // process stays up until the upload returns. It runs alongside the
                            // uninstall started next.
                            Thread reportThread = new Thread(new ParameterizedThreadStart(SendStatusDataThread));
                            reportThread.Start(uninstallInfo);

                            // RunUninstallCommands launches the command and does not wait for it,
                            // so this returns before the uninstaller finishes.
                            ProcessUninstallKeys(selectedRegKeys, UninstallChoiceMode.Standard);
                        }
                    } else {
                        // couldn't find folder, program is already uninstalled.
                        ApplicationHost.frmmain.showDialogErrorMode(
                            LocalizedStrings.GetString(10834), System.Windows.Forms.Cursor.Position);
                    }
                } else {
                    // couldn't find shortcut, program is already uninstalled.
                    ApplicationHost.frmmain.showDialogErrorMode(
                        LocalizedStrings.GetString(10902), 
                        System.Windows.Forms.Cursor.Position);
                }
            } catch (Exception ex) {
                // IsBusy is cleared here and again after the try, so it ends false on both paths.
                IsBusy = false;
                LogException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Thread entry point. The object is the UninstallInfo built in controlUninstall, unpacked
        /// here into the report fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SendStatusDataThread(object uninstallInfoObject) {
            UninstallInfo uninstallInfo = (UninstallInfo)uninstallInfoObject;

            SendUninstallReport(uninstallInfo.SoftwareName, uninstallInfo.Publisher,
                uninstallInfo.GetVersion(), uninstallInfo.GetInstallDate(), uninstallInfo.EstimatedSize);
        }

        /// <summary>
        /// Probes connectivity with a plain TCP connect to a fixed host on port 80. WaitOne waits
        /// at most 2000 ms. The result is true only if the attempt finished in that time and the
        /// socket reports connected, so both a refused connection and a slow one give false. Errors
        /// starting the connect, such as a failed name lookup, also give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Boolean CheckInternetConnection() {
            using (System.Net.Sockets.Socket sock =
                                new System.Net.Sockets.Socket(
                                    System.Net.Sockets.AddressFamily.InterNetwork,
                                    System.Net.Sockets.SocketType.Stream,
                                    System.Net.Sockets.ProtocolType.Tcp)) {

                try {
                    System.IAsyncResult result = sock.BeginConnect(
                                LocalizedStrings.GetString(10970),
                                80, null, null);

                    bool connectionUp = result.AsyncWaitHandle.WaitOne(2000, true) && sock.Connected;

                    return connectionUp;
                } catch {
                    return false;
                } finally {
                    sock.Close();
                }
            }
        }

        /// <summary>
        /// Runs on the rating thread and reaches the form only through Invoke. The downloaded data
        /// set is read by position: table 0 holds one summary row and table 1 the user feedback
        /// rows. The summary is used only when all three checked columns are non-blank, and two of
        /// them are parsed as count and index. A null data set means the download failed and resets
        /// the rating. A set with fewer than two tables means the server answered without data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void fetchRatingSum(Object value) {
            String programName = (String)value;

            System.Console.WriteLine(LocalizedStrings.GetString(11002));

            // This thread has a stopwatch of its own, since the shared Timer is still in use on
            // the thread that started it.
            Stopwatch ratingTimer = Stopwatch.StartNew();

            DataSet dsRating = DownloadFeedbackDataSet(programName);

            ratingTimer.Stop();
            System.Console.WriteLine(LocalizedStrings.GetString(11064), ratingTimer.Elapsed);

            if (dsRating != null) {
                if (dsRating.Tables.Count > 1) {
                    DataTable dtRating = dsRating.Tables[0];
                    if (dtRating != null && dtRating.Rows.Count > 0 &&
                        dtRating.Rows[0][LocalizedStrings.GetString(11102)].ToString().Trim().Length > 0 &&
                        dtRating.Rows[0][LocalizedStrings.GetString(11130)].ToString().Trim().Length > 0 &&
                        dtRating.Rows[0][LocalizedStrings.GetString(11154)].ToString().Trim().Length > 0) {
                        int ratingCount = Convert.ToInt32(dtRating.Rows[0][LocalizedStrings.GetString(11172)].ToString().Trim());
                        // Parsed from trimmed text. Example: "3" gives 3, which SetRating turns
                        // into CurrentRating 4.
                        int ratingIndex = Convert.ToInt32(dtRating.Rows[0][LocalizedStrings.GetString(11196)].ToString().Trim());

                        // Invoke waits for the form's thread to finish the update before this
                        // thread continues.
                        if (ApplicationHost.frmmain.InvokeRequired) {
                            ApplicationHost.frmmain.Invoke(new RatingUpdater(SetRating), 
                                new object[] { ratingIndex, ratingCount });
                        }
                    }

                    // Feedback rows are shown even when the summary row was blank or missing.
                    DataTable dtUsersFeedback = dsRating.Tables[1];
                    if (dtUsersFeedback != null && dtUsersFeedback.Rows.Count > 0) {
                        if (ApplicationHost.frmmain.InvokeRequired) {
                            ApplicationHost.frmmain.Invoke(new FeedbackListUpdater(FillFeedbackList), 
                                new object[] { dtUsersFeedback });
                        }
                    }
                } else {
                    if (ApplicationHost.frmmain.InvokeRequired) {
                        ApplicationHost.frmmain.Invoke(new RatingHandler(InternetConnectionSucceeded));
                    }
                }
            } else {
                if (ApplicationHost.frmmain.InvokeRequired) {
                    ApplicationHost.frmmain.Invoke(new RatingHandler(ResetRatingOnFailure));
                }
            }
        }

        /// <summary>
        /// True when the text parses as a 32-bit integer; the parsed number itself is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool TryParseArray(string txt) {
            int count;
            if (Int32.TryParse(txt, out count))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Adds one to the index: index 0 becomes CurrentRating 1 and index 4 becomes 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRating(int ratingIndex, int totalRates) {
            ApplicationHost.frmmain.rater1.CurrentRating = ratingIndex + 1;
        }

        /// <summary>
        /// Runs on the form's thread via Invoke. Each row becomes a list item holding the date
        /// column as a short date, the trimmed text and a star image chosen from the rating column.
        /// Ratings -1 to 4 map to 0 to 5 stars, so 2 shows three stars; any other number leaves the
        /// image null. A date or rating that does not convert throws out of this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillFeedbackList(DataTable usersFeedback) {
            foreach (DataRow dr in usersFeedback.Rows) {
                BetterListViewItem item = new BetterListViewItem();
                item.Text = Convert.ToDateTime(dr[LocalizedStrings.GetString(11214)]).ToShortDateString();
                item.SubItems.Add(dr[LocalizedStrings.GetString(11226)].ToString().Trim());

                int ratingValue = Convert.ToInt32(dr[LocalizedStrings.GetString(11250)].ToString());
                System.Drawing.Image image = null;

                switch (ratingValue) {
                    case -1:
                        image = MenuUninstaller.Properties.Resources._0_stars;
                        break;

                    case 0:
                        image = MenuUninstaller.Properties.Resources._1_stars;
                        break;

                    case 1:
                        image = MenuUninstaller.Properties.Resources._2_stars;
                        break;

                    case 2:
                        image = MenuUninstaller.Properties.Resources._3_stars;
                        break;

                    case 3:
                        image = MenuUninstaller.Properties.Resources._4_stars;
                        break;

                    case 4:
                        image = MenuUninstaller.Properties.Resources._5_stars;
                        break;
                }

                item.SubItems.Add(image);
                ApplicationHost.frmmain.lstUserFeedback.Items.Add(item);
                // The label is cleared once any feedback row has been added.
                ApplicationHost.frmmain.rater1.LabelText = "";
            }
        }

        /// <summary>
        /// Called through Invoke when the download returned null. It clears the rating and sets
        /// IsOnline false even though the probe had succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetRatingOnFailure() {
            ApplicationHost.frmmain.rater1.CurrentRating = 0;
            ApplicationHost.frmmain.rater1.LabelText = LocalizedStrings.GetString(11276);
            IsOnline = false;
        }

        // After connection succeded but no rating or users feedback available
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InternetConnectionSucceeded() {
            ApplicationHost.frmmain.rater1.CurrentRating = 0;
            ApplicationHost.frmmain.rater1.LabelText = LocalizedStrings.GetString(11326);
            IsOnline = true;
        }

        /// <summary>
        /// Passes the choice mode through unchanged to RunUninstallCommands.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ProcessUninstallKeys(List<RegistryKey> uninstallKeys, UninstallChoiceMode choiceMode) {
            RunUninstallCommands(uninstallKeys, choiceMode);
        }

        /// <summary>
        /// Walks the registry tree under key depth-first, collecting the full path of every subkey
        /// whose name contains any search item, compared in lower case. Each path is built from the
        /// parent's full name, a separator string and the subkey name, and list.Contains keeps it
        /// to one entry. Subkeys that cannot be opened, or that vanish between listing and opening,
        /// are skipped by the empty catch. The list passed in is filled and returned as the same
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> FindMatchingSubKeys(RegistryKey key, List<string> searchItems, List<string> list) {
            if (key.SubKeyCount > 0) {
                foreach (string subKeyName in key.GetSubKeyNames()) {
                    foreach (string searchItem in searchItems) {
                        if (subKeyName.ToLower().Contains(searchItem.ToLower())) {
                            string fullKeyName = key.Name + LocalizedStrings.GetString(11360) + subKeyName;
                            System.Console.WriteLine(string.Format(LocalizedStrings.GetString(11366), subKeyName, fullKeyName));

                            if (!list.Contains(fullKeyName)) {
                                list.Add(fullKeyName);
                            }
                        }
                    }
                }

                // A second pass over the names recurses into each subkey that has children, so
                // matches at this level are listed before any deeper level is visited.
                foreach (string subKeyName in key.GetSubKeyNames()) {
                    try {
                        using (RegistryKey subKey = key.OpenSubKey(subKeyName)) {
                            if (subKey.SubKeyCount > 0) {
                                FindMatchingSubKeys(subKey, searchItems, list);
                            }
                        }
                    } catch {
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// GetProcessById throws when no process has that id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsProcessIdForeground(int processId) {
            return IsProcessMainWindowForeground(Process.GetProcessById(processId));
        }

        /// <summary>
        /// Refresh drops the Process object's cached data so that MainWindowHandle is read fresh. A
        /// process with no main window has a zero handle, so it counts as foreground only if
        /// GetForegroundWindow also returns zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsProcessMainWindowForeground(Process process) {
            process.Refresh();
            return process.MainWindowHandle.Equals(GetForegroundWindow());
        }

        /// <summary>
        /// Appends a log block per key to a third log file, then launches the key's uninstall
        /// command through Windows Script Host. Keys without the command value are skipped
        /// silently. Only Standard mode launches anything; any other mode writes the header lines
        /// and runs nothing. A launch failure is logged, and shown in a message box when its
        /// message contains a certain text; the loop then moves on to the next key. Failures
        /// outside a launch are logged and rethrown after the writer is closed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunUninstallCommands(List<RegistryKey> regKeysToUninstall, UninstallChoiceMode choiceMode) {
            StreamWriter sw = null;
            try {
                sw = new StreamWriter(Application.StartupPath +
                    LocalizedStrings.GetString(11480), true);

                foreach (RegistryKey key in regKeysToUninstall) {
                    if (key.GetValue(LocalizedStrings.GetString(11512)) != null) {
                        String uninstKeyUninstallString =
                            key.GetValue(LocalizedStrings.GetString(11546)).ToString().Trim();

                        String outputDataDirPath =
                            key.GetValue(LocalizedStrings.GetString(11610), "").ToString().Trim();

                        sw.WriteLine(LocalizedStrings.GetString(11704));
                        sw.WriteLine(LocalizedStrings.GetString(11882) + 
                            outputDataDirPath);
                        sw.WriteLine(LocalizedStrings.GetString(11916) + 
                            DateTime.Now);
                        WshShell shell = new WshShellClass();

                        switch (choiceMode) {
                            case UninstallChoiceMode.Standard:
                                sw.WriteLine(LocalizedStrings.GetString(11946));

                                try {
                                    // Exec starts the command and returns at once without waiting
                                    // for it, so the success line below only means the process
                                    // started.
                                    IWshExec execObject = shell.Exec(uninstKeyUninstallString);

                                    int procID = execObject.ProcessID;

                                    sw.WriteLine(DateTime.Now + LocalizedStrings.GetString(12006)
                                        + outputDataDirPath + LocalizedStrings.GetString(12012));
                                } catch (Exception ex) {
                                    sw.WriteLine(DateTime.Now + LocalizedStrings.GetString(12082)
                                        + outputDataDirPath + LocalizedStrings.GetString(12088) + ex.Message);

                                    // The message box blocks this thread until the user closes it,
                                    // holding up the remaining keys.
                                    if (ex.Message.Contains(LocalizedStrings.GetString(12156))) {
                                        System.Windows.Forms.MessageBox.Show(LocalizedStrings.GetString(12180)
                                            + System.Windows.Forms.Application.StartupPath +
                                            LocalizedStrings.GetString(12358), LocalizedStrings.GetString(12706),
                                            System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Error);
                                    }
                                }
                                break;
                        }
                    }
                }
            } catch (Exception ex) {
                LogException(ex);
                throw ex;
            } finally {
                if (sw != null) {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Runs a file through a command shell found in the system directory and returns its
        /// standard output and standard error through the ref arguments. UseShellExecute must be
        /// false for the three redirections to work, and CreateNoWindow hides the console. Start or
        /// read failures are printed to the console, and the ref values are left as they were when
        /// the failure happened.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunCommandLine(String filename, String args, ref String stdOutput, ref String stdError) {
            System.Diagnostics.Process process = null;

            try {
                process = new System.Diagnostics.Process();

                String commandShell = String.Format(CultureInfo.InvariantCulture, LocalizedStrings.GetString(12738), System.Environment.SystemDirectory);
                String arguments = String.Format(CultureInfo.InvariantCulture, LocalizedStrings.GetString(12764), filename);


                // The optional arguments are appended only when non-empty.
                if (args != null && args.Length > 0) {
                    arguments = arguments + String.Format(CultureInfo.InvariantCulture,
                        LocalizedStrings.GetString(12780), args, System.Globalization.CultureInfo.
                        InvariantCulture);
                }

                ProcessStartInfo processInfo = new ProcessStartInfo(commandShell, arguments);
                processInfo.CreateNoWindow = true;
                processInfo.UseShellExecute = false;
                processInfo.RedirectStandardOutput = true;
                processInfo.RedirectStandardInput = true;
                processInfo.RedirectStandardError = true;
                process.StartInfo = processInfo;

                process.Start();

                // Standard output is read on its own while standard error is read to the end, so
                // neither pipe fills up and stalls the child.
                var stdOutputReader = process.StandardOutput.ReadToEndAsync();
                stdError = process.StandardError.ReadToEnd();
                process.WaitForExit();
                stdOutput = stdOutputReader.Result;

                process.WaitForExit();
            } catch (System.ComponentModel.Win32Exception ex) {
                System.Console.WriteLine(LocalizedStrings.GetString(12792), ex.ToString());
            } catch (System.Exception ex) {
                System.Console.WriteLine(LocalizedStrings.GetString(12872), ex.ToString());
            } finally {
                process.Close();
                process.Dispose();
                process = null;
            }
        }

        /// <summary>
        /// Starts a process from a fixed prefix and the path joined into one string. Failures are
        /// logged, not thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenFile(string filepath) {
            try {
                Process.Start(LocalizedStrings.GetString(12940) + filepath);
            } catch (Exception ex) {
                LogException(ex);
            }
        }

        /// <summary>
        /// Starts the file only if it exists and blocks the calling thread until it exits. A
        /// missing file is ignored without a log entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunExecutable(string path) {
            try {
                if (System.IO.File.Exists(path)) {
                    ProcessStartInfo procInfo = new ProcessStartInfo(path);
                    Process proc = new Process();
                    proc.StartInfo = procInfo;
                    proc.Start();
                    proc.WaitForExit();
                }
            } catch (Exception ex) {
                LogException(ex);
            }
        }

        /// <summary>
        /// This and the launchers below each start a program with the given arguments and log any
        /// failure instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenPath(String args) {
            try {
                Process.Start(LocalizedStrings.GetString(12958), args);
            } catch (Exception ex) {
                LogException(ex);
            }
        }

        /// <summary>
        /// Runs only when HasClassesRootKey finds its subkey. args is first wrapped between two
        /// fixed strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunRegistryCommand(String args) {
            try {
                if (HasClassesRootKey()) {
                    Process.Start(LocalizedStrings.GetString(12978), LocalizedStrings.GetString(12992) + args + LocalizedStrings.GetString(12998));
                }
            } catch (Exception ex) {
                LogException(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StartWithArguments(String args) {
            try {
                Process.Start(LocalizedStrings.GetString(13004), args);
            } catch (Exception ex) {
                LogException(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenExplorer(String args) {
            try {
                Process.Start(LocalizedStrings.GetString(13022), args);
            } catch (Exception ex) {
                LogException(ex);
            }
        }

        /// <summary>
        /// Starts whatever the shell associates with filePath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StartProcess(String filePath) {
            try {
                Process.Start(filePath);
            } catch (Exception ex) {
                LogException(ex);
            }
        }

        /// <summary>
        /// Derives a program folder from an uninstall command line. It removes one text, splits on
        /// a separator and takes the first piece plus a suffix. If that path does not contain an
        /// excluded text, compared in lower case, and names an existing file, the matching files in
        /// its folder are returned. Split always returns at least one element, so filePath[0]
        /// exists even without a separator. Every other case, including a null args, returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetUninstallFiles(String args) {
            try {
                args = args.Replace(LocalizedStrings.GetString(13042), "");
                string[] separator = { LocalizedStrings.GetString(13048) };
                string[] filePath = null;
                filePath = args.Split(separator, StringSplitOptions.None);
                String path1 = filePath[0] + LocalizedStrings.GetString(13060);

                if (!path1.ToLower().Contains(LocalizedStrings.GetString(13072)) && System.IO.File.Exists(path1)) {
                    String programContentPath = System.IO.Path.GetDirectoryName(path1);
                    String[] possibleProgramContent = System.IO.Directory.GetFiles(programContentPath, 
                        LocalizedStrings.GetString(13090));

                    return possibleProgramContent;
                }
            } catch (Exception ee) {
                Console.WriteLine(ee.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns the hardware address of the first interface reporting Up, in the order the
        /// system lists them, as hex digits with no separators. If no interface is up the result is
        /// an empty string; on an error it is null after logging. An interface without a hardware
        /// address, such as loopback, gives an empty string when it comes first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetMacAddress() {
            try {
                String output = "";

                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
                    if (nic.OperationalStatus == OperationalStatus.Up) {
                        output += nic.GetPhysicalAddress().ToString();
                        break;
                    }
                }

                return output;
            } catch (Exception ex) {
                LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Expects at least eight leading digits in year, month, day order and rebuilds them with
        /// separators. The parts are converted to int, so month digits "03" become 3 and leading
        /// zeros are dropped. Input shorter than eight characters, or with non-digits in those
        /// places, returns the fixed fallback. Characters after the eighth are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String FormatInstallDate(String input) {
            int year;
            int month;
            int day;
            string output;

            try {
                year = Convert.ToInt32(input.Substring(0, 4));
                month = Convert.ToInt32(input.Substring(4, 2));
                day = Convert.ToInt32(input.Substring(6, 2));

                output = year + LocalizedStrings.GetString(13104) + month + LocalizedStrings.GetString(13110) + day;
            } catch {
                output = LocalizedStrings.GetString(13116);
            }

            return output;
        }

        /// <summary>
        /// Builds one field string from the arguments, the MAC address and the static rating and
        /// reason fields, appends it to a base URL and also posts it as the body. The static fields
        /// are read when this runs on the report thread, so they hold whatever was set before then.
        /// An empty date or size is replaced by a fixed text, and a non-empty date goes through
        /// FormatInstallDate. Any failure, including a null argument, is logged and not thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendUninstallReport(String programName, String publisher,
            String version, String installDate, String size) {
            try {
                string formattedInstallDate = (installDate.Length > 0 ? FormatInstallDate(installDate) : LocalizedStrings.GetString(13136));
                string sizeText = (size.Length > 0 ? size : LocalizedStrings.GetString(13156));

                // The same field string is appended to the URL and also sent as the request body.
                // The texts are escaped, so that a name such as "A & B" stays one field.
                string content = LocalizedStrings.GetString(13162) + GetMacAddress() +
                                 LocalizedStrings.GetString(13188) + Uri.EscapeDataString(programName) +
                                 LocalizedStrings.GetString(13220) + Uri.EscapeDataString(publisher) +
                                 LocalizedStrings.GetString(13246) + Uri.EscapeDataString(version) +
                                 LocalizedStrings.GetString(13268) + RatingIndex +
                                 LocalizedStrings.GetString(13298) + ReasonIndex +
                                 LocalizedStrings.GetString(13328) + Uri.EscapeDataString(ReasonText) +
                                 LocalizedStrings.GetString(13356) + formattedInstallDate +
                                 LocalizedStrings.GetString(13386) + sizeText;

                string url = LocalizedStrings.GetString(13420) + content;

                using (WebClient client = new WebClient()) {
                    client.Headers[System.Net.HttpRequestHeader.ContentType] = 
                        LocalizedStrings.GetString(13538);
                    client.UploadString(url, content);
                }
            } catch (Exception ex) {
                LogException(ex);
            }
        }

        /// <summary>
        /// Posts the escaped program name to a fixed address, saves the reply as UTF-8 to a file
        /// under the startup folder (overwriting it) and reads it back into a DataSet.
        /// fetchRatingSum passes the uninstall string read in controlUninstall as programName. The
        /// XML is read with DTDs prohibited and no resolver, and XmlReadMode.Auto infers tables
        /// from the content. Any failure is logged and returns null, which fetchRatingSum treats as
        /// a failed download.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet DownloadFeedbackDataSet(String programName) {
            try {
                String paramValuePair = LocalizedStrings.GetString(13608) + Uri.EscapeDataString(programName);
                String postData = LocalizedStrings.GetString(13638) + paramValuePair;

                using (WebClient client = new WebClient()) {
                    client.Headers[System.Net.HttpRequestHeader.ContentType] = 
                        LocalizedStrings.GetString(13750);
                    String contents = client.UploadString(postData, paramValuePair);

                    String diskFile = Application.StartupPath +
                        LocalizedStrings.GetString(13820);
                    StreamWriter sw = new StreamWriter(diskFile, false, System.Text.Encoding.UTF8);
                    sw.Write(contents);
                    // The writer is closed before reading, so the file is complete and not locked
                    // when XmlReader opens it.
                    sw.Close();

                    DataSet ds = new DataSet();
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;

                    using (XmlReader xmlReader = XmlReader.Create(diskFile, settings)) {
                        ds.ReadXml(xmlReader, XmlReadMode.Auto);
                    }

                    return ds;
                }
            } catch (Exception ex) {
                LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Reads an update feed from a fixed URL. The root element must have the expected name;
        /// after that, each text node is stored under the name of the element opened most recently.
        /// The online version is parsed with System.Version and compared with this assembly's
        /// version, and the result is true only when the online one is higher. Version compares
        /// component by component as numbers, so a minor part of 10 beats a minor part of 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckForUpdate(out String softwareVersion, out String downloadUrl) {
            bool isNewVersionAvailable = false;

            softwareVersion = String.Empty;
            downloadUrl = String.Empty;

            System.Version onlineVersion = null;
            String onlineDownloadUrl = "";
            XmlTextReader reader = null;

            try {
                string url = LocalizedStrings.GetString(13850);
                reader = new XmlTextReader(url);
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.MoveToContent();

                String elementName = "";

                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == 
                    LocalizedStrings.GetString(13938))) {
                    while (reader.Read()) {
                        if (reader.NodeType == XmlNodeType.Element) {
                            elementName = reader.Name;
                        } else {
                            if ((reader.NodeType == XmlNodeType.Text) && (reader.HasValue)) {
                                if (elementName == LocalizedStrings.GetString(13964)) {
                                    onlineVersion = new System.Version(reader.Value);
                                } else if (elementName == LocalizedStrings.GetString(13982)) {
                                    onlineDownloadUrl = reader.Value;
                                }
                            }
                        }
                    }
                }

                System.Version localVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                // When the feed has no version element, onlineVersion stays null. CompareTo treats
                // null as lower, and the ToString below then throws, so the catch logs it and
                // returns false with both outputs left empty. A malformed version text throws
                // earlier, at the parse, and ends the same way.
                if (localVersion.CompareTo(onlineVersion) < 0) {
                    isNewVersionAvailable = true;
                }

                softwareVersion = onlineVersion.ToString();
                downloadUrl = onlineDownloadUrl;

                return isNewVersionAvailable;
            } catch (Exception ex) {
                LogException(ex);
                return false;
            } finally {
                // The reader is closed on every path, including failures while reading the feed.
                if (reader != null) {
                    reader.Close();
                }
            }
        }
    }
}
