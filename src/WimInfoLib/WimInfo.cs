/*
 * Reads a WIM description XML file and exposes, for each image, its index, architecture, flags and
 * version. The constructor loads the whole file, counts the /WIM/IMAGE elements and fills Images
 * in document order. If an image lacks ARCH, FLAGS or any VERSION part, SelectSingleNode returns
 * null and the constructor throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WimInfoLib {
    /// <summary>
    /// Get WimInfo from XML file
    /// </summary>
    class WimInfo {
        public int ImageCount { get; private set; }
        public UInt64 TotalBytes { get; private set; }
        /// <summary>
        /// The numeric values allow ARCH text such as "9" to parse through Enum.Parse; a number not
        /// listed here still parses, as an unnamed enum value.
        /// </summary>
        public enum ImageArch { 
            x86 = 0,
            amd64 = 9
        };
        public struct ImageInfo { 
            public int Index;
            public ImageArch Arch;
            public string Flags;
            public string Version; //Major.Minor.Build
        }
        public List<ImageInfo> Images { get; private set; }

        public WimInfo(string Filename) { 
            XmlDocument WimInfo = new XmlDocument();
            WimInfo.Load(Filename);
            XmlNodeList ImageNodes = WimInfo.SelectNodes("/WIM/IMAGE");
            ImageCount = ImageNodes.Count;
            Images = new List<ImageInfo>();
            Images.Clear();
            foreach (XmlElement image in ImageNodes) {
                ImageInfo TmpImageInfo;
                TmpImageInfo.Index = Int32.Parse(image.GetAttribute("INDEX"));
                TmpImageInfo.Arch = (ImageArch)Enum.Parse(typeof(ImageArch),image.SelectSingleNode("WINDOWS/ARCH").InnerText);
                TmpImageInfo.Flags = image.SelectSingleNode("FLAGS").InnerText;
                // For example, MAJOR 6, MINOR 1 and BUILD 7601 combine into "6.1.7601".
                TmpImageInfo.Version = image.SelectSingleNode("WINDOWS/VERSION/MAJOR").InnerText + "." +
                                    image.SelectSingleNode("WINDOWS/VERSION/MINOR").InnerText + "." +
                                    image.SelectSingleNode("WINDOWS/VERSION/BUILD").InnerText;
                Images.Add(TmpImageInfo);
            }
        }

    }
}
