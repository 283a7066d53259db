/* Stand-in (stubs/): the simulated ZXY touch controllers. Answers the application protocol
 * (framed requests, one reply each), the bootloader byte protocol with the firmware download,
 * and produces the raw-data / touch streams while a data mode is on. Device settings live in
 * $ZYSTUB_DIR/<model>_<n>.state so a SET in one process is read by a GET in the next. */
#define _GNU_SOURCE
#include "zysim.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <math.h>
#include <time.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/file.h>
#include <sys/stat.h>

const zy_model zy_models[] = {
    { "ZXY100", 0x0005, 0x000A, 1, "ZXY100-U-OFF-64-A",  "501.35",   "2.10", "05", 32, 32 },
    { "ZXY110", 0x0009, 0x000D, 1, "ZXY110-U-OFF-96-A",  "501.35",   "2.10", "05", 48, 48 },
    { "ZXY150", 0x0014, 0x0015, 0, "ZXY150-U-OFF-64-A",  "04.09.30", "3.02", "05", 24, 16 },
    { "ZXY200", 0x0006, 0x000B, 0, "ZXY200-U-OFF-64-A",  "04.09.30", "3.02", "05", 80, 48 },
    { "ZXY300", 0x0007, 0x000C, 0, "ZXY300-U-OFF-64-A",  "04.09.30", "3.02", "05", 24, 16 },
    { "ZXY500", 0x0016, 0x0017, 0, "ZXY500-U-OFF-128-A", "04.09.30", "3.02", "05", 80, 48 },
    { "ZXYBC1", 0x001C, 0x001D, 2, "ZXYBC1-U-OFF-0-A",   "01.00.05", "3.02", "05", 4, 4 },
    { 0 }
};

enum { ACK = 0x06, NAK = 0x15, RESPONSE = 0x6A, BROADCAST = 0x68 };

int64_t zy_now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_REALTIME, &t);
    return (int64_t)t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

const char *zy_dir(void)
{
    static char dir[512];
    const char *e = getenv("ZYSTUB_DIR");
    snprintf(dir, sizeof dir, "%s", (e && *e) ? e : "/tmp/zystub");
    mkdir(dir, 0777);
    return dir;
}

static uint32_t hash(const char *s, int n)
{
    uint32_t h = 2166136261u ^ (uint32_t)n;
    while (*s) { h ^= (uint8_t)*s++; h *= 16777619u; }
    return h;
}

int zy_dev_from_name(const char *spec, zy_dev *d)
{
    char name[16] = { 0 };
    int n = 1;
    sscanf(spec, "%15[^:+]:%d", name, &n);
    for (int i = 0; zy_models[i].name; i++) {
        if (strcasecmp(name, zy_models[i].name) == 0 && n > 0) {
            uint32_t h = hash(zy_models[i].name, n);
            d->model = i; d->n = n;
            d->options = strcasestr(spec, "+pressure") && zy_models[i].family == 0 ? 0x0040 : 0;
            snprintf(d->key, sizeof d->key, "7&%08x", h);
            snprintf(d->serial, sizeof d->serial, "%08X%08X%08X", h, h * 2654435761u, 0x5A590000u + i * 16 + n);
            snprintf(d->location, sizeof d->location, "Port_#%04d.Hub_#0001", (i + 1) * 10 + n);
            return 1;
        }
    }
    return 0;
}

/* The attached controllers: $ZYSTUB_DIR/attached if it exists, else $ZYSTUB_DEVICES, else a ZXY500 and a ZXY100. */
int zy_attached(zy_dev *devs, int max)
{
    char buf[1024] = { 0 }, path[600];
    snprintf(path, sizeof path, "%s/attached", zy_dir());
    FILE *f = fopen(path, "r");
    if (f) { size_t r = fread(buf, 1, sizeof buf - 1, f); buf[r] = 0; fclose(f); }
    else snprintf(buf, sizeof buf, "%s", getenv("ZYSTUB_DEVICES") ? getenv("ZYSTUB_DEVICES") : "ZXY500 ZXY100");
    int count = 0;
    for (char *save = NULL, *tok = strtok_r(buf, " ,;\t\r\n", &save); tok && count < max; tok = strtok_r(NULL, " ,;\t\r\n", &save))
        if (zy_dev_from_name(tok, &devs[count])) count++;
    return count;
}

