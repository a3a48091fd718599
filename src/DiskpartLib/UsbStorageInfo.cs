/*
 * Lists USB-attached disks through WMI and formats their sizes for display. GetUsbStorages checks
 * each Win32_DiskDrive whose InterfaceType is USB and follows its partitions to their logical
 * disks to find a drive letter. It then builds one record per disk holding the disk number,
 * caption, letter and byte size, and these values can't be changed from outside.
 * StorageSizeWithUnit renders the stored size in the largest binary unit that fits, rounded to two
 * decimals.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace DiskpartLib {
    public class UsbStorageInfo {
        public int DiskIndex { get; private set; }
        public string Caption { get; private set; }
        public string Letter { get; private set; }
        public UInt64 Size { get; private set; }
        /// <summary>
        /// Placeholder record; with Size 0, StorageSizeWithUnit returns "0 Bytes".
        /// </summary>
        public UsbStorageInfo() {
            DiskIndex = 65536;
            Caption = "Unknown";
            Letter = "Unknown";
            Size = 0;
        }
        public UsbStorageInfo(int NewDriveIndex, string NewCaption, string NewLetter, UInt64 NewSize) {
            DiskIndex = NewDriveIndex;
            Caption = NewCaption;
            Letter = NewLetter;
            Size = NewSize;
        }
        public static List<UsbStorageInfo> GetUsbStorages() {
            List<UsbStorageInfo> ReturnStorages = new List<UsbStorageInfo>();
            ManagementClass diskClass = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection disks = diskClass.GetInstances();
            string LetterFound = "";
            foreach (ManagementObject drive in disks) {
                if (drive["InterfaceType"].ToString() == "USB") {
                    // Reset for each drive so that a disk with no mounted volume gets an empty
                    // letter rather than the previous drive's letter.
                    LetterFound = "";
                    foreach (ManagementBaseObject diskPartition in drive.GetRelated("Win32_DiskPartition")) {
                        foreach (ManagementBaseObject logicalDisk in ((ManagementObject)diskPartition).GetRelated("Win32_LogicalDisk")) {
                            // Only the last logical disk enumerated across all partitions is kept,
                            // so a drive carrying several volumes reports a single letter.
                            LetterFound = logicalDisk["Name"].ToString(); 
                        }
                    }
                    // Substring(17) skips the 17-character "\\.\PHYSICALDRIVE" prefix of DeviceId
                    // and parses the rest, so "\\.\PHYSICALDRIVE2" gives disk index 2.
                    ReturnStorages.Add(new UsbStorageInfo(
                        Int32.Parse(drive["DeviceId"].ToString().Substring(17)),
                        drive["Caption"].ToString(),
                        LetterFound,
                        Convert.ToUInt64(drive["Size"])));
                }
            }
            return ReturnStorages;
        }
        /// <summary>
        /// For example, Size 1536 is at least 1024 but below 1048576, so it becomes 1536/1024 = 1.5
        /// and the method returns "1.5 KB"; the decimal separator follows the current culture.
        /// </summary>
        public string StorageSizeWithUnit() {
            string ReturnString = "Unknown";
            if (Size < 1024) { 
                ReturnString = Size.ToString() + " Bytes";
            } else if (Size < 1048576) {
                ReturnString = (Math.Round((double)Size/1024, 2)).ToString() + " KB";
            } else if (Size < 1073741824) {
                ReturnString = (Math.Round((double)Size/(1024*1024), 2)).ToString() + " MB";
            } else {
                ReturnString = (Math.Round((double)Size/(1024*1024*1024), 2)).ToString() + " GB";
            }
            return ReturnString;
        }
    }
}
