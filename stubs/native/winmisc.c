/* Stand-in (stubs/): the rest of the kernel32/user32 entry points in libzystub.so.
 * GetPrivateProfileString / GetPrivateProfileSectionNames read real INI files;
 * EnumDisplayDevices / EnumDisplaySettings / ChangeDisplaySettings(Ex) report and keep the
 * modes of the X screens (one display per screen of $DISPLAY, e.g. Xvfb's, or per Xinerama screen
 * when Xinerama is on, as Mono's Screen.AllScreens lists them; a monitor's DeviceString is Mono's
 * name for its screen, and with Xinerama its DeviceName begins with that name, so that Screen.DeviceName
 * finds it as on Windows); enumerating a monitor seeds its
 * Enum\DISPLAY\<id>\<instance>\Device Parameters EDID in Mono's registry. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <dlfcn.h>
#include <stdint.h>

/* ---------------------------------------------------------------- INI files */
static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Appends s (with its NUL) to a double-NUL list; returns 0 when it no longer fits. */
static int add(char *buf, int size, int *len, const char *s)
{
    int l = (int)strlen(s);
    if (*len + l + 2 > size) { int room = size - 2 - *len; if (room > 0) { memcpy(buf + *len, s, room); *len += room; } buf[(*len)++] = 0; buf[*len] = 0; return 0; }
    memcpy(buf + *len, s, l + 1);
    *len += l + 1;
    buf[*len] = 0;
    return 1;
}

static int profile(const char *section, const char *key, const char *def, char *ret, int size, const char *file, int names_only)
{
    char path[1024], line[2048], cur[512] = "";
    int len = 0, found = 0;
    if (size <= 0) return 0;
    snprintf(path, sizeof path, "%s", file ? file : "");
    for (char *p = path; *p; p++) if (*p == '\\') *p = '/';
    ret[0] = 0;
    if (size > 1) ret[1] = 0;
    FILE *f = fopen(path, "r");
    while (f && fgets(line, sizeof line, f)) {
        char *l = trim(line);
        if (*l == ';' || *l == '#' || !*l) continue;
        if (*l == '[') {
            char *e = strchr(l, ']');
            if (e) *e = 0;
            snprintf(cur, sizeof cur, "%s", trim(l + 1));
            if ((names_only || !section) && !add(ret, size, &len, cur)) break;
            continue;
        }
        if (names_only || !section || strcasecmp(cur, section)) continue;
        char *eq = strchr(l, '=');
        if (eq) *eq = 0;
        char *k = trim(l);
        if (!key) { if (!add(ret, size, &len, k)) break; continue; }
        if (!eq || strcasecmp(k, key)) continue;
        char *v = trim(eq + 1);
        size_t vl = strlen(v);
        if (vl >= 2 && (v[0] == '"' || v[0] == '\'') && v[vl - 1] == v[0]) { v[vl - 1] = 0; v++; }
        snprintf(ret, size, "%s", v);
        found = 1;
        break;
    }
    if (f) fclose(f);
    if (names_only || !section || !key) return len;
    if (!found) {
        char d[1024];
        snprintf(d, sizeof d, "%s", def ? def : "");
        snprintf(ret, size, "%s", trim(d));
    }
    return (int)strlen(ret);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *file)
{
    return profile(section, key, def, ret, size, file, 0);
}

int GetPrivateProfileSectionNames(char *buf, int size, const char *file) { return profile(NULL, NULL, NULL, buf, size, file, 1); }
int GetPrivateProfileSectionNamesA(char *buf, int size, const char *file) { return profile(NULL, NULL, NULL, buf, size, file, 1); }

/* ---------------------------------------------------------------- displays */
typedef struct { int cb; char DeviceName[32], DeviceString[128]; int StateFlags; char DeviceID[128], DeviceKey[128]; } DISPLAY_DEVICE;
typedef struct {
    char dmDeviceName[32]; short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra; int dmFields;
    int dmPositionX, dmPositionY, dmDisplayOrientation, dmDisplayFixedOutput;
    short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate; char dmFormName[32]; short dmLogPixels;
    int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
} DEVMODE;

#define MAXSCREENS 8
static struct { int w, h, x, y, orientation; } screens[MAXSCREENS];
static int nscreens = -1, xinerama;

int zy_reg_seed(const char *key, const char *values);          /* winapi.c */

