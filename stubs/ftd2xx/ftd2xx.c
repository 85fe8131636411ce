/*
 * Stand-in for FTDI's D2XX driver library (FTD2XX.dll) and for the test desk behind it; no FTDI code.
 * It emulates one FT232R whose EEPROM marks it as the desk ("Mivalio" / "Mivalio Updk FT-Link") and the MCU behind it:
 * - at 115200 8N1 the desk firmware: commands 'U', len, type, payload (LED, sweep, version, ping, timer, flash erase,
 *   write and read of the calibration page, page 63), replies typed as in 009's DeskMessages, an ADC frame every 20 ms
 *   and a frame on every change of the buttons or the probe;
 * - at 57600 8E1 the GD32 system bootloader (0x7F sync, 0x01 version, 0x11 read, 0x31 write, 0x44 extended erase)
 *   over the same 128 KB flash.
 * Only the FT_* functions that 009 calls are here. Tests set the desk's inputs, plug it out or deafen it through desk_*.
 * Build: gcc -shared -fPIC -pthread -o stubs/ftd2xx/libFTD2XX.dll.so stubs/ftd2xx/ftd2xx.c (see README).
 */
#include <stdint.h>
#include <string.h>
#include <pthread.h>
#include <time.h>

enum { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR, FT_INSUFFICIENT_RESOURCES,
       FT_INVALID_PARAMETER };
enum { MODE_NONE, MODE_DESK, MODE_BOOT };
enum { B_CMD, B_READ_ADDR, B_READ_LEN, B_WRITE_ADDR, B_WRITE_DATA, B_ERASE };

#define ACK 0x79
#define NACK 0x1F
#define FLASH_ORIGIN 0x08000000u
#define PAGE_SIZE 2048
#define FLASH_SIZE (64 * PAGE_SIZE)
#define DATA_PAGE 63

#pragma pack(push, 1)
typedef struct {
    uint32_t Flags, Type, ID, LocId;
    char SerialNumber[16];
    char Description[64];
    uint64_t ftHandle;
} node_t;
#pragma pack(pop)

typedef struct {
    uint32_t deviceType;
    uint16_t VendorId, ProductId;
    uint8_t SerNumEnable;
    uint16_t MaxPower;
    uint8_t SelfPowered, RemoteWakeup, PullDownEnable;
    uint8_t IsHighCurrent, UseExtOsc, Invert[8], Cbus[5], DriverType;
} eeprom_t;

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static int present = 1, opened, inited;
static uintptr_t handle = 0x1000; /* a new handle for every open */
static uint32_t baud = 9600;
static uint8_t parity;
static eeprom_t eeprom = { 5, 0x0403, 0x6001, 1, 90 };
static char manufacturer[64] = "Mivalio", manufacturerId[64] = "MV", description[64] = "Mivalio Updk FT-Link",
            serial[16] = "MV000001";
static uint8_t flash[FLASH_SIZE];
static uint8_t rx[4096];
static int rxlen;
static uint8_t cmd[600];
static int cmdlen, synced, bstate;
static uint32_t baddr;
static uint64_t t0, last_adc, sweep_start;
static uint8_t led, sweep, buttons, probe;
static int deaf; /* 1: the desk drops what it is sent; 2: the chip takes no bytes either (writes time out) */
static uint16_t adc[4] = { 2048, 2048, 1000, 500 };

static uint64_t now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static void init(void)
{
    if (inited) return;
    memset(flash, 0xFF, sizeof flash);
    t0 = now_ms();
    inited = 1;
}

static int mode(void)
{
    if (!opened) return MODE_NONE;
    if (baud == 115200 && parity == 0) return MODE_DESK;
    if (baud == 57600 && parity == 2) return MODE_BOOT;
    return MODE_NONE;
}

static void put(const void *data, int n)
{
    if (rxlen + n > (int)sizeof rx) return; /* the chip's receive buffer overflows */
    memcpy(rx + rxlen, data, n);
    rxlen += n;
}

static void put_byte(uint8_t b) { put(&b, 1); }

static void put_time(uint8_t type, uint32_t time)
{
    uint8_t m[5] = { type };
    memcpy(m + 1, &time, 4);
    put(m, 5);
}