static void defaults(const zy_dev *d, zy_state *st)
{
    const zy_model *m = &zy_models[d->model];
    memset(st, 0, sizeof *st);
    st->magic = 0x5A595354;
    st->boot_ms = zy_now_ms();
    st->reset_code = 1;
    snprintf(st->fw, sizeof st->fw, "%s", m->fw);
    st->serial_number = hash(d->serial, 0);
    if (m->family == 1) {
        static const uint16_t c[] = { 1, 2, 20, 40, 4096, 4096, 3, 2, 3, 2, 20, 10, 1, 0, 1, 0, 0, 0, 0, 0, 4, 0, 10, 5, 0xFF };
        memcpy(st->config, c, sizeof c);
    } else if (m->family == 2) {  /* LEDs static blue (hue, saturation, value of 255ths); rainbow and fade at standard speed */
        st->config[1] = st->config[5] = 170; st->config[2] = st->config[6] = 255; st->config[3] = st->config[7] = 255;
        st->config[9] = 6000; st->config[11] = 2000; st->config[13] = 10; st->config[16] = 4;   /* button key: HID usage 4, 'A' */
    } else {
        st->config[0] = 30; st->config[1] = 60; st->config[6] = 3; st->config[7] = 20;
        st->config[8] = 10; st->config[45] = 10; st->config[215] = 1;
        if (d->options & 0x0040) { st->config[28] = 21; st->config[29] = 19; }  /* pressure smoothing, scaling */
        st->config[58] = 1;                                  /* multi-sensor: one row of panels */
    }
}

static void state_path(const zy_dev *d, char *path, size_t n)
{
    snprintf(path, n, "%s/%s_%d.state", zy_dir(), zy_models[d->model].name, d->n);
}

void zy_load(const zy_dev *d, zy_state *st)
{
    char path[600];
    state_path(d, path, sizeof path);
    int fd = open(path, O_RDONLY);
    if (fd >= 0) {
        flock(fd, LOCK_SH);
        ssize_t r = read(fd, st, sizeof *st);
        flock(fd, LOCK_UN);
        close(fd);
        if (r == (ssize_t)sizeof *st && st->magic == 0x5A595354) return;
    }
    defaults(d, st);
}

void zy_save(const zy_dev *d, const zy_state *st)
{
    char path[600];
    state_path(d, path, sizeof path);
    int fd = open(path, O_WRONLY | O_CREAT, 0666);
    if (fd < 0) return;
    flock(fd, LOCK_EX);
    if (write(fd, st, sizeof *st) != (ssize_t)sizeof *st) perror("zystub: state");
    flock(fd, LOCK_UN);
    close(fd);
}

int zy_present(const zy_dev *d, const zy_state *st)
{
    int64_t now = zy_now_ms();
    (void)d;
    return now < st->gone_from_ms || now >= st->gone_until_ms;
}

uint16_t zy_crc16(const uint8_t *p, int n, uint16_t crc)
{
    while (n-- > 0) {
        crc ^= (uint16_t)(*p++ << 8);
        for (int i = 0; i < 8; i++) crc = (crc & 0x8000) ? (uint16_t)((crc << 1) ^ 0x1021) : (uint16_t)(crc << 1);
    }
    return crc;
}

static int frame(uint8_t *out, uint8_t type, uint8_t code, const uint8_t *payload, int n)
{
    out[0] = 0x02; out[1] = (uint8_t)(5 + n); out[2] = type; out[3] = code;
    if (n) memcpy(out + 4, payload, n);
    uint16_t crc = zy_crc16(out + 1, 3 + n, 0);
    out[4 + n] = crc & 0xFF; out[5 + n] = crc >> 8; out[6 + n] = 0x03;
    return 7 + n;
}

static int ack(uint8_t *out, uint8_t code, uint8_t what) { return frame(out, RESPONSE, code, &what, 1); }

static void put16(uint8_t *p, uint16_t v) { p[0] = v & 0xFF; p[1] = v >> 8; }
static void putf(uint8_t *p, float f) { memcpy(p, &f, 4); }

