/*
 * Builds diskpart script commands and runs them through diskpart.exe in script mode. Each
 * BuildCommand helper returns one command ending in a newline, and callers join several into one
 * string for RunCommand. RunCommand writes that string to a script file in the working directory,
 * starts diskpart with /s on it, and retries while the exit code is nonzero. It then returns the
 * captured standard output. The helpers with "Selected" in their names act on whatever an earlier
 * select line in the same script chose, so a select command must come first within one RunCommand
 * string.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace DiskpartLib {
    public class Diskpart {
        private const string DiskpartExe = "diskpart.exe";
        private const string CommandScript = "Command.script";
        /// <summary>
        /// Upper bound on diskpart launches per RunCommand call; the loop stops early at the first
        /// zero exit code.
        /// </summary>
        private const int MaxRetryTimes = 10;
        /// <summary>
        /// Member names reach the script through ToString, so each name must match the diskpart
        /// keyword exactly; renaming a member changes the generated command.
        /// </summary>
        public enum PartitionType {
            efi,
            extended,
            logical,
            msr,
            primary
        }
        /// <summary>
        /// As with PartitionType, the lowercase member name is written verbatim after "fs=".
        /// </summary>
        public enum FileSystemType { 
            fat16,
            fat32,
            exfat,
            ntfs
        }
        public struct BuildCommand {
            public static string SelectDisk(int DiskIndex) {
                return "select disk " + DiskIndex.ToString() + "\n";
            }
            public static string CleanSelectedDisk() {
                return "clean\n";
            }
            public static string CreatePartition(PartitionType Type) {
                return "create partition " + Type.ToString() + "\n";
            }
            public static string CreatePartition(PartitionType Type, UInt64 SizeInMb) {
                // For example, CreatePartition(PartitionType.primary, 512) yields "create
                // partition primary size=512\n".
                return "create partition " + Type.ToString() + " size=" + SizeInMb.ToString() + "\n";
            }
            public static string SelectPartition(int PartitionIndex) {
                return "select partition " + PartitionIndex.ToString() + "\n";
            }
            public static string SetSelectedPartitionActive() {
                return "active\n";
            }
            public static string FormatSelectedPartition(FileSystemType Type, bool QuickFormat) {
                string Command = "format";
                if(QuickFormat)
                    Command += " quick";
                Command += " fs=" + Type.ToString() + "\n";
                return Command;

            }
            public static string FormatSelectedPartition(FileSystemType Type, bool QuickFormat, string Label) {
                string Command = "format";
                if(QuickFormat)
                    Command += " quick";
                // Double quotes and line breaks are stripped so the label cannot end the quoted
                // value early or start a new script line; a null label becomes label="".
                string SafeLabel = (Label ?? "").Replace("\"", "").Replace("\r", "").Replace("\n", "");
                Command += " fs=" + Type.ToString() + " label=\"" + SafeLabel + "\"\n";
                return Command;
            }
            public static string AssignLetter(string Letter) {
                // Letter is appended exactly as given.
                return "assign letter=" + Letter + "\n";
            }
            public static string ExitDiskpart() {
                return "exit\n";
            }
        }
        public static string RunCommand(string Command) {
            int Times = MaxRetryTimes;
            StreamWriter CommandFile = new StreamWriter(".\\" + CommandScript);
            // WriteLine adds one more line break after the caller's last command; the relative
            // path puts the script in the current working directory.
            CommandFile.WriteLine(Command);
            CommandFile.Close();

            ProcessStartInfo DiskpartProcessInfo = new ProcessStartInfo();
            DiskpartProcessInfo.FileName = DiskpartExe;
            DiskpartProcessInfo.Arguments = "/s .\\" + CommandScript;
            // UseShellExecute must be false for RedirectStandardOutput to work.
            DiskpartProcessInfo.UseShellExecute = false;
            DiskpartProcessInfo.CreateNoWindow = true;
            DiskpartProcessInfo.RedirectStandardOutput = true;
            DiskpartProcessInfo.WindowStyle = ProcessWindowStyle.Hidden;

            Process DiskpartProcess = new Process();
            string Output = "";

            //Try diskpart.exe several times when it failed.
            for (;Times>0;Times--) {
                // Each attempt reruns the whole script from its first command, and Output keeps
                // only the last attempt's text; if all ten attempts fail, that last output is
                // returned and no error is raised.
                using (DiskpartProcess = Process.Start(DiskpartProcessInfo)) {
                    // Output is read before the wait, so a run that fills the pipe buffer can't block.
                    Output = DiskpartProcess.StandardOutput.ReadToEnd();
                    DiskpartProcess.WaitForExit();
                    if (DiskpartProcess.ExitCode == 0)
                        break;
                }
            }


            // The script is removed once the loop ends, whether or not any attempt succeeded.
            if (File.Exists(".\\" + CommandScript)) {
                File.Delete(".\\" + CommandScript);
            }
            return Output;
        }

    }
}
