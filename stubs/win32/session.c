/* Stand-in for Windows itself: terminal-services sessions, user tokens, the user's environment block and
 * starting a process as that user (wtsapi32, advapi32, userenv, kernel32). There is one interactive
 * session, 1 ("Console", active), the current Linux user's, beside the services' session 0; a token stands
 * for a uid, and its user's SID is S-1-22-1-<uid> (the Unix-user SIDs). CreateProcessAsUserW really starts
 * the program, in a session of its own: a .NET program (an "MZ" file) under mono, any other directly. */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <pwd.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>
#include "win32.h"

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_BAD_EXE_FORMAT 193
#define ERROR_NO_TOKEN 1008
#define ERROR_NONE_MAPPED 1332
#define CONSOLE_SESSION 1
#define CREATE_UNICODE_ENVIRONMENT 0x400
#define DETACHED_PROCESS 0x8
#define CREATE_NO_WINDOW 0x08000000
#define TOKEN_USER_CLASS 1

enum kind { TOKEN, PROCESS, THREAD };
static struct handle { enum kind kind; uid_t uid; pid_t pid; struct handle *next; } *handles;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
/* The token a thread impersonates (ImpersonateLoggedOnUser), else NULL. */
static __thread struct handle *impersonating;

static struct handle *new_handle(enum kind kind, uid_t uid, pid_t pid)
{
    struct handle *h = calloc(1, sizeof *h);
    h->kind = kind;
    h->uid = uid;
    h->pid = pid;
    pthread_mutex_lock(&lock);
    h->next = handles;
    handles = h;
    pthread_mutex_unlock(&lock);
    return h;
}

static struct handle *find(HANDLE p, enum kind kind)
{
    struct handle *h;
    pthread_mutex_lock(&lock);
    for (h = handles; h && (h != p || h->kind != kind); h = h->next) ;
    pthread_mutex_unlock(&lock);
    if (!h) set_last_error(ERROR_INVALID_HANDLE);
    return h;
}

EXPORT BOOL CloseHandle(HANDLE p)
{
    pthread_mutex_lock(&lock);
    struct handle **h;
    for (h = &handles; *h && *h != p; h = &(*h)->next) ;
    struct handle *gone = *h;
    if (gone) *h = gone->next;
    pthread_mutex_unlock(&lock);
    if (!gone) { set_last_error(ERROR_INVALID_HANDLE); return 0; }
    if (impersonating == gone) impersonating = NULL;
    free(gone);
    return 1;
}

typedef struct { DWORD SessionId; WCHAR *pWinStationName; int State; } WTS_SESSION_INFOW;

/* Allocated in one block, which WTSFreeMemory frees. */
EXPORT BOOL WTSEnumerateSessionsW(HANDLE server, DWORD reserved, DWORD version, WTS_SESSION_INFOW **info, DWORD *count)
{
    static const char *names[] = { "Services", "Console" };
    static const int states[] = { 4 /* WTSDisconnected */, 0 /* WTSActive */ };
    if (reserved != 0 || version != 1 || !info || !count) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    WTS_SESSION_INFOW *s = calloc(1, 2 * sizeof *s + 2 * 16 * sizeof(WCHAR));
    WCHAR *text = (WCHAR *)(s + 2);
    for (int i = 0; i < 2; i++) {
        WCHAR *w = utf8_to_w16(names[i]);
        memcpy(text + 16 * i, w, (w16len(w) + 1) * sizeof(WCHAR));
        free(w);
        s[i] = (WTS_SESSION_INFOW){ (DWORD)i, text + 16 * i, states[i] };
    }
    *info = s;
    *count = 2;
    return 1;
}

EXPORT void WTSFreeMemory(void *p)
{
    free(p);
}

EXPORT DWORD WTSGetActiveConsoleSessionId(void)
{
    return CONSOLE_SESSION;
}

EXPORT BOOL WTSQueryUserToken(DWORD session, HANDLE *token)
{
    if (!token) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    if (session != CONSOLE_SESSION) { set_last_error(ERROR_NO_TOKEN); return 0; }
    *token = new_handle(TOKEN, getuid(), 0);
    return 1;
}