static float version_float(const char *s)
{
    int a = 0, b = 0, c = 0;
    int k = sscanf(s, "%d.%d.%d", &a, &b, &c);
    return k == 3 ? a + b / 100.0f + c / 10000.0f : (float)atof(s);
}

static const char *version_string(const zy_dev *d, const zy_state *st, int id)
{
    const zy_model *m = &zy_models[d->model];
    switch (id) {
    case 0: return m->bl;
    case 1: return st->fw;
    case 2: return m->hw;
    case 3: return "STANDARD";
    case 4: return m->proc;
    case 5: return d->serial;
    }
    return NULL;
}

/* The finger, as `zystub finger` left it in $ZYSTUB_DIR/finger: "down" holds it on the sensor's centre,
 * "up" keeps it off, "auto" (or no file) goes round a circle: down for 2 s, up for 1 s. */
static int finger(int64_t t, uint16_t *x, uint16_t *y)
{
    char path[600], mode[8] = "auto";
    snprintf(path, sizeof path, "%s/finger", zy_dir());
    FILE *f = fopen(path, "r");
    if (f) { if (!fgets(mode, sizeof mode, f)) mode[0] = 'a'; fclose(f); }
    if (mode[0] == 'd' || mode[0] == 'u') { *x = *y = 2048; return mode[0] == 'd'; }
    double a = (t % 3000) / 2000.0 * 6.2831853;
    *x = (uint16_t)(2048 + 1200 * cos(a));
    *y = (uint16_t)(2048 + 1200 * sin(a));
    return (t % 3000) < 2000;
}

/* The sensor, as `zystub sensor` left it in $ZYSTUB_DIR/sensor: "off" loses it (the controller goes fail-safe). */
static int sensor_off(void)
{
    char path[600], mode[8] = "on";
    snprintf(path, sizeof path, "%s/sensor", zy_dir());
    FILE *f = fopen(path, "r");
    if (f) { if (!fgets(mode, sizeof mode, f)) mode[0] = 0; fclose(f); }
    return strncmp(mode, "off", 3) == 0;
}

/* The sensor's noise: a ripple of a few counts on every raw value. A wire is live (noisy) when its
 * ripple reaches the noise threshold; a frame scans every wire once, so the frame rate follows the wire count. */
#define ZY_NOISE_THRESHOLD 10
#define ZY_WIRE_SCAN_US 25
static int ripple(uint32_t frame, int i) { return (int)((frame + i) % 7); }

static uint16_t live_wires(int n)
{
    uint32_t f = (uint32_t)(zy_now_ms() / 10);
    uint16_t live = 0;
    for (int i = 0; i < n; i++) live += ripple(f, i) >= ZY_NOISE_THRESHOLD;
    return live;
}

/* The finger's pressure: the cells under it (3 x 3, 150 over the baseline, as in the raw data) pressed in and out
 * over each 2 s stroke, averaged over the last config[28] (smoothing) frames of 10 ms, times config[29] (scaling) / 100. */
static uint16_t pressure(const zy_state *st, int64_t t)
{
    uint16_t x, y;
    double sum = 0;
    int frames = st->config[28] + 1;
    for (int k = 0; k < frames; k++)
        if (finger(t - 10 * k, &x, &y)) sum += 9 * 150 * sin((t - 10 * k) % 3000 / 2000.0 * 3.14159265);
    double w = sum / frames * st->config[29] / 100;
    return (uint16_t)(w > 65535 ? 65535 : w < 0 ? 0 : w);
}

/* Multi-sensor (EDGE): with several ZXY500s attached, the first is the primary and each drives a panel. */
static int edge_panels(const zy_dev *d)
{
    zy_dev devs[ZY_MAXDEV];
    int n = zy_attached(devs, ZY_MAXDEV), panels = 0, first = -1;
    for (int i = 0; i < n; i++)
        if (devs[i].model == d->model) { panels++; if (first < 0) first = i; }
    return strcmp(zy_models[d->model].name, "ZXY500") == 0 && panels > 1 && devs[first].n == d->n ? panels : 0;
}

