/*
 * Stand-in for the Bluetooth SDK library (Lib/BradeFenBleSDK.dll) and the BGM210 USB dongle it
 * drives, neither of which is here. It answers the API calls DalviLin imports as a dongle would:
 * a scan reports the BLE instruments listed in the attached-instruments file (Attached.ini, see
 * stubs/Attached/README.md) and nothing when the file is absent; a listed instrument accepts a
 * connection and serves the instrument service with one characteristic that notifies and is written
 * (the UUIDs Config/BLE/BLEConfig.xml names for DPG2). The instrument answers a DPG telegram written
 * there, "255:R:OVER" (read version/type), with a notification "255:F:OVER:<Family of its section>\r\n";
 * it answers nothing else over the air (in the program its driver's stand-in answers for it,
 * stubs/Selbera.Comm.Devices.Facades).
 * Built by DalviLin.csproj (gcc) into out/libBradeFenBleSDK.so; DalviLin.dll.config maps it.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SL_STATUS_OK 0x0000
#define SL_STATUS_FAIL 0x0001
#define SL_STATUS_WOULD_BLOCK 0x0009

#define EVT_SCAN_REPORT 0x010500a0u
#define EVT_CONNECTION_OPENED 0x000600a0u
#define EVT_CONNECTION_CLOSED 0x010600a0u
#define EVT_CONNECTION_PARAMETERS 0x020600a0u
#define EVT_GATT_SERVICE 0x010900a0u
#define EVT_GATT_CHARACTERISTIC 0x020900a0u
#define EVT_GATT_CHARACTERISTIC_VALUE 0x040900a0u
#define EVT_GATT_PROCEDURE_COMPLETED 0x060900a0u
#define ATT_HANDLE_VALUE_NOTIFICATION 0x1b

#define MAX_GAUGES 64
#define MAX_EVENTS 512
#define MAX_CONNECTIONS 8

typedef struct { uint8_t addr[6]; } bd_addr; /* passed by value, as in the API */
typedef struct { char name[64]; char family[16]; char pid[8]; uint16_t vid; uint8_t addr[6]; int ble; } gauge_t;
typedef struct { uint32_t len; uint8_t data[300]; } event_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static event_t events[MAX_EVENTS];
static int ev_head, ev_count;
static uint8_t conn_used[MAX_CONNECTIONS + 1], conn_open[MAX_CONNECTIONS + 1];
static char conn_family[MAX_CONNECTIONS + 1][16]; /* the Family of the instrument on each connection */
static void *tx_func, *rx_func, *peek_func; /* the transport; the module is simulated here */

static void push_event(uint32_t id, const uint8_t *payload, uint32_t len)
{
    if (ev_count == MAX_EVENTS) return;
    event_t *e = &events[(ev_head + ev_count++) % MAX_EVENTS];
    uint32_t header = id | ((len & 0xff) << 8) | ((len >> 8) & 0x07);
    memcpy(e->data, &header, 4);
    memcpy(e->data + 4, payload, len);
    e->len = 4 + len;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    char *end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n')) *--end = 0;
    return s;
}

/* Attached.ini: $ATTACHED_INI, else the file beside this library. */
static FILE *open_attached(void)
{
    const char *env = getenv("ATTACHED_INI");
    if (env && *env) return fopen(env, "r");
    Dl_info info;
    char path[1024];
    if (!dladdr((void *)open_attached, &info) || !info.dli_fname) return NULL;
    snprintf(path, sizeof path, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, sizeof path - (slash ? (size_t)(slash + 1 - path) : 0), "Attached.ini");
    return fopen(path, "r");
}

/* "C0:FF:EE:00:00:01" (most significant first) to a little-endian address. */
static int parse_mac(const char *text, uint8_t addr[6])
{
    unsigned b[6];
    if (sscanf(text, "%2x%*1[:-]%2x%*1[:-]%2x%*1[:-]%2x%*1[:-]%2x%*1[:-]%2x", &b[0], &b[1], &b[2], &b[3], &b[4], &b[5]) != 6) return 0;
    for (int i = 0; i < 6; i++) addr[i] = (uint8_t)b[5 - i];
    return 1;
}

