/* Stand-in for shell32's SHGetFileInfo, which is not on this machine. For SHGFI_DISPLAYNAME, as
   SpecialFoldersInterop asks, it gives the last segment of a path that exists as its display name,
   and fails (0) for one that does not, as the shell does. The installer's build compiles it to
   libshell32.so beside ZENVEVIO_Installer.exe, where Mono finds "shell32". */
#include <stdint.h>
#include <string.h>
#include <unistd.h>

#define SHGFI_DISPLAYNAME 0x200

typedef struct {
    void *hIcon;
    int iIcon;
    uint32_t dwAttributes;
    char szDisplayName[260];
    char szTypeName[80];
} SHFILEINFO;

int SHGetFileInfo(const char *path, uint32_t attributes, SHFILEINFO *info, uint32_t size, uint32_t flags)
{
    size_t end, start, length;
    (void)attributes;
    if (path == NULL || info == NULL || size < sizeof(SHFILEINFO) || !(flags & SHGFI_DISPLAYNAME)
        || access(path, F_OK) != 0)
        return 0;

    end = strlen(path);
    while (end > 1 && (path[end - 1] == '/' || path[end - 1] == '\\'))
        end--;
    start = end;
    while (start > 0 && path[start - 1] != '/' && path[start - 1] != '\\')
        start--;
    length = end - start < sizeof info->szDisplayName ? end - start : sizeof info->szDisplayName - 1;

    memset(info, 0, sizeof *info);
    memcpy(info->szDisplayName, path + start, length);
    return 1;
}
