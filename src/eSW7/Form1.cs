/*
 * Main window of a tool that prepares a bootable USB drive from a Windows setup source directory.
 * On load it wipes and rebuilds the C:\wim work folder, copies helper files into it, restores
 * saved paths from HKCU\SOFTWARE\eSW7 and lists USB disks. Picking a source directory reads the
 * Setup.exe product version: a version containing "6.1" goes through Get Index (copy the source to
 * C:\wim\iso, run detect.bat, list images) and then Build (initial.bat, format, copy); "6.2",
 * "6.3" or "10.0" goes straight to format and copy. Each external program runs on a worker thread
 * while the UI thread pumps messages until the matching return field moves off the 99999999
 * sentinel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics; 
using System.Security.Principal;
using System.IO;
using System.Threading;
using System.Reflection;
using Microsoft.Win32;
using System.Management;
using WimInfoLib;
using DiskpartLib;

namespace eSW7
{
    public class Form1 : System.Windows.Forms.Form
    {        
        /// <summary>
        /// Helper instances whose field names match their type names; the WIM checks, path fixes,
        /// batch writing and C:\wim cleanup all go through these two objects.
        /// </summary>
        private GetISOFiles GetISOFiles = new GetISOFiles();
        private BuildBatFiles BuildBatFiles=new BuildBatFiles();
        FolderBrowserDialog fbd   = new FolderBrowserDialog();        
        OpenFileDialog opd = new OpenFileDialog();

        string win7isoFilePath = "";
        /// <summary>
        /// Source directory as returned by fixFilePath. It is concatenated directly with
        /// "sources\\" and "*", so the code relies on it ending in a path separator.
        /// </summary>
        string win7dirFilePath = "";
        /// <summary>
        /// Set to C:\wim\iso\sources\ by detectButton_Click before detectImageCount reads it for
        /// the edition check.
        /// </summary>
        string installWimFilePath="";
        string bootWimFilePath="";
        string lintDisableRegFilePath = "";
        string USB3FilePath="";
        string USB3FileCopyPath="";
		
        /// <summary>
        /// Ends up as C:\wim\ on every path that sets it, including loadFilePath, which overwrites
        /// the stored value.
        /// </summary>
        string windowsAIKPath="";
        string diskpartCommand = "";
        string[] methodArguments = new string[26];
        string[] initialArguments = new string[3];
        string[] detectArguments = new string[2];        
        string[] detectImageCountArguments = new string[4];
        /// <summary>
        /// Captured once at construction; buildMainRule.bat and detectImageCount.bat are copied
        /// from here.
        /// </summary>
        string eSW7FilePath = Environment.CurrentDirectory; 
        /// <summary>
        /// Each of these five holds 99999999 until a worker thread stores a process exit code in
        /// it; the matching wait loop on the UI thread polls for that change.
        /// </summary>
        int zipreturn = 99999999;
        int cdromreturn = 99999999;
        int wimreturn = 99999999;
        int diskpartreturn = 99999999;
        int filetousbreturn = 99999999;        
        /// <summary>
        /// Key into UsbStoragesDict; Button_Click overwrites it from the selected combo item before
        /// any dictionary lookup.
        /// </summary>
        int usbdiskindex = 655535; 
        /// <summary>
        /// Turns on the image-count check in checkInputValue; only the Windows 7 build branch sets
        /// it to true.
        /// </summary>
        private bool buildFlag=false;
        /// <summary>
        /// Chosen by ProductVersionCheck; it decides whether Button_Click starts detection and
        /// which branch Build takes.
        /// </summary>
        private bool iswin7=true;
        private bool USBcanuse=false;
        /// <summary>
        /// Written only by RunDiskpartCommandThread; the file copy to USB runs only when it is
        /// true.
        /// </summary>
        private bool createUSBdone=false;
        /// <summary>
        /// Static, so one copy is shared by all form instances. The dictionary is keyed by
        /// DiskIndex; a repeated DiskIndex within one enumeration makes Dictionary.Add throw.
        /// </summary>
        static List<UsbStorageInfo> UsbStorageList = new List<UsbStorageInfo>();
        static Dictionary<int, UsbStorageInfo> UsbStoragesDict = new Dictionary<int, UsbStorageInfo>();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button getIMGButton;
        private System.Windows.Forms.Label Label_AppTitle;
        private System.Windows.Forms.TextBox windows7ImageCountTextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label statuslabel;
        private System.Windows.Forms.TextBox statusTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox win7isoTextBox;
        private System.Windows.Forms.Button win7isoButton;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ComboBox ComboBox_UsbStorages;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button refreshUSBButton;
        private System.Windows.Forms.Button win7dirButton;
        private System.Windows.Forms.Label Label_SourceDirPrompt;
        private System.Windows.Forms.TextBox win7dirTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox ComboBox_WimIndex;
        private System.Windows.Forms.Button buildIMGButton;
        private System.Windows.Forms.Label ChooseimageindexLable;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets updateUI re-enter itself through Control.Invoke with the same two arguments.
        /// </summary>
        private delegate void UICallBack(String myStr,Control ctl);
        /// <summary>
        /// Sets a control's text, marshalling to the UI thread when needed. Every call in this file
        /// comes from the UI thread, so the Invoke branch is a guard. DoEvents makes the new text
        /// paint even while a long synchronous handler is still running.
        /// </summary>
        private void updateUI(String showString,Control ctl)
        {
            if (this.InvokeRequired)
            {
                UICallBack myUpdate = new UICallBack(updateUI);
                this.Invoke(myUpdate,new object[]{showString,ctl});
            }
            else
            {
                ctl.Text = showString;               
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Returns true unless a build is in progress and the image-count box is empty, in which
        /// case it shows an error first. The Build handler fills the box from the index combo just
        /// before calling this.
        /// </summary>
        public bool checkInputValue()
        {
            bool checkFlag = true;            
            //window7 image index
            if (buildFlag)
            {
                if (windows7ImageCountTextBox.Text == "") // check image is null?
                {
                    MessageBox.Show("Error ! Windows 7 image count is null!");
                    checkFlag = false;                                
                }
            }

            return checkFlag;
        }
        /// <summary>
        /// Rebuilds C:\wim from scratch: an existing folder is deleted through BuildBatFiles and
        /// created again, then mount, amd64 and x86 subfolders are made. Only top-level files of
        /// the working directory's amd64 and x86 folders are copied, overwriting; if either folder
        /// is missing, GetFiles throws and Form1_Load stops here.
        /// </summary>
        public void createDir()
        {           
            if (!System.IO.Directory.Exists("c:\\wim\\"))
            {
                System.IO.Directory.CreateDirectory("c:\\wim\\");                
            }
            else
            {
                BuildBatFiles.DeleteFolder("c:\\wim\\");
                System.IO.Directory.CreateDirectory("c:\\wim\\");

            }
            System.Threading.Thread.Sleep(300);
            if (!System.IO.Directory.Exists("c:\\wim\\mount"))
            {
                System.IO.Directory.CreateDirectory("c:\\wim\\mount");
            }
            
            // LInt_disable.reg is later copied from this folder by the Build handler.
            lintDisableRegFilePath=Environment.CurrentDirectory;
            
            Console.WriteLine("lintDisableRegFilePath: "+lintDisableRegFilePath);
            saveFilePath("lintDisableRegFilePath", lintDisableRegFilePath);

           
            windowsAIKPath = "c:\\wim\\";
            Console.WriteLine("1windowsAIKPath: " + windowsAIKPath);
            saveFilePath("windowsAIKPath", windowsAIKPath);
            
            if (!System.IO.Directory.Exists("c:\\wim\\amd64\\"))
            {
                System.IO.Directory.CreateDirectory("c:\\wim\\amd64\\");
            }
			foreach(string file in System.IO.Directory.GetFiles(Environment.CurrentDirectory + "\\amd64\\"))
			{
				System.IO.File.Copy(file,System.IO.Path.Combine("c:\\wim\\amd64\\",System.IO.Path.GetFileName(file)),true);
			}
            if (!System.IO.Directory.Exists("c:\\wim\\x86\\"))
            {
                System.IO.Directory.CreateDirectory("c:\\wim\\x86\\");
            }
			foreach(string file in System.IO.Directory.GetFiles(Environment.CurrentDirectory + "\\x86\\"))
			{
				System.IO.File.Copy(file,System.IO.Path.Combine("c:\\wim\\x86\\",System.IO.Path.GetFileName(file)),true);
			}
            // Relative names resolve against the current directory, so both .cmd files must sit
            // next to the executable's working directory.
            System.IO.File.Copy("pesetenv_build.cmd", System.IO.Path.Combine("c:\\wim\\", "pesetenv_build.cmd"),true);
            System.IO.File.Copy("pesetenv_detect.cmd", System.IO.Path.Combine("c:\\wim\\", "pesetenv_detect.cmd"),true);



            USB3FilePath = Environment.CurrentDirectory+"\\usb3driver";
            Console.WriteLine("1USB3FilePath: " + USB3FilePath);
            saveFilePath("USB3FilePath", USB3FilePath);

            // Staging folder for the USB driver tree; it is not saved to the registry, and
            // loadFilePath sets the same value.
            USB3FileCopyPath = "C:\\wim\\usb3driver";
        }

        /// <summary>
        /// Copies a file of the same name between two folders, overwriting any existing target.
        /// </summary>
        public void copyFile(string fileName, string sourcePath, string targetPath)
        {
            string sourceFile = System.IO.Path.Combine(sourcePath, fileName);
            string destFile = System.IO.Path.Combine(targetPath, fileName);

            System.IO.File.Copy(sourceFile, destFile, true);
        }
        /// <summary>
        /// Runs detect.bat hidden and waits; its exit code is not read. The XML it leads to is
        /// parsed, and only images whose Flags pass the ei.cfg edition check are listed as "index:
        /// flags (arch)". The Build handler later parses the index back from the text before the
        /// first ':'.
        /// </summary>
        public void detectImageCount()
        {
            Process proc = new Process();
            proc.StartInfo.FileName = "detect.bat";
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.Start();            
            proc.WaitForExit();
            BuildBatFiles.CreateImageindexXML();
             
            //get image name from xml
            WimInfo w = new WimInfo("C:\\wim\\imageindex.xml");          
            ComboBox_WimIndex.Items.Clear();
            
            foreach (var info in w.Images)
            {
              if(GetISOFiles.CheckEditionID(installWimFilePath,"ei.cfg",info.Flags))  ComboBox_WimIndex.Items.Add( string.Format("{0}: {1} ({2})", info.Index, info.Flags, info.Arch));
            }
            // Throws ArgumentOutOfRangeException when no image passed the edition filter. The
            // combo is Sorted, so items order as strings: "10: ..." comes before "2: ...", and
            // index 0 is not necessarily image 1.
            ComboBox_WimIndex.SelectedIndex = 0;

        }


        /// <summary>
        /// Keeps only the folder part of the chosen ISO: for "D:\img\a.iso", LastIndexOf gives 6,
        /// plus 1 is 7, so the field becomes "D:\img\". The save runs even when the dialog is
        /// cancelled and then stores the box's current text.
        /// </summary>
        private void win7isoButton_Click(object sender, System.EventArgs e)
        {
            opd.Filter = "*.iso|*.ISO";
            if (opd.ShowDialog() == DialogResult.OK)
            {
                win7isoTextBox.Text = opd.FileName;
                int win7slash = win7isoTextBox.Text.LastIndexOf("\\") + 1;
                win7isoFilePath =win7isoTextBox.Text.Substring(0, win7slash);
            }
            saveFilePath("win7isoFilePath", win7isoTextBox.Text);
        }

        private void win7dirButton_Click(object sender, System.EventArgs e)
        {
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // Searches the whole selected tree, so install.wim in any subfolder passes this
                // check.
                if(Directory.GetFiles(fbd.SelectedPath,"install.wim",SearchOption.AllDirectories).Length==0) //check Dir correct?
                {
                
                    MessageBox.Show("You selected dir don't find Windows install file!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                win7dirTextBox.Text = GetISOFiles.fixFilePath(fbd.SelectedPath);
                win7dirFilePath = GetISOFiles.fixFilePath(fbd.SelectedPath);
                // Decides which buttons appear and which build branch runs.
                ProductVersionCheck();
            }
            // Runs on cancel too, saving whatever the box already holds.
            saveFilePath("win7dirPath", win7dirTextBox.Text);
        }
        /// <summary>
        /// Reads Setup.exe directly under the source folder; if it is absent, GetVersionInfo throws
        /// FileNotFoundException. Matching uses substring tests in order: "6.1.7601.17514" takes
        /// the first branch, "10.0.19041.1" the second, and anything else hides both action
        /// buttons.
        /// </summary>
        private void ProductVersionCheck()
        {
            string productVersion = FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(win7dirFilePath, "Setup.exe")).ProductVersion;
            
            updateUI("Windows Product Version: "+productVersion,statusTextBox);

            if(productVersion.Contains("6.1"))
            {
                iswin7=true;
                getIMGButton.Visible=true;
                buildIMGButton.Visible=false;
                
                return;                
            }
            if(productVersion.Contains("6.2") || productVersion.Contains("6.3") || productVersion.Contains("10.0"))
            {
                iswin7=false;
                getIMGButton.Visible=false;
                buildIMGButton.Visible=true;
                return;
            }
            getIMGButton.Visible=false;
            buildIMGButton.Visible=false;
            updateUI("You selected dir don't find Windows 7, Windows 8.1, Windows 10 "+productVersion,statusTextBox);
            return;
        }
         
        /// <summary>
        /// Passes only when the selected USB disk is at least 4294967296 bytes (4 GiB) and drive C:
        /// has at least 12884901888 bytes (12 GiB) free. A smaller disk returns false without
        /// checking C:.
        /// </summary>
        private bool SizeCheck()
        {
            if(UsbStoragesDict[usbdiskindex].Size>=4294967296)
            {
                DriveInfo c = new DriveInfo("c:");
                if( c.AvailableFreeSpace >= 12884901888 ) return true;
                return false;

            }        
            return false;
        }

        private void getButton_Click(object sender, System.EventArgs e)
        {                       
           Button_Click();
        }
        /// <summary>
        /// Validates the USB choice and, for a version-6.1 source, starts detection immediately.
        /// The disk index is the text before the first ':' of the item: "2: USB Disk (E: 16 GB)"
        /// gives 2.
        /// </summary>
        private void Button_Click()
        {
            
            if(ComboBox_UsbStorages.SelectedIndex>=0)
            {
                usbdiskindex=int.Parse(ComboBox_UsbStorages.SelectedItem.ToString().Substring(0, ComboBox_UsbStorages.SelectedItem.ToString().IndexOf(':')));
                
                if(SizeCheck())
                {   
                    USBcanuse=true;
                    // Locks the USB choice and the source folder so both stay fixed for the rest
                    // of the run.
                    ComboBox_UsbStorages.Enabled=false;
                    refreshUSBButton.Enabled=false;
                    this.getIMGButton.Enabled = false;
                    this.win7dirButton.Enabled = false;                    
                    if(iswin7) detectButton_Click();
                        
                } 
                else
                {     
                     MessageBox.Show("USB or C:\\ don't have enough free space", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); 
                     USBcanuse = false;
                     return;
                }
            }           
            else
            {   
             MessageBox.Show("Select an USB drive before creation\n", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);        
             USBcanuse = false;
            }
        }
        /// <summary>
        /// Two flows. With a version-6.1 source it builds from the chosen image index: stage files,
        /// run initial.bat, format the USB only if that exits 0, and copy files only if formatting
        /// succeeded. Otherwise it validates the USB and goes straight to format and copy. Both
        /// flows end by deleting the C:\wim contents.
        /// </summary>
        private void buildIMGButton_Click(object sender, EventArgs e)
        {
            if(iswin7)
            {
                if(ComboBox_WimIndex.SelectedIndex>=0)
                {
                    buildIMGButton.Enabled=false;
                    ComboBox_WimIndex.Enabled=false;
                    // Takes the image index from the text before the first ':', e.g. "3:
                    // Professional (amd64)" gives "3"; the hidden text box carries it to
                    // checkInputValue.
                    windows7ImageCountTextBox.Text=ComboBox_WimIndex.SelectedItem.ToString().Substring(0, ComboBox_WimIndex.SelectedItem.ToString().IndexOf(':'));
                    BuildBatFiles.buildWIMFunction(USB3FileCopyPath, windows7ImageCountTextBox.Text);
                    BuildBatFiles.SetFileAttributes("C:\\wim\\");
                    buildFlag = true;
                    if (checkInputValue())
                    {
                        updateUI("Creating...",statusTextBox);

                        this.Cursor = Cursors.WaitCursor;
                        Application.DoEvents();
                        this.progressBar1.Visible=true;

                        updateUI("Copying LInt_disable.reg",statusTextBox);
                        copyFile("LInt_disable.reg", lintDisableRegFilePath, "c:\\wim\\");
                        updateUI("Copying buildMainRule.bat",statusTextBox);
                        copyFile("buildMainRule.bat",eSW7FilePath,"c:\\wim\\");
                        updateUI("Copying USB driver",statusTextBox);
                        if (!System.IO.Directory.Exists(USB3FileCopyPath))
                        {
                            System.IO.Directory.CreateDirectory(USB3FileCopyPath);

                        }

                        foreach (string dirPath in Directory.GetDirectories(USB3FilePath, "*", SearchOption.AllDirectories))
                            Directory.CreateDirectory(dirPath.Replace(USB3FilePath, USB3FileCopyPath));
                        foreach (string newPath in Directory.GetFiles(USB3FilePath, "*.*", SearchOption.AllDirectories))
                            File.Copy(newPath, newPath.Replace(USB3FilePath, USB3FileCopyPath), true);


                        updateUI("Building...",statusTextBox);
                        // Blocks this handler, while still pumping messages, until initial.bat has
                        // exited.
                        runCmdMethodThread();
                        if (wimreturn == 0)
                            CreateUSB();
                        else
                            updateUI("Adding USB drivers error...",statusTextBox);
                        if( createUSBdone )
                        {
                            FiletoUSBThread();
                            this.Cursor = Cursors.Default;
                            this.progressBar1.Visible = false;
                            if (filetousbreturn == 0)
                                statusTextBox.Text = "Finished !";
                        }
                        // Cleanup runs whether or not the earlier steps succeeded.
                        BuildBatFiles.deleteFile(windowsAIKPath, USB3FileCopyPath, eSW7FilePath, iswin7);
                        BuildBatFiles.DeleteFolder("c:\\wim\\");
                        buildFlag = false;
                    }
                } 
                 else
                 {
                     MessageBox.Show("Select an image index before build\n", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); 
                     return;       
                 } 
            }           
            else
            {
                buildIMGButton.Enabled=false;
                ComboBox_WimIndex.Enabled=false;            
                // With a non-6.1 source, Button_Click only validates space and locks the USB
                // choice; it does not start detection.
                Button_Click();
                if (USBcanuse)
                {
                      CreateUSB();
                      if( createUSBdone )
                      {
                            FiletoUSBThread();
                            this.Cursor = Cursors.Default;
                            progressBar1.Visible = false;
                            if (filetousbreturn == 0)
                                statusTextBox.Text = "Finished !";
                      }
                      BuildBatFiles.deleteFile(windowsAIKPath, USB3FileCopyPath, eSW7FilePath, iswin7);
                      BuildBatFiles.DeleteFolder("c:\\wim\\");
                      buildFlag = false;
                }  
                else
                {
                    // Re-enables the Build controls so the user can pick another drive and try
                    // again.
                    buildIMGButton.Enabled=true;
                    ComboBox_WimIndex.Enabled=true;
                }
            }
        }        
      
        /// <summary>
        /// Accepts only digits and backspace (char 8); every other key is swallowed. The
        /// non-short-circuit &amp; and | give the same result as &amp;&amp; and || on bools.
        /// </summary>
        private void windows7ImageCountTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!((e.KeyChar >= '0' & e.KeyChar <= '9') | e.KeyChar == 8))
            {
                e.Handled = true;
            }
        }        
        /// <summary>
        /// Worker-thread body: runs initial.bat hidden and stores its exit code, which releases the
        /// wait loop in runCmdMethodThread.
        /// </summary>
        public void runCmdMethod()
        {
            Process proc = new Process();

            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.FileName = "initial.bat";
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
               
            proc.WaitForExit();
            wimreturn=proc.ExitCode;
        }
       
        /// <summary>
        /// Worker-thread body: extracts the ISO with 7z into C:\wim\iso, with -y answering every
        /// prompt with yes, and stores the exit code in zipreturn.
        /// </summary>
        private void ISOtoFile()
        {
            Process proc = Process.Start(new ProcessStartInfo()
            {
                WorkingDirectory = Environment.CurrentDirectory +"\\7zip\\",
                FileName   = "7z.exe",
                Arguments  = " x \"" + win7isoFilePath+"\" -oc:\\wim\\iso\\ -y",
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            });
            proc.WaitForExit();
            zipreturn = proc.ExitCode;
        }
        /// <summary>
        /// Worker-thread body: xcopy /s /e copies every subfolder, including empty ones. With a
        /// source of "D:\src\" the argument becomes "D:\src\*".
        /// </summary>
        private void DIRtoFile()
        {
            Process proc = Process.Start(new ProcessStartInfo()
            {
                WorkingDirectory = Environment.CurrentDirectory,
                FileName   = "xcopy",
                Arguments = " \"" + win7dirFilePath + "*\" c:\\wim\\iso\\ /s /e",
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            });
            proc.WaitForExit();
            cdromreturn = proc.ExitCode;
        }
        /// <summary>
        /// Worker-thread body. For a non-6.1 source it first rewrites filetousb.bat: source
        /// "D:\src\" and drive letter "E:" give xcopy "D:\src\*" "E:\" /s /e. For a 6.1 source it
        /// runs the filetousb.bat already present in the working directory.
        /// </summary>
        private void FiletoUSB()
        {   
             if(!iswin7)
                File.WriteAllText("filetousb.bat","xcopy \""+win7dirFilePath+"*\" \""+UsbStoragesDict[usbdiskindex].Letter+"\\\" /s /e");
  
            Process proc = new Process();
            proc.StartInfo.UseShellExecute = false;            
            proc.StartInfo.FileName = "filetousb.bat";
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            proc.WaitForExit();
            filetousbreturn=proc.ExitCode;
        }
        /// <summary>
        /// Runs initial.bat on a worker thread and spins DoEvents until wimreturn leaves 99999999.
        /// Because the sentinel test is part of the loop condition, the thread-state tests alone
        /// cannot end the wait.
        /// </summary>
        private void runCmdMethodThread()
        {
            ThreadStart childref = new ThreadStart(runCmdMethod);
            Thread childThread = new Thread(childref);
            childThread.Start();
            updateUI("Adding USB drivers to wim files...",statusTextBox);
            progressBar1.Visible = true;
            while (childThread.ThreadState == System.Threading.ThreadState.Unstarted||childThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin || wimreturn == 99999999)
            {
                Application.DoEvents();
                if (wimreturn != 99999999)
                break;
            }
        }
        /// <summary>
        /// Copies the source to the USB drive only when both install.wim and boot.wim are found
        /// under the source folder's sources subfolder, not under C:\wim\iso. A nonzero exit
        /// disables Get Index.
        /// </summary>
        private void FiletoUSBThread()
        {
            if (GetISOFiles.CheckWIM(System.IO.Path.Combine(win7dirFilePath, "sources\\"), "install.wim") && GetISOFiles.CheckWIM(System.IO.Path.Combine(win7dirFilePath, "sources\\"), "boot.wim"))
            {   
            
            ThreadStart childref = new ThreadStart(FiletoUSB);
            Thread childThread = new Thread(childref);
            childThread.Start();
            updateUI("Copying files to USB...",statusTextBox);
            progressBar1.Visible = true;
            while (childThread.ThreadState == System.Threading.ThreadState.Unstarted || childThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin || filetousbreturn == 99999999)
            {
                Application.DoEvents();
                if (filetousbreturn != 99999999)
                break;
            }
             if (filetousbreturn ==0)
             {
                this.progressBar1.Visible=false;

             }
              else
              {

                  updateUI("Copying files error...",statusTextBox);
                  getIMGButton.Enabled=false;
             }
            }
            else
            { MessageBox.Show("Please check c:\\wim\\, install.wim not found"); 
            }
        }
        /// <summary>
        /// Copies the source folder into C:\wim\iso under the same two-WIM precondition and reports
        /// the result. On a nonzero exit it leaves the progress bar visible and disables Get Index.
        /// </summary>
        private void DIRtoFileThread()
        {
             if (GetISOFiles.CheckWIM(System.IO.Path.Combine(win7dirFilePath, "sources\\"), "install.wim") && GetISOFiles.CheckWIM(System.IO.Path.Combine(win7dirFilePath, "sources\\"), "boot.wim"))
        {
            ThreadStart childref = new ThreadStart(DIRtoFile);
            Thread childThread = new Thread(childref);
            childThread.Start();
            updateUI("Copying files from source dir...",statusTextBox);
            progressBar1.Visible = true;
            while (childThread.ThreadState == System.Threading.ThreadState.Unstarted || childThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin || cdromreturn == 99999999)
            {
                Application.DoEvents();
                if (cdromreturn != 99999999)
                break;
            }
            if (cdromreturn ==0)
             {
                updateUI("Please choose image index, then press build button",statusTextBox);
                progressBar1.Visible = false;                
                
             }
              else
              {

                  updateUI("Copying files error...",statusTextBox);
                  getIMGButton.Enabled=false;
             }
         }
            else
              {
           MessageBox.Show("Please select windows 7 source dir");
        }
        }
        /// <summary>
        /// Same wait pattern as the other worker launchers, here for 7z extraction.
        /// </summary>
        private void ISOtoFileThread()
        {
            ThreadStart childref = new ThreadStart(ISOtoFile);
            Thread childThread = new Thread(childref);
            childThread.Start();
            updateUI("Extracting files from ISO...",statusTextBox);
            progressBar1.Visible = true;
            while (childThread.ThreadState == System.Threading.ThreadState.Unstarted||childThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin || zipreturn == 99999999)
            {
                Application.DoEvents();
                if (zipreturn != 99999999)
                break;
            }
               
            if (zipreturn ==0)
             {
                updateUI("Extracting files done...",statusTextBox);
                progressBar1.Visible = false;
                
             }
              else
              {
                  
                  updateUI("Extracting files error...",statusTextBox);
                  getIMGButton.Enabled=false;
             }
        }
       
        /// <summary>
        /// Detection sequence: copy the source into C:\wim\iso, verify both WIMs there, write the
        /// detect batch with the USB drive letter, copy detectImageCount.bat, list images, then
        /// swap Get Index for the index combo and Build. The WIM check runs even when the copy
        /// failed, so a failed copy ends at "Install.wim not found".
        /// </summary>
        private void detectButton_Click()
        {
            if(checkInputValue())
            {
                DIRtoFileThread();
                //check install.wim
                installWimFilePath="C:\\wim\\iso\\sources\\";
                bootWimFilePath = "C:\\wim\\iso\\sources\\";
                if(GetISOFiles.CheckWIM(installWimFilePath, "install.wim")&&GetISOFiles.CheckWIM(installWimFilePath,"boot.wim"))
                {
                    BuildBatFiles.buildDetectFunction(installWimFilePath,windowsAIKPath,UsbStoragesDict[usbdiskindex].Letter);                
                    copyFile("detectImageCount.bat", eSW7FilePath, "c:\\wim\\");
                    detectImageCount();
                    getIMGButton.Visible=false;
                    progressBar1.Visible=false;
                    buildIMGButton.Visible=true;
                    ChooseimageindexLable.Visible=true;
                    ComboBox_WimIndex.Visible=true;
                    
                }  
                else
                    updateUI("Install.wim not found...",statusTextBox);                 
            }
        }

        /// <summary>
        /// CreateSubKey opens the key if it exists or creates it, so a save never fails for lack of
        /// the key.
        /// </summary>
        public void saveFilePath(string saveFilekey, string saveFilevalue)
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("SOFTWARE\\eSW7");
            rk.SetValue(saveFilekey, saveFilevalue);
            rk.Close();
        }
        /// <summary>
        /// Restores each saved value only if present. On first run the key is created empty and
        /// nothing else is loaded.
        /// </summary>
        public void loadFilePath()
        {
            RegistryKey rk=null;
            rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\eSW7", true);
            if(null==rk)
            {
                rk = Registry.CurrentUser.CreateSubKey("SOFTWARE\\eSW7");

            }
            else
            {
                if(rk.GetValue("win7isoFilePath")!=null)
                {
                    win7isoTextBox.Text=rk.GetValue("win7isoFilePath").ToString();
                    // Unlike win7isoButton_Click, this keeps the full file path in
                    // win7isoFilePath.
                    win7isoFilePath=win7isoTextBox.Text;
                    int win7slash=win7isoFilePath.LastIndexOf("\\")+1;
                    // Splits the saved path for the existence check: "D:\img\a.iso" becomes
                    // "D:\img\" and "a.iso".
                    GetISOFiles.checkFileexist(win7isoFilePath.Substring(0,win7slash),win7isoFilePath.Substring(win7slash,win7isoFilePath.Length-win7slash));
                    Console.WriteLine("win7isoFilePath: "+win7isoFilePath);
                }
                if(rk.GetValue("win7dirPath")!=null)
                {
                    // The saved directory is applied only if its sources subfolder still exists;
                    // ProductVersionCheck then sets the button layout.
                    if (Directory.Exists(rk.GetValue("win7dirPath").ToString() + "sources\\"))
                    {
                        GetISOFiles.checkFileexist(rk.GetValue("win7dirPath").ToString() + "sources\\", "install.wim");
                        win7dirFilePath = rk.GetValue("win7dirPath").ToString();
                        win7dirTextBox.Text = win7dirFilePath;
                        ProductVersionCheck();
                    }
                        Console.WriteLine("win7dirFilePath: "+win7dirFilePath);
                }
                if(rk.GetValue("lintDisableRegFilePath") != null)
                {
                    lintDisableRegFilePath=rk.GetValue("lintDisableRegFilePath").ToString();
                    GetISOFiles.checkFileexist(lintDisableRegFilePath,"LInt_disable.reg");
                    Console.WriteLine("lintDisableRegFilePath: "+lintDisableRegFilePath);
                }
                if(rk.GetValue("USB3FilePath") != null)
                {
                    USB3FilePath=rk.GetValue("USB3FilePath").ToString();
                    USB3FileCopyPath = "C:\\wim\\usb3driver";
                    Console.WriteLine("USB3FilePath: " + USB3FilePath);
                    Console.WriteLine("USB3FileCopyPath: " + USB3FileCopyPath);
                }
                if(rk.GetValue("windowsAIKPath") != null)
                {
                    windowsAIKPath=rk.GetValue("windowsAIKPath").ToString();
                    // The stored value is read and then replaced, so the work folder is always
                    // C:\wim\.
                    windowsAIKPath = "C:\\wim\\";
                    GetISOFiles.checkFileexist(windowsAIKPath,"pesetenv_build.cmd");
                    Console.WriteLine("windowsAIKPath: "+windowsAIKPath);
                }
            }
            rk.Close();

        }
        /// <summary>
        /// Re-enumerates USB disks and rebuilds the combo and dictionary together, so every listed
        /// index has a dictionary entry. The dictionary is cleared first, so repeated refreshes do
        /// not trip Add on old keys.
        /// </summary>
        private void DetectUsbStorages()
        {
            UsbStorageList = UsbStorageInfo.GetUsbStorages();
            ComboBox_UsbStorages.Items.Clear();
            UsbStoragesDict.Clear();
            foreach (UsbStorageInfo info in UsbStorageList)
            {
                // Button_Click relies on this leading "DiskIndex:" prefix; a ':' later in the
                // caption is harmless because IndexOf finds the first one.
                ComboBox_UsbStorages.Items.Add(string.Format("{0}: {1} ({2} {3})", info.DiskIndex, info.Caption, info.Letter, info.StorageSizeWithUnit()));
                UsbStoragesDict.Add(info.DiskIndex, info);
            }
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            label5.Text = "Ver. " + Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "." + Assembly.GetExecutingAssembly().GetName().Version.Revision;
            // Must run before loadFilePath, whose check on C:\wim\pesetenv_build.cmd expects the
            // file createDir just copied there.
            createDir();

            loadFilePath();

            DetectUsbStorages();
        } 
        private void refreshButton_Click(object sender, System.EventArgs e)
        {
            DetectUsbStorages();            
        }        

        /// <summary>
        /// Builds a diskpart script that cleans the selected disk, so usbdiskindex must be the disk
        /// the user picked. Disks of at least 34359738368 bytes (32 GiB) get a partition created
        /// with the 32768u argument; smaller disks get a partition with no size argument. The
        /// script then activates partition 1, formats it FAT32 labelled "Boot" and reassigns the
        /// first character of the old letter ("E:" gives "E").
        /// </summary>
        private void CreateUSB()
        {
            diskpartCommand = Diskpart.BuildCommand.SelectDisk(usbdiskindex) + Diskpart.BuildCommand.CleanSelectedDisk();
            if (UsbStoragesDict[usbdiskindex].Size >= 34359738368)
            {
                diskpartCommand += Diskpart.BuildCommand.CreatePartition(Diskpart.PartitionType.primary, 32768u);
            }
            else
            {
                diskpartCommand += Diskpart.BuildCommand.CreatePartition(Diskpart.PartitionType.primary);
            }

            //partition  
            diskpartCommand += Diskpart.BuildCommand.SelectPartition(1) + Diskpart.BuildCommand.SetSelectedPartitionActive();
            diskpartCommand += Diskpart.BuildCommand.FormatSelectedPartition(Diskpart.FileSystemType.fat32, true, "Boot");
            diskpartCommand += Diskpart.BuildCommand.AssignLetter(UsbStoragesDict[usbdiskindex].Letter.Substring(0, 1));            
            diskpartCommand += Diskpart.BuildCommand.ExitDiskpart();
 
            StreamWriter writer = new StreamWriter(@".\Command.script");
            writer.WriteLine(diskpartCommand);
            writer.Close();
            RunDiskpartCommandThread();
        }

        /// <summary>
        /// Tries the script up to 10 times and stops at the first zero exit. Exit codes 1, 1, 0
        /// mean three runs and a result of 0. If all ten fail, the last exit code is stored, but
        /// only while the field still holds the sentinel. The script file is then deleted.
        /// </summary>
        private void RunDiskpartCommand()
        {
            int counter = 10;
            ProcessStartInfo proto = new ProcessStartInfo();
            proto.FileName = "diskpart.exe";
            proto.Arguments = @"/s .\Command.script";
            proto.UseShellExecute = false;
            proto.CreateNoWindow = true;
            proto.RedirectStandardOutput = true;
            proto.WindowStyle = ProcessWindowStyle.Hidden;
            Process proc = new Process();
            while (counter > 0)
            {
                proc = Process.Start(proto);
                // Output is read before the wait, so a run that fills the pipe buffer can't block.
                proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                if (proc.ExitCode == 0)
                {
                    diskpartreturn = proc.ExitCode;
                    break;
                }
                counter--;
            }
            if (diskpartreturn == 99999999)
                diskpartreturn = proc.ExitCode;
            if (System.IO.File.Exists(@".\Command.script"))
              System.IO.File.Delete(@".\Command.script");
        }

        /// <summary>
        /// Waits for diskpart the same way as the other launchers and turns its exit code into
        /// createUSBdone.
        /// </summary>
        private void RunDiskpartCommandThread()
        {
            ThreadStart childref = new ThreadStart(RunDiskpartCommand);
            Thread childThread = new Thread(childref);
            childThread.Start();
            updateUI("Formatting USB...", statusTextBox);
            progressBar1.Visible = true;
            while (childThread.ThreadState == System.Threading.ThreadState.Unstarted 
                || childThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin 
                || diskpartreturn == 99999999)
            {
                Application.DoEvents();
                if (diskpartreturn != 99999999)
                    break;
            }
            if (diskpartreturn == 0)
            {
                updateUI("USB format done...", statusTextBox);
                createUSBdone = true;
            }
            else
            {
                updateUI("USB format error...", statusTextBox);
                createUSBdone = false;
            }
            return;
        }

        #region Mouse State 
        
        // Open folder dialog 
        private void win7dirButton_MouseEnter(object sender,EventArgs e)
        {    
            // These hover handlers swap between the Button_A and Button_B images. For the
            // directory, refresh and Get Index buttons they test getIMGButton.Enabled, so the
            // hover effect stops on all three once Button_Click disables Get Index.
            if (getIMGButton.Enabled == true)
            { 
                this.win7dirButton.BackgroundImage = global::eSW7.Properties.Resources.Button_A;    
            } 
        }
        private void win7dirButton_MouseLeave(object sender,EventArgs e)
        {    
            if (getIMGButton.Enabled == true)
            { 
                this.win7dirButton.BackgroundImage = global::eSW7.Properties.Resources.Button_B;
            } 
        }

        // Refresh 
        private void refreshUSBButton_MouseEnter(object sender,EventArgs e)
        {    
            if (getIMGButton.Enabled == true)
            { 
                this.refreshUSBButton.BackgroundImage = global::eSW7.Properties.Resources.Button_A;    
            }
        }
        private void refreshUSBButton_MouseLeave(object sender,EventArgs e)
        {     
            if (getIMGButton.Enabled == true)
            { 
                this.refreshUSBButton.BackgroundImage = global::eSW7.Properties.Resources.Button_B;
            }
        }

        // Get Index
        private void getIMGButton_MouseEnter(object sender,EventArgs e)
        {    
            if (getIMGButton.Enabled == true)
            { 
                this.getIMGButton.BackgroundImage = global::eSW7.Properties.Resources.Button_A;    
            }
        }
        private void getIMGButton_MouseLeave(object sender,EventArgs e)
        {     
            if (getIMGButton.Enabled == true)
            { 
                this.getIMGButton.BackgroundImage = global::eSW7.Properties.Resources.Button_B;
            }
        }

        // Build
        private void buildIMGButton_MouseEnter(object sender,EventArgs e)
        {    
            // The Build hover test checks its own Enabled state instead.
            if (buildIMGButton.Enabled == true)
            { 
                this.buildIMGButton.BackgroundImage = global::eSW7.Properties.Resources.Button_A;    
            }
        }
        private void buildIMGButton_MouseLeave(object sender,EventArgs e)
        {     
            if (buildIMGButton.Enabled == true) 
            { 
                this.buildIMGButton.BackgroundImage = global::eSW7.Properties.Resources.Button_B;
            }
        }
        
        #endregion

        /// <summary>
        /// Standard designer disposal of the components container before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The Get Index and Build buttons, the index combo and label, the ISO
        /// controls and the image-count box all start hidden and are shown by the version and
        /// detection logic. Both combos are DropDownList and Sorted, and the progress bar uses
        /// marquee style, so it shows activity rather than progress.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.getIMGButton = new System.Windows.Forms.Button();
            this.Label_AppTitle = new System.Windows.Forms.Label();
            this.windows7ImageCountTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.statuslabel = new System.Windows.Forms.Label();
            this.statusTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.win7isoTextBox = new System.Windows.Forms.TextBox();
            this.win7isoButton = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.ComboBox_UsbStorages = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.refreshUSBButton = new System.Windows.Forms.Button();
            this.win7dirButton = new System.Windows.Forms.Button();
            this.Label_SourceDirPrompt = new System.Windows.Forms.Label();
            this.win7dirTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ComboBox_WimIndex = new System.Windows.Forms.ComboBox();
            this.buildIMGButton = new System.Windows.Forms.Button();
            this.ChooseimageindexLable = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // getIMGButton
            // 
            this.getIMGButton.AutoSize = true;
            this.getIMGButton.BackgroundImage = global::eSW7.Properties.Resources.Button_B;
            this.getIMGButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.getIMGButton.FlatAppearance.BorderSize = 0;
            this.getIMGButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.getIMGButton.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.getIMGButton.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.getIMGButton.Location = new System.Drawing.Point(614, 136);
            this.getIMGButton.Name = "getIMGButton";
            this.getIMGButton.Size = new System.Drawing.Size(132, 24);
            this.getIMGButton.TabIndex = 9;
            this.getIMGButton.Text = "Get Index";
            this.getIMGButton.UseVisualStyleBackColor = true;
            this.getIMGButton.Visible = false;
            this.getIMGButton.Click += new System.EventHandler(this.getButton_Click);
            this.getIMGButton.MouseEnter += new System.EventHandler(this.getIMGButton_MouseEnter);
            this.getIMGButton.MouseLeave += new System.EventHandler(this.getIMGButton_MouseLeave);
            // 
            // Label_AppTitle
            // 
            this.Label_AppTitle.AutoSize = true;
            this.Label_AppTitle.BackColor = System.Drawing.Color.Transparent;
            this.Label_AppTitle.Font = new System.Drawing.Font("Consolas", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label_AppTitle.ForeColor = System.Drawing.Color.FromArgb(203, 156, 45);
            this.Label_AppTitle.Location = new System.Drawing.Point(10, 18);
            this.Label_AppTitle.Name = "Label_AppTitle";
            this.Label_AppTitle.Size = new System.Drawing.Size(405, 32);
            this.Label_AppTitle.TabIndex = 10;
            this.Label_AppTitle.Text = "Windows 7/10 Image Builder";
            // 
            // windows7ImageCountTextBox
            // 
            this.windows7ImageCountTextBox.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windows7ImageCountTextBox.Location = new System.Drawing.Point(541, 226);
            this.windows7ImageCountTextBox.Name = "windows7ImageCountTextBox";
            this.windows7ImageCountTextBox.Size = new System.Drawing.Size(41, 22);
            this.windows7ImageCountTextBox.TabIndex = 14;
            this.windows7ImageCountTextBox.Visible = false;
            this.windows7ImageCountTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.windows7ImageCountTextBox_KeyPress);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(382, 230);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(161, 14);
            this.label6.TabIndex = 15;
            this.label6.Text = "Windows 7 Image Count:";
            this.label6.Visible = false;
            // 
            // statuslabel
            // 
            this.statuslabel.BackColor = System.Drawing.Color.Transparent;
            this.statuslabel.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statuslabel.ForeColor = System.Drawing.Color.FromArgb(203, 156, 45);
            this.statuslabel.Location = new System.Drawing.Point(10, 168);
            this.statuslabel.Name = "statuslabel";
            this.statuslabel.Size = new System.Drawing.Size(190, 22);
            this.statuslabel.TabIndex = 16;
            this.statuslabel.Text = "Status:";
            this.statuslabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // statusTextBox
            // 
            this.statusTextBox.BackColor = System.Drawing.Color.Gainsboro;
            this.statusTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.statusTextBox.Enabled = false;
            this.statusTextBox.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusTextBox.ForeColor = System.Drawing.Color.DimGray;
            this.statusTextBox.Location = new System.Drawing.Point(204, 168);
            this.statusTextBox.Name = "statusTextBox";
            this.statusTextBox.ReadOnly = true;
            this.statusTextBox.Size = new System.Drawing.Size(406, 22);
            this.statusTextBox.TabIndex = 17;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(10, 230);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(140, 14);
            this.label3.TabIndex = 22;
            this.label3.Text = "Windows 7 ISO File:";
            this.label3.Visible = false;
            // 
            // win7isoTextBox
            // 
            this.win7isoTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.win7isoTextBox.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.win7isoTextBox.Location = new System.Drawing.Point(147, 226);
            this.win7isoTextBox.Name = "win7isoTextBox";
            this.win7isoTextBox.ReadOnly = true;
            this.win7isoTextBox.Size = new System.Drawing.Size(122, 22);
            this.win7isoTextBox.TabIndex = 23;
            this.win7isoTextBox.Visible = false;
            // 
            // win7isoButton
            // 
            this.win7isoButton.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.win7isoButton.Location = new System.Drawing.Point(275, 226);
            this.win7isoButton.Name = "win7isoButton";
            this.win7isoButton.Size = new System.Drawing.Size(75, 22);
            this.win7isoButton.TabIndex = 24;
            this.win7isoButton.Text = "Open";
            this.win7isoButton.UseVisualStyleBackColor = true;
            this.win7isoButton.Visible = false;
            this.win7isoButton.Click += new System.EventHandler(this.win7isoButton_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.ForeColor = System.Drawing.SystemColors.Desktop;
            this.progressBar1.Location = new System.Drawing.Point(12, 206);
            this.progressBar1.MarqueeAnimationSpeed = 1;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(735, 10);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 25;
            this.progressBar1.Visible = false;
            // 
            // ComboBox_UsbStorages
            // 
            this.ComboBox_UsbStorages.BackColor = System.Drawing.Color.Gainsboro;
            this.ComboBox_UsbStorages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox_UsbStorages.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBox_UsbStorages.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ComboBox_UsbStorages.FormattingEnabled = true;
            this.ComboBox_UsbStorages.Location = new System.Drawing.Point(204, 104);
            this.ComboBox_UsbStorages.Name = "ComboBox_UsbStorages";
            this.ComboBox_UsbStorages.Size = new System.Drawing.Size(406, 22);
            this.ComboBox_UsbStorages.Sorted = true;
            this.ComboBox_UsbStorages.TabIndex = 26;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(203, 156, 45);
            this.label1.Location = new System.Drawing.Point(10, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(190, 22);
            this.label1.TabIndex = 27;
            this.label1.Text = "USB Drive:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // refreshUSBButton
            // 
            this.refreshUSBButton.AutoSize = true;
            this.refreshUSBButton.BackgroundImage = global::eSW7.Properties.Resources.Button_B;
            this.refreshUSBButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.refreshUSBButton.FlatAppearance.BorderSize = 0;
            this.refreshUSBButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.refreshUSBButton.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.refreshUSBButton.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.refreshUSBButton.Location = new System.Drawing.Point(614, 104);
            this.refreshUSBButton.Name = "refreshUSBButton";
            this.refreshUSBButton.Size = new System.Drawing.Size(132, 24);
            this.refreshUSBButton.TabIndex = 28;
            this.refreshUSBButton.Text = "Refresh";
            this.refreshUSBButton.UseVisualStyleBackColor = true;
            this.refreshUSBButton.Click += new System.EventHandler(this.refreshButton_Click);
            this.refreshUSBButton.MouseEnter += new System.EventHandler(this.refreshUSBButton_MouseEnter);
            this.refreshUSBButton.MouseLeave += new System.EventHandler(this.refreshUSBButton_MouseLeave);
            // 
            // win7dirButton
            // 
            this.win7dirButton.AutoSize = true;
            this.win7dirButton.BackgroundImage = global::eSW7.Properties.Resources.Button_B;
            this.win7dirButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.win7dirButton.FlatAppearance.BorderSize = 0;
            this.win7dirButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.win7dirButton.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.win7dirButton.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.win7dirButton.Location = new System.Drawing.Point(614, 72);
            this.win7dirButton.Margin = new System.Windows.Forms.Padding(0);
            this.win7dirButton.Name = "win7dirButton";
            this.win7dirButton.Size = new System.Drawing.Size(132, 24);
            this.win7dirButton.TabIndex = 31;
            this.win7dirButton.Text = "Open";
            this.win7dirButton.UseVisualStyleBackColor = true;
            this.win7dirButton.Click += new System.EventHandler(this.win7dirButton_Click);
            this.win7dirButton.MouseEnter += new System.EventHandler(this.win7dirButton_MouseEnter);
            this.win7dirButton.MouseLeave += new System.EventHandler(this.win7dirButton_MouseLeave);
            // 
            // Label_SourceDirPrompt
            // 
            this.Label_SourceDirPrompt.BackColor = System.Drawing.Color.Transparent;
            this.Label_SourceDirPrompt.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label_SourceDirPrompt.ForeColor = System.Drawing.Color.FromArgb(203, 156, 45);
            this.Label_SourceDirPrompt.Location = new System.Drawing.Point(10, 72);
            this.Label_SourceDirPrompt.Name = "Label_SourceDirPrompt";
            this.Label_SourceDirPrompt.Size = new System.Drawing.Size(190, 22);
            this.Label_SourceDirPrompt.TabIndex = 32;
            this.Label_SourceDirPrompt.Text = "Source Directory:";
            this.Label_SourceDirPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // win7dirTextBox
            // 
            this.win7dirTextBox.BackColor = System.Drawing.Color.Gainsboro;
            this.win7dirTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.win7dirTextBox.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.win7dirTextBox.ForeColor = System.Drawing.Color.Black;
            this.win7dirTextBox.Location = new System.Drawing.Point(204, 72);
            this.win7dirTextBox.Name = "win7dirTextBox";
            this.win7dirTextBox.ReadOnly = true;
            this.win7dirTextBox.Size = new System.Drawing.Size(406, 22);
            this.win7dirTextBox.TabIndex = 33;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(203, 156, 45);
            this.label5.Location = new System.Drawing.Point(512, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(98, 14);
            this.label5.TabIndex = 34;
            this.label5.Text = " Ver. 1.0.0.0";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::eSW7.Properties.Resources.DORDANOR_W_;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(678, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(86, 81);
            this.pictureBox1.TabIndex = 35;
            this.pictureBox1.TabStop = false;
            // 
            // ComboBox_WimIndex
            // 
            this.ComboBox_WimIndex.BackColor = System.Drawing.Color.Gainsboro;
            this.ComboBox_WimIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox_WimIndex.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBox_WimIndex.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ComboBox_WimIndex.FormattingEnabled = true;
            this.ComboBox_WimIndex.Location = new System.Drawing.Point(204, 136);
            this.ComboBox_WimIndex.Name = "ComboBox_WimIndex";
            this.ComboBox_WimIndex.Size = new System.Drawing.Size(406, 22);
            this.ComboBox_WimIndex.Sorted = true;
            this.ComboBox_WimIndex.TabIndex = 36;
            this.ComboBox_WimIndex.Visible = false;
            // 
            // buildIMGButton
            // 
            this.buildIMGButton.AutoSize = true;
            this.buildIMGButton.BackgroundImage = global::eSW7.Properties.Resources.Button_B;
            this.buildIMGButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buildIMGButton.FlatAppearance.BorderSize = 0;
            this.buildIMGButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buildIMGButton.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buildIMGButton.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.buildIMGButton.Location = new System.Drawing.Point(614, 168);
            this.buildIMGButton.Name = "buildIMGButton";
            this.buildIMGButton.Size = new System.Drawing.Size(132, 24);
            this.buildIMGButton.TabIndex = 37;
            this.buildIMGButton.Text = "Build";
            this.buildIMGButton.UseVisualStyleBackColor = true;
            this.buildIMGButton.Visible = false;
            this.buildIMGButton.Click += new System.EventHandler(this.buildIMGButton_Click);
            this.buildIMGButton.MouseEnter += new System.EventHandler(this.buildIMGButton_MouseEnter);
            this.buildIMGButton.MouseLeave += new System.EventHandler(this.buildIMGButton_MouseLeave);
            // 
            // ChooseimageindexLable
            // 
            this.ChooseimageindexLable.BackColor = System.Drawing.Color.Transparent;
            this.ChooseimageindexLable.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChooseimageindexLable.ForeColor = System.Drawing.Color.FromArgb(203, 156, 45);
            this.ChooseimageindexLable.Location = new System.Drawing.Point(10, 136);
            this.ChooseimageindexLable.Name = "ChooseimageindexLable";
            this.ChooseimageindexLable.Size = new System.Drawing.Size(190, 22);
            this.ChooseimageindexLable.TabIndex = 38;
            this.ChooseimageindexLable.Text = "Image Index:";
            this.ChooseimageindexLable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ChooseimageindexLable.Visible = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::eSW7.Properties.Resources.bg;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(758, 225);
            this.Controls.Add(this.ChooseimageindexLable);
            this.Controls.Add(this.buildIMGButton);
            this.Controls.Add(this.ComboBox_WimIndex);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.win7dirTextBox);
            this.Controls.Add(this.Label_SourceDirPrompt);
            this.Controls.Add(this.win7dirButton);
            this.Controls.Add(this.refreshUSBButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ComboBox_UsbStorages);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.win7isoButton);
            this.Controls.Add(this.win7isoTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.statusTextBox);
            this.Controls.Add(this.statuslabel);
            this.Controls.Add(this.windows7ImageCountTextBox);
            this.Controls.Add(this.Label_AppTitle);
            this.Controls.Add(this.getIMGButton);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label6);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "eSW7";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    
}
