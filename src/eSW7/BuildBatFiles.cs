/*
 * Writes the batch scripts that drive an image-preparation workflow, trims an image-info dump, and
 * afterwards removes generated files and working folders. buildDetectFunction writes four scripts
 * to the working directory: two open cmd with environment scripts from the AIK path, one dumps
 * imagex info for install.wim, and one copies the staged files from C:\wim\iso to the USB drive.
 * buildWIMFunction writes buildMainRule.bat, which mounts install.wim and then both boot.wim
 * images, one after another at C:\wim\mount. For each mounted image it adds drivers recursively,
 * and for the two boot images it also imports a .reg file into the loaded SYSTEM hive before
 * committing. CreateImageindexXML turns the info dump into loadable XML, and deleteFile clears
 * everything up.
 */
using System;
using System.Text;
using System.IO;

namespace eSW7
{
    class BuildBatFiles
    {
        /// <summary>
        /// Sized to exactly the 28 slots buildWIMFunction fills; writing a step at an index past
        /// the end throws IndexOutOfRangeException.
        /// </summary>
        private string[] methodArguments = new string[28];
        private string[] initialArguments = new string[3];
        private string[] detectArguments = new string[2];
        private string[] detectImageCountArguments = new string[4];
        private string[] filetousbArguments = new string[4];
        public void buildDetectFunction(string installWimFilePath, string windowsAIKPath, string usbdiskLetter) {
            // Switching to drive C: first matters because the following cd has no /d switch and so
            // cannot change drives.
            detectImageCountArguments[0] = "C:";
            detectImageCountArguments[1] = "cd \"" + windowsAIKPath + "\"";
            // installWimFilePath is joined straight to "install.wim", so it must end in a
            // separator; the redirect writes imageindex.xml into the directory entered by the cd
            // above.
            detectImageCountArguments[2] = "imagex /info \"" + installWimFilePath + "install.wim\" >imageindex.xml";
            detectImageCountArguments[3] = "exit";

            // windowsAIKPath must end in a separator because script names are appended directly;
            // /k keeps the shell open after the environment script runs.
            detectArguments[0] = "C:\\Windows\\System32\\cmd.exe /k \"" + windowsAIKPath + "pesetenv_detect.cmd\"";
            detectArguments[1] = "exit";

            initialArguments[0] = "C:\\Windows\\System32\\cmd.exe /k \"" + windowsAIKPath + "pesetenv_build.cmd\"";
            initialArguments[1] = "exit";

			// usbdiskLetter is followed by "\", so it must be a drive spec such as "E:". The last
			// two lines need C:\wim\bootmgfw.efi, which buildMainRule.bat extracts, so that script
			// must run before this one.
			filetousbArguments[0] = "xcopy c:\\wim\\iso\\* " + usbdiskLetter + "\\ /s /e";
			filetousbArguments[1] = "xcopy C:\\wim\\iso\\efi\\microsoft\\boot\\* " + usbdiskLetter + "\\efi\\boot\\ /s /e";
			filetousbArguments[2] = "xcopy /y c:\\wim\\bootmgfw.efi " + usbdiskLetter + "\\efi\\boot\\";
			filetousbArguments[3] = "rename " + usbdiskLetter + "\\efi\\boot\\bootmgfw.efi bootx64.efi";
			

            // Relative names place the scripts in the current working directory, and deleteFile
            // removes them from eSW7FilePath, so those two locations must match.
            System.IO.File.WriteAllLines("initial.bat", initialArguments);
            System.IO.File.WriteAllLines("detect.bat", detectArguments);
            System.IO.File.WriteAllLines("detectImageCount.bat", detectImageCountArguments);
			System.IO.File.WriteAllLines("filetousb.bat", filetousbArguments);
        }

        public void buildWIMFunction(string USB3FileCopyPath, String windows7ImageCount) {
            methodArguments[0] = "cd C:\\wim\\iso\\sources\\";
            // windows7ImageCount is the install.wim image index to mount, inserted as text.
            methodArguments[1] = "imagex /mountrw install.wim " + windows7ImageCount + " c:\\wim\\mount";
            // Extracted while install.wim is mounted, because after the commit below the mount
            // folder is reused for boot.wim.
            methodArguments[2] = "xcopy /y C:\\wim\\mount\\Windows\\Boot\\EFI\\bootmgfw.efi C:\\wim\\";

            methodArguments[3] = "cd \"" + USB3FileCopyPath + "\"";  //usb_x3.0_driver path
            // "/driver:." depends on the cd just before it; /recurse adds drivers from every
            // subfolder.
            methodArguments[4] = "dism /image:C:\\wim\\mount /add-driver /driver:. /recurse";

            // Committing saves the added drivers into install.wim and frees C:\wim\mount for the
            // boot.wim mounts that follow.
            methodArguments[5] = "imagex /unmount /commit C:\\wim\\mount";
            methodArguments[6] = "cd C:\\wim\\iso\\sources\\";
            methodArguments[7] = "imagex /mountrw boot.wim 1 c:\\wim\\mount";

            methodArguments[8] = "cd \"" + USB3FileCopyPath + "\"";  //usb_x3.0_driver path
            methodArguments[9] = "dism /image:C:\\wim\\mount /add-driver /driver:. /recurse";

            methodArguments[10] = "cd C:\\wim\\iso\\sources\\";
            // Loads the mounted image's offline SYSTEM hive so the import can change it; the
            // unload comes before the commit so the hive file is no longer loaded when the image
            // is unmounted.
            methodArguments[11] = "Reg.exe load HKU\\TempHive C:\\wim\\mount\\Windows\\System32\\config\\SYSTEM";
            methodArguments[12] = "Reg.exe import C:\\wim\\LInt_disable.reg";

            methodArguments[13] = "Reg.exe unload HKU\\TempHive";

            methodArguments[14] = "cd \"" + USB3FileCopyPath + "\"";  //usb_x3.0_driver path
            methodArguments[15] = "imagex /unmount /commit C:\\wim\\mount";

            methodArguments[16] = "cd C:\\wim\\iso\\sources\\";
            // Boot.wim index 2 goes through the same driver and registry steps as index 1.
            methodArguments[17] = "imagex /mountrw boot.wim 2 c:\\wim\\mount";

            methodArguments[18] = "cd \"" + USB3FileCopyPath + "\"";   //usb_x3.0_driver path
            methodArguments[19] = "dism /image:C:\\wim\\mount /add-driver /driver:. /recurse";

            methodArguments[20] = "cd C:\\wim\\iso\\sources\\";
            methodArguments[21] = "Reg.exe load HKU\\TempHive C:\\wim\\mount\\Windows\\System32\\config\\SYSTEM";
            methodArguments[22] = "Reg.exe import C:\\wim\\LInt_disable.reg";

            methodArguments[23] = "Reg.exe unload HKU\\TempHive";

            methodArguments[24] = "cd \"" + USB3FileCopyPath + "\"";   //usb_x3.0_driver path
            methodArguments[25] = "imagex /unmount /commit C:\\wim\\mount";

            methodArguments[26] = "exit";
            methodArguments[27] = "exit";
            System.IO.File.WriteAllLines("buildMainRule.bat", methodArguments);
        }

