/*
 * Drives the main window through reflection on its private fields and handlers. The tests use a
 * WMI repository file, stub batch scripts and temp folders to check image loading, USB list
 * refresh, Setup.exe version checks, stick formatting and the Windows 7 build steps. Parallel test
 * runs are switched off for the assembly because the tests change process-wide state: the
 * WMI_REPOSITORY environment variable and the files in the current folder.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DiskpartLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eSW7.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void MainWindowLoadsItsImagesAndIcon()
        {
            using (Form1 form = new Form1())
            {
                Assert.NotNull(form.BackgroundImage);
                Assert.Equal(4, form.Controls.OfType<Button>().Count(b => b.BackgroundImage != null));
                Assert.NotNull(form.Controls.OfType<PictureBox>().Single().BackgroundImage);
                Assert.NotNull(Properties.Resources.Button_A);
                Assert.IsType<Icon>(new ComponentResourceManager(typeof(Form1)).GetObject("$this.Icon"));
            }
        }

        /// <summary>
        /// Covers private instance and static members, so one set of flags serves every helper
        /// below.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// A misspelt name makes GetField return null, and the call then throws
        /// NullReferenceException instead of a clear message.
        /// </summary>
        static object Field(Form1 form, string name) { return typeof(Form1).GetField(name, Private).GetValue(form); }
        static void SetField(Form1 form, string name, object value) { typeof(Form1).GetField(name, Private).SetValue(form, value); }
        /// <summary>
        /// Invoke wraps any exception thrown by the called method in a TargetInvocationException.
        /// </summary>
        static void Call(Form1 form, string name, params object[] args) { typeof(Form1).GetMethod(name, Private).Invoke(form, args); }

        /// <summary>
        /// Placeholders: {0} is the disk number, {1} the caption, {2} the size in bytes and {3} the
        /// drive letter. The escaped backslashes produce \\.\PHYSICALDRIVE{0}.
        /// </summary>
        const string Disk = "<Win32_DiskDrive DeviceID='\\\\.\\PHYSICALDRIVE{0}' InterfaceType='USB' Caption='{1}' Size='{2}'>"
            + "<Win32_DiskPartition DeviceID='Disk #{0}, Partition #0'><Win32_LogicalDisk Name='{3}' /></Win32_DiskPartition></Win32_DiskDrive>";

        [Fact]
        public void RefreshReplacesTheUsbListWithTheDisksNowPresent()
        {
            using (TempFolder folder = new TempFolder())
            using (Form1 form = new Form1())
            {
                // Worked example: 8011120640 / 1073741824 = 7.46 GB, and 16008609792 gives 14.91
                // GB, which matches the expected list entries.
                string kingston = string.Format(Disk, 2, "Kingston DataTraveler", 8011120640, "E:");
                string sandisk = string.Format(Disk, 3, "SanDisk Cruzer", 16008609792, "F:");
                Environment.SetEnvironmentVariable("WMI_REPOSITORY", Path.Combine(folder.Path, "wmi.xml"));
                try
                {
                    // The relative write works because the test expects the current folder to be
                    // the temp folder the environment variable points into.
                    File.WriteAllText("wmi.xml", "<WMI>" + kingston + sandisk + "</WMI>");
                    Call(form, "refreshButton_Click", form, EventArgs.Empty);
                    ComboBox combo = (ComboBox)Field(form, "ComboBox_UsbStorages");
                    Assert.Equal(new object[] { "2: Kingston DataTraveler (E: 7.46 GB)", "3: SanDisk Cruzer (F: 14.91 GB)" }, combo.Items.Cast<object>());

                    File.WriteAllText("wmi.xml", "<WMI>" + sandisk + "</WMI>");
                    // After the second refresh only the remaining disk is listed, so the refresh
                    // replaces the list instead of adding to it.
                    Call(form, "refreshButton_Click", form, EventArgs.Empty);
                    Assert.Equal(new object[] { "3: SanDisk Cruzer (F: 14.91 GB)" }, combo.Items.Cast<object>());
                }
                finally
                {
                    // Cleared in finally so a failed assertion does not leave the fake repository
                    // active for later tests.
                    Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
                }
            }
        }

        [Fact]
        public void SetupVersionPicksTheFlow()
        {
            using (TempFolder folder = new TempFolder())
            using (Form1 form = new Form1())
            {
                SetField(form, "win7dirFilePath", folder.Path);
                // Copying the test assembly as Setup.exe gives a version that sets iswin7 to
                // false.
                File.Copy(typeof(Form1Tests).Assembly.Location, "Setup.exe");
                Call(form, "ProductVersionCheck");
                Assert.False((bool)Field(form, "iswin7"));

                // The overwrite flag replaces the earlier copy. The status message embeds the
                // version read from this Setup.exe.
                File.Copy(typeof(Form1).Assembly.Location, "Setup.exe", true);
                Call(form, "ProductVersionCheck");
                Assert.StartsWith("You selected dir don't find Windows 7, Windows 8.1, Windows 10 1.0.0", ((TextBox)Field(form, "statusTextBox")).Text);
            }
        }

        // Puts a stick with letter G: in the USB list as disk 4 and selects it.
        static void SelectStick(Form1 form, ulong size)
        {
            // The dictionary is keyed by disk index. Clearing it first leaves disk 4 as the only
            // entry usbdiskindex can refer to.
            var disks = (System.Collections.Generic.Dictionary<int, UsbStorageInfo>)Field(form, "UsbStoragesDict");
            disks.Clear();
            disks.Add(4, new UsbStorageInfo(4, "Stick", "G:", size));
            SetField(form, "usbdiskindex", 4);
        }

        /// <summary>
        /// A 64000000000-byte stick gets a first partition sized 32768, while the 16008609792-byte
        /// stick gets one partition with no size. The newline in the expected text rules out any
        /// size argument.
        /// </summary>
        [Theory]
        [InlineData(64000000000UL, "create partition primary size=32768")]
        [InlineData(16008609792UL, "create partition primary\n")]
        public void CreateUsbFormatsTheStickAndGivesBackItsLetter(ulong size, string partition)
        {
            using (new TempFolder())
            using (Form1 form = new Form1())
            {
                SelectStick(form, size);

                Call(form, "CreateUSB");

                string script = (string)Field(form, "diskpartCommand");
                Assert.Contains(partition, script);
                Assert.Contains("assign letter=G", script);
                Assert.True((bool)Field(form, "createUSBdone"));
                Assert.Equal("USB format done...", ((TextBox)Field(form, "statusTextBox")).Text);
            }
        }

        [Fact]
        public void FormatStepReadsDiskpartOutputLongerThanThePipeHolds()
        {
            using (new TempFolder())
            using (Form1 form = new Form1())
            {
                // Two thousand clean lines in Command.script make the diskpart step print more
                // than a pipe holds. The timed wait below turns a blocked read into a failure.
                File.WriteAllText(@".\Command.script", string.Concat(Enumerable.Repeat("clean\n", 2000)));
                Task run = Task.Run(() => Call(form, "RunDiskpartCommand"));

                Assert.True(run.Wait(TimeSpan.FromSeconds(60)));
                Assert.Equal(0, Field(form, "diskpartreturn"));
            }
        }

        /// <summary>
        /// Writes a shell script that exits with the given code and marks it executable, so a batch
        /// file name runs as a stub whose result the test controls.
        /// </summary>
        static void Script(string name, int exitCode)
        {
            File.WriteAllText(name, "#!/bin/sh\nexit " + exitCode + "\n");
            Process.Start("chmod", "+x " + name).WaitForExit();
        }

        /// <summary>
        /// An injection failure stops the build before formatting, and a copy exit code of 4 is
        /// reported as a copy error.
        /// </summary>
        [Theory]
        [InlineData(0, 0, "Finished !")]
        [InlineData(1, 0, "Adding USB drivers error...")]
        [InlineData(0, 4, "Copying files error...")]
        public void Windows7BuildStopsAtTheFirstFailedStep(int injectExit, int copyExit, string status)
        {
            using (TempFolder folder = new TempFolder())
            using (Form1 form = new Form1())
            {
                // On the Unix file system these shell stubs need, backslashes are ordinary name
                // characters and case matters. That is why both C:\wim\ and c:\wim\ are created as
                // separate folders.
                string sources = Path.Combine("dvd", "sources\\");
                foreach (string dir in new[] { @"C:\wim\", @"c:\wim\", @"c:\wim\amd64\", @"c:\wim\x86\", @"c:\wim\iso\", "drivers", sources })
                    Directory.CreateDirectory(dir);
                File.WriteAllText("LInt_disable.reg", "");
                File.WriteAllText(Path.Combine(sources, "install.wim"), "");
                File.WriteAllText(Path.Combine(sources, "boot.wim"), "");
                Script("initial.bat", injectExit);
                Script("filetousb.bat", copyExit);
                SetField(form, "lintDisableRegFilePath", folder.Path);
                SetField(form, "USB3FilePath", Path.Combine(folder.Path, "drivers"));
                SetField(form, "USB3FileCopyPath", @"C:\wim\usb3driver");
                SetField(form, "win7dirFilePath", Path.Combine(folder.Path, "dvd"));
                SelectStick(form, 16008609792);
                ComboBox images = (ComboBox)Field(form, "ComboBox_WimIndex");
                images.Items.Add("1: ULTIMATE (amd64)");
                images.SelectedIndex = 0;

                Call(form, "buildIMGButton_Click", form, EventArgs.Empty);

                Assert.Equal(status, ((TextBox)Field(form, "statusTextBox")).Text);
                // A non-empty diskpart script shows that formatting ran, which happens only when
                // the driver injection step succeeded.
                Assert.Equal(injectExit == 0, ((string)Field(form, "diskpartCommand")).Length > 0);
            }
        }
    }
}