static uint32_t ticks(void) { return (uint32_t)(now_ms() - t0); }

/* sweep of the LED flicker: 10 Hz up to 60 Hz (increase) or back down, 1 Hz per 100 ms */
static uint8_t sweep_freq(void)
{
    int step = (int)((now_ms() - sweep_start) / 100);
    if (step > 50) step = 50;
    return (uint8_t)(sweep == 1 ? 10 + step : 60 - step);
}

static void sweep_complete(void)
{
    uint8_t m[6] = { 4 };
    uint32_t time = (uint32_t)(now_ms() - sweep_start);
    memcpy(m + 1, &time, 4);
    m[5] = sweep_freq();
    put(m, 6);
    sweep = 0;
}

static void desk_tick(void)
{
    if (mode() != MODE_DESK) return;
    uint64_t now = now_ms();
    if (now - last_adc >= 20) {
        uint8_t m[9] = { 2 };
        memcpy(m + 1, adc, 8);
        put(m, 9);
        last_adc = now;
    }
    if (sweep && now - sweep_start >= 5000) sweep_complete();
}

static void desk_command(const uint8_t *p, int n)
{
    uint8_t *page = flash + DATA_PAGE * PAGE_SIZE;
    int offset = n > 1 ? p[1] * 4 : 0;
    switch (p[0]) {
    case 5: /* LED */
        if (n < 2) return;
        led = p[1];
        put((uint8_t[]){ 5, led }, 2);
        break;
    case 6: /* sweep */
        if (n < 2) return;
        sweep = p[1] <= 2 ? p[1] : 0;
        sweep_start = now_ms();
        put((uint8_t[]){ 6, p[1] }, 2);
        break;
    case 7: put((uint8_t[]){ 7, 2, 5 }, 3); break; /* firmware version 2.5 */
    case 13: put_time(13, ticks()); break;
    case 14: put_time(14, ticks()); t0 = now_ms(); break;
    case 15: if (n >= 2) put((uint8_t[]){ 15, p[1] }, 2); break;
    case 1: /* flash erase of the data page */
        memset(page, 0xFF, PAGE_SIZE);
        put((uint8_t[]){ 8, 1, 1 }, 3);
        break;
    case 2: /* flash write: word offset, data */
        if (n < 2 || (n - 2) % 4 || offset + n - 2 > PAGE_SIZE) { put((uint8_t[]){ 8, 2, 2 }, 3); break; }
        for (int i = 0; i < n - 2; i++) page[offset + i] &= p[2 + i];
        put((uint8_t[]){ 8, 2, 1 }, 3);
        break;
    case 3: /* flash read: word offset, word count */
        if (n < 3 || p[2] * 4 > 248 || offset + p[2] * 4 > PAGE_SIZE) { put((uint8_t[]){ 8, 3, 2 }, 3); break; }
        put((uint8_t[]){ 12, (uint8_t)(p[2] * 4), p[1], 0 }, 4);
        put(page + offset, p[2] * 4);
        break;
    }
}

static void desk_feed(uint8_t b)
{
    cmd[cmdlen++] = b;
    if (cmd[0] != 'U') cmdlen = 0;
    else if (cmdlen >= 2 && cmdlen == cmd[1] + 2) {
        if (cmd[1] > 0) desk_command(cmd + 2, cmd[1]);
        cmdlen = 0;
    }
}

static uint8_t xor_of(const uint8_t *p, int n)
{
    uint8_t x = 0;
    while (n--) x ^= *p++;
    return x;
}

static int flash_range(uint32_t addr, int n)
{
    return addr >= FLASH_ORIGIN && addr - FLASH_ORIGIN + n <= FLASH_SIZE;
}