EXPORT BOOL DuplicateTokenEx(HANDLE existing, DWORD access, void *attributes, int level, int type, HANDLE *token)
{
    struct handle *h = find(existing, TOKEN);
    if (!h) return 0;
    if (!token || type < 1 || type > 2 || level < 0 || level > 3) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    *token = new_handle(TOKEN, h->uid, 0);
    return 1;
}

/* Only the pseudo-handles GetCurrentProcess() (-1) and GetCurrentThread() (-2). */
EXPORT BOOL OpenProcessToken(HANDLE process, DWORD access, HANDLE *token)
{
    if ((intptr_t)process != -1 || !token) { set_last_error(ERROR_INVALID_HANDLE); return 0; }
    *token = new_handle(TOKEN, getuid(), 0);
    return 1;
}

EXPORT BOOL OpenThreadToken(HANDLE thread, DWORD access, BOOL as_self, HANDLE *token)
{
    if ((intptr_t)thread != -2 || !token) { set_last_error(ERROR_INVALID_HANDLE); return 0; }
    if (!impersonating) { set_last_error(ERROR_NO_TOKEN); return 0; }
    *token = new_handle(TOKEN, impersonating->uid, 0);
    return 1;
}

EXPORT BOOL ImpersonateLoggedOnUser(HANDLE token)
{
    struct handle *h = find(token, TOKEN);
    if (h) impersonating = h;
    return h != NULL;
}

EXPORT BOOL RevertToSelf(void)
{
    impersonating = NULL;
    return 1;
}

/* TOKEN_USER: the SID's address and attributes, then the SID S-1-22-1-<uid>. */
EXPORT BOOL GetTokenInformation(HANDLE token, int cls, void *info, DWORD length, DWORD *returned)
{
    struct handle *h = find(token, TOKEN);
    if (!h) return 0;
    if (cls != TOKEN_USER_CLASS || !returned) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    DWORD need = 16 + 16;
    *returned = need;
    if (length < need || !info) { set_last_error(ERROR_INSUFFICIENT_BUFFER); return 0; }
    uint8_t *sid = (uint8_t *)info + 16;
    memset(info, 0, need);
    *(void **)info = sid;
    sid[0] = 1;                 /* revision */
    sid[1] = 2;                 /* sub-authorities */
    sid[7] = 22;                /* identifier authority 22 (big-endian, six bytes) */
    DWORD sub[2] = { 1, (DWORD)h->uid };
    memcpy(sid + 8, sub, sizeof sub);
    return 1;
}

static int copy_out(const char *s, WCHAR *buf, DWORD *cch)
{
    WCHAR *w = utf8_to_w16(s);
    DWORD n = (DWORD)w16len(w);
    int fits = buf && *cch > n;
    if (fits) memcpy(buf, w, (n + 1) * sizeof(WCHAR));
    *cch = fits ? n : n + 1;
    free(w);
    return fits;
}

EXPORT BOOL LookupAccountSidW(const WCHAR *system, const uint8_t *sid, WCHAR *name, DWORD *cch_name,
                              WCHAR *domain, DWORD *cch_domain, int *use)
{
    DWORD sub[2];
    if (!sid || !cch_name || !cch_domain) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    memcpy(sub, sid + 8, sizeof sub);
    struct passwd *pw = sid[1] == 2 && sid[7] == 22 && sub[0] == 1 ? getpwuid(sub[1]) : NULL;
    if (!pw) { set_last_error(ERROR_NONE_MAPPED); return 0; }
    char host[256] = "";
    gethostname(host, sizeof host - 1);
    int ok = copy_out(pw->pw_name, name, cch_name) & copy_out(host, domain, cch_domain);
    if (!ok) { set_last_error(ERROR_INSUFFICIENT_BUFFER); return 0; }
    if (use) *use = 1; /* SidTypeUser */
    return 1;
}

/* A block of NAME=value strings ended by an empty one, in UTF-16: the system's variables (/etc/environment,
 * else a plain PATH), with bInherit the calling process's too, then the token user's profile variables. */
