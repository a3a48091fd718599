/*
 * Checks a folder for a named file, shows a stop message when one is absent, and searches a text
 * file for an edition string. That file is read from wimFilePath + wimFileName, so the folder
 * needs the trailing backslash that fixFilePath adds.
 */
using System;
using System.IO;
using System.Management;
using System.Windows.Forms;

namespace eSW7
{
    class GetISOFiles
    {
        /// <summary>
        /// True only when the folder exists and its top level holds a file matching the name, which
        /// may contain wildcards.
        /// </summary>
        public bool CheckWIM(string wimFilePath, string wimFileName)
        {
            if (Directory.Exists(wimFilePath))
            {
                string[] files = Directory.GetFiles(wimFilePath, wimFileName, SearchOption.TopDirectoryOnly);
                if (files.Length != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else { return false; }
        }
        public void checkFileexist(string FilePath, string FileName)
        {
            // A missing folder makes GetFiles throw instead of showing the message.
            string[] files = Directory.GetFiles(FilePath, FileName, SearchOption.TopDirectoryOnly);
            if (files.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(FilePath + "  don't find " + FileName + " file!", "File not found", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                return;
            }
        }
        public bool CheckEditionID(string wimFilePath, string wimFileName, string EditionID)
        {
            if (CheckWIM(wimFilePath, wimFileName))
            {
                string text = "";
                // Lines are joined with no separator, so a match can span a line break.
                foreach (string s in File.ReadAllLines(wimFilePath + wimFileName))
                {
                    text += s;
                }
                int r = text.IndexOf(EditionID);
                if (r == -1)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            else { return true; }
        }
        public string fixFilePath(string FilePath)
        {
            // An empty path stays empty: LastIndexOf then gives -1, which equals Length-1.
            if (FilePath.LastIndexOf(@"\") != (FilePath.Length-1))
            { FilePath = FilePath + @"\"; }
            return FilePath;
        }
    }

}
