/* Stand-in (stubs/): the Windows entry points the project calls through DllImport
 * (hid.dll, setupapi.dll, kernel32.dll, user32.dll), built as libzystub.so and mapped with
 * Mono's <dllmap>. HID discovery and I/O reach the simulated controllers of zysim.c; the
 * Windows PnP manager's Enum\USB and Enum\HID registry keys are written for them (Mono's
 * registry) when they are enumerated. The INI functions read real INI files; the display
 * functions report the X screens. */
#define _GNU_SOURCE
#include "zysim.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <errno.h>
#include <dlfcn.h>
#include <unistd.h>
#include <pthread.h>
#include <sys/stat.h>

typedef int BOOL;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
static const GUID hid_guid = { 0x4d1e55b2, 0xf16f, 0x11cf, { 0x88, 0xcb, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* ---------------------------------------------------------------- device interfaces */
typedef struct { zy_dev dev; int col; char path[160]; } iface;   /* col 0 = bootloader device */

static int iface_path(const zy_dev *d, int bl, int col, char *out, size_t n)
{
    const zy_model *m = &zy_models[d->model];
    if (bl) return snprintf(out, n, "\\\\?\\hid#vid_%04x&pid_%04x#%s&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}", ZY_VID, m->pid_bl, d->key);
    return snprintf(out, n, "\\\\?\\hid#vid_%04x&pid_%04x&col%02x#%s&0&%04x#{4d1e55b2-f16f-11cf-88cb-001111000030}", ZY_VID, m->pid_app, col, d->key, col - 1);
}

static void mkdirs(char *path)
{
    for (char *p = path + 1; *p; p++) if (*p == '/') { *p = 0; mkdir(path, 0777); *p = '/'; }
    mkdir(path, 0777);
}

/* Writes a key of HKLM (path with backslashes) and its values (<value> lines) into Mono's registry,
 * unless the key already has values there. */
int zy_reg_seed(const char *key, const char *values)
{
    const char *root = getenv("MONO_REGISTRY_PATH");
    char dir[700], file[720];
    int k = snprintf(dir, sizeof dir, "%s/LocalMachine/", root && *root ? root : "/etc/mono/registry");
    snprintf(dir + k, sizeof dir - k, "%s", key);
    for (char *p = dir + k; *p; p++) *p = *p == '\\' ? '/' : (char)tolower((unsigned char)*p);   /* Mono keeps key names lower-case */
    snprintf(file, sizeof file, "%s/values.xml", dir);
    if (access(file, F_OK) == 0) return 0;
    mkdirs(dir);
    FILE *f = fopen(file, "w");
    if (!f) return 0;
    fprintf(f, "<values>\n%s</values>\n", values);
    fclose(f);
    return 1;
}

/* What Windows' PnP manager leaves for a device: HKLM\SYSTEM\CurrentControlSet\Enum\USB\VID_…&PID_…\<serial>,
 * and Enum\HID\VID_…&PID_…&Col01\<instance>\Device Parameters (where calibration data is kept); and
 * HKLM\SOFTWARE\Microsoft\Wisp (pen and touch settings), a key every Windows holds. */
static void seed_registry(const zy_dev *d)
{
    const zy_model *m = &zy_models[d->model];
    uint16_t pids[2] = { m->pid_app, m->pid_bl };
    char key[300], values[400];
    for (int i = 0; i < 2; i++) {
        snprintf(key, sizeof key, "SYSTEM\\CurrentControlSet\\Enum\\USB\\VID_%04X&PID_%04X\\%s", ZY_VID, pids[i], d->serial);
        snprintf(values, sizeof values, "<value name=\"ParentIdPrefix\"\ntype=\"string\">7&amp;%s&amp;0</value>\n"
                 "<value name=\"LocationInformation\"\ntype=\"string\">%s</value>\n"
                 "<value name=\"DeviceDesc\"\ntype=\"string\">USB Input Device</value>\n", d->key + 2, d->location);
        zy_reg_seed(key, values);
    }
    snprintf(key, sizeof key, "SYSTEM\\CurrentControlSet\\Enum\\HID\\VID_%04X&PID_%04X&Col01\\%s&0&0000\\Device Parameters", ZY_VID, m->pid_app, d->key);
    zy_reg_seed(key, "");
    zy_reg_seed("SOFTWARE\\Microsoft\\Wisp", "");
}

/* All device interfaces on the bus right now. */
static int enumerate(iface *out, int max)
{
    zy_dev devs[ZY_MAXDEV];
    int nd = zy_attached(devs, ZY_MAXDEV), k = 0;
    for (int i = 0; i < nd; i++) {
        zy_state st;
        zy_load(&devs[i], &st);
        seed_registry(&devs[i]);
        if (!zy_present(&devs[i], &st)) continue;
        for (int col = st.bl_mode ? 0 : 1; col <= (st.bl_mode ? 0 : 6) && k < max; col++) {
            out[k].dev = devs[i]; out[k].col = col;
            iface_path(&devs[i], st.bl_mode, col, out[k].path, sizeof out[k].path);
            k++;
        }
    }
    return k;
}

/* ---------------------------------------------------------------- handles */
#define MAXH 128
#define HBASE 0x1000
typedef struct { int used; zy_dev dev; int col; int64_t opened_ms; } handle;
static handle handles[MAXH];
static struct { char id[24]; zy_session s; } sessions[ZY_MAXDEV * 2];

static zy_session *session(const zy_dev *d)
{
    char id[24];
    snprintf(id, sizeof id, "%s_%d", zy_models[d->model].name, d->n);
    for (unsigned i = 0; i < sizeof sessions / sizeof sessions[0]; i++) {
        if (!sessions[i].id[0]) snprintf(sessions[i].id, sizeof sessions[i].id, "%s", id);
        if (strcmp(sessions[i].id, id) == 0) return &sessions[i].s;
    }
    return &sessions[0].s;
}

/* The handle's device, if it is still the one that was opened (not unplugged, reset or switched). */
static handle *live(int h, zy_state *st)
{
    if (h < HBASE || h >= HBASE + MAXH || !handles[h - HBASE].used) return NULL;
    handle *hd = &handles[h - HBASE];
    zy_dev devs[ZY_MAXDEV];
    int nd = zy_attached(devs, ZY_MAXDEV), found = 0;
    for (int i = 0; i < nd; i++) found |= devs[i].model == hd->dev.model && devs[i].n == hd->dev.n;
    if (!found) return NULL;
    zy_load(&hd->dev, st);
    if (!zy_present(&hd->dev, st) || (st->gone_from_ms > hd->opened_ms && zy_now_ms() >= st->gone_from_ms)
        || (hd->col == 0) != (st->bl_mode != 0)) return NULL;
    return hd;
}

int CreateFile(const char *name, uint32_t access, uint32_t share, void *sa, uint32_t disp, uint32_t flags, uint32_t tmpl)
{
    (void)access; (void)share; (void)sa; (void)disp; (void)flags; (void)tmpl;
    iface ifs[ZY_MAXDEV * 7];
    int rc = -1;
    pthread_mutex_lock(&lock);
    int n = enumerate(ifs, ZY_MAXDEV * 7);
    for (int i = 0; i < n && rc < 0; i++) {
        if (strcmp(ifs[i].path, name) != 0) continue;
        for (int h = 0; h < MAXH; h++) {
            if (handles[h].used) continue;
            handles[h] = (handle){ 1, ifs[i].dev, ifs[i].col, zy_now_ms() };
            rc = HBASE + h;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    if (rc < 0) errno = 2; /* ERROR_FILE_NOT_FOUND */
    return rc;
}

BOOL CloseHandle(int h)
{
    if (h >= HBASE && h < HBASE + MAXH) handles[h - HBASE].used = 0;
    return 1;
}

int CreateEvent(void *sa, int manual, int initial, const char *name)
{
    static int events = 0x4000;
    (void)sa; (void)manual; (void)initial; (void)name;
    return __sync_add_and_fetch(&events, 1);
}

int CancelIo(int h) { (void)h; return 1; }
int WaitForSingleObject(int h, int ms) { (void)h; (void)ms; return 0; }

/* Input reports: report 6 on col05 while a data mode is on, report 7 (HBR) on col06 while USB_HBR_MODE is set. */
int ReadFile(int h, uint8_t *buf, int len, int *read, void *overlapped)
{
    (void)overlapped;
    zy_state st;
    int rc = 0;
    pthread_mutex_lock(&lock);
    handle *hd = live(h, &st);
    if (hd && len >= 64 && (hd->col == 5 || hd->col == 6)) {
        zy_session *s = session(&hd->dev);
        int64_t now = zy_now_ms();
        if (now - s->last_stream_ms >= 10) {
            memset(buf, 0, len);
            if (hd->col == 5 && st.data_mode && zy_stream(&hd->dev, &st, s, 0, buf + 1) > 0) { buf[0] = 6; rc = 1; }
            if (hd->col == 6 && st.config[41]) {
                buf[0] = 7; buf[1] = (uint8_t)++s->frame; buf[5] = (uint8_t)st.config[41];
                for (int i = 6; i + 1 < 64; i += 2) buf[i] = (uint8_t)(100 + (s->frame + i) % 13);
                rc = 1;
            }
            if (rc) { s->last_stream_ms = now; if (read) *read = 64; }
        }
    }
    pthread_mutex_unlock(&lock);
    if (!rc) errno = 997; /* ERROR_IO_PENDING */
    return rc;
}

BOOL WriteFile(int h, uint8_t *buf, int len, int *written, int overlapped)
{
    (void)h; (void)buf; (void)len; (void)written; (void)overlapped;
    errno = 1; /* ERROR_INVALID_FUNCTION: the collections have no output reports */
    return 0;
}

/* ---------------------------------------------------------------- hid.dll */
typedef struct { int32_t Size; uint16_t VendorID, ProductID, VersionNumber; } HIDD_ATTRIBUTES;
typedef struct { int16_t Usage, UsagePage, In, Out, Feature, Reserved[17], Counts[10]; } HIDP_CAPS;

void HidD_GetHidGuid(GUID *g) { *g = hid_guid; }

BOOL HidD_GetAttributes(int h, HIDD_ATTRIBUTES *a)
{
    zy_state st;
    pthread_mutex_lock(&lock);
    handle *hd = live(h, &st);
    if (hd) {
        a->VendorID = ZY_VID;
        a->ProductID = hd->col ? zy_models[hd->dev.model].pid_app : zy_models[hd->dev.model].pid_bl;
        a->VersionNumber = 0x0100;
    }
    pthread_mutex_unlock(&lock);
    return hd != NULL;
}

BOOL HidD_GetPreparsedData(int h, intptr_t *pp) { *pp = h; return h >= HBASE; }
BOOL HidD_FreePreparsedData(intptr_t *pp) { (void)pp; return 1; }
BOOL HidD_SetNumInputBuffers(int h, int n) { (void)n; return h >= HBASE; }
BOOL HidD_FlushQueue(int h) { return h >= HBASE; }

int HidP_GetCaps(intptr_t pp, HIDP_CAPS *c)
{
    int col = (pp >= HBASE && pp < HBASE + MAXH) ? handles[pp - HBASE].col : 4;
    memset(c, 0, sizeof *c);
    c->UsagePage = (int16_t)0xFF00; c->Usage = (int16_t)col;
    c->In = 64; c->Feature = 65;
    return 0x00110000; /* HIDP_STATUS_SUCCESS */
}

BOOL HidD_GetSerialNumberString(int h, char *buf, uint32_t len)
{
    zy_state st;
    pthread_mutex_lock(&lock);
    handle *hd = live(h, &st);
    if (hd) snprintf(buf, len, "%s", hd->dev.serial);  /* 8-bit text: Mono's PtrToStringAuto reads it so */
    pthread_mutex_unlock(&lock);
    return hd != NULL;
}

/* Feature report 5 on col04 carries application frames; report 0 on the bootloader device raw bytes. */
BOOL HidD_SetFeature(int h, uint8_t *buf, int len)
{
    zy_state st;
    BOOL ok = 0;
    pthread_mutex_lock(&lock);
    handle *hd = live(h, &st);
    if (hd && len > 1) {
        zy_session *s = session(&hd->dev);
        uint8_t out[64];
        int n = -1;
        if (hd->col == 4 && buf[0] == 5) n = zy_app_request(&hd->dev, &st, s, buf + 1, len - 1, 0, out);
        if (hd->col == 0 && buf[0] == 0) n = zy_bl_request(&hd->dev, &st, s, buf + 1, len - 1, out);
        if (n >= 0) {
            memcpy(s->reply, out, n > 0 ? n : 0);
            s->reply_len = n;
            zy_save(&hd->dev, &st);
            ok = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

BOOL HidD_GetFeature(int h, uint8_t *buf, int len)
{
    zy_state st;
    pthread_mutex_lock(&lock);
    handle *hd = live(h, &st);
    if (hd && len > 1) {
        zy_session *s = session(&hd->dev);
        memset(buf + 1, 0, len - 1);
        if (s->reply_len > 0 && ((hd->col == 4 && buf[0] == 5) || (hd->col == 0 && buf[0] == 0))) {
            memcpy(buf + 1, s->reply, s->reply_len < len - 1 ? s->reply_len : len - 1);
            s->reply_len = 0;   /* each reply once */
        }
    }
    pthread_mutex_unlock(&lock);
    return hd != NULL;
}

/* ---------------------------------------------------------------- setupapi.dll */
typedef struct { int32_t cbSize; GUID guid; int32_t Flags; intptr_t Reserved; } SP_DEVICE_INTERFACE_DATA;
typedef struct { int count; iface ifs[ZY_MAXDEV * 7]; } devset;

void *SetupDiGetClassDevs(GUID *g, const char *enumerator, int hwnd, int flags)
{
    (void)enumerator; (void)hwnd; (void)flags;
    devset *set = calloc(1, sizeof *set);
    if (set && memcmp(g, &hid_guid, sizeof *g) == 0) {
        pthread_mutex_lock(&lock);
        set->count = enumerate(set->ifs, ZY_MAXDEV * 7);
        pthread_mutex_unlock(&lock);
    }
    return set;
}

BOOL SetupDiEnumDeviceInterfaces(devset *set, int devinfo, GUID *g, int index, SP_DEVICE_INTERFACE_DATA *data)
{
    (void)devinfo;
    if (!set || index < 0 || index >= set->count) { errno = 259; return 0; } /* ERROR_NO_MORE_ITEMS */
    data->guid = *g; data->Flags = 1; data->Reserved = index;
    return 1;
}

BOOL SetupDiGetDeviceInterfaceDetail(devset *set, SP_DEVICE_INTERFACE_DATA *data, uint8_t *detail, int size, int *required, void *devinfo)
{
    (void)devinfo;
    if (!set || data->Reserved < 0 || data->Reserved >= set->count) return 0;
    const char *path = set->ifs[data->Reserved].path;
    int need = 4 + (int)strlen(path) + 1;
    if (required) *required = need;
    if (!detail || size < need) { errno = 122; return 0; } /* ERROR_INSUFFICIENT_BUFFER */
    strcpy((char *)detail + 4, path);
    return 1;
}

int SetupDiDestroyDeviceInfoList(devset *set) { free(set); return 1; }

/* ---------------------------------------------------------------- user32.dll / kernel32.dll misc */
/* RegisterDeviceNotification: as Windows does, the window gets WM_DEVICECHANGE (DBT_DEVICEARRIVAL /
 * DBT_DEVICEREMOVECOMPLETE, lParam a DEV_BROADCAST_DEVICEINTERFACE naming the interface) when a simulated
 * controller's interfaces come or go. A thread polls the bus and posts the message through Mono's
 * WinForms (XplatUI.PostMessage) in the caller's application domain, until the window is gone. The runtime does
 * not wait for the thread when the program ends (Windows' own poster is none of the program's threads), and once
 * it shuts down the thread calls in no more and leaves it. */
static void *(*mono_fn(const char *name))() { return (void *(*)())dlsym(RTLD_DEFAULT, name); }
static int not_waited_for(void *thread) { (void)thread; return 0; }
static pthread_mutex_t calling_in = PTHREAD_MUTEX_INITIALIZER;   /* one poster at a time in the runtime: two that wait on one
                                                                   * of WinForms' locks as the program exits can hang Mono */
static void *notifier(void *arg)
{
    void *hwnd = ((void **)arg)[0], *domain = ((void **)arg)[1], *thread = domain ? mono_fn("mono_thread_attach")(domain) : NULL;
    free(arg);
    if (thread) mono_fn("mono_thread_set_manage_callback")(thread, not_waited_for);
    void *image = thread ? mono_fn("mono_image_loaded")("System.Windows.Forms") : NULL, *exc = NULL;
    if (!image) return NULL;
    void *post = mono_fn("mono_class_get_method_from_name")(mono_fn("mono_class_from_name")(image, "System.Windows.Forms", "XplatUI"), "PostMessage", 4);
    void *alive = mono_fn("mono_class_get_method_from_name")(mono_fn("mono_class_from_name")(image, "System.Windows.Forms", "Hwnd"), "ObjectFromHandle", 1);
    iface now[ZY_MAXDEV * 7], *before = malloc(sizeof now);
    pthread_mutex_lock(&lock);
    int nb = enumerate(before, ZY_MAXDEV * 7);
    pthread_mutex_unlock(&lock);
    for (;;) {
        void *args[1] = { &hwnd }, *stack, *cookie = mono_fn("mono_threads_enter_gc_safe_region_unbalanced")(&stack);
        usleep(300000);   /* polling, the thread is safe for Mono's garbage collector to run beside */
        pthread_mutex_lock(&lock);
        int nn = enumerate(now, ZY_MAXDEV * 7);
        pthread_mutex_unlock(&lock);
        pthread_mutex_lock(&calling_in);
        mono_fn("mono_threads_exit_gc_safe_region_unbalanced")(cookie, &stack);
        int gone = ((int (*)(void))mono_fn("mono_runtime_is_shutting_down"))() || mono_fn("mono_runtime_invoke")(alive, NULL, args, &exc) == NULL;
        for (int pass = 0; pass < 2 && !gone; pass++)   /* removals (in before, not now), then arrivals */
            for (int i = 0; i < (pass ? nn : nb); i++) {
                iface *a = pass ? &now[i] : &before[i], *b = pass ? before : now;
                int k = 0, n = pass ? nb : nn;
                while (k < n && strcmp(a->path, b[k].path)) k++;
                if (k < n) continue;
                size_t len = strlen(a->path);
                uint8_t *bc = calloc(1, 28 + 2 * 256);      /* DEV_BROADCAST_DEVICEINTERFACE_W, kept: the window reads it later */
                int32_t size = 28 + 2 * ((int32_t)len + 1), type = 5, msg = 0x0219;
                memcpy(bc, &size, 4); memcpy(bc + 4, &type, 4); memcpy(bc + 12, &hid_guid, 16);
                memcpy(bc + 28, a->path, len);   /* one byte a char: Mono marshals a ByValArray of Char so, whatever the CharSet */
                intptr_t wparam = pass ? 0x8000 : 0x8004, lparam = (intptr_t)bc;
                void *post_args[4] = { &hwnd, &msg, &wparam, &lparam };
                mono_fn("mono_runtime_invoke")(post, NULL, post_args, &exc);
            }
        pthread_mutex_unlock(&calling_in);
        if (gone) break;
        memcpy(before, now, sizeof now);
        nb = nn;
    }
    free(before);
    mono_fn("mono_thread_detach")(thread);
    return NULL;
}
void *RegisterDeviceNotification(void *hwnd, void *filter, int flags)
{
    pthread_t t;
    void **arg = malloc(2 * sizeof(void *));
    (void)filter; (void)flags;
    arg[0] = hwnd;
    arg[1] = dlsym(RTLD_DEFAULT, "mono_domain_get") ? mono_fn("mono_domain_get")() : NULL;   /* the caller's application domain */
    if (hwnd && pthread_create(&t, NULL, notifier, arg) == 0) pthread_detach(t);
    return hwnd ? hwnd : (void *)1;
}
BOOL UnregisterDeviceNotification(void *h) { (void)h; return 1; }
BOOL AttachConsole(int pid) { (void)pid; return isatty(1) || isatty(2); }   /* the terminal is already shared */
BOOL SetProcessDPIAware(void) { return 1; }
BOOL Beep(int freq, int ms)
{
    (void)freq;
    if (isatty(2) && write(2, "\a", 1) < 0) return 0;
    usleep(ms > 0 ? (useconds_t)ms * 1000 : 0);
    return 1;
}
void *FindWindow(const char *cls, const char *title) { (void)cls; (void)title; return NULL; } /* no other instance's window */
BOOL ShowWindow(void *hwnd, int cmd) { (void)hwnd; (void)cmd; return 0; }

/* For the WMI stand-in (stubs/Wmi): the USB devices on the bus, one per line. */
int ZyStubUsbDevices(char *buf, int size)
{
    iface ifs[ZY_MAXDEV * 7];
    int len = 0;
    pthread_mutex_lock(&lock);
    int n = enumerate(ifs, ZY_MAXDEV * 7);
    pthread_mutex_unlock(&lock);
    if (size > 0) buf[0] = 0;
    for (int i = 0; i < n; i++)
        if (ifs[i].col <= 1 && len + (int)strlen(ifs[i].path) + 2 < size) len += sprintf(buf + len, "%s\n", ifs[i].path);
    return len;
}