/* The BLE instruments of the file; a section without Mac gets C0:FF:EE:00:00:<section number>. */
static int read_gauges(gauge_t *gauges)
{
    FILE *f = open_attached();
    if (!f) return 0;
    char line[256];
    int count = 0, sections = 0;
    gauge_t *g = NULL;
    while (fgets(line, sizeof line, f)) {
        char *s = trim(line);
        if (*s == '[') {
            sections++;
            if (g && g->ble) count++;
            g = count < MAX_GAUGES ? &gauges[count] : NULL;
            if (g) {
                memset(g, 0, sizeof *g);
                uint8_t def[6] = { (uint8_t)sections, 0, 0, 0xEE, 0xFF, 0xC0 };
                memcpy(g->addr, def, 6);
            }
            continue;
        }
        char *eq = strchr(s, '=');
        if (!g || *s == ';' || *s == '#' || !eq) continue;
        *eq = 0;
        char *key = trim(s), *value = trim(eq + 1);
        if (!strcasecmp(key, "Ble")) { g->ble = 1; snprintf(g->name, sizeof g->name, "%s", value); }
        else if (!strcasecmp(key, "Family")) snprintf(g->family, sizeof g->family, "%s", value);
        else if (!strcasecmp(key, "Vid")) g->vid = (uint16_t)strtoul(value, NULL, 16);
        else if (!strcasecmp(key, "Pid")) snprintf(g->pid, sizeof g->pid, "%s", value);
        else if (!strcasecmp(key, "Mac")) parse_mac(value, g->addr);
    }
    if (g && g->ble) count++;
    fclose(f);
    return count;
}

/* Advertising data: flags, complete local name, manufacturer data (vid, pid, [0], address). */
static uint32_t build_adv(const gauge_t *g, uint8_t *adv)
{
    uint32_t n = 0, name_len = (uint32_t)strlen(g->name);
    adv[n++] = 2; adv[n++] = 0x01; adv[n++] = 0x06;
    adv[n++] = (uint8_t)(name_len + 1); adv[n++] = 0x09;
    memcpy(adv + n, g->name, name_len); n += name_len;
    char *end;
    unsigned long pid = strtoul(g->pid, &end, 16);
    int binary_pid = *g->pid && *end == 0 && strlen(g->pid) <= 4;
    adv[n++] = (uint8_t)(binary_pid ? 12 : 13); adv[n++] = 0xFF;
    adv[n++] = (uint8_t)g->vid; adv[n++] = (uint8_t)(g->vid >> 8);
    if (binary_pid) { adv[n++] = (uint8_t)pid; adv[n++] = (uint8_t)(pid >> 8); adv[n++] = 0; }
    else { memcpy(adv + n, g->pid, 4); n += 4; }
    for (int i = 5; i >= 0; i--) adv[n++] = g->addr[i];
    return n;
}

/* The instrument service and its characteristic, most significant byte first. */
static const uint8_t SERVICE_UUID[16] = { 0xaf, 0x66, 0x18, 0x20, 0xd1, 0x4a, 0x4b, 0x21, 0x90, 0xf8, 0x54, 0xd5, 0x8f, 0x86, 0x14, 0xf0 };
static const uint8_t CHARACTERISTIC_UUID[16] = { 0x1b, 0x6b, 0x94, 0x15, 0xff, 0x0d, 0x47, 0xc2, 0x94, 0x44, 0xa5, 0x03, 0x2f, 0x72, 0x7b, 0x2d };
#define SERVICE_HANDLE 1
#define CHARACTERISTIC_HANDLE 3

static int conn_valid(uint8_t c) { return c >= 1 && c <= MAX_CONNECTIONS && conn_used[c]; }

static void procedure_completed(uint8_t connection, uint16_t result)
{
    uint8_t p[3] = { connection, (uint8_t)result, (uint8_t)(result >> 8) };
    push_event(EVT_GATT_PROCEDURE_COMPLETED, p, 3);
}

uint32_t sl_bt_api_initialize_nonblock(void *ofunc, void *ifunc, void *pfunc)
{
    pthread_mutex_lock(&lock);
    tx_func = ofunc; rx_func = ifunc; peek_func = pfunc;
    ev_head = ev_count = 0;
    memset(conn_used, 0, sizeof conn_used);
    memset(conn_open, 0, sizeof conn_open);
    pthread_mutex_unlock(&lock);
    return SL_STATUS_OK;
}