        public void deleteFile(string windowsAIKPath, string USB3FileCopyPath, string eSW7FilePath, Boolean iswin7) {
            // new FileInfo never yields null, so every Delete below runs; FileInfo.Delete does
            // nothing for a file that does not exist.
            FileInfo dleteFile = new FileInfo(windowsAIKPath + "pesetenv_build.cmd");
            FileInfo dleteFile2 = new FileInfo(windowsAIKPath + "pesetenv_detect.cmd");
            FileInfo dleteFile3 = new FileInfo("c:\\wim\\buildMainRule.bat");
            FileInfo dleteFile4 = new FileInfo("c:\\wim\\detectImageCount.bat");
            FileInfo dleteFile5 = new FileInfo("c:\\wim\\LInt_disable.reg");
            FileInfo dleteFile6 = new FileInfo(eSW7FilePath + "\\initial.bat");
            FileInfo dleteFile7 = new FileInfo(eSW7FilePath + "\\detect.bat");
            FileInfo dleteFile8 = new FileInfo(eSW7FilePath + "\\buildMainRule.bat");
            FileInfo dleteFile9 = new FileInfo(eSW7FilePath + "\\detectImageCount.bat");
            FileInfo dleteFile10 = new FileInfo("c:\\wim\\\\imageindex.xml");
            FileInfo dleteFile11 = new FileInfo(eSW7FilePath + "\\filetousb.bat");


            if (dleteFile != null) {
                dleteFile.Delete();
            }
            if (dleteFile2 != null) {
                dleteFile2.Delete();
            }
            if (dleteFile3 != null) {
                dleteFile3.Delete();
            }
            if (dleteFile4 != null) {
                dleteFile4.Delete();
            }
            if (dleteFile5 != null) {
                dleteFile5.Delete();
            }
            if (dleteFile6 != null) {
                dleteFile6.Delete();
            }
            if (dleteFile7 != null) {
                dleteFile7.Delete();
            }
            if (dleteFile8 != null) {
                dleteFile8.Delete();
            }
            if (dleteFile9 != null) {
                dleteFile9.Delete();
            }
            if (dleteFile10 != null) {
                dleteFile10.Delete();
            }
            if (dleteFile11 != null) {
                dleteFile11.Delete();
            }
            if (iswin7) {
                // DeleteFolder clears read-only attributes first; it throws if a folder is absent.
                DeleteFolder("c:\\wim\\amd64\\");
                DeleteFolder("c:\\wim\\x86\\");
                DeleteFolder("c:\\wim\\iso\\");
                DeleteFolder(USB3FileCopyPath);
            }
        }

        /// <summary>
        /// Works depth-first: it clears the attributes on each file and deletes it, then empties
        /// each subfolder recursively, so the non-recursive Directory.Delete at the end finds the
        /// folder empty.
        /// </summary>
        public static void DeleteFolder(string target_dir) {
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files) {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs) {
                DeleteFolder(dir);
            }
            Directory.Delete(target_dir, false);
        }

        /// <summary>
        /// Recursively resets every file below target_dir to Normal, which removes read-only flags;
        /// folders keep their own attributes.
        /// </summary>
        public static void SetFileAttributes(string target_dir) {

            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files) {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            foreach (string dir in dirs) {
                SetFileAttributes(dir);
            }
        }

        /// <summary>
        /// Keeps only the span from "&lt;WIM&gt;" through the end of "&lt;/WIM&gt;" (+6 is that
        /// tag's length), so "text&lt;WIM&gt;…&lt;/WIM&gt;more" becomes "&lt;WIM&gt;…&lt;/WIM&gt;".
        /// The result is rewritten as UTF-16. If "&lt;WIM&gt;" is absent, IndexOf returns -1 and
        /// the first Substring throws.
        /// </summary>
        public static void CreateImageindexXML()
        {

            String file = System.IO.File.ReadAllText("C:\\wim\\imageindex.xml");

            file = file.Substring(file.IndexOf("<WIM>"));
            file = file.Substring(0, file.IndexOf("</WIM>") + 6);
            System.IO.File.WriteAllText("C:\\wim\\imageindex.xml", file, Encoding.Unicode);

        }

    }
}