static uint16_t status_value(const zy_dev *d, const zy_state *st, int id)
{
    const zy_model *m = &zy_models[d->model];
    uint16_t x, y;
    uint32_t up = (uint32_t)((zy_now_ms() - st->boot_ms) / 1000);
    if (m->family == 1) {
        switch (id) {
        case 0x00: return 0x23;
        case 0x01: return 0x41;
        case 0x02: return (uint16_t)finger(zy_now_ms(), &x, &y);
        case 0x03: return up & 0xFFFF;
        case 0x04: return up >> 16;
        case 0x05: return (uint16_t)st->flash_writes;
        case 0x12: return 100;
        case 0x14: return (uint16_t)st->equalisations;
        case 0x1C: return 1;
        case 0x1D: return 0x0012;
        case 0x21: return st->reset_code;
        }
        return 0;
    }
    if (m->family == 2) {   /* button controller: [0] config count, [1] status count, [3] flash writes, [4] reset, [7] buttons, [12] 24 V supply in mV */
        switch (id) {
        case 0: return 17;
        case 1: return 23;
        case 3: return (uint16_t)st->flash_writes;
        case 4: return st->reset_code;
        case 5: return up & 0xFFFF;
        case 6: return up >> 16;
        case 7: return 1;
        case 12: return 24000;
        case 17: case 18: case 19: case 20: case 21: case 22: return (uint16_t)(hash(d->serial, id) & 0xFFFF);
        }
        return 0;
    }
    switch (id) {
    case 2: return (uint16_t)(st->data_mode ? finger(zy_now_ms(), &x, &y) : 0);
    case 0: case 224: case 225: return finger(zy_now_ms(), &x, &y) ? 300 : 10;  /* signal levels */
    case 7: return (uint16_t)(m->nx * m->ny);                                 /* active cells */
    case 226: finger(zy_now_ms(), &x, &y); return y;                          /* signal position */
    case 227: finger(zy_now_ms(), &x, &y); return x;
    case 231: return 1500;                                                    /* average signal level */
    case 4: return live_wires(m->ny);                                         /* live rows, columns */
    case 5: return live_wires(m->nx);
    case 6: return (uint16_t)(1000000 / ((m->nx + m->ny) * ZY_WIRE_SCAN_US)); /* raw frames per second */
    case 8: return 1;                                                         /* connected wires, numbered from 1 */
    case 9: return m->nx;
    case 10: return 1;
    case 11: return m->ny;
    case 15: return 68;
    case 16: return 62;
    case 17: case 18: case 19: case 20: case 21: case 22: return (uint16_t)(hash(d->serial, id) & 0xFFFF);
    case 24: return (uint16_t)st->boots + 1;
    case 27: return 16;
    case 29: return (uint16_t)st->equalisations;
    case 30: return st->reset_code;
    case 213: return (uint16_t)st->flash_writes;
    case 215: return 0x0012 | d->options | (edge_panels(d) ? 0x0200 : 0);     /* option bits, 0x0200: video walls */
    case 35: return d->options & 0x0040 ? pressure(st, zy_now_ms()) : 0;     /* region weight */
    case 223: return 0x0002 | (sensor_off() ? 0x0004 : finger(zy_now_ms(), &x, &y) ? 1 << 7 : 0);  /* indicators: touch (bits 7-9 = 1: touched), fail-safe (bit 2) */
    case 34: return sensor_off() ? 0x0200 : 0;                               /* fail-safe reason: NO_SENSOR */
    case 58: case 61: return edge_panels(d) > 0;                              /* CPU / panel options: the primary */
    case 59: case 60: {                                                       /* panels down / across, config 58 rows */
        int p = edge_panels(d), rows = p && st->config[58] && p % st->config[58] == 0 ? st->config[58] : 1;
        return (uint16_t)(id == 59 ? (p ? rows : 0) : p / rows);
    }
    case 217: return m->ny;
    case 218: return m->nx;
    case 221: return up & 0xFFFF;
    case 222: return up >> 16;
    case 236: return 43;
    case 237: return 50;
    }
    return 0;
}