static void probe(void)
{
    if (nscreens >= 0) return;
    nscreens = 0;
    void *x11 = dlopen("libX11.so.6", RTLD_LAZY), *xin = dlopen("libXinerama.so.1", RTLD_LAZY);
    void *(*open_display)(const char *) = x11 ? (void *(*)(const char *))dlsym(x11, "XOpenDisplay") : NULL;
    void *dpy = open_display ? open_display(NULL) : NULL;
    int (*active)(void *) = xin ? (int (*)(void *))dlsym(xin, "XineramaIsActive") : NULL;
    if (dpy && active && (xinerama = active(dpy))) {         /* the screens Mono reports as "Display <n>" */
        typedef struct { int number; short x, y, w, h; } xinerama_screen;
        xinerama_screen *(*query)(void *, int *) = (xinerama_screen *(*)(void *, int *))dlsym(xin, "XineramaQueryScreens");
        int n = 0;
        xinerama_screen *xs = query(dpy, &n);
        for (int i = 0; i < n && nscreens < MAXSCREENS; i++, nscreens++) {
            screens[i].w = xs[i].w; screens[i].h = xs[i].h; screens[i].x = xs[i].x; screens[i].y = xs[i].y;
        }
        ((int (*)(void *))dlsym(x11, "XFree"))(xs);
        ((int (*)(void *))dlsym(x11, "XCloseDisplay"))(dpy);
    } else if (dpy) {
        int (*count)(void *) = (int (*)(void *))dlsym(x11, "XScreenCount");
        int (*width)(void *, int) = (int (*)(void *, int))dlsym(x11, "XDisplayWidth");
        int (*height)(void *, int) = (int (*)(void *, int))dlsym(x11, "XDisplayHeight");
        int (*close_display)(void *) = (int (*)(void *))dlsym(x11, "XCloseDisplay");
        int x = 0;
        for (int i = 0; i < count(dpy) && nscreens < MAXSCREENS; i++, nscreens++) {
            screens[i].w = width(dpy, i); screens[i].h = height(dpy, i); screens[i].x = x;
            x += screens[i].w;
        }
        close_display(dpy);
    }
}

/* A display by its Windows name (\\.\DISPLAY1 ...) or by Mono's Screen.DeviceName ("Display 0" ..., or
 * "Mono MWF Primary Display" without Xinerama). */
static int screen_of(const char *name)
{
    int n = 0;
    if (name && strcmp(name, "Mono MWF Primary Display") == 0) n = 1;
    else if (name && sscanf(name, "Display %d", &n) == 1) n++;
    else if (!name || sscanf(name, "\\\\.\\DISPLAY%d", &n) != 1) return -1;
    return n < 1 || n > nscreens ? -1 : n - 1;
}

/* The monitor's EDID: header, manufacturer "XSC", product code = screen, EDID 1.4, name descriptor. */
static void seed_edid(int s, const char *id, const char *instance)
{
    static const char b64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    uint8_t e[128] = { 0, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0, (24 << 2) | (19 >> 3), ((19 & 7) << 5) | 3, (uint8_t)s, 0 };
    char key[300], values[400], *v = values, name[16];
    e[18] = 1; e[19] = 4;
    for (int d = 54; d < 126; d += 18) e[d + 3] = 0x10;     /* dummy descriptors ... */
    e[75] = 0xfc;                                            /* ... but the second: the monitor name */
    memset(e + 77, ' ', 13);
    memcpy(e + 77, name, snprintf(name, sizeof name, "X screen %d\n", s % 1000));
    uint8_t sum = 0;
    for (int i = 0; i < 127; i++) sum += e[i];
    e[127] = (uint8_t)-sum;
    v += sprintf(v, "<value name=\"EDID\"\ntype=\"bytearray\">");
    for (int i = 0; i < 128; i += 3) {
        uint32_t w = e[i] << 16 | (i + 1 < 128 ? e[i + 1] << 8 : 0) | (i + 2 < 128 ? e[i + 2] : 0);
        for (int j = 0; j < 4; j++) *v++ = j <= 128 - i ? b64[(w >> (18 - 6 * j)) & 63] : '=';
    }
    sprintf(v, "</value>\n");
    snprintf(key, sizeof key, "SYSTEM\\CurrentControlSet\\Enum\\DISPLAY\\%s\\%s\\Device Parameters", id, instance);
    zy_reg_seed(key, values);
}

