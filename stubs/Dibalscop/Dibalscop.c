/* Stand-in for the Dibal label-scale SDK Dibalscop.dll (Windows native; it talks to the scales itself), not to be had
   here. Built by the Dalbebex feature (024) and by DalbebexRegisterApp (006) into bin/libDibalscop.so and mapped by
   their Mono dllmap configs. Only the calls they make: ItemsSend2, RegistersSend, ReadRegister, CancelReadRegister.
   There is no scale on the network: each scale address is a folder Dibalscop/<scale ip>/ beside this library, which
   holds what the scale would hold, so every program using the library sees the same scale:
     Items      the items (PLUs) the scale holds, one a line: code, PLU (direct key), price, type, barcode, name, name2
                (tab-separated); ItemsSend2 writes them (action 'D' deletes one), and so do the registers that the
                callers send for them: "AGM…" (an item record), "PB000090100<PLU>" (delete that PLU), "KH5013…" (the
                key sequence that deletes all items);
     Registers  every register sent to the scale, one a line;
     Read/      the registers the scale has for the PC (its sale tickets), one file each: ReadRegister hands them out
                in name order and removes them.
   006 declares its strings as UTF-16 (LPWStr) and its ValnoRen without pcIpAddress: its dllmap calls RegistersSendW. */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef struct { int masterAddress; const char *ipAddress; int txPort, rxPort; const char *model, *display, *section;
                 int group; const char *logsPath, *pcIpAddress; } ValnoRen;
typedef struct { char action; int itemCode, directKey; double price; const char *itemName, *itemName2; int type,
                 section, labelFormat, ean13Format, vatType; double offerPrice; const char *expiryDate, *extraDate;
                 double tare; const char *eanScanner; int productClass, productDirectNumber, alterPrice;
                 const char *textG; } DalbebexItem2;
typedef struct { const char *reg; int sendCompleted; } DalbebexRegister;
typedef struct { int masterAddress; const uint16_t *ipAddress; int txPort, rxPort; const uint16_t *model, *display,
                 *section; int group; const uint16_t *logsPath; } ValnoRenW;
typedef struct { const uint16_t *reg; int sendCompleted; } DalbebexRegisterW;

static char result[300];

