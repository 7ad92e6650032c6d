/* Stand-in for Windows itself: the types and UTF-16 string helpers that the stubs/win32 files share.
 * Mono passes CharSet.Unicode strings as UTF-16 (two bytes a character), as Windows does. */
#ifndef WIN32STUB_H
#define WIN32STUB_H
#include <stdint.h>
#include <stddef.h>

typedef uint16_t WCHAR;
typedef int32_t BOOL;
typedef uint32_t DWORD;
typedef uint32_t UINT;
typedef intptr_t LPARAM, WPARAM, LRESULT;
typedef void *HANDLE, *HWND;

#define EXPORT __attribute__((visibility("default")))

size_t w16len(const WCHAR *s);
/* New UTF-8 copy of a UTF-16 string (free it), or NULL for NULL. */
char *w16_to_utf8(const WCHAR *s);
/* New UTF-16 copy of a UTF-8 string (free it), or NULL for NULL. */
WCHAR *utf8_to_w16(const char *s);
/* Mono reads errno as the last error after a call declared SetLastError. */
void set_last_error(DWORD code);
#endif
