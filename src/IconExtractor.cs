using System.Drawing;
using System.Runtime.InteropServices;

namespace CYTETEC
{
	/// <summary>
	/// Gets the icon that the shell shows for a file.
	/// </summary>
	internal class IconExtractor
	{
		private const uint SHGFI_ICON = 0x100;
		private const uint SHGFI_LARGEICON = 0x0;

		public Icon GetLargeIconFromFile(string path)
		{
			SHFILEINFO shfi = new SHFILEINFO();
			NativeMethods.SHGetFileInfo(path, 0, ref shfi, (uint)Marshal.SizeOf(shfi), SHGFI_ICON | SHGFI_LARGEICON);
			return Icon.FromHandle(shfi.hIcon);
		}
	}
}
