/* Stand-in for UART.dll, dconhart.dll and the HART analog input module behind them, for machines
   that have none. stubs.targets builds it as dconhart.dll with UART.dll a link to it, so both names
   share the open ports. The module answers at address 1 and reads its eight inputs, in mA, from
   inputs.txt in the working directory; each HART frame sent on a channel is acknowledged as is. */
#include <stddef.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

typedef unsigned char B;
typedef unsigned short U;
typedef struct { B preamble, delimeter, addr[5], cmd, data[255]; U SdataLen; } HTSendFrame;
typedef struct { B preamble, delimeter, addr[5], cmd, data[255]; U Rdatalen, response_code; } HTRecvFrame;

static B open_ports[256], wdt_enabled, wdt_times, wdt_status, sent[8];
static float input[8], value[8], high[8], low[8], zero[8], full[8] = {20, 20, 20, 20, 20, 20, 20, 20};
static int sampled;
static double last_call;
static HTSendFrame frames[8];

/* What every module call does first: an open port and address 1, else timeout_er; the watchdog
   sees the call; the inputs are read, calibrated and latched; a channel above 7 is para_mismatch_er. */
static int module(B port, short addr, int ch) {
    struct timespec t;
    FILE *f;
    if (!open_ports[port] || addr != 1) return -1;
    clock_gettime(CLOCK_MONOTONIC, &t);
    double now = t.tv_sec + t.tv_nsec / 1e9;
    if (wdt_enabled && now - last_call > wdt_times / 10.0) wdt_status = 1;
    last_call = now;
    memset(input, 0, sizeof input);
    if ((f = fopen("inputs.txt", "r"))) {
        for (int i = 0; i < 8 && fscanf(f, "%f", &input[i]) == 1; i++);
        fclose(f);
    }
    for (int i = 0; i < 8; i++) {
        value[i] = (input[i] - zero[i]) * 20.0 / (full[i] - zero[i]);
        high[i] = sampled && high[i] > value[i] ? high[i] : value[i];
        low[i] = sampled && low[i] < value[i] ? low[i] : value[i];
    }
    sampled = 1;
    return ch > 7 ? -98 : 0;
}

static U micro(float mA) { return (U)(mA * 1000.0 + .5); }

#define CALL(ch, ...) { int r = module(port, addr, ch); if (!r) { __VA_ARGS__; } return r; }
#define EACH(...) for (int i = 0; i < 8; i++) { __VA_ARGS__; }
#define LATCH (HLState ? high : low)

U Open_Com(B port, unsigned baud, char data, char parity, char stop) { open_ports[port] = 1; return 0; }
U Close_Com(B port) { open_ports[port] = 0; return 0; }
int hart_GetLibVer(void) { return 1; }

int hart_GetModuleName(B port, short addr, char *buf, short cs, U to) CALL(0, strcpy(buf, "HTSTUB"))
int hart_GetFwVersion(B port, short addr, char *buf, short cs, U to) CALL(0, strcpy(buf, "1.0"))

int hart_Send(B port, short addr, HTSendFrame *frame, B ch, short cs, U to) CALL(ch, frames[ch] = *frame, sent[ch] = 1)
int hart_Recv(B port, short addr, HTRecvFrame *frame, B ch, short cs, U to) CALL(ch,
    if (!sent[ch]) return -1;
    memcpy(frame, &frames[ch], offsetof(HTRecvFrame, Rdatalen));
    frame->delimeter |= 4, frame->Rdatalen = frames[ch].SdataLen, frame->response_code = 0)

int hart_GetWDTStatus(B port, short addr, U *status, short cs, U to) CALL(0, status[0] = wdt_status)
int hart_RstWDTStatus(B port, short addr, short cs, U to) CALL(0, wdt_status = 0)
int hart_GetWDTConfig(B port, short addr, B *enable, B *times, short cs, U to) CALL(0, enable[0] = wdt_enabled, times[0] = wdt_times)
int hart_SetWDTConfig(B port, short addr, B enable, B times, short cs, U to) CALL(0, wdt_enabled = enable, wdt_times = times)

int hart_SetZeroCal(B port, short addr, B ch, short cs, U to) CALL(ch, zero[ch] = input[ch])
int hart_SetFullCal(B port, short addr, B ch, short cs, U to) CALL(ch, full[ch] = input[ch])

int hart_ClrAllChHLVal(B port, short addr, B HLState, short cs, U to) CALL(0, EACH(LATCH[i] = value[i]))
int hart_ClrChHLVal(B port, short addr, B HLState, B ch, short cs, U to) CALL(ch, LATCH[ch] = value[ch])
int hart_ReadChHLfVal(B port, short addr, B HLState, B ch, float *v, short cs, U to) CALL(ch, v[0] = LATCH[ch])
int hart_ReadChHLhVal(B port, short addr, B HLState, B ch, U *v, short cs, U to) CALL(ch, v[0] = micro(LATCH[ch]))
int hart_ReadAllChHLfVal(B port, short addr, B HLState, float *v, short cs, U to) CALL(0, EACH(v[i] = LATCH[i]))
int hart_ReadAllChHLhVal(B port, short addr, B HLState, U *v, short cs, U to) CALL(0, EACH(v[i] = micro(LATCH[i])))

int hart_ReadChfVal(B port, short addr, B ch, float *v, short cs, U to) CALL(ch, v[0] = value[ch])
int hart_ReadChhVal(B port, short addr, B ch, U *v, short cs, U to) CALL(ch, v[0] = micro(value[ch]))
int hart_ReadAllfVal(B port, short addr, float *v, short cs, U to) CALL(0, EACH(v[i] = value[i]))
int hart_ReadAllhVal(B port, short addr, U *v, short cs, U to) CALL(0, EACH(v[i] = micro(value[i])))
