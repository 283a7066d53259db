/* Stand-in (stubs/): the simulated ZXY touch controllers shared by libzystub.so (the Windows
 * entry points) and the zystub control/serial tool. No real hardware is involved. */
#ifndef ZYSIM_H
#define ZYSIM_H
#include <stdint.h>

#define ZY_VID 0x14C8
#define ZY_MAXDEV 8

typedef struct {
    const char *name;          /* ZXY500 ... */
    uint16_t pid_app, pid_bl;
    int family;                /* 0 multi-touch (ZXY500 style), 1 ZXY100 style, 2 button controller (ZXYBC1) */
    const char *hw, *fw, *bl, *proc;
    uint8_t nx, ny;
} zy_model;

/* What is kept in $ZYSTUB_DIR/<model>_<n>.state, shared by every process. */
typedef struct {
    uint32_t magic;
    uint8_t  bl_mode;          /* 1: running the bootloader */
    uint8_t  data_mode;        /* MsgCode of the active data mode, 0 = none */
    uint8_t  reset_code;
    uint8_t  spare;
    int64_t  gone_from_ms;     /* off the bus from gone_from to gone_until while re-enumerating */
    int64_t  gone_until_ms;    /* (reset, bootloader switch): handles opened before go stale */
    uint32_t boots;
    uint32_t flash_writes, equalisations, downloads;
    int64_t  boot_ms;
    uint16_t config[256];
    uint16_t asic[256];
    uint16_t display_area[4];
    uint8_t  touchpad[10];
    uint8_t  vbuttons[16][14];
    char     fw[24];           /* application firmware version string */
    uint32_t serial_number;    /* the ZXY100's serial number (SET_SERIAL_NUMBER, advanced settings report) */
} zy_state;

typedef struct {
    int model;                 /* index in zy_models */
    int n;                     /* 1, 2 ... for several of one model */
    char key[16];              /* instance key, e.g. 7&2e540b96 */
    char serial[25];
    char location[32];
    uint16_t options;          /* option bits its firmware adds, e.g. 0x0040 pressure sensing (MODEL+pressure) */
} zy_dev;

/* Process-local bootloader / reply / stream state of one device. */
typedef struct {
    uint8_t  reply[64]; int reply_len;
    uint32_t code_size, received;
    uint16_t crc;
    uint8_t  tail[4]; int tail_len;
    int64_t  last_stream_ms; uint32_t frame;
} zy_session;

extern const zy_model zy_models[];
int64_t zy_now_ms(void);
const char *zy_dir(void);
int zy_attached(zy_dev *devs, int max);          /* devices plugged in (file or env) */
int zy_dev_from_name(const char *spec, zy_dev *d);
void zy_load(const zy_dev *d, zy_state *st);
void zy_save(const zy_dev *d, const zy_state *st);
int zy_present(const zy_dev *d, const zy_state *st); /* on the bus now */
uint16_t zy_crc16(const uint8_t *p, int n, uint16_t crc);

/* One request in, at most one reply out (returns its length, 0 = none).
 * app: a full application frame (STX..ETX). bl: raw bootloader bytes. */
int zy_app_request(const zy_dev *d, zy_state *st, zy_session *s, const uint8_t *frame, int len, int serial, uint8_t *out);
int zy_bl_request(const zy_dev *d, zy_state *st, zy_session *s, const uint8_t *data, int len, uint8_t *out);
/* Next data-mode report (63 bytes for USB input report 6, or a whole broadcast frame on serial). */
int zy_stream(const zy_dev *d, zy_state *st, zy_session *s, int serial, uint8_t *out);
#endif