EXPORT BOOL CreateEnvironmentBlock(void **block, HANDLE token, BOOL inherit)
{
    extern char **environ;
    struct handle *h = NULL;
    if (!block) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    if (token && !(h = find(token, TOKEN))) return 0;
    size_t cap = 4096, len = 0;
    char *text = malloc(cap), line[4096];
#define ADD(s) do { size_t n_ = strlen(s) + 1; while (len + n_ + 1 > cap) text = realloc(text, cap *= 2); \
                    memcpy(text + len, s, n_); len += n_; } while (0)
    FILE *f = fopen("/etc/environment", "r");
    int path = 0;
    while (f && fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '='), *v, *e;
        line[strcspn(line, "\r\n")] = 0;
        if (!eq || line[0] == '#') continue;
        for (v = eq + 1, e = v + strlen(v); *v == '"' && e > v + 1 && e[-1] == '"'; e[-1] = 0, e--) memmove(v, v + 1, e - v), e--;
        path |= !strncmp(line, "PATH=", 5);
        ADD(line);
    }
    if (f) fclose(f);
    if (!path) ADD("PATH=/usr/local/sbin:/usr/local/bin:/usr/sbin:/usr/bin:/sbin:/bin");
    for (char **e = environ; inherit && e && *e; e++) ADD(*e);
    struct passwd *pw = h ? getpwuid(h->uid) : NULL;
    if (pw) {
        const char *names[] = { "HOME", "USER", "USERNAME", "LOGNAME", "SHELL" };
        const char *values[] = { pw->pw_dir, pw->pw_name, pw->pw_name, pw->pw_name, pw->pw_shell };
        for (int i = 0; i < 5; i++) {
            snprintf(line, sizeof line, "%s=%s", names[i], values[i]);
            ADD(line);
        }
    }
#undef ADD
    WCHAR *out = malloc((len + 1) * sizeof(WCHAR)), *o = out;
    for (size_t i = 0; i < len; i += strlen(text + i) + 1) {
        WCHAR *w = utf8_to_w16(text + i);
        size_t n = w16len(w) + 1;
        memcpy(o, w, n * sizeof(WCHAR));
        o += n;
        free(w);
    }
    *o = 0;
    free(text);
    *block = out;
    return 1;
}

EXPORT BOOL DestroyEnvironmentBlock(void *block)
{
    free(block);
    return 1;
}

typedef struct { HANDLE hProcess, hThread; DWORD dwProcessId, dwThreadId; } PROCESS_INFORMATION;

/* The command line's words by Windows' rules for quotes and backslashes. */
static char **split_command_line(const char *cmd, int *count)
{
    char **argv = calloc(strlen(cmd) / 2 + 2, sizeof *argv);
    *count = 0;
    while (*cmd) {
        while (*cmd == ' ' || *cmd == '\t') cmd++;
        if (!*cmd) break;
        char *word = malloc(strlen(cmd) + 1), *w = word;
        int quoted = 0;
        while (*cmd && (quoted || (*cmd != ' ' && *cmd != '\t'))) {
            int slashes = 0;
            while (*cmd == '\\') { slashes++; cmd++; }
            if (*cmd == '"') {
                for (int i = 0; i < slashes / 2; i++) *w++ = '\\';
                if (slashes % 2) *w++ = '"';
                else if (quoted && cmd[1] == '"') { *w++ = '"'; cmd++; }
                else quoted = !quoted;
                cmd++;
            } else {
                for (int i = 0; i < slashes; i++) *w++ = '\\';
                if (*cmd) *w++ = *cmd++;
            }
        }
        *w = 0;
        argv[(*count)++] = word;
    }
    return argv;
}

static void *reap(void *pid)
{
    waitpid((pid_t)(intptr_t)pid, NULL, 0);
    return NULL;
}

/* The program: lpApplicationName, else the command line's first word; the command line's other words are
 * its arguments. The environment block is UTF-16 with CREATE_UNICODE_ENVIRONMENT, else 8-bit; without one the
 * caller's environment is inherited. DETACHED_PROCESS / CREATE_NO_WINDOW: no console (std handles to /dev/null). */
