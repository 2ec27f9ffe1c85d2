/*
 * kernel32.c - a plain Linux/POSIX stand-in for two kernel32.dll calls used by
 * src/UIMapping.cs: CreateFileMapping and MapViewOfFile.  It is not Windows and
 * implements only what the plug-in uses: a named, paging-file-backed section
 * (hFile == INVALID_HANDLE_VALUE) becomes a POSIX shared-memory object
 * "/<name>", i.e. the file /dev/shm/<name>, which a companion process (or a
 * test) can open and write directly.  .NET on Linux loads it for
 * [DllImport("kernel32.dll")] as "kernel32.dll.so" next to the binaries; it is
 * built by kernel32.targets.  Mutex calls are deliberately not provided.
 *
 * Handles are the shm file descriptor + 1 (so never NULL); they are never
 * closed, since the plug-in has no CloseHandle/UnmapViewOfFile either.
 * On failure both functions return NULL and leave errno set.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

#define FILE_MAP_WRITE 0x2u

EXPORT void *CreateFileMapping(void *hFile, void *lpAttributes, uint32_t flProtect,
                               uint32_t dwMaximumSizeHigh, uint32_t dwMaximumSizeLow,
                               const char *lpName)
{
    (void)lpAttributes;
    (void)flProtect;

    /* Only INVALID_HANDLE_VALUE (-1): a section not backed by a user file. */
    if ((intptr_t)hFile != -1) {
        errno = ENOSYS;
        return NULL;
    }
    if (lpName == NULL || lpName[0] == '\0' || strchr(lpName, '/') != NULL) {
        errno = EINVAL;
        return NULL;
    }

    size_t len = strlen(lpName);
    char *shmName = malloc(len + 2);
    if (shmName == NULL)
        return NULL;
    shmName[0] = '/';
    memcpy(shmName + 1, lpName, len + 1);

    int fd = shm_open(shmName, O_CREAT | O_RDWR, 0666);
    free(shmName);
    if (fd < 0)
        return NULL;

    off_t size = (off_t)(((uint64_t)dwMaximumSizeHigh << 32) | dwMaximumSizeLow);
    struct stat st;
    if (fstat(fd, &st) != 0 || (st.st_size < size && ftruncate(fd, size) != 0)) {
        int err = errno;
        close(fd);
        errno = err;
        return NULL;
    }

    return (void *)((intptr_t)fd + 1);
}

EXPORT void *MapViewOfFile(void *hFileMappingObject, uint32_t dwDesiredAccess,
                           uint32_t dwFileOffsetHigh, uint32_t dwFileOffsetLow,
                           uint32_t dwNumberOfBytesToMap)
{
    intptr_t h = (intptr_t)hFileMappingObject;
    if (h <= 0) {
        errno = EBADF;
        return NULL;
    }
    int fd = (int)(h - 1);

    off_t offset = (off_t)(((uint64_t)dwFileOffsetHigh << 32) | dwFileOffsetLow);
    size_t length = dwNumberOfBytesToMap;
    if (length == 0) {
        /* 0 = from the offset to the end of the section. */
        struct stat st;
        if (fstat(fd, &st) != 0)
            return NULL;
        if (st.st_size <= offset) {
            errno = EINVAL;
            return NULL;
        }
        length = (size_t)(st.st_size - offset);
    }

    int prot = PROT_READ;
    if (dwDesiredAccess & FILE_MAP_WRITE)
        prot |= PROT_WRITE;

    void *p = mmap(NULL, length, prot, MAP_SHARED, fd, offset);
    return p == MAP_FAILED ? NULL : p;
}