int EnumDisplayDevices(const char *device, uint32_t index, DISPLAY_DEVICE *dd, uint32_t flags)
{
    probe();
    int cb = dd->cb;
    memset(dd, 0, sizeof *dd);
    dd->cb = cb;
    if (!device || !*device) {                               /* adapters */
        if ((int)index >= nscreens) return 0;
        snprintf(dd->DeviceName, 32, "\\\\.\\DISPLAY%u", index + 1);
        snprintf(dd->DeviceString, 128, "X11 screen %u", index);
        dd->StateFlags = 1 | (index == 0 ? 4 : 0);           /* ATTACHED_TO_DESKTOP, PRIMARY_DEVICE */
        snprintf(dd->DeviceID, 128, "PCI\\VEN_0000&DEV_0000&SUBSYS_00000000&REV_00");
        snprintf(dd->DeviceKey, 128, "\\Registry\\Machine\\System\\CurrentControlSet\\Control\\Video\\{00000000-0000-0000-0000-000000000000}\\%04u", index);
        return 1;
    }
    int s = screen_of(device);
    if (s < 0 || index > 0) return 0;                        /* one monitor per screen */
    if (xinerama)                                            /* it begins with Mono's name for its screen, as on Windows with the screen's */
        snprintf(dd->DeviceName, 32, "Display %d\\\\.\\DISPLAY%d\\Monitor0", s, s + 1);
    else snprintf(dd->DeviceName, 32, "%s\\Monitor0", device);
    if (xinerama) snprintf(dd->DeviceString, 128, "Display %d", s);   /* the monitor is named as Mono names its screen */
    else snprintf(dd->DeviceString, 128, s ? "X11 screen %d" : "Mono MWF Primary Display", s);
    dd->StateFlags = 1 | 2;                                  /* ACTIVE, ATTACHED */
    char id[16], instance[32];
    snprintf(id, sizeof id, "XSC%04d", s);
    snprintf(instance, sizeof instance, "5&0&0&UID%d", 4352 + s);
    if (flags & 1)                                           /* EDD_GET_DEVICE_INTERFACE_NAME: GUID_DEVINTERFACE_MONITOR */
        snprintf(dd->DeviceID, 128, "\\\\?\\DISPLAY#%s#%s#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}", id, instance);
    else
        snprintf(dd->DeviceID, 128, "MONITOR\\%s\\{4d36e96e-e325-11ce-bfc1-08002be10318}\\%04d", id, s);
    seed_edid(s, id, instance);
    snprintf(dd->DeviceKey, 128, "\\Registry\\Machine\\System\\CurrentControlSet\\Control\\Class\\{4d36e96e-e325-11ce-bfc1-08002be10318}\\%04d", s);
    return 1;
}

int EnumDisplaySettings(const char *device, int mode, DEVMODE *dm)
{
    probe();
    int s = device ? screen_of(device) : 0;
    if (s < 0 || s >= nscreens || mode >= 1) return 0;       /* the current mode is the only one */
    short size = dm->dmSize;
    memset(dm, 0, sizeof *dm);
    snprintf(dm->dmDeviceName, 32, "\\\\.\\DISPLAY%d", s + 1);
    dm->dmSize = size ? size : (short)sizeof *dm;
    dm->dmFields = 0x00000020 | 0x00000080 | 0x00040000 | 0x00080000 | 0x00100000 | 0x00400000; /* POSITION ORIENTATION BPP W H FREQ */
    dm->dmPositionX = screens[s].x; dm->dmPositionY = screens[s].y;
    dm->dmDisplayOrientation = screens[s].orientation;
    int swap = screens[s].orientation & 1;
    dm->dmPelsWidth = swap ? screens[s].h : screens[s].w;
    dm->dmPelsHeight = swap ? screens[s].w : screens[s].h;
    dm->dmBitsPerPel = 24; dm->dmDisplayFrequency = 60;
    return 1;
}

int ChangeDisplaySettingsEx(const char *device, DEVMODE *dm, void *hwnd, int flags, void *param)
{
    (void)hwnd; (void)flags; (void)param;
    probe();
    int s = device ? screen_of(device) : 0;
    if (s < 0 || s >= nscreens) return -5;                   /* DISP_CHANGE_BADPARAM */
    if (!dm) return 0;
    if (dm->dmFields & 0x80) screens[s].orientation = dm->dmDisplayOrientation & 3;
    if (dm->dmFields & 0x20) { screens[s].x = dm->dmPositionX; screens[s].y = dm->dmPositionY; }
    return 0;                                                /* DISP_CHANGE_SUCCESSFUL */
}

int ChangeDisplaySettings(DEVMODE *dm, int flags) { return ChangeDisplaySettingsEx(NULL, dm, NULL, flags, NULL); }
