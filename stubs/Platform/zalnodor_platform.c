/*
 * Stands in for the Windows DLLs kernel32 (GetVolumeInformation, QueryDosDevice) and shfolder
 * (SHGetFolderPath) that Zalnodor.Utility P/Invokes. Mono maps those DLL names to this library
 * with the <dllmap> entries in Zalnodor.Utility.dll.config.
 *
 * Volumes: every directory given as a volume root is a volume (a mount point, or a folder that
 * stands in for a removable drive). Its serial is a hash of its canonical path, so it is the same
 * on every run and differs between roots; its file system is the type of the mount holding it.
 * There are no MS-DOS device names (drive letters, SUBST) on Linux: QueryDosDevice finds none.
 * CSIDL_CDBURN_AREA is $XDG_DATA_HOME (or ~/.local/share) + "/CD Burning".
 *
 * Strings of CharSet.Unicode imports arrive as UTF-16; CharSet.Auto ones as UTF-8 (Mono on Unix).
 */
#include <errno.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/statvfs.h>

typedef uint16_t wchar16;

static void utf16_to_utf8(const wchar16 *src, char *dst, size_t size)
{
	size_t n = 0;
	for (; src && *src && n + 4 < size; src++) {
		uint32_t c = *src;
		if (c >= 0xD800 && c < 0xDC00 && src[1] >= 0xDC00 && src[1] < 0xE000) {
			c = 0x10000 + ((c - 0xD800) << 10) + (src[1] - 0xDC00);
			src++;
		}
		if (c < 0x80) dst[n++] = (char)c;
		else if (c < 0x800) { dst[n++] = 0xC0 | (c >> 6); dst[n++] = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { dst[n++] = 0xE0 | (c >> 12); dst[n++] = 0x80 | ((c >> 6) & 0x3F); dst[n++] = 0x80 | (c & 0x3F); }
		else { dst[n++] = 0xF0 | (c >> 18); dst[n++] = 0x80 | ((c >> 12) & 0x3F); dst[n++] = 0x80 | ((c >> 6) & 0x3F); dst[n++] = 0x80 | (c & 0x3F); }
	}
	dst[n] = 0;
}

static void utf8_to_utf16(const char *src, wchar16 *dst, uint32_t size)
{
	const unsigned char *s = (const unsigned char *)src;
	uint32_t n = 0;
	if (!dst || size == 0)
		return;
	while (*s && n + 2 < size) {
		uint32_t c = *s++;
		if (c >= 0xF0) { c = ((c & 0x07) << 18) | ((s[0] & 0x3F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F); s += 3; }
		else if (c >= 0xE0) { c = ((c & 0x0F) << 12) | ((s[0] & 0x3F) << 6) | (s[1] & 0x3F); s += 2; }
		else if (c >= 0xC0) { c = ((c & 0x1F) << 6) | (s[0] & 0x3F); s += 1; }
		if (c >= 0x10000) { c -= 0x10000; dst[n++] = 0xD800 + (c >> 10); dst[n++] = 0xDC00 + (c & 0x3FF); }
		else dst[n++] = (wchar16)c;
	}
	dst[n] = 0;
}

/* Decodes the \ooo escapes of /proc/self/mounts in place. */
static void unescape(char *s)
{
	char *d = s;
	for (; *s; s++) {
		if (s[0] == '\\' && s[1] >= '0' && s[1] <= '7' && s[2] && s[3]) {
			*d++ = (char)(((s[1] - '0') << 6) | ((s[2] - '0') << 3) | (s[3] - '0'));
			s += 3;
		} else
			*d++ = *s;
	}
	*d = 0;
}

/* File system type of the mount that holds path (the longest mount point that is a prefix). */
static void mount_type(const char *path, char *type, size_t size)
{
	char dev[PATH_MAX], dir[PATH_MAX], fs[256];
	size_t best = 0;
	FILE *f = fopen("/proc/self/mounts", "r");
	snprintf(type, size, "%s", "");
	if (!f)
		return;
	while (fscanf(f, "%4095s %4095s %255s %*[^\n]", dev, dir, fs) == 3) {
		size_t len;
		unescape(dir);
		len = strlen(dir);
		if (strncmp(path, dir, len) == 0 && (path[len] == '/' || path[len] == 0 || len == 1) && len >= best) {
			best = len;
			snprintf(type, size, "%s", strcmp(fs, "vfat") == 0 ? "FAT32" : strcmp(fs, "msdos") == 0 ? "FAT" : fs);
		}
	}
	fclose(f);
}

int GetVolumeInformation(const wchar16 *rootPathName, wchar16 *volumeNameBuffer, uint32_t volumeNameSize,
	uint32_t *volumeSerialNumber, uint32_t *maximumComponentLength, uint32_t *fileSystemFlags,
	wchar16 *fileSystemNameBuffer, uint32_t fileSystemNameSize)
{
	char path[PATH_MAX], real[PATH_MAX], type[256];
	const char *name;
	struct stat st;
	struct statvfs vfs;
	uint32_t hash = 2166136261u;
	char *p;

	utf16_to_utf8(rootPathName, path, sizeof(path));
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	if (!realpath(path, real))
		return 0;
	if (stat(real, &st) != 0 || statvfs(real, &vfs) != 0)
		return 0;
	if (!S_ISDIR(st.st_mode)) {
		errno = ENOTDIR;
		return 0;
	}
	/* FNV-1a of the canonical root path; 0 means "no serial" to the callers, so it is never returned. */
	for (p = real; *p; p++)
		hash = (hash ^ (unsigned char)*p) * 16777619u;
	if (volumeSerialNumber)
		*volumeSerialNumber = hash ? hash : 1;
	if (maximumComponentLength)
		*maximumComponentLength = (uint32_t)vfs.f_namemax;
	if (fileSystemFlags)
		*fileSystemFlags = 0x7; /* case-sensitive search, case-preserved names, Unicode on disk */
	name = strrchr(real, '/');
	utf8_to_utf16(name ? name + 1 : real, volumeNameBuffer, volumeNameSize);
	mount_type(real, type, sizeof(type));
	utf8_to_utf16(type, fileSystemNameBuffer, fileSystemNameSize);
	return 1;
}

uint32_t QueryDosDevice(const wchar16 *deviceName, wchar16 *targetPath, int max)
{
	(void)deviceName;
	if (targetPath && max > 0)
		targetPath[0] = 0;
	errno = ENOENT; /* ERROR_FILE_NOT_FOUND: no such MS-DOS device */
	return 0;
}

#define CSIDL_CDBURN_AREA 59

static void mkdirs(char *path)
{
	char *p;
	for (p = path + 1; *p; p++) {
		if (*p == '/') {
			*p = 0;
			mkdir(path, 0755);
			*p = '/';
		}
	}
	mkdir(path, 0755);
}

int SHGetFolderPath(void *hwndOwner, int nFolder, void *hToken, int dwFlags, char *pszPath)
{
	const char *data = getenv("XDG_DATA_HOME");
	const char *home = getenv("HOME");
	(void)hwndOwner; (void)hToken; (void)dwFlags;
	pszPath[0] = 0;
	if ((nFolder & 0xFF) != CSIDL_CDBURN_AREA)
		return (int)0x80070057; /* E_INVALIDARG */
	if (data && *data)
		snprintf(pszPath, 260, "%s/CD Burning", data);
	else
		snprintf(pszPath, 260, "%s/.local/share/CD Burning", home ? home : "");
	/* The shell keeps this staging folder in place. */
	mkdirs(pszPath);
	return 0;
}
