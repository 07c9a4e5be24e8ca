/*
 * Declares a P/Invoke binding to the Windows shell function SHGetFileInfo, plus the sequential
 * struct it fills with a file's icon, attributes and names.
 */
using System;
using System.Runtime.InteropServices;

namespace CYTETEC
{
    internal static class NativeMethods
    {
        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        /// <summary>
        /// Inline fixed-size strings keep the native layout, so field order and sizes must stay as
        /// declared.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }
}