/* Dibalscop/<ip> beside this library; created on first use. */
static int ScaleFolder(const char *ip, char *path, size_t size)
{
    Dl_info info;
    if (ip == NULL || *ip == 0 || strchr(ip, '/') != NULL || !dladdr((void *)ScaleFolder, &info))
        return 0;
    snprintf(path, size, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    size_t dir = slash ? (size_t)(slash - path) : 0;
    snprintf(path + dir, size - dir, "%sDibalscop", dir ? "/" : "");
    mkdir(path, 0777);
    snprintf(path + strlen(path), size - strlen(path), "/%s", ip);
    mkdir(path, 0777);
    return 1;
}

typedef struct { char **lines; int count; } ItemTable;

static void LoadItems(const char *folder, ItemTable *t)
{
    char path[4200], line[2048];
    snprintf(path, sizeof path, "%s/Items", folder);
    t->lines = NULL; t->count = 0;
    FILE *f = fopen(path, "r");
    if (!f) return;
    while (fgets(line, sizeof line, f))
    {
        t->lines = realloc(t->lines, sizeof(char *) * (t->count + 1));
        t->lines[t->count++] = strdup(line);
    }
    fclose(f);
}

static void SaveItems(const char *folder, ItemTable *t)
{
    char path[4200], temp[4200];
    snprintf(path, sizeof path, "%s/Items", folder);
    snprintf(temp, sizeof temp, "%s/Items.tmp", folder);
    FILE *f = fopen(temp, "w");
    for (int i = 0; f && i < t->count; i++)
    {
        if (t->lines[i][0]) fputs(t->lines[i], f);
        free(t->lines[i]);
    }
    if (f && fclose(f) == 0) rename(temp, path);
    free(t->lines);
}

/* Column 0 is the item code, column 1 the PLU. */
static int Column(const char *line, int column) { while (column-- && (line = strchr(line, '\t'))) line++; return line ? atoi(line) : -1; }

static void RemoveItems(ItemTable *t, int column, int value)
{
    for (int i = 0; i < t->count; i++)
        if (value < 0 || Column(t->lines[i], column) == value) t->lines[i][0] = 0;
}

static void PutItem(ItemTable *t, int code, int plu, const char *price, int type, const char *barcode, const char *name, const char *name2)
{
    char line[2048];
    snprintf(line, sizeof line, "%d\t%d\t%s\t%d\t%s\t%s\t%s\n", code, plu, price, type, barcode ? barcode : "", name ? name : "", name2 ? name2 : "");
    RemoveItems(t, 0, code);
    t->lines = realloc(t->lines, sizeof(char *) * (t->count + 1));
    t->lines[t->count++] = strdup(line);
}

/* Copies n characters (not bytes) of UTF-8 text from *p, trailing blanks dropped. */
static void Take(const char **p, int n, char *out)
{
    char *o = out;
    while (n-- > 0 && **p)
        do *o++ = *(*p)++; while ((**p & 0xC0) == 0x80);
    while (o > out && o[-1] == ' ') o--;
    *o = 0;
}

static int Characters(const char *s) { int n = 0; for (; *s; s++) n += (*s & 0xC0) != 0x80; return n; }

/* What the scale does with a register besides keeping it. "AGM" code(6) PLU(3, or 4 from 1000) price(7) name(20)
   name2(20) type(1) section(4) "00" item code(2) zeros(26) barcode(13) "00000" alter price(1) zeros(15). */
static void ApplyRegister(ItemTable *t, const char *reg)
{
    char code[32], plu[32], price[32], name[128], name2[128], type[8], skip[64], barcode[32];
    if (strncmp(reg, "KH5013", 6) == 0)
        RemoveItems(t, 0, -1);
    else if (strncmp(reg, "PB000090100", 11) == 0)
        RemoveItems(t, 1, atoi(reg + 11));
    else if (strncmp(reg, "AGM", 3) == 0)
    {
        const char *p = reg + 3;
        int pluWidth = Characters(reg) > 128 ? 4 : 3;
        Take(&p, 6, code); Take(&p, pluWidth, plu); Take(&p, 7, price); Take(&p, 20, name); Take(&p, 20, name2);
        Take(&p, 1, type); Take(&p, 34, skip); Take(&p, 13, barcode);
        snprintf(price, sizeof price, "%d", atoi(price));
        PutItem(t, atoi(code), atoi(plu), price, atoi(type), barcode, name, name2);
    }
}

static const char *Send(const char **ips, int numberScales, const DalbebexItem2 *items, int numberItems, const char **regs, int numberRegisters)
{
    for (int s = 0; s < numberScales; s++)
    {
        char folder[4096], path[4200], price[64];
        ItemTable t;
        if (!ScaleFolder(ips[s], folder, sizeof folder))
            return snprintf(result, sizeof result, "ERROR: no scale at address '%s'", ips[s] ? ips[s] : ""), result;
        snprintf(path, sizeof path, "%s/.lock", folder);
        int lock = open(path, O_CREAT | O_RDWR, 0666);
        flock(lock, LOCK_EX);
        LoadItems(folder, &t);
        for (int i = 0; i < numberItems; i++)
        {
            snprintf(price, sizeof price, "%.2f", items[i].price);
            if (items[i].action == 'D')
                RemoveItems(&t, 0, items[i].itemCode);
            else
                PutItem(&t, items[i].itemCode, items[i].directKey, price, items[i].type, items[i].eanScanner, items[i].itemName, items[i].itemName2);
        }
        snprintf(path, sizeof path, "%s/Registers", folder);
        FILE *log = numberRegisters ? fopen(path, "a") : NULL;
        for (int i = 0; i < numberRegisters; i++)
        {
            if (log) fprintf(log, "%s\n", regs[i] ? regs[i] : "");
            if (regs[i]) ApplyRegister(&t, regs[i]);
        }
        if (log) fclose(log);
        SaveItems(folder, &t);
        close(lock);
    }
    return "OK";
}

const char *ItemsSend2(const ValnoRen *myScales, int numberScales, const DalbebexItem2 *myItems, int numberItems, int showWindow, int closeTime)
{
    const char *ips[numberScales > 0 ? numberScales : 1];
    for (int s = 0; s < numberScales; s++) ips[s] = myScales[s].ipAddress;
    return Send(ips, numberScales, myItems, numberItems, NULL, 0);
}

const char *RegistersSend(const ValnoRen *myScales, int numberScales, const DalbebexRegister *myRegisters, int numberRegisters, int showWindow, int closeTime)
{
    const char *ips[numberScales > 0 ? numberScales : 1], *regs[numberRegisters > 0 ? numberRegisters : 1];
    for (int s = 0; s < numberScales; s++) ips[s] = myScales[s].ipAddress;
    for (int i = 0; i < numberRegisters; i++) regs[i] = myRegisters[i].reg;
    return Send(ips, numberScales, NULL, 0, regs, numberRegisters);
}

static char *Utf8(const uint16_t *w)
{
    size_t n = 0;
    while (w && w[n]) n++;
    char *s = malloc(n * 3 + 1), *o = s;
    for (size_t i = 0; i < n; i++)
    {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) *o++ = c;
        else if (c < 0x800) { *o++ = 0xC0 | c >> 6; *o++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *o++ = 0xE0 | c >> 12; *o++ = 0x80 | (c >> 6 & 0x3F); *o++ = 0x80 | (c & 0x3F); }
        else { *o++ = 0xF0 | c >> 18; *o++ = 0x80 | (c >> 12 & 0x3F); *o++ = 0x80 | (c >> 6 & 0x3F); *o++ = 0x80 | (c & 0x3F); }
    }
    *o = 0;
    return s;
}

