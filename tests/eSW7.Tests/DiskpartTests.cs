/*
 * Checks the diskpart helper through scripts assembled from BuildCommand pieces and run with
 * RunCommand. The tests expect one output line per command, the script file removed after the run,
 * large output read to the end, unknown lines reported by number, and quotes and line breaks
 * stripped from format labels. Each run happens inside a TempFolder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DiskpartLib;
using Xunit;

namespace eSW7.Tests
{
    public class DiskpartTests
    {
        [Fact]
        public void RunCommandReportsEachCommandAndRemovesTheScript()
        {
            using (TempFolder folder = new TempFolder())
            {
                string script = Diskpart.BuildCommand.SelectDisk(2) + Diskpart.BuildCommand.CleanSelectedDisk()
                    + Diskpart.BuildCommand.CreatePartition(Diskpart.PartitionType.primary, 32768u)
                    + Diskpart.BuildCommand.CreatePartition(Diskpart.PartitionType.primary)
                    + Diskpart.BuildCommand.SelectPartition(1) + Diskpart.BuildCommand.SetSelectedPartitionActive()
                    + Diskpart.BuildCommand.FormatSelectedPartition(Diskpart.FileSystemType.fat32, true, "Boot")
                    + Diskpart.BuildCommand.AssignLetter("E") + Diskpart.BuildCommand.ExitDiskpart();

                // The trailing newline is trimmed first so the split yields exactly one entry per
                // command. For example, index 2 is the sized create partition and index 7 is
                // assign.
                string[] lines = Diskpart.RunCommand(script).TrimEnd('\n').Split('\n');

                // Nine commands go in (select, clean, two creates, select partition, active,
                // format, assign, exit), so nine report lines must come back.
                Assert.Equal(9, lines.Length);
                Assert.Contains("Disk 2", lines[0]);
                Assert.Contains("32768", lines[2]);
                Assert.Contains("Partition 1", lines[4]);
                Assert.Contains("fat32, label \"Boot\"", lines[6]);
                Assert.Contains("letter E:", lines[7]);
                // An empty folder shows that the script RunCommand wrote for this run was deleted
                // once it finished.
                Assert.Empty(Directory.GetFiles(folder.Path));
            }
        }

        [Fact]
        public void RunCommandReadsOutputLongerThanThePipeHolds()
        {
            using (new TempFolder())
            {
                // Two thousand clean commands produce far more output than one pipe buffer holds,
                // so the test fails if the output is not read while the script runs.
                string script = string.Concat(Enumerable.Repeat(Diskpart.BuildCommand.CleanSelectedDisk(), 2000)) + Diskpart.BuildCommand.ExitDiskpart();
                Task<string> run = Task.Run(() => Diskpart.RunCommand(script));

                // Running on a task with a 60-second wait turns a blocked run into a failed
                // assertion instead of a hung test.
                Assert.True(run.Wait(TimeSpan.FromSeconds(60)));
                Assert.EndsWith("Leaving diskpart.\n", run.Result);
            }
        }

        [Fact]
        public void RunCommandReturnsTheErrorOfAnUnknownLine()
        {
            using (new TempFolder())
            {
                // The second line is unrecognised. The error names it by its 1-based line number
                // and echoes it without its newline.
                string output = Diskpart.RunCommand(Diskpart.BuildCommand.SelectDisk(2) + "shrink desired=100\n");

                Assert.Contains("Line 2: unknown command: shrink desired=100", output);
            }
        }

        [Fact]
        public void FormatLabelDropsQuotesAndLineBreaks()
        {
            // Quotes are dropped and CR LF is removed with no space put in its place, so "My
            // \"USB\"\r\nStick" becomes My USBStick.
            Assert.Equal("format quick fs=fat32 label=\"My USBStick\"\n",
                Diskpart.BuildCommand.FormatSelectedPartition(Diskpart.FileSystemType.fat32, true, "My \"USB\"\r\nStick"));
        }
    }
}
