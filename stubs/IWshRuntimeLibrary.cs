// Stand-in for Windows Script Host (the COM library IWshRuntimeLibrary), which these machines lack.
// CreateShortcut reads a Windows shell link (.lnk) file in the published MS-SHLLINK format, and
// Exec starts a command line as a process without waiting for it.
namespace IWshRuntimeLibrary
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    public interface WshShell
    {
        object CreateShortcut(string PathLink);

        IWshExec Exec(string Command);
    }

    /// <summary>
    /// Only three read-only strings here; the Windows Script Host shortcut also has Arguments,
    /// Description and Hotkey, lets each property be set and has Save.
    /// </summary>
    public interface IWshShortcut
    {
        string TargetPath { get; }

        string WorkingDirectory { get; }

        string IconLocation { get; }
    }

    /// <summary>
    /// Only ProcessID here; the Windows Script Host exec object also has Status, ExitCode, StdIn,
    /// StdOut, StdErr and Terminate.
    /// </summary>
    public interface IWshExec
    {
        int ProcessID { get; }
    }

    public class WshShellClass : WshShell
    {
        /// <summary>
        /// This stub reads any path it is given, whereas Windows Script Host rejects a path that
        /// does not end in .lnk or .url.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            ShellLink link = new ShellLink();
            try
            {
                link.Read(File.ReadAllBytes(PathLink));
            }
            catch (Exception)
            {
                // No readable link: every string stays empty, as for a new shortcut.
                link = new ShellLink();
            }
            return link;
        }

        public IWshExec Exec(string Command)
        {
            string command = Command.Trim();
            int end;
            string program;
            if (command.StartsWith("\""))
            {
                end = command.IndexOf('"', 1);
                if (end < 0)
                {
                    end = command.Length;
                }
                program = command.Substring(1, end - 1);
                end = Math.Min(end + 1, command.Length);
            }
            else
            {
                end = command.IndexOf(' ');
                if (end < 0)
                {
                    end = command.Length;
                }
                program = command.Substring(0, end);
            }
            ProcessStartInfo info = new ProcessStartInfo(program, command.Substring(end).Trim());
            info.UseShellExecute = false;
            return new ExecResult(Process.Start(info).Id);
        }
    }

    internal class ExecResult : IWshExec
    {
        private readonly int processId;

        public ExecResult(int processId)
        {
            this.processId = processId;
        }

        public int ProcessID
        {
            get { return processId; }
        }
    }

    internal class ShellLink : IWshShortcut
    {
        private const int HasLinkTargetIDList = 0x1;
        private const int HasLinkInfo = 0x2;
        private const int IsUnicode = 0x80;

        public string TargetPath { get; private set; }

        public string WorkingDirectory { get; private set; }

        public string IconLocation { get; private set; }

        public ShellLink()
        {
            TargetPath = WorkingDirectory = IconLocation = string.Empty;
        }

        public void Read(byte[] data)
        {
            int flags = BitConverter.ToInt32(data, 20);
            int pos = BitConverter.ToInt32(data, 0);
            if ((flags & HasLinkTargetIDList) != 0)
            {
                pos += 2 + BitConverter.ToUInt16(data, pos);
            }
            if ((flags & HasLinkInfo) != 0)
            {
                int headerSize = BitConverter.ToInt32(data, pos + 4);
                bool unicode = headerSize >= 0x24;
                int basePath = BitConverter.ToInt32(data, pos + (unicode ? 0x1C : 0x10));
                int suffix = BitConverter.ToInt32(data, pos + (unicode ? 0x20 : 0x18));
                if ((BitConverter.ToInt32(data, pos + 8) & 1) != 0)
                {
                    TargetPath = ReadTerminated(data, pos + basePath, unicode);
                }
                TargetPath += ReadTerminated(data, pos + suffix, unicode);
                pos += BitConverter.ToInt32(data, pos);
            }
            // NAME, RELATIVE_PATH, WORKING_DIR, COMMAND_LINE_ARGUMENTS and ICON_LOCATION follow in
            // this order, each present when its flag (0x4 to 0x40) is set.
            string[] strings = new string[5];
            for (int i = 0; i < strings.Length; i++)
            {
                strings[i] = string.Empty;
                if ((flags & (0x4 << i)) != 0)
                {
                    int count = BitConverter.ToUInt16(data, pos);
                    pos += 2;
                    int length = (flags & IsUnicode) != 0 ? count * 2 : count;
                    strings[i] = ((flags & IsUnicode) != 0 ? Encoding.Unicode : Encoding.Default).GetString(data, pos, length);
                    pos += length;
                }
            }
            WorkingDirectory = strings[2];
            IconLocation = strings[4];
        }

        private static string ReadTerminated(byte[] data, int pos, bool unicode)
        {
            int width = unicode ? 2 : 1;
            int end = pos;
            while (data[end] != 0 || (unicode && data[end + 1] != 0))
            {
                end += width;
            }
            return (unicode ? Encoding.Unicode : Encoding.Default).GetString(data, pos, end - pos);
        }
    }
}