/* 006's RegistersSend; its string result is freed by the caller's marshaller. */
char *RegistersSendW(const ValnoRenW *myScales, int numberScales, const DalbebexRegisterW *myRegisters, int numberRegisters, int showWindow, int closeTime)
{
    char *ips[numberScales > 0 ? numberScales : 1], *regs[numberRegisters > 0 ? numberRegisters : 1];
    for (int s = 0; s < numberScales; s++) ips[s] = Utf8(myScales[s].ipAddress);
    for (int i = 0; i < numberRegisters; i++) regs[i] = Utf8(myRegisters[i].reg);
    char *answer = strdup(Send((const char **)ips, numberScales, NULL, 0, (const char **)regs, numberRegisters));
    for (int s = 0; s < numberScales; s++) free(ips[s]);
    for (int i = 0; i < numberRegisters; i++) free(regs[i]);
    return answer;
}

/* Waits for the next register the scale at scaleIpAddress has for the PC: 1 and the register (130 characters) when
   there is one, 0 when there is none within timeOut tenths of a second. (Tenths: the feature calls it with 10 in a loop
   that holds its one lock on this library, and sends its queued items between two calls after gathering them for 1 s.) */
int ReadRegister(int *serverHandle, char *reg, const char *scaleIpAddress, int scalePortTx, const char *pcIpAddress, int pcPortRx, int timeOut, const char *pathLogs)
{
    char folder[4096], path[4400], first[256];
    if (!ScaleFolder(scaleIpAddress, folder, sizeof folder))
        return 0;
    if (*serverHandle == 0)
        *serverHandle = pcPortRx;
    snprintf(folder + strlen(folder), sizeof folder - strlen(folder), "/Read");
    mkdir(folder, 0777);
    for (long waited = 0; waited <= timeOut * 100L; waited += 100)
    {
        DIR *dir = opendir(folder);
        struct dirent *e;
        first[0] = 0;
        while (dir && (e = readdir(dir)))
            if (e->d_name[0] != '.' && (first[0] == 0 || strcmp(e->d_name, first) < 0))
                snprintf(first, sizeof first, "%s", e->d_name);
        if (dir) closedir(dir);
        if (first[0])
        {
            snprintf(path, sizeof path, "%s/%s", folder, first);
            FILE *f = fopen(path, "rb");
            size_t n = f ? fread(reg, 1, 130, f) : 0;
            if (f) fclose(f);
            memset(reg + n, ' ', 130 - n);
            unlink(path);
            return 1;
        }
        struct timespec pause = { 0, 100000000 };
        nanosleep(&pause, NULL);
    }
    return 0;
}

int CancelReadRegister(int *serverHandle, const char *pathLogs)
{
    *serverHandle = 0;
    return 1;
}
