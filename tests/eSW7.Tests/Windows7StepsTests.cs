/*
 * Checks the batch files written for the Windows 7 flow, the reading of image data from imagex
 * output, the edition check against ei.cfg, and folder deletion. The batch contents are compared
 * line by line, so command order and quoting are part of what is tested.
 */
using System.IO;
using System.Linq;
using WimInfoLib;
using Xunit;

namespace eSW7.Tests
{
    public class Windows7StepsTests
    {
        [Fact]
        public void DetectBatchFilesChangeToTheToolsFolderAndCopyToTheStick()
        {
            using (new TempFolder())
            {
                // Writes detectImageCount.bat and filetousb.bat. The first switches to drive C:,
                // changes into the tools folder and sends imagex info for install.wim into
                // imageindex.xml.
                new BuildBatFiles().buildDetectFunction(@"C:\wim\iso\sources\", @"c:\wim\", "E:");

                Assert.Equal(new[] { "C:", "cd \"c:\\wim\\\"", "imagex /info \"C:\\wim\\iso\\sources\\install.wim\" >imageindex.xml", "exit" },
                    File.ReadAllLines("detectImageCount.bat"));
                string[] copy = File.ReadAllLines("filetousb.bat");
                Assert.Equal("xcopy c:\\wim\\iso\\* E:\\ /s /e", copy[0]);
                // The fourth copy line renames the EFI loader on the stick to bootx64.efi.
                Assert.Equal("rename E:\\efi\\boot\\bootmgfw.efi bootx64.efi", copy[3]);
            }
        }

        [Fact]
        public void BuildBatchFileMountsTheChosenImageAndAddsTheDrivers()
        {
            using (new TempFolder())
            {
                // Image index 3 is mounted read-write at c:\wim\mount. DISM then adds every driver
                // found recursively under the current folder, which the preceding cd sets to the
                // driver path.
                new BuildBatFiles().buildWIMFunction(@"C:\wim\usb3driver", "3");

                string[] lines = File.ReadAllLines("buildMainRule.bat");
                Assert.Equal("imagex /mountrw install.wim 3 c:\\wim\\mount", lines[1]);
                Assert.Equal("cd \"C:\\wim\\usb3driver\"", lines[3]);
                Assert.Equal("dism /image:C:\\wim\\mount /add-driver /driver:. /recurse", lines[4]);
            }
        }

        [Fact]
        public void ImageIndexXmlIsCutFromTheConsoleTextAndRead()
        {
            using (new TempFolder())
            {
                // The XML sits between imagex banner and completion text, which
                // CreateImageindexXML must cut away so that WimInfo can parse the file.
                File.WriteAllText(@"C:\wim\imageindex.xml", "ImageX Tool for Windows\r\n\r\n<WIM><TOTALBYTES>100</TOTALBYTES>"
                    + Image(1, 0, "HOMEBASIC") + Image(2, 9, "ULTIMATE") + "</WIM>\r\n\r\nImageX completed successfully.\r\n");

                BuildBatFiles.CreateImageindexXML();
                WimInfo info = new WimInfo(@"C:\wim\imageindex.xml");

                // ARCH 0 is reported as x86 and 9 as amd64. The version is joined from MAJOR,
                // MINOR and BUILD.
                Assert.Equal(2, info.ImageCount);
                Assert.Equal(new[] { "1 x86 HOMEBASIC 6.1.7601", "2 amd64 ULTIMATE 6.1.7601" },
                    info.Images.Select(i => i.Index + " " + i.Arch + " " + i.Flags + " " + i.Version));
            }
        }

        static string Image(int index, int arch, string flags)
        {
            return "<IMAGE INDEX=\"" + index + "\"><WINDOWS><ARCH>" + arch + "</ARCH><VERSION><MAJOR>6</MAJOR><MINOR>1</MINOR>"
                + "<BUILD>7601</BUILD></VERSION></WINDOWS><FLAGS>" + flags + "</FLAGS></IMAGE>";
        }

        [Fact]
        public void EditionsAreOfferedAsEiCfgAllows()
        {
            using (TempFolder folder = new TempFolder())
            {
                string sources = folder.Path + Path.DirectorySeparatorChar;
                GetISOFiles files = new GetISOFiles();
                // With no ei.cfg present every edition is accepted. Once the file names
                // Professional, only that edition passes.
                Assert.True(files.CheckEditionID(sources, "ei.cfg", "Ultimate"));

                File.WriteAllText("ei.cfg", "[EditionID]\r\nProfessional\r\n[Channel]\r\nRetail\r\n");
                Assert.True(files.CheckEditionID(sources, "ei.cfg", "Professional"));
                Assert.False(files.CheckEditionID(sources, "ei.cfg", "Ultimate"));
            }
        }

        [Fact]
        public void DeleteFolderRemovesReadOnlyFiles()
        {
            using (new TempFolder())
            {
                Directory.CreateDirectory(Path.Combine("iso", "sources"));
                string file = Path.Combine("iso", "sources", "install.wim");
                File.WriteAllText(file, "wim");
                // The read-only attribute makes sure DeleteFolder still removes protected files
                // along with the whole tree.
                File.SetAttributes(file, FileAttributes.ReadOnly);

                BuildBatFiles.DeleteFolder("iso");

                Assert.False(Directory.Exists("iso"));
            }
        }
    }
}