/* Leaves the bus 100 ms from now (time to read the answer), for ms. */
static void rebooting(zy_state *st, int64_t ms, uint8_t reset_code)
{
    st->gone_from_ms = zy_now_ms() + 100;
    st->gone_until_ms = st->gone_from_ms + ms;
    st->boots++;
    st->data_mode = 0;
    st->boot_ms = st->gone_until_ms;
    st->reset_code = reset_code;
}

int zy_app_request(const zy_dev *d, zy_state *st, zy_session *s, const uint8_t *f, int len, int serial, uint8_t *out)
{
    const zy_model *m = &zy_models[d->model];
    uint8_t p[64] = { 0 };
    (void)s;
    if (len < 7 || f[0] != 0x02 || f[1] < 5 || f[1] + 2 > len || f[f[1] + 1] != 0x03 || f[2] != 0x66) return 0;
    int n = f[1] - 5;
    uint8_t code = f[3];
    const uint8_t *in = f + 4;
    if (zy_crc16(f + 1, 3 + n, 0) != (uint16_t)(f[4 + n] | f[5 + n] << 8)) return ack(out, NAK, code);
    uint8_t id = n > 0 ? in[0] : 0;
    switch (code) {
    case 0x47: /* PING */
        return ack(out, ACK, code);
    case 0x48: /* ECHO */
        return frame(out, RESPONSE, 0x48, in, n > 0 ? 1 : 0);
    case 0x49: { /* GET_VERSIONS_REPORT */
        putf(p, m->family == 1 ? (float)atof(m->name + 3) : version_float(m->hw + 3));
        putf(p + 4, version_float(st->fw));
        putf(p + 8, version_float(m->bl));
        p[12] = serial ? 1 : 2; p[13] = m->nx; p[14] = m->ny; p[15] = 1;
        for (int i = 0; i < 12; i++) p[16 + i] = (uint8_t)(hash(d->serial, i) & 0xFF);
        return frame(out, RESPONSE, 0x49, p, 28);
    }
    case 0x4A: /* GET_BASIC_SETTINGS */
        p[0] = 1; p[1] = (uint8_t)st->config[1]; p[2] = (uint8_t)st->config[2]; p[3] = (uint8_t)st->config[3];
        return frame(out, RESPONSE, 0x4A, p, 4);
    case 0x4B: { /* GET_ADVANCED_SETTINGS */
        static const uint8_t ids[19] = { 6, 7, 8, 10, 11, 18, 12, 14, 15, 16, 17, 0, 9, 19, 24, 21, 22, 23, 20 };
        memcpy(p, &st->serial_number, 4); put16(p + 4, st->config[4]); put16(p + 6, st->config[5]);
        for (int i = 0; i < 19; i++) p[8 + i] = (uint8_t)st->config[ids[i]];
        return frame(out, RESPONSE, 0x4B, p, 27);
    }
    case 0x4C: { /* GET_SYSTEM_REPORT */
        uint32_t up = (uint32_t)((zy_now_ms() - st->boot_ms) / 1000);
        memcpy(p, &up, 4); put16(p + 4, (uint16_t)st->flash_writes);
        /* then 8 noise counters and 3 spare words: config byte at 28, fps, recovery events, equalisations */
        p[28] = 0; put16(p + 29, 100); put16(p + 31, 0); put16(p + 33, (uint16_t)st->equalisations);
        return frame(out, RESPONSE, 0x4C, p, 35);
    }
    case 0x64: /* RESET_SYSTEM_REPORT */
        st->flash_writes = 0; st->equalisations = 0; st->boot_ms = zy_now_ms();
        return ack(out, ACK, code);
    case 0x4D: /* SET_CONFIG_PARAM_VALUE */
        if (n < 3) return ack(out, NAK, code);
        st->config[id] = (uint16_t)(in[1] | in[2] << 8);
        st->flash_writes++;
        return ack(out, ACK, code);
    case 0x4E: /* GET_CONFIG_PARAM_VALUE */
        p[0] = id; put16(p + 1, st->config[id]);
        return frame(out, RESPONSE, 0x4E, p, 3);
    case 0x71: /* GET_STATUS_VALUE */
        p[0] = id; put16(p + 1, status_value(d, st, id));
        return frame(out, RESPONSE, 0x71, p, 3);
    case 0x4F: { /* GET_VERSION_STRING_ID */
        const char *v = version_string(d, st, id);
        if (!v) return ack(out, NAK, code);
        p[0] = id; int l = (int)strlen(v); if (l > 55) l = 55;
        memcpy(p + 1, v, l);
        return frame(out, RESPONSE, 0x4F, p, l + 2);
    }
    case 0x25: /* READ_VIA_SPI */
        p[0] = id; put16(p + 1, st->asic[id]);
        return frame(out, RESPONSE, 0x50, p, 3);
    case 0x22: /* SSM320_SEND_VIA_SPI */
        if (n >= 3) st->asic[id] = (uint16_t)(in[1] | in[2] << 8);
        return ack(out, ACK, code);
    case 0x3F: /* SET_TOUCH_MODE: the ZXY100 sends touch reports (and leaves raw mode) */
        if (m->family != 1) return ack(out, ACK, code);
        /* fall through */
    case 0x40: case 0x51: case 0x52: case 0x53: case 0x54: case 0x55: case 0x56: case 0x57: /* data modes */
        if (id) st->data_mode = code; else if (st->data_mode == code) st->data_mode = 0;
        return ack(out, ACK, code);
    case 0x41: { /* GET_SINGLE_TOUCH_DATA */
        uint16_t x, y;
        p[0] = finger(zy_now_ms(), &x, &y) ? 7 : 0;
        return frame(out, RESPONSE, 0x41, p, 1);
    }
    case 0x42: /* GET_SINGLE_RAW_DATA */
    {
        uint8_t mode = st->data_mode;
        st->data_mode = 0x40;
        zy_stream(d, st, s, 0, p);
        st->data_mode = mode;
        return frame(out, RESPONSE, 0x42, p, 57);
    }
    case 0x3E: /* FORCE_EQUALIZATION */
        st->equalisations++;
        return ack(out, ACK, code);
    case 0x29: { /* RESTORE_FACTORY_SETTINGS */
        zy_state keep = *st;
        defaults(d, st);
        st->boots = keep.boots; st->boot_ms = keep.boot_ms; st->flash_writes = keep.flash_writes + 1;
        snprintf(st->fw, sizeof st->fw, "%s", keep.fw);
        st->serial_number = keep.serial_number;
        return ack(out, ACK, code);
    }
    case 0x2E: st->config[0] = id; return ack(out, ACK, code);                     /* SET_DEVICE_MODE */
    case 0x2A: st->config[1] = id; return ack(out, ACK, code);                     /* SET_COARSE_SENSITIVITY */
    case 0x2B: st->config[2] = id; st->config[3] = n > 1 ? in[1] : st->config[3]; return ack(out, ACK, code);
    case 0x38: st->config[6] = id; return ack(out, ACK, code);                     /* SET_FLEXI_TAIL_POSITION */
    case 0x39: st->config[15] = id; st->config[16] = n > 1 ? in[1] : 0; return ack(out, ACK, code);
    case 0x3B: st->config[18] = id; return ack(out, ACK, code);                    /* SET_POINT_CLICK_MODE */
    case 0x2C: case 0x2D: case 0x2F: case 0x30: case 0x32: case 0x36: case 0x3A:  /* ZXY100 setters of one byte */
        if (m->family != 1) break;
        st->config[code == 0x2C ? 7 : code == 0x2D ? 8 : code == 0x2F ? 10 : code == 0x30 ? 11 : code == 0x32 ? 12 : code == 0x36 ? 9 : 17] = id;
        return ack(out, ACK, code);
    case 0x28: /* SET_FRAME_AVERAGING_SAMPLES: custom averaging on/off, samples */
        if (m->family != 1 || n < 2) break;
        st->config[19] = id; st->config[20] = in[1];
        return ack(out, ACK, code);
    case 0x33: case 0x34: /* SET_X_RESOLUTION, SET_Y_RESOLUTION */
        if (m->family != 1 || n < 2) break;
        st->config[code == 0x33 ? 4 : 5] = (uint16_t)(in[0] | in[1] << 8);
        return ack(out, ACK, code);
    case 0x35: /* SET_SERIAL_NUMBER: two shorts, low first */
        if (m->family != 1 || n < 4) break;
        st->serial_number = (uint32_t)(in[0] | in[1] << 8 | in[2] << 16 | (uint32_t)in[3] << 24);
        return ack(out, ACK, code);
    case 0x3C: st->config[24] = id; return ack(out, ACK, code);                    /* SET_NOISE_FILTER_MASK */
    case 0x67: /* SET_TOUCH_CALIBRATION_DATA: 8 x u16 into the calibration params */
        for (int i = 0; i + 1 < n && i < 16; i += 2)
            st->config[(m->family == 1 ? 0x2F : 11) + i / 2] = (uint16_t)(in[i] | in[i + 1] << 8);
        return ack(out, ACK, code);
    case 0x97: /* UPDATE_VIRTUAL_BUTTON_DEFINITION */
        memcpy(st->vbuttons[id & 15], in, n > 14 ? 14 : n);
        return ack(out, ACK, code);
    case 0x98: /* GET_VIRTUAL_BUTTON_DEFINITION */
        memcpy(p, st->vbuttons[id & 15], 14); p[0] = id;
        return frame(out, RESPONSE, 0x98, p, 15);
    case 0x99: memset(st->vbuttons, 0, sizeof st->vbuttons); return ack(out, ACK, code);
    case 0x9C: memcpy(st->display_area, in, n > 8 ? 8 : n); return ack(out, ACK, code);
    case 0x9D: memcpy(p, st->display_area, 8); return frame(out, RESPONSE, 0x9D, p, 8);
    case 0x9E: memcpy(st->touchpad, in, n > 10 ? 10 : n); return ack(out, ACK, code);
    case 0x9F: memcpy(p, st->touchpad, 10); return frame(out, RESPONSE, 0x9F, p, 10);
    case 0x96: /* PEEK */
        p[0] = (uint8_t)(hash(d->serial, n > 0 ? in[0] : 0) & 0xFF);
        return frame(out, RESPONSE, 0x96, p, 1);
    case 0x3D: case 0x9B: /* CONTROLLER_RESET: answer, then drop off the bus for a second */
        rebooting(st, 1000, 2);
        return ack(out, ACK, code);
    case 0x63: case 0xB3: /* START_BOOTLOADER_FROM_APPLICATION: no answer, comes back as the bootloader */
        rebooting(st, 300, 3);
        st->bl_mode = 1;
        return 0;
    case 0x43: case 0x6F: case 0x78: case 0x79: case 0x82: case 0x83: case 0x84:
    case 0xB4: case 0xB5: case 0xB6: case 0xB7: case 0xB8: case 0xB9: case 0xBA:
        if (code == 0x84) st->flash_writes++;
        return ack(out, ACK, code);
    }
    return ack(out, NAK, code);
}