static void boot_feed(uint8_t b)
{
    if (!synced) {
        if (b == 0x7F) { synced = 1; put_byte(ACK); }
        return;
    }
    cmd[cmdlen++] = b;
    int next = B_CMD, ok = 1;
    switch (bstate) {
    case B_CMD:
        if (cmdlen < 2) return;
        ok = cmd[1] == (cmd[0] ^ 0xFF);
        if (ok && cmd[0] == 0x01) { put((uint8_t[]){ ACK, 0x22, 0, 0, ACK }, 5); cmdlen = 0; return; }
        if (ok && cmd[0] == 0x11) next = B_READ_ADDR;
        else if (ok && cmd[0] == 0x31) next = B_WRITE_ADDR;
        else if (ok && cmd[0] == 0x44) next = B_ERASE;
        else ok = 0;
        break;
    case B_READ_ADDR:
    case B_WRITE_ADDR:
        if (cmdlen < 5) return;
        baddr = (uint32_t)cmd[0] << 24 | cmd[1] << 16 | cmd[2] << 8 | cmd[3];
        ok = xor_of(cmd, 4) == cmd[4] && flash_range(baddr, 1);
        next = bstate == B_READ_ADDR ? B_READ_LEN : B_WRITE_DATA;
        break;
    case B_READ_LEN:
        if (cmdlen < 2) return;
        ok = cmd[1] == (cmd[0] ^ 0xFF) && flash_range(baddr, cmd[0] + 1);
        if (ok) { put_byte(ACK); put(flash + baddr - FLASH_ORIGIN, cmd[0] + 1); cmdlen = 0; bstate = B_CMD; return; }
        break;
    case B_WRITE_DATA:
        if (cmdlen < cmd[0] + 3) return;
        ok = xor_of(cmd, cmd[0] + 2) == cmd[cmd[0] + 2] && flash_range(baddr, cmd[0] + 1);
        for (int i = 0; ok && i <= cmd[0]; i++) flash[baddr - FLASH_ORIGIN + i] &= cmd[1 + i];
        break;
    case B_ERASE: {
        if (cmdlen < 2) return;
        int pages = (cmd[0] << 8 | cmd[1]) + 1;
        if (pages <= 64) {
            if (cmdlen < 3 + 2 * pages) return;
            ok = xor_of(cmd, 2 + 2 * pages) == cmd[2 + 2 * pages];
            for (int i = 0; ok && i < pages; i++) ok = (cmd[2 + 2 * i] << 8 | cmd[3 + 2 * i]) < 64;
            for (int i = 0; ok && i < pages; i++) memset(flash + (cmd[3 + 2 * i] | cmd[2 + 2 * i] << 8) * PAGE_SIZE, 0xFF, PAGE_SIZE);
        } else ok = 0;
        break;
    }
    }
    put_byte(ok ? ACK : NACK);
    bstate = ok ? next : B_CMD;
    cmdlen = 0;
}

static int check(void *h)
{
    if ((uintptr_t)h != handle || !opened) return FT_INVALID_HANDLE;
    return present ? FT_OK : FT_IO_ERROR;
}

#define LOCKED(body) { int st; pthread_mutex_lock(&mu); init(); body; pthread_mutex_unlock(&mu); return st; }

uint32_t FT_CreateDeviceInfoList(uint32_t *num) LOCKED(*num = present; st = FT_OK)

uint32_t FT_GetDeviceInfoList(node_t *dest, uint32_t *num) LOCKED(
    *num = present;
    if (present) {
        memset(dest, 0, sizeof *dest);
        dest->Flags = opened;
        dest->Type = eeprom.deviceType;
        dest->ID = (uint32_t)eeprom.VendorId << 16 | eeprom.ProductId;
        dest->LocId = 0x21;
        memcpy(dest->SerialNumber, serial, 16);
        memcpy(dest->Description, description, 64);
        dest->ftHandle = opened ? handle : 0;
    }
    st = FT_OK)

uint32_t FT_Open(int index, void **h) LOCKED(
    st = !present || index != 0 ? FT_DEVICE_NOT_FOUND : opened ? FT_DEVICE_NOT_OPENED : FT_OK;
    if (st == FT_OK) {
        opened = 1;
        *h = (void *)++handle;
        baud = 9600;
        parity = 0;
        rxlen = cmdlen = synced = 0;
        bstate = B_CMD;
    })

uint32_t FT_Close(void *h) LOCKED(st = (uintptr_t)h == handle && opened ? FT_OK : FT_INVALID_HANDLE; if (st == FT_OK) opened = 0)

