/* Stand-in for the Windows shell (shell32.dll), which this machine lacks. Mono loads it as
 * libshell32.so for NativeMethods.SHGetFileInfo; it fills hIcon with a blank 32x32 icon made
 * through libgdiplus, where Mono keeps its HICONs. Build: gcc -shared -fPIC -o libshell32.so
 * shell32.c -lgdiplus */
#include <stddef.h>

typedef struct {
	void *hIcon;
	int iIcon;
	unsigned int dwAttributes;
	char szDisplayName[260];
	char szTypeName[80];
} SHFILEINFO;

int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);
int GdipCreateHICONFromBitmap(void *bitmap, void **hicon);
int GdipDisposeImage(void *image);

#define PixelFormat32bppARGB 0x26200A

void *SHGetFileInfo(const char *path, unsigned int attributes, SHFILEINFO *info, unsigned int size, unsigned int flags)
{
	void *bitmap = NULL;
	info->hIcon = NULL;
	if (GdipCreateBitmapFromScan0(32, 32, 0, PixelFormat32bppARGB, NULL, &bitmap) == 0) {
		GdipCreateHICONFromBitmap(bitmap, &info->hIcon);
		GdipDisposeImage(bitmap);
	}
	return info->hIcon ? (void *)1 : NULL;
}
