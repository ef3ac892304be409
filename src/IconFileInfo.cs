/*
 * Pairs a file path with its associated shell icon, file metadata and an execute flag. Both
 * constructors read the icon right away, while name, size, path and write time come from the
 * stored FileInfo.
 */
using System;
using System.IO;
using System.Drawing;

namespace SelmeTor
{
    class IconFileInfo
    {
        private FileInfo fi;
        private Icon icon;
        /// <summary>
        /// Stays false unless it is set through the second constructor or the Execute property.
        /// </summary>
        private bool execute;
        public IconFileInfo(string filename) {
            fi = new FileInfo(filename);
            // Icon.ExtractAssociatedIcon throws when the file does not exist, so construction
            // fails for missing paths.
            icon = Icon.ExtractAssociatedIcon(filename);
        }
        public IconFileInfo(string filename, bool execute)
        {
            fi = new FileInfo(filename);
            icon = Icon.ExtractAssociatedIcon(filename);
            this.execute = execute;
        }

        public bool Execute
        {
            set { this.execute = value; }
            get { return execute; }
        }

        public Icon Icon {
            get { return icon; }
        }
        public String Name {
            get {return fi.Name;}
        }
        public long Size {
            get {return fi.Length; }
        }
        public String FullName { get {return fi.FullName; }}
        public DateTime Date{get{return fi.LastWriteTime;}}
    }

}
