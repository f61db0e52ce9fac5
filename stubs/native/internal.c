/* Stand-in for the native side of the game's DllImport("__Internal") plug-ins, built into
 * lib__Internal.so beside the program: device info read from this machine; an app store where
 * nothing is bought (a purchase ends unpaid, a restore finds no purchases); an analytics service
 * that records its events in analytics.log in GAME_DATA_DIR instead of sending them; a rating
 * prompt that never shows, there being no device screen. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* The user's language, two letters from LANG ("en" when unset); the caller frees it. */
char *DI_GetCurrentLanguage(void)
{
    const char *lang = getenv("LANG");
    char *out = malloc(3);
    if (lang == NULL || strlen(lang) < 2 || strcmp(lang, "C") == 0 || strncmp(lang, "C.", 2) == 0)
        lang = "en";
    out[0] = lang[0];
    out[1] = lang[1];
    out[2] = '\0';
    return out;
}

/* No music player of the device's own runs here. */
int DI_IsMusicPlaying(void)
{
    return 0;
}

/* The process's resident memory in bytes. */
int DI_GetCurrentUsedMemory(void)
{
    long pages = 0, resident = 0;
    FILE *f = fopen("/proc/self/statm", "r");
    if (f != NULL)
    {
        if (fscanf(f, "%ld %ld", &pages, &resident) != 2)
            resident = 0;
        fclose(f);
    }
    return (int)(resident * sysconf(_SC_PAGESIZE));
}

/* ---- app store: answers queue up as JSON messages that IAP_PopMessage hands out */

#define MAX_MESSAGES 64
static char *sMessages[MAX_MESSAGES];
static int sMessageCount;
static int sRestoring;

static void Post(const char *type, const char *id, const char *code)
{
    char buffer[512];
    if (sMessageCount == MAX_MESSAGES)
        return;
    snprintf(buffer, sizeof buffer, "{\"type\":\"%s\",\"id\":\"%s\",\"transaction\":\"\",\"code\":\"%s\"}", type, id, code);
    sMessages[sMessageCount++] = strdup(buffer);
}

void IAP_Initialize(void) {}

void IAP_Destroy(void)
{
    while (sMessageCount > 0)
        free(sMessages[--sMessageCount]);
    sRestoring = 0;
}

int IAP_IsAvailable(void) { return 1; }

/* The store lists no products. */
void IAP_RequestProductList(const char *json) { (void)json; }

char *IAP_GetProductList(void) { return strdup("[]"); }

/* The payment never goes through. */
int IAP_Buy(const char *productID)
{
    Post("PurchaseResponse", productID, "PaymentInvalid");
    return 1;
}

/* No earlier purchase is found. */
int IAP_RestoreTransactions(void)
{
    sRestoring = 1;
    Post("RestoreResponse", "", "Success");
    return 1;
}

char *IAP_PopMessage(void)
{
    char *message;
    if (sMessageCount == 0)
        return NULL;
    message = sMessages[0];
    memmove(sMessages, sMessages + 1, --sMessageCount * sizeof *sMessages);
    if (strstr(message, "\"RestoreResponse\"") != NULL)
        sRestoring = 0;
    return message;
}

/* No transaction is open, so there is none to finish. */
void IAP_NotifyTransaction(const char *transactionID) { (void)transactionID; }

int IAP_IsRestoring(void) { return sRestoring; }

/* ---- analytics: one line per call in analytics.log */

static void Record(const char *line)
{
    char path[4096];
    const char *dir = getenv("GAME_DATA_DIR");
    FILE *f;
    if (dir == NULL || dir[0] == '\0')
        return;
    snprintf(path, sizeof path, "%s/analytics.log", dir);
    f = fopen(path, "a");
    if (f == NULL)
        return;
    fprintf(f, "%s\n", line);
    fclose(f);
}

static void RecordEvent(const char *what, const char *name, const char *keys, const char *values, int timed)
{
    char line[2048];
    snprintf(line, sizeof line, "%s %s keys=%s values=%s timed=%d", what, name, keys, values, timed);
    Record(line);
}

void FA_StartSession(const char *apiKey, int log) { (void)apiKey; (void)log; Record("session"); }
void FA_LogEvent(const char *name) { RecordEvent("event", name, "", "", 0); }
void FA_LogEventTimed(const char *name, int timed) { RecordEvent("event", name, "", "", timed); }
void FA_LogEventWithParameters(const char *name, const char *keys, const char *values) { RecordEvent("event", name, keys, values, 0); }
void FA_LogEventWithParametersTimed(const char *name, const char *keys, const char *values, int timed) { RecordEvent("event", name, keys, values, timed); }
void FA_EndTimedEvent(const char *name) { RecordEvent("end", name, "", "", 1); }
void FA_LogPageView(void) { Record("pageview"); }
void FA_SetUserId(const char *userId) { RecordEvent("user", userId, "", "", 0); }
void FA_SetAge(int age) { char line[64]; snprintf(line, sizeof line, "age %d", age); Record(line); }
void FA_SetGender(const char *gender) { RecordEvent("gender", gender, "", "", 0); }

/* ---- rating prompt: counts what would decide when to ask, and never asks */

static int sLaunches, sSignificantEvents, sPaused;

void RM_AppLaunched(void) { ++sLaunches; }
void RM_Pause(int pause) { sPaused = pause; }
int RM_DidSignificantEvent(void) { ++sSignificantEvents; return 0; }
int RM_IsRating(void) { return 0; }
void RM_RateNow(void) {}