static void copy_string(char *dst, const char *src, int size)
{
    if (src) { memset(dst, 0, size); memcpy(dst, src, strnlen(src, size)); }
}

uint32_t FT_EEPROM_Read(void *h, void *data, uint32_t size, char *m, char *mid, char *d, char *s) LOCKED(
    st = check(h);
    if (st == FT_OK && size != sizeof eeprom) st = FT_INVALID_PARAMETER;
    if (st == FT_OK) {
        memcpy(data, &eeprom, sizeof eeprom);
        copy_string(m, manufacturer, 64);
        copy_string(mid, manufacturerId, 64);
        copy_string(d, description, 64);
        copy_string(s, serial, 16);
    })

uint32_t FT_EEPROM_Program(void *h, void *data, uint32_t size, char *m, char *mid, char *d, char *s) LOCKED(
    st = check(h);
    if (st == FT_OK && size != sizeof eeprom) st = FT_INVALID_PARAMETER;
    if (st == FT_OK) {
        memcpy(&eeprom, data, sizeof eeprom);
        copy_string(manufacturer, m, 64);
        copy_string(manufacturerId, mid, 64);
        copy_string(description, d, 64);
        copy_string(serial, s, 16);
    })

uint32_t FT_SetLatencyTimer(void *h, uint8_t timer) LOCKED(st = check(h))
uint32_t FT_SetBaudRate(void *h, uint32_t rate) LOCKED(st = check(h); if (st == FT_OK) baud = rate)
uint32_t FT_SetDataCharacteristics(void *h, uint8_t bits, uint8_t stop, uint8_t par) LOCKED(st = check(h); if (st == FT_OK) parity = par)
uint32_t FT_SetTimeouts(void *h, uint32_t rd, uint32_t wr) LOCKED(st = check(h))
uint32_t FT_SetDtr(void *h) LOCKED(st = check(h))

uint32_t FT_GetQueueStatus(void *h, uint32_t *n) LOCKED(st = check(h); if (st == FT_OK) { desk_tick(); *n = rxlen; })

uint32_t FT_Read(void *h, uint8_t *buf, uint32_t count, uint32_t *read) LOCKED(
    st = check(h);
    if (st == FT_OK) {
        desk_tick();
        uint32_t n = count < (uint32_t)rxlen ? count : (uint32_t)rxlen;
        memcpy(buf, rx, n);
        memmove(rx, rx + n, rxlen - n);
        rxlen -= n;
        *read = n;
    })

uint32_t FT_Write(void *h, const uint8_t *buf, uint32_t count, uint32_t *written) LOCKED(
    st = check(h);
    if (st == FT_OK) {
        int m = deaf ? MODE_NONE : mode();
        for (uint32_t i = 0; i < count; i++) {
            if (m == MODE_DESK) desk_feed(buf[i]);
            else if (m == MODE_BOOT) boot_feed(buf[i]);
        }
        *written = deaf == 2 ? 0 : count;
    })

/* The desk's physical side, for tests: buttons (009's ButtonType bits), the probe, the ADC inputs, the USB cable,
 * a desk that does not answer. */
int desk_set_buttons(int state) LOCKED(
    st = 0;
    if (mode() == MODE_DESK && state != buttons) {
        uint8_t m[7] = { 1 };
        uint32_t time = ticks();
        memcpy(m + 1, &time, 4);
        m[5] = buttons;
        m[6] = (uint8_t)state;
        put(m, 7);
        if (sweep && state) sweep_complete();
    }
    buttons = (uint8_t)state)

int desk_set_probe(int state) LOCKED(
    st = 0;
    if (mode() == MODE_DESK && !state != !probe) {
        uint8_t m[7] = { 3 };
        uint32_t time = ticks();
        memcpy(m + 1, &time, 4);
        m[5] = probe;
        m[6] = state != 0;
        put(m, 7);
    }
    probe = state != 0)

int desk_set_adc(int x, int y, int sr1, int sr2) LOCKED(st = 0; adc[0] = x; adc[1] = y; adc[2] = sr1; adc[3] = sr2)

int desk_set_present(int on) LOCKED(st = 0; present = on; rxlen = cmdlen = 0)

int desk_set_deaf(int level) LOCKED(st = 0; deaf = level)
