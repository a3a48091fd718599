/*
 * Checks that the USB list is read from a WMI repository file and that sizes are shown with the
 * right unit. The repository has an IDE disk, which must be left out, a stick with no logical
 * disk, which gets an empty letter (hence the double space), and a drive with no Size attribute,
 * which reports 0. Disks come back in file order, 2, 13, 3, not sorted, and multi-digit indexes
 * such as 13 are read whole.
 */
using System;
using System.IO;
using System.Linq;
using DiskpartLib;
using Xunit;

namespace eSW7.Tests
{
    public class UsbStorageInfoTests
    {
        const string Repository = @"<WMI>
  <Win32_DiskDrive DeviceID='\\.\PHYSICALDRIVE0' InterfaceType='IDE' Caption='System Disk' Size='500105249280'>
    <Win32_DiskPartition DeviceID='Disk #0, Partition #0'><Win32_LogicalDisk Name='C:' /></Win32_DiskPartition>
  </Win32_DiskDrive>
  <Win32_DiskDrive DeviceID='\\.\PHYSICALDRIVE2' InterfaceType='USB' Caption='Kingston DataTraveler' Size='8011120640'>
    <Win32_DiskPartition DeviceID='Disk #2, Partition #0'><Win32_LogicalDisk Name='E:' /></Win32_DiskPartition>
  </Win32_DiskDrive>
  <Win32_DiskDrive DeviceID='\\.\PHYSICALDRIVE13' InterfaceType='USB' Caption='SanDisk Cruzer' Size='16008609792'>
    <Win32_DiskPartition DeviceID='Disk #13, Partition #0' />
  </Win32_DiskDrive>
  <Win32_DiskDrive DeviceID='\\.\PHYSICALDRIVE3' InterfaceType='USB' Caption='Card Reader' />
</WMI>";

        [Fact]
        public void GetUsbStoragesListsOnlyUsbDisks()
        {
            using (TempFolder folder = new TempFolder())
            {
                File.WriteAllText("wmi.xml", Repository);
                Environment.SetEnvironmentVariable("WMI_REPOSITORY", Path.Combine(folder.Path, "wmi.xml"));
                try
                {
                    var disks = UsbStorageInfo.GetUsbStorages();
                    Assert.Equal(new[] { "2 Kingston DataTraveler E: 8011120640", "13 SanDisk Cruzer  16008609792", "3 Card Reader  0" },
                        disks.Select(d => d.DiskIndex + " " + d.Caption + " " + d.Letter + " " + d.Size));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
                }
            }
        }

        /// <summary>
        /// 1023 bytes stays in bytes and 1024 becomes 1 KB. One byte under 1 GB rounds to 1024 MB,
        /// and 8011120640 / 1073741824 = 7.46 GB.
        /// </summary>
        [Theory]
        [InlineData(1023UL, "1023 Bytes")]
        [InlineData(1024UL, "1 KB")]
        [InlineData(1048576UL, "1 MB")]
        [InlineData(1073741823UL, "1024 MB")]
        [InlineData(1073741824UL, "1 GB")]
        [InlineData(8011120640UL, "7.46 GB")]
        public void StorageSizeWithUnitPicksTheUnitAtEachBoundary(ulong size, string expected)
        {
            Assert.Equal(expected, new UsbStorageInfo(1, "disk", "E:", size).StorageSizeWithUnit());
        }
    }
}