uint32_t sl_bt_pop_event(uint8_t *message)
{
    uint32_t status = SL_STATUS_WOULD_BLOCK;
    pthread_mutex_lock(&lock);
    if (ev_count > 0) {
        memcpy(message, events[ev_head].data, events[ev_head].len);
        ev_head = (ev_head + 1) % MAX_EVENTS;
        ev_count--;
        status = SL_STATUS_OK;
    }
    pthread_mutex_unlock(&lock);
    return status;
}

uint32_t sl_bt_system_get_identity_address(uint8_t *address, uint8_t *type)
{
    memset(address, 0, 6);
    *type = 0;
    return SL_STATUS_OK;
}

uint32_t sl_bt_scanner_set_timing(uint8_t phys, uint16_t interval, uint16_t window)
{
    return interval < 4 || window < 4 || window > interval ? SL_STATUS_FAIL : SL_STATUS_OK;
}

uint32_t sl_bt_scanner_set_mode(uint8_t phys, uint8_t mode) { return mode > 1 ? SL_STATUS_FAIL : SL_STATUS_OK; }

/* Every listed BLE instrument is in range and answers the scan once. */
uint32_t sl_bt_scanner_start(uint8_t phy, uint8_t mode)
{
    static gauge_t gauges[MAX_GAUGES];
    pthread_mutex_lock(&lock);
    int count = read_gauges(gauges);
    for (int i = 0; i < count; i++) {
        uint8_t p[300], *adv = p + 18;
        p[0] = 0;                                   /* connectable scannable undirected */
        memcpy(p + 1, gauges[i].addr, 6);
        p[7] = 0;                                   /* public address */
        p[8] = 0xFF;                                /* not bonded */
        p[9] = 1; p[10] = 0; p[11] = 0xFF;           /* 1M PHY, no secondary PHY, no SID */
        p[12] = 0x7F; p[13] = (uint8_t)(int8_t)-60; /* tx power n/a, RSSI */
        p[14] = 37; p[15] = 0; p[16] = 0;            /* channel, periodic interval */
        p[17] = (uint8_t)build_adv(&gauges[i], adv);
        push_event(EVT_SCAN_REPORT, p, 18 + p[17]);
    }
    pthread_mutex_unlock(&lock);
    return SL_STATUS_OK;
}

uint32_t sl_bt_scanner_stop(void) { return SL_STATUS_OK; }

/* A listed instrument opens at once; any other address never answers (the caller times out). */
uint32_t sl_bt_connection_open(bd_addr address, uint8_t address_type, uint8_t phy, uint8_t *connection)
{
    static gauge_t gauges[MAX_GAUGES];
    uint32_t status = SL_STATUS_FAIL;
    pthread_mutex_lock(&lock);
    for (uint8_t c = 1; c <= MAX_CONNECTIONS; c++) {
        if (conn_used[c]) continue;
        conn_used[c] = 1;
        *connection = c;
        status = SL_STATUS_OK;
        int count = read_gauges(gauges);
        for (int i = 0; i < count; i++) {
            if (memcmp(gauges[i].addr, address.addr, 6)) continue;
            uint8_t p[11];
            memcpy(p, address.addr, 6);
            p[6] = address_type; p[7] = 1; p[8] = c; p[9] = 0xFF; p[10] = 0xFF; /* central, not bonded */
            push_event(EVT_CONNECTION_OPENED, p, 11);
            conn_open[c] = 1;
            memcpy(conn_family[c], gauges[i].family, sizeof conn_family[c]);
            break;
        }
        break;
    }
    pthread_mutex_unlock(&lock);
    return status;
}

uint32_t sl_bt_connection_set_parameters(uint8_t connection, uint16_t min_interval, uint16_t max_interval, uint16_t latency, uint16_t timeout, uint16_t min_ce_length, uint16_t max_ce_length)
{
    uint32_t status = SL_STATUS_FAIL;
    pthread_mutex_lock(&lock);
    if (conn_valid(connection) && conn_open[connection] && min_interval <= max_interval) {
        uint8_t p[10] = { connection, (uint8_t)max_interval, (uint8_t)(max_interval >> 8), (uint8_t)latency, (uint8_t)(latency >> 8),
                          (uint8_t)timeout, (uint8_t)(timeout >> 8), 0, 0xF7, 0x00 };  /* no security, 247-byte PDUs */
        push_event(EVT_CONNECTION_PARAMETERS, p, 10);
        status = SL_STATUS_OK;
    }
    pthread_mutex_unlock(&lock);
    return status;
}

