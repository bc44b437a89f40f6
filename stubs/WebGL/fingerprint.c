/* Stand-in for the page script of the WebGL build: the JavaScript plugin behind FingerprintService's
 * [DllImport("__Internal")] functions. It answers as the page does, by SendMessage to the object
 * FingerprintServiceCallbackHandler, with a fingerprint computed from this machine. SendMessage is
 * the engine's, given through RegisterSendMessage, and runs on the calling thread. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/utsname.h>

typedef void (*send_message_fn)(const char *objectName, const char *methodName, const char *value);

static send_message_fn send_message;
static const char *handler = "FingerprintServiceCallbackHandler";

void RegisterSendMessage(send_message_fn fn) { send_message = fn; }

/* 64-bit FNV-1a of text, as 16 lower-case hex digits. */
static void hash_hex(const char *text, char *out)
{
    unsigned long long h = 14695981039346656037ULL;
    for (const unsigned char *p = (const unsigned char *)text; *p; p++) { h ^= *p; h *= 1099511628211ULL; }
    sprintf(out, "%016llx", h);
}

/* First line of a file, without the newline; 0 when it cannot be read or is empty. */
static int read_line(const char *path, char *out, size_t size)
{
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    int ok = fgets(out, (int)size, f) != NULL;
    fclose(f);
    out[strcspn(out, "\r\n")] = 0;
    return ok && out[0];
}

/* Writes s into out as a JSON string (quoted, escaped). */
static char *json_str(char *out, const char *s)
{
    *out++ = '"';
    for (; *s; s++) {
        if (*s == '"' || *s == '\\') *out++ = '\\';
        if ((unsigned char)*s >= 0x20) *out++ = *s;
    }
    *out++ = '"';
    *out = 0;
    return out;
}

/* Browser-style language from the locale: en_US.UTF-8 -> en-US. */
static void language(char *out, size_t size)
{
    const char *vars[] = { "LC_ALL", "LC_MESSAGES", "LANG" };
    const char *loc = NULL;
    for (int i = 0; i < 3 && !loc; i++) { const char *v = getenv(vars[i]); if (v && *v) loc = v; }
    if (!loc || !strcmp(loc, "C") || !strncmp(loc, "C.", 2) || !strcmp(loc, "POSIX")) loc = "en_US";
    snprintf(out, size, "%s", loc);
    out[strcspn(out, ".@")] = 0;
    for (char *p = out; *p; p++) if (*p == '_') *p = '-';
}

/* IANA zone: TZ, /etc/timezone, or the target of /etc/localtime; UTC when none. */
static void timezone_name(char *out, size_t size)
{
    const char *tz = getenv("TZ");
    if (tz && *tz) { snprintf(out, size, "%s", tz[0] == ':' ? tz + 1 : tz); return; }
    if (read_line("/etc/timezone", out, size)) return;
    char link[256];
    ssize_t n = readlink("/etc/localtime", link, sizeof link - 1);
    const char *zone = n > 0 ? (link[n] = 0, strstr(link, "zoneinfo/")) : NULL;
    snprintf(out, size, "%s", zone ? zone + 9 : "UTC");
}

static void answer(int basic)
{
    struct utsname u;
    char machine_id[128], facts[512], visitor[17], request[64], agent[256], platform[160];
    char lang[64], tz[128], json[2048], *p = json;
    static unsigned counter;

    if (uname(&u) != 0) { send_message(handler, "OnFingerprintFailed", "uname failed"); return; }
    if (basic) {
        snprintf(facts, sizeof facts, "%s|%s|%s", u.sysname, u.nodename, u.machine);
    } else {
        if (!read_line("/etc/machine-id", machine_id, sizeof machine_id)
            && !read_line("/var/lib/dbus/machine-id", machine_id, sizeof machine_id)) {
            send_message(handler, "OnFingerprintFailed", "no machine id");
            return;
        }
        snprintf(facts, sizeof facts, "%s|%s", machine_id, u.nodename);
    }
    hash_hex(facts, visitor);

    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    snprintf(request, sizeof request, "%lld%03ld.%x.%u", (long long)ts.tv_sec, ts.tv_nsec / 1000000, (unsigned)getpid(), ++counter);
    snprintf(agent, sizeof agent, "Mozilla/5.0 (%s %s; %s)", u.sysname, u.release, u.machine);
    snprintf(platform, sizeof platform, "%s %s", u.sysname, u.machine);

    p += sprintf(p, "{\"visitorId\":\"%s\",\"requestId\":\"%s\",\"confidence\":{\"score\":%s},\"isBasic\":%s,\"userAgent\":",
                 visitor, request, basic ? "0.5" : "0.99", basic ? "true" : "false");
    p = json_str(p, agent);
    p += sprintf(p, ",\"platform\":");
    p = json_str(p, platform);
    if (!basic) {
        language(lang, sizeof lang);
        timezone_name(tz, sizeof tz);
        p += sprintf(p, ",\"language\":");
        p = json_str(p, lang);
        p += sprintf(p, ",\"timezone\":");
        p = json_str(p, tz);
        p += sprintf(p, ",\"touchSupport\":false");
    }
    strcpy(p, "}");
    send_message(handler, "OnFingerprintSuccess", json);
}

void InitializeFingerprint(const char *apiKey)
{
    (void)apiKey;
    send_message(handler, "OnInitialized", NULL);
}

void GetFingerprint(void) { answer(0); }

void GetBasicFingerprint(void) { answer(1); }
