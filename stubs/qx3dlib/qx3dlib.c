/*
 * Stand-in for qx3dlib's log manager (the game's native library can't be had): the LogManager_*
 * calls LogAgent makes. Each agent writes its lines to the file of its category,
 * <output>/<catagory>.log, one line per print: "YYYY-MM-DD HH:MM:SS [LEVEL] text".
 * A synchronous agent flushes after every line; otherwise lines are flushed on Stop/Destroy.
 * Built by Game.csproj with gcc into libqx3dlib.so.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

typedef struct LogAgent {
    FILE *file;
    int syn;
    struct LogAgent *next;
} LogAgent;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static LogAgent *g_agents = NULL;

static const char *level_name(int level)
{
    static const char *names[] = {"CRITICAL", "ERROR", "MAINTANCE", "WARNING", "INFO", "DEBUG"};
    return (level >= 0 && level < 6) ? names[level] : "LOG";
}

/* Creates every missing directory of path (mkdir -p). */
static void make_dirs(const char *path)
{
    char buf[4096];
    size_t n = strlen(path);
    if (n == 0 || n >= sizeof(buf))
        return;
    memcpy(buf, path, n + 1);
    for (char *p = buf + 1; *p; p++) {
        if (*p == '/') {
            *p = '\0';
            mkdir(buf, 0755);
            *p = '/';
        }
    }
    mkdir(buf, 0755);
}

static void close_agent(LogAgent *a)
{
    if (a->file) {
        fclose(a->file);
        a->file = NULL;
    }
}

void *LogManager_NewLogAgent(void)
{
    LogAgent *a = calloc(1, sizeof(LogAgent));
    if (!a)
        return NULL;
    pthread_mutex_lock(&g_lock);
    a->next = g_agents;
    g_agents = a;
    pthread_mutex_unlock(&g_lock);
    return a;
}

int LogManager_Init(void *agent)
{
    LogAgent *a = agent;
    if (!a)
        return -1;
    pthread_mutex_lock(&g_lock);
    close_agent(a);
    pthread_mutex_unlock(&g_lock);
    return 0;
}

/* old_file_save: append to the category's file; otherwise start it anew. */
int LogManager_SetCatagory(void *agent, const char *catagory, const char *output, int syn, int old_file_save)
{
    LogAgent *a = agent;
    char path[4096];
    if (!a || !catagory || !output)
        return -1;
    make_dirs(output);
    snprintf(path, sizeof(path), "%s/%s.log", output, catagory);
    pthread_mutex_lock(&g_lock);
    close_agent(a);
    a->file = fopen(path, old_file_save ? "a" : "w");
    a->syn = syn;
    pthread_mutex_unlock(&g_lock);
    return a->file ? 0 : -1;
}

static int write_line(LogAgent *a, int level, const char *text, int len)
{
    char stamp[32];
    time_t now = time(NULL);
    struct tm tmv;
    if (!a || !text)
        return -1;
    localtime_r(&now, &tmv);
    strftime(stamp, sizeof(stamp), "%Y-%m-%d %H:%M:%S", &tmv);
    pthread_mutex_lock(&g_lock);
    if (!a->file) {
        pthread_mutex_unlock(&g_lock);
        return -1;
    }
    fprintf(a->file, "%s [%s] %.*s\n", stamp, level_name(level), len, text);
    if (a->syn)
        fflush(a->file);
    pthread_mutex_unlock(&g_lock);
    return 0;
}

/* len 0: text is NUL-terminated. */
int LogManager_print2(void *agent, int level, const char *str, int len)
{
    return write_line(agent, level, str, (len > 0 || !str) ? len : (int)strlen(str));
}

int LogManager_printf2(void *agent, int level, const char *fmt, int len)
{
    return LogManager_print2(agent, level, fmt, len);
}

int LogManager_print3(void *agent, int level, int catagory, const char *utf8, int len)
{
    (void)catagory;
    return write_line(agent, level, utf8, len);
}

/* Closes the agent's file and frees the agent. */
int LogManager_Stop(void *agent)
{
    LogAgent *a = agent;
    if (!a)
        return -1;
    pthread_mutex_lock(&g_lock);
    for (LogAgent **p = &g_agents; *p; p = &(*p)->next) {
        if (*p == a) {
            *p = a->next;
            break;
        }
    }
    close_agent(a);
    free(a);
    pthread_mutex_unlock(&g_lock);
    return 0;
}

/* Closes every agent's file. The handles stay valid; a printing agent needs SetCatagory again. */
int LogManager_Destroy(void)
{
    pthread_mutex_lock(&g_lock);
    for (LogAgent *a = g_agents; a; a = a->next)
        close_agent(a);
    pthread_mutex_unlock(&g_lock);
    return 0;
}