uint32_t sl_bt_connection_close(uint8_t connection)
{
    uint32_t status = SL_STATUS_FAIL;
    pthread_mutex_lock(&lock);
    if (conn_valid(connection)) {
        uint8_t p[3] = { 0x16, 0x02, connection }; /* reason: connection terminated by local host */
        push_event(EVT_CONNECTION_CLOSED, p, 3);
        conn_used[connection] = conn_open[connection] = 0;
        status = SL_STATUS_OK;
    }
    pthread_mutex_unlock(&lock);
    return status;
}

/* Completes a GATT procedure on an open connection, after the event it reports (head, then uuid least
 * significant byte first, as on air) when uuid is given. */
static uint32_t gatt_procedure(uint8_t connection, uint16_t result, uint32_t id, const uint8_t *head, uint32_t head_len, const uint8_t *uuid)
{
    uint32_t status = SL_STATUS_FAIL;
    pthread_mutex_lock(&lock);
    if (conn_valid(connection) && conn_open[connection]) {
        if (uuid) {
            uint8_t p[32];
            memcpy(p, head, head_len);
            p[head_len] = 16;
            for (int i = 0; i < 16; i++) p[head_len + 1 + i] = uuid[15 - i];
            push_event(id, p, head_len + 17);
        }
        procedure_completed(connection, result);
        status = SL_STATUS_OK;
    }
    pthread_mutex_unlock(&lock);
    return status;
}

uint32_t sl_bt_gatt_discover_primary_services(uint8_t connection)
{
    uint8_t head[5] = { connection, SERVICE_HANDLE, 0, 0, 0 }; /* service handle, 32 bits */
    return gatt_procedure(connection, 0, EVT_GATT_SERVICE, head, 5, SERVICE_UUID);
}

uint32_t sl_bt_gatt_discover_characteristics(uint8_t connection, uint32_t service)
{
    uint8_t head[4] = { connection, CHARACTERISTIC_HANDLE, 0, 0x1A }; /* handle, 16 bits; read, write, notify */
    return gatt_procedure(connection, 0, EVT_GATT_CHARACTERISTIC, head, 4, service == SERVICE_HANDLE ? CHARACTERISTIC_UUID : NULL);
}

/* Any other handle than the characteristic's ends with ATT "invalid handle" (0x0401). */
uint32_t sl_bt_gatt_set_characteristic_notification(uint8_t connection, uint16_t characteristic, uint8_t flags)
{
    return gatt_procedure(connection, characteristic == CHARACTERISTIC_HANDLE ? 0 : 0x0401, 0, NULL, 0, NULL);
}

/* After the write completes, "255:R:OVER" (up to its line end) is answered on the characteristic with a
 * notification of the instrument's type (connection, handle, ATT opcode, offset, value length, value). */
uint32_t sl_bt_gatt_write_characteristic_value(uint8_t connection, uint16_t characteristic, uint32_t value_len, const uint8_t *value)
{
    uint32_t status = gatt_procedure(connection, characteristic == CHARACTERISTIC_HANDLE ? 0 : 0x0401, 0, NULL, 0, NULL);
    char text[256];
    snprintf(text, sizeof text, "%.*s", (int)(value_len < 255 ? value_len : 255), (const char *)value);
    text[strcspn(text, "\r\n")] = 0;
    if (status != SL_STATUS_OK || characteristic != CHARACTERISTIC_HANDLE || strcmp(text, "255:R:OVER")) return status;
    uint8_t p[7 + 255];
    pthread_mutex_lock(&lock);
    int n = snprintf((char *)p + 7, 255, "255:F:OVER:%s\r\n", conn_family[connection]);
    p[0] = connection; p[1] = CHARACTERISTIC_HANDLE; p[2] = 0; p[3] = ATT_HANDLE_VALUE_NOTIFICATION;
    p[4] = p[5] = 0; p[6] = (uint8_t)n;                          /* offset 0 */
    push_event(EVT_GATT_CHARACTERISTIC_VALUE, p, 7 + n);
    pthread_mutex_unlock(&lock);
    return status;
}
