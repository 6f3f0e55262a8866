/*
 * Checks the matching, listing and command rules of the uninstaller against a registry Uninstall
 * branch that TestBase empties before each test and AddEntry fills. Word matching is tested
 * directly through ProgramFinder.FindMatches and through InstalledAppScanner.FindInstalledProgram.
 * A shortcut written by WriteShellLink drives ApplicationHost.Main, and invoking the dialog's
 * Cancel handler lets Main return. Uninstall commands and a command line run as real shell
 * processes. Log files are read before and after a call so that only the appended text is checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using InstalledPrograms;
using InstalledProgramScanner;
using MenuUninstaller;
using Microsoft.Win32;
using ProgramMatching;
using Session;
using UninstallEntries;
using Xunit;

namespace MenuUninstaller.Tests
{
    /// <summary>The rules that the uninstall jobs rest on.</summary>
    public class RuleTests : TestBase
    {
        /// <summary>
        /// Every candidate gets a null registry key, so only the text of each key can match; the
        /// result is the matched keys, or null when FindMatches returns null.
        /// </summary>
        private static List<string> Matches(string name, params string[] entries)
        {
            Dictionary<string, InstalledProgram> found = ProgramFinder.FindMatches(name, entries.ToDictionary(e => e, e => (RegistryKey)null), "");
            return found == null ? null : found.Keys.ToList();
        }

        [Fact]
        public void FindMatchesNeedsEveryTypedWord()
        {
            // Space, hyphen, dot and backslash split words on both sides.
            Assert.Equal(new[] { @"C:\Tools\Foo Bar App\setup.exe" }, Matches("Foo-Bar.App", @"C:\Tools\Foo Bar App\setup.exe", @"C:\Tools\Foobar\setup.exe"));
            // An entry sharing only some of the words is dropped when there are others.
            Assert.Equal(new[] { "Foo Bar" }, Matches("Foo Bar", "Foo Baz", "Foo Bar"));
            // Adjacent separators make no word.
            Assert.Equal(new[] { "Foo Bar" }, Matches("Foo  Bar", "Foo Baz", "Foo Bar"));
            // A lone candidate sharing a single word is kept.
            Assert.Equal(new[] { "Foo Qux" }, Matches("Foo Bar", "Foo Qux"));
            // With no word in common the result is null, not an empty list.
            Assert.Null(Matches("Foo Bar", "Baz Qux"));
            // A name made only of separators has no words, so nothing matches.
            Assert.Null(Matches("  ", "Foo Bar"));
        }

        /// <summary>
        /// The other two arguments are empty strings; the cast takes the result as the table of
        /// matches.
        /// </summary>
        private static Dictionary<string, InstalledProgram> Find(string name)
        {
            return (Dictionary<string, InstalledProgram>)InstalledAppScanner.FindInstalledProgram(name, "", "");
        }

        [Fact]
        public void FindInstalledProgramMatchesTheSubkeyNameOrTheUninstallPath()
        {
            // These are the only entries, since TestBase deletes the Uninstall branches first.
            AddEntry("Foo App", null);
            AddEntry("Other Name", null).SetValue("UninstallString", @"C:\Program Files\Baz Tool\uninst.exe");

            // The subkey name, ignoring case.
            Assert.Equal("Foo App", Find("FOO APP").Single().Value.GetRegistryKey().GetValue("DisplayName"));
            // No subkey by that name: the words of the uninstall path.
            Assert.Equal("Other Name", Find("Baz Tool").Single().Value.GetRegistryKey().GetValue("DisplayName"));
        }

        [Fact]
        public void FindInstalledProgramPutsTheBetterScoredSetFirst()
        {
            // The subkey's name scores its 2 space-separated words; the uninstall path shares all 3
            // words of the name.
            AddEntry("Baz-Tool Pro", null);
            // Split at backslashes, this path holds Baz, Tool and Pro, all three words of the name
            // once its hyphen also splits.
            AddEntry("Other Name", null).SetValue("UninstallString", @"C:\Baz\Tool\Pro\uninst.exe");

            // Both entries match, so the result holds both sets.
            Dictionary<string, InstalledProgram> found = Find("Baz-Tool Pro");

            // The entry whose path shares 3 words comes ahead of the one whose subkey name scores
            // 2.
            Assert.Equal(new[] { "Other Name", "Baz-Tool Pro" }, found.Values.Select(p => p.GetRegistryKey().GetValue("DisplayName")));
        }

        [Theory]
        // Each holds controlUninstall's markers around one code, then GetShortcutUninstallers' around another.
        [InlineData("/opt/s9932s9750/s9954abcde{s10124-s10130}s9976/s9772abcde{s9850-s9856}s9794/app.exe", "")]
        [InlineData("", "/opt/s9982s9800/s10004abcd{s10124-s10130}s10026/s9822abcde{s9850-s9856}s9844/app.ico")]
        public void ShortcutTargetOrIconWithAProductCodeFindsItsEntry(string target, string icon)
        {
            // The ProductID values show which entry each lookup chose.
            AddEntry("{s10124-s10130}", null).SetValue("ProductID", "12345");
            AddEntry("{s9850-s9856}", null).SetValue("ProductID", "678");
            // The link's name shares no word with any entry, so only the codes inside the target
            // or icon can lead to an entry.
            string link = Path.Combine(WorkFolder, "Unrelated.lnk");
            WriteShellLink(link, target, WorkFolder, icon);
            string shown = null;

            // Reading the label and invoking the Cancel handler on the dialog's thread closes the
            // dialog, so Main returns within RunDialog's 10-second join.
            RunDialog(() => ApplicationHost.Main(new[] { link }), dialog =>
            {
                shown = Field<Label>(dialog, "lblMessage").Text;
                Handler(dialog, "pcbCancel_Click");
            });

            // Main takes the first code, found between controlUninstall's markers.
            Assert.Equal("{s10124-s10130}", ApplicationHost.parsedString);
            Assert.Equal("Remove {s10124-s10130}", shown);
            // GetShortcutUninstallers takes the other code, so its table is keyed by the second
            // entry's ProductID.
            Assert.Equal(new[] { "678" }, SystemHelper.GetShortcutUninstallers(link).Keys);
        }

        [Fact]
        public void RunUninstallCommandsSkipsEntriesWithoutACommandAndLogsOnesThatCannotStart()
        {
            // A command that runs leaves its marker file behind.
            string skipped = Path.Combine(WorkFolder, "skipped");
            string ran = Path.Combine(WorkFolder, "ran");
            // Only one of the two command values is set, and it holds a working command, so a
            // missing file shows the entry was skipped.
            RegistryKey noCommand = AddEntry("No Command", null);
            noCommand.SetValue("s11546", WriteFileCommand(skipped));
            // The folder value is optional.
            string ranWithoutFolder = Path.Combine(WorkFolder, "ran without folder");
            RegistryKey noFolder = AddEntry("No Folder", WriteFileCommand(ranWithoutFolder));
            noFolder.DeleteValue("s11610");
            // The log before the call, whose length marks where the new text starts.
            string log = Log(11480);

            // The broken entry's program does not exist, and the entries after it still run.
            SystemHelper.RunUninstallCommands(new List<RegistryKey> { noCommand, AddEntry("Broken", "/nonexistent/uninstall --quiet"), AddEntry("Works", WriteFileCommand(ran)), noFolder }, UninstallChoiceMode.Standard);

            string written = Log(11480).Substring(log.Length);
            // The commands may finish after the call returns, so WaitFor polls up to 200 times at
            // 50 ms, about 10 seconds.
            Assert.True(WaitFor(() => File.Exists(ran) && File.Exists(ranWithoutFolder)));
            Assert.False(File.Exists(skipped));
            // A skipped entry adds nothing to the log.
            Assert.DoesNotContain("dir of No Command", written);
            // The broken and working entries' folder values each appear between their own markers.
            Assert.Contains("s12082dir of Brokens12088", written);
            Assert.Contains("s12006dir of Workss12012", written);
        }

        [Fact]
        public void ListingsLeaveOutChildEntriesAndKeepEveryNameOnce()
        {
            RegistryKey[] keys = new[] { "Plain", "Empty Parent", "Child" }.Select(name => AddEntry(name, null)).ToArray();
            foreach (RegistryKey key in keys)
            {
                key.SetValue("UninstallString", "uninstall");
            }
            // An empty ParentKeyName does not make an entry a child.
            keys[1].SetValue("ParentKeyName", "");
            // Child names Plain as its parent, so both listings leave it out.
            keys[2].SetValue("ParentKeyName", "Plain");
            // Hidden programs shown or not, a child entry is left out.
            Assert.Equal(new[] { "Empty Parent", "Plain" }, InstalledAppScanner.CollectUninstallKeys(false, false).Keys.OrderBy(k => k));
            Assert.Equal(new[] { "Empty Parent", "Plain" }, InstalledAppScanner.CollectUninstallKeys(false, true).Keys.OrderBy(k => k));

            // TestBase does not reset this cache branch, so the test clears it.
            Registry.LocalMachine.DeleteSubKeyTree(InstalledAppScanner.AppManagementCachePath, false);
            RegistryKey cache = Registry.LocalMachine.CreateSubKey(InstalledAppScanner.AppManagementCachePath);
            // Two products share the name Foo; names are the keys, so Foo is listed once.
            foreach (string[] product in new[] { new[] { "1", "Foo" }, new[] { "2", "Foo" }, new[] { "3", "Bar" } })
            {
                RegistryKey data = cache.CreateSubKey(product[0] + @"\Data1");
                data.SetValue("GUID", product[0]);
                data.SetValue("DisplayName", product[1]);
            }
            string log = Log(9194);

            Assert.Equal(new[] { "Bar", "Foo" }, InstalledAppScanner.GetInstallerProducts().Keys.OrderBy(k => k));
            // The repeated name adds nothing to this log.
            Assert.Equal(log, Log(9194));
        }

        [Fact]
        public void RunCommandLineReadsALargeOutputAndItsErrors()
        {
            // The script writes 200000 bytes to standard output, more than a typical pipe buffer
            // holds, then a line to standard error.
            WriteProgram("s12738", "head -c 200000 /dev/zero | tr '\\0' x\necho failed >&2\n");
            string output = null;
            string error = null;

            // A background thread lets a hang fail the join below instead of stalling the whole
            // run.
            Thread thread = new Thread(() => SystemHelper.RunCommandLine("tool", null, ref output, ref error));
            thread.IsBackground = true;
            thread.Start();

            Assert.True(thread.Join(10000), "the command line hung");
            Assert.Equal(200000, output.Length);
            // Standard error is kept whole, trailing newline included.
            Assert.Equal("failed\n", error);
        }
    }
}
