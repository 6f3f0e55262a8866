using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MenuUninstaller;
using Microsoft.Win32;
using Session;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MenuUninstaller.Tests
{
    /// <summary>
    /// Each test starts with no Uninstall entries, a fresh working folder and the shared state that
    /// Main sets up. Hidden value names are the placeholders, "s" + number.
    /// </summary>
    public abstract class TestBase
    {
        protected const string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        protected readonly string WorkFolder;

        protected TestBase()
        {
            Registry.LocalMachine.DeleteSubKeyTree(UninstallPath, false);
            Registry.CurrentUser.DeleteSubKeyTree(UninstallPath, false);
            WorkFolder = Path.Combine(Path.GetTempPath(), "mu-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkFolder);
            Environment.CurrentDirectory = WorkFolder;
            SystemHelper.Timer = new Stopwatch();
            SystemHelper.RatingIndex = -1;
            SystemHelper.ReasonIndex = -1;
            SystemHelper.ReasonText = string.Empty;
            SystemHelper.IsOnline = false;
            SystemHelper.LastDialogResult = DialogResult.None;
            ApplicationHost.frmmain = null;
            ApplicationHost.mainForm = new ApplicationHost();
        }

        protected static string Log(int id)
        {
            string path = Application.StartupPath + "s" + id;
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>An Uninstall entry with the values that controlUninstall and RunUninstallCommands read.</summary>
        protected static RegistryKey AddEntry(string name, string command)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallPath + @"\" + name);
            key.SetValue("DisplayName", name);
            key.SetValue("s10280", "Remove " + name);
            key.SetValue("s10510", name);
            if (command != null)
            {
                key.SetValue("s11512", command);
                key.SetValue("s11546", command);
            }
            key.SetValue("s11610", "dir of " + name);
            return key;
        }

        /// <summary>A command that writes the given file, for an entry to run.</summary>
        protected static string WriteFileCommand(string path)
        {
            return "/bin/sh -c \"echo ran > '" + path + "'\"";
        }

        /// <summary>Writes an executable shell script into the working folder, and returns its path.</summary>
        protected string WriteProgram(string name, string script)
        {
            string program = Path.Combine(WorkFolder, name);
            File.WriteAllText(program, "#!/bin/sh\n" + script);
            Process.Start("chmod", "+x '" + program + "'").WaitForExit();
            return program;
        }

        protected static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>Waits until a window with the given caption shows, and returns it.</summary>
        protected static Form WaitForForm(string caption)
        {
            Form form = null;
            Assert.True(WaitFor(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == caption)) != null && form.Visible), "no window " + caption);
            return form;
        }

        /// <summary>A Windows shell link (MS-SHLLINK) whose LinkInfo holds the target and whose
        /// string data holds the working directory and the icon location.</summary>
        protected static void WriteShellLink(string path, string target, string workingDirectory, string iconLocation = "")
        {
            byte[] basePath = Encoding.Default.GetBytes(target + "\0");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(0x4C);
                w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                w.Write(0x2 | 0x10 | 0x40 | 0x80);
                w.Write(new byte[76 - 24]);
                w.Write(0x1C + 17 + basePath.Length + 1);
                w.Write(0x1C);
                w.Write(1);
                w.Write(0x1C);
                w.Write(0x1C + 17);
                w.Write(0);
                w.Write(0x1C + 17 + basePath.Length);
                w.Write(new byte[] { 17, 0, 0, 0, 3, 0, 0, 0, 0, 0, 0, 0, 16, 0, 0, 0, 0 });
                w.Write(basePath);
                w.Write((byte)0);
                w.Write((ushort)workingDirectory.Length);
                w.Write(Encoding.Unicode.GetBytes(workingDirectory));
                w.Write((ushort)iconLocation.Length);
                w.Write(Encoding.Unicode.GetBytes(iconLocation));
                w.Write(0);
            }
        }

        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        protected static void Handler(object form, string name)
        {
            form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Runs start on a thread of its own, as Main does, waits until the uninstall dialog
        /// shows, then runs act on the dialog's thread and waits for start to return.</summary>
        protected static void RunDialog(ThreadStart start, Action<frmMain> act)
        {
            Thread thread = new Thread(start);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(WaitFor(() => ApplicationHost.frmmain != null && ApplicationHost.frmmain.IsHandleCreated && ApplicationHost.frmmain.Visible), "the dialog did not show");
            ApplicationHost.frmmain.Invoke(new MethodInvoker(() => act(ApplicationHost.frmmain)));
            Assert.True(thread.Join(10000), "the dialog did not close");
        }
    }
}