EXPORT BOOL CreateProcessAsUserW(HANDLE token, const WCHAR *app, const WCHAR *cmd, void *pa, void *ta, BOOL inherit,
                                 DWORD flags, void *env, const WCHAR *cwd, void *startup, PROCESS_INFORMATION *pi)
{
    extern char **environ;
    struct handle *h = find(token, TOKEN);
    if (!h) return 0;
    if ((!app && !cmd) || !startup || !pi) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    int argc = 0;
    char *cmd8 = w16_to_utf8(cmd);
    char **words = cmd8 ? split_command_line(cmd8, &argc) : calloc(1, sizeof(char *));
    char *program = app ? w16_to_utf8(app) : argc ? strdup(words[0]) : NULL;
    char *dir = w16_to_utf8(cwd);
    free(cmd8);

    char **envp = environ, **envs = NULL;
    if (env) {
        int n = 0;
        envs = calloc(1, sizeof *envs);
        if (flags & CREATE_UNICODE_ENVIRONMENT)
            for (const WCHAR *w = env; *w; w += w16len(w) + 1) { envs = realloc(envs, (n + 2) * sizeof *envs); envs[n++] = w16_to_utf8(w); }
        else
            for (const char *c = env; *c; c += strlen(c) + 1) { envs = realloc(envs, (n + 2) * sizeof *envs); envs[n++] = strdup(c); }
        envs[n] = NULL;
        envp = envs;
    }

    char magic[2] = { 0 };
    int fd = program ? open(program, O_RDONLY) : -1;
    DWORD error = fd < 0 ? ERROR_FILE_NOT_FOUND : 0;
    if (fd >= 0) { if (read(fd, magic, 2) != 2) error = ERROR_BAD_EXE_FORMAT; close(fd); }

    /* argv: [mono] program, then the command line's words after the first */
    char **argv = calloc(argc + 3, sizeof *argv);
    int a = 0;
    char mono[4096] = "mono";
    if (magic[0] == 'M' && magic[1] == 'Z') {
        const char *path = NULL;
        for (char **e = envp; e && *e && !path; e++) if (!strncmp(*e, "PATH=", 5)) path = *e + 5;
        char *copy = strdup(path ? path : "/usr/bin:/bin"), *save = NULL;
        for (char *d = strtok_r(copy, ":", &save); d; d = strtok_r(NULL, ":", &save)) {
            snprintf(mono, sizeof mono, "%s/mono", d);
            if (access(mono, X_OK) == 0) break;
            snprintf(mono, sizeof mono, "mono");
        }
        free(copy);
        argv[a++] = mono;
    }
    argv[a++] = program;
    for (int i = 1; i < argc; i++) argv[a++] = words[i];

    pid_t pid = 0;
    if (!error) {
        posix_spawn_file_actions_t actions;
        posix_spawnattr_t attr;
        posix_spawn_file_actions_init(&actions);
        posix_spawnattr_init(&attr);
        posix_spawnattr_setflags(&attr, POSIX_SPAWN_SETSID);
        if (dir && *dir) posix_spawn_file_actions_addchdir_np(&actions, dir);
        if (flags & (DETACHED_PROCESS | CREATE_NO_WINDOW))
            for (int i = 0; i < 3; i++) posix_spawn_file_actions_addopen(&actions, i, "/dev/null", i ? O_WRONLY : O_RDONLY, 0);
        int rc = posix_spawn(&pid, argv[0], &actions, &attr, argv, envp);
        if (rc == ENOENT && argv[0] == mono) rc = posix_spawnp(&pid, "mono", &actions, &attr, argv, envp);
        if (rc) error = rc == ENOENT ? ERROR_FILE_NOT_FOUND : rc == ENOEXEC || rc == EACCES ? ERROR_BAD_EXE_FORMAT : (DWORD)rc;
        posix_spawn_file_actions_destroy(&actions);
        posix_spawnattr_destroy(&attr);
    }
    if (!error) {
        /* Windows keeps no zombie: whoever holds the handles only sees the exit */
        pthread_t t;
        pthread_create(&t, NULL, reap, (void *)(intptr_t)pid);
        pthread_detach(t);
        pi->hProcess = new_handle(PROCESS, h->uid, pid);
        pi->hThread = new_handle(THREAD, h->uid, pid);
        pi->dwProcessId = pi->dwThreadId = (DWORD)pid;
    }

    for (int i = 0; i < argc; i++) free(words[i]);
    free(words);
    free(argv);
    free(program);
    free(dir);
    for (char **e = envs; e && *e; e++) free(*e);
    free(envs);
    if (error) { set_last_error(error); return 0; }
    return 1;
}