int zy_bl_request(const zy_dev *d, zy_state *st, zy_session *s, const uint8_t *in, int len, uint8_t *out)
{
    const zy_model *m = &zy_models[d->model];
    memset(out, 0, 64);
    if (s->code_size && s->received < s->code_size) { /* a 64-byte block of the image */
        uint32_t left = s->code_size - s->received, take = left < 64 ? left : 64;
        s->crc = zy_crc16(in, (int)take, s->crc);
        for (uint32_t i = take; i < 64 && i < (uint32_t)len && s->tail_len < 4; i++) s->tail[s->tail_len++] = in[i];
        s->received += take;
        if (s->received < s->code_size) { out[0] = 0x02; return 2; }
        s->code_size = 0;
        if (s->tail_len == 4 && (uint16_t)(s->tail[2] | s->tail[3] << 8) != s->crc) { out[0] = 0x06; return 2; }
        st->downloads++;
        out[0] = 0x03;
        return 2;
    }
    switch (in[0]) {
    case 0x04: out[0] = 0x04; return 2;                          /* PING */
    case 0x05: {                                                 /* GET_BL_VERSIONS */
        float v = version_float(m->bl);
        out[0] = 0x05; memcpy(out + 1, &v, 4);
        for (int i = 0; i < 12; i++) out[5 + i] = (uint8_t)(hash(d->serial, i) & 0xFF);
        return 17;
    }
    case 0x4F: {                                                 /* version string */
        const char *v = version_string(d, st, len > 1 ? in[1] : 0);
        out[0] = 0x4F; out[1] = len > 1 ? in[1] : 0;
        if (v) snprintf((char *)out + 2, 56, "%s", v);
        return 64;
    }
    case 0x01: case 0x0A: case 0x0B: {                           /* DOWNLOAD header */
        uint32_t size = len >= 5 ? (uint32_t)(in[1] | in[2] << 8 | in[3] << 16 | (uint32_t)in[4] << 24) : 0;
        if (size == 0) { out[0] = 0x01; return 2; }
        s->code_size = size; s->received = 0; s->crc = 0; s->tail_len = 0;
        out[0] = 0xAA; return 2;
    }
    case 0x02:                                                   /* REBOOT into the application */
        rebooting(st, 1000, 4);
        st->bl_mode = 0;
        return 0;
    case 0x65: out[0] = 0x65; out[1] = 0x01; return 10;          /* integrity test state */
    case 0x67: case 0x68: case 0x69: out[0] = in[0]; out[1] = 0xAA; return 2;
    }
    out[0] = 0x08; return 2;
}

