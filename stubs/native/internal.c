/* Stand-in for the native side of the game's DllImport("__Internal") plug-ins, built into
 * lib__Internal.so beside the program: device info read from this machine. */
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
