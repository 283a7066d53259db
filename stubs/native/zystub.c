/* Stand-in (stubs/): control tool of the simulated controllers, and their serial side.
 *   zystub attach ZXY500 ZXY100 ...  choose the attached controllers (MODEL or MODEL:N)
 *   zystub unplug MODEL[:N] / zystub plug MODEL[:N]   hot-plug one of them
 *   zystub list                      show what is on the bus
 *   zystub forget                    drop the kept settings (back to factory state)
 *   zystub finger down|up|auto       put the simulated finger down, lift it, or let it go round by itself
 *   zystub sensor off|on             lose the sensor (the multi-touch controllers go fail-safe, NO_SENSOR) or find it again
 *   zystub serial MODEL COMn         answer on a pseudo-terminal linked as ./COMn (and ./comn) */
#define _GNU_SOURCE
#include "zysim.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <dirent.h>
#include <fcntl.h>
#include <poll.h>
#include <pty.h>
#include <termios.h>
#include <unistd.h>

static void write_attached(zy_dev *devs, int n)
{
    char path[600];
    snprintf(path, sizeof path, "%s/attached", zy_dir());
    FILE *f = fopen(path, "w");
    if (!f) { perror(path); exit(1); }
    for (int i = 0; i < n; i++) fprintf(f, "%s:%d%s\n", zy_models[devs[i].model].name, devs[i].n, devs[i].options ? "+pressure" : "");
    fclose(f);
}

static int serve(const char *model, const char *com)
{
    zy_dev d;
    zy_session s = { 0 };
    int master, slave;
    char name[64], lower[32];
    if (!zy_dev_from_name(model, &d)) { fprintf(stderr, "unknown model %s\n", model); return 1; }
    if (openpty(&master, &slave, name, NULL, NULL) < 0) { perror("openpty"); return 1; }
    struct termios t;
    tcgetattr(slave, &t); cfmakeraw(&t); tcsetattr(slave, TCSANOW, &t);
    for (int i = 0; com[i] && i < 31; i++) { lower[i] = (char)tolower((unsigned char)com[i]); lower[i + 1] = 0; }
    unlink(com); unlink(lower);
    if (symlink(name, com) < 0 || (strcmp(com, lower) && symlink(name, lower) < 0)) { perror("symlink"); return 1; }
    printf("%s answering on %s as %s\n", zy_models[d.model].name, name, com);
    fflush(stdout);
    uint8_t buf[512], out[128];
    int have = 0;
    int64_t last_in = 0, last_touch = 0;
    for (;;) {
        struct pollfd p = { master, POLLIN, 0 };
        poll(&p, 1, 5);
        zy_state st;
        zy_load(&d, &st);
        if (p.revents & POLLIN) {
            ssize_t r = read(master, buf + have, sizeof buf - have);
            if (r > 0) { have += (int)r; last_in = zy_now_ms(); }
        }
        while (have > 0) {
            int used = 0, n = 0;
            if (!st.bl_mode) {                                   /* framed application requests */
                if (buf[0] != 0x02) used = 1;
                else if (have >= 2 && have >= buf[1] + 2) { used = buf[1] + 2; n = zy_app_request(&d, &st, &s, buf, used, 1, out); }
            } else {                                             /* raw bootloader bytes */
                static const uint8_t len[256] = { [0x01] = 7, [0x02] = 64, [0x04] = 1, [0x05] = 1, [0x0A] = 7, [0x0B] = 9,
                    [0x4F] = 2, [0x65] = 1, [0x67] = 33, [0x68] = 34, [0x69] = 11 };
                int need = (s.code_size && s.received < s.code_size) ? 64 : (len[buf[0]] ? len[buf[0]] : 1);
                if (have >= need) used = need;
                else if (zy_now_ms() - last_in > 1000) used = have;   /* a stall nudge: answer what we have */
                if (used) n = zy_bl_request(&d, &st, &s, buf, used, out);
            }
            if (!used) break;
            memmove(buf, buf + used, have - used);
            have -= used;
            zy_save(&d, &st);
            if (n > 0 && write(master, out, n) != n) perror("write");
        }
        int period = st.config[45] > 10 ? st.config[45] : 10;
        if (!st.bl_mode && zy_now_ms() - last_touch >= period) {  /* touch / data broadcasts */
            last_touch = zy_now_ms();
            int n = zy_stream(&d, &st, &s, 1, out);
            if (n > 0 && write(master, out, n) != n) perror("write");
        }
    }
}

int main(int argc, char **argv)
{
    zy_dev devs[ZY_MAXDEV], d;
    int n = zy_attached(devs, ZY_MAXDEV);
    const char *cmd = argc > 1 ? argv[1] : "list";
    if (!strcmp(cmd, "attach")) {
        n = 0;
        for (int i = 2; i < argc && n < ZY_MAXDEV; i++) if (zy_dev_from_name(argv[i], &devs[n])) n++;
        write_attached(devs, n);
    } else if ((!strcmp(cmd, "plug") || !strcmp(cmd, "unplug")) && argc > 2 && zy_dev_from_name(argv[2], &d)) {
        int k = 0;
        for (int i = 0; i < n; i++) if (devs[i].model != d.model || devs[i].n != d.n) devs[k++] = devs[i];
        if (!strcmp(cmd, "plug") && k < ZY_MAXDEV) devs[k++] = d;
        write_attached(devs, k);
    } else if (!strcmp(cmd, "forget")) {
        DIR *dir = opendir(zy_dir());
        for (struct dirent *e; dir && (e = readdir(dir));) {
            char path[800];
            snprintf(path, sizeof path, "%s/%s", zy_dir(), e->d_name);
            if (strstr(e->d_name, ".state")) unlink(path);
        }
        if (dir) closedir(dir);
    } else if ((!strcmp(cmd, "finger") && argc > 2 && (!strcmp(argv[2], "down") || !strcmp(argv[2], "up") || !strcmp(argv[2], "auto")))
               || (!strcmp(cmd, "sensor") && argc > 2 && (!strcmp(argv[2], "off") || !strcmp(argv[2], "on")))) {
        char path[600];
        snprintf(path, sizeof path, "%s/%s", zy_dir(), cmd);
        FILE *f = fopen(path, "w");
        if (!f) { perror(path); return 1; }
        fprintf(f, "%s\n", argv[2]);
        fclose(f);
    } else if (!strcmp(cmd, "serial") && argc > 3) {
        return serve(argv[2], argv[3]);
    } else if (!strcmp(cmd, "list")) {
        for (int i = 0; i < n; i++) {
            zy_state st;
            zy_load(&devs[i], &st);
            printf("%s:%d %s %s sn=%s loc=%s\n", zy_models[devs[i].model].name, devs[i].n,
                   !zy_present(&devs[i], &st) ? "re-enumerating" : st.bl_mode ? "bootloader" : "application",
                   devs[i].key, devs[i].serial, devs[i].location);
        }
    } else {
        fprintf(stderr, "usage: zystub attach MODEL... | plug MODEL | unplug MODEL | list | forget | finger down|up|auto | sensor off|on | serial MODEL COMn\n");
        return 2;
    }
    return 0;
}