int zy_stream(const zy_dev *d, zy_state *st, zy_session *s, int serial, uint8_t *out)
{
    const zy_model *m = &zy_models[d->model];
    int64_t t = zy_now_ms();
    uint16_t x, y;
    int down = finger(t, &x, &y);
    uint8_t p[64] = { 0 };
    int wires = m->nx + m->ny;
    s->frame++;
    if (st->data_mode == 0x40 || st->data_mode == 0x42 || (m->family == 1 && st->data_mode == 0x51)) {
        if (m->family == 1) {  /* [frameNo][wire levels X then Y][fps][touch], 62 bytes per chunk */
            uint8_t all[256];
            int k = 0;
            for (int i = 0; i < wires; i++) {
                int dist = i < m->nx ? abs(i - x * m->nx / 4096) : abs(i - m->nx - y * m->ny / 4096);
                all[k++] = (uint8_t)((down && dist < 2 ? 100 : 0) + (s->frame + i) % 5);
            }
            all[k++] = 100; all[k++] = 0; all[k++] = (uint8_t)down;
            int chunks = (k + 61) / 62, c = (int)(s->frame % chunks);
            p[0] = (uint8_t)c;
            memcpy(p + 1, all + c * 62, k - c * 62 > 62 ? 62 : k - c * 62);
        } else {               /* [column][row][cells][cell values]: one column, its cells running down the rows */
            int col = (int)(s->frame % m->nx);
            p[0] = (uint8_t)col; p[1] = 0; p[2] = m->ny;
            for (int r = 0; r < m->ny; r++) {
                int near = down && abs(col - x * m->nx / 4096) < 2 && abs(r - y * m->ny / 4096) < 2;
                p[3 + r] = (uint8_t)(30 + (near ? 150 : 0) + ripple(s->frame, r));
            }
        }
    } else if (m->family == 1 && st->data_mode != 0x53 && st->data_mode != 0x3F && st->data_mode) { /* scanned: [frameNo][u16 per wire] */
        p[0] = (uint8_t)s->frame;
        for (int i = 0; i < 31 && i < wires; i++) put16(p + 1 + 2 * i, (uint16_t)(500 + (s->frame + i) % 9));
    } else if (st->data_mode || serial) {                                    /* touch report */
        if (m->family == 1) {
            p[0] = down ? 0x07 : 0x04; put16(p + 1, x); put16(p + 3, y); p[5] = 0;
            if (serial) return frame(out, BROADCAST, 0x3F, p, 6);
        } else {
            if (down) { p[0] = 0x03; p[1] = 0; put16(p + 2, x); put16(p + 4, y); }
            p[60] = (uint8_t)down; put16(p + 61, 10);
            if (serial) return frame(out, BROADCAST, 0x01, p, 63);
        }
    } else return 0;
    if (serial) return frame(out, BROADCAST, 0x40, p, 57);
    memcpy(out, p, 63);
    return 63;
}
