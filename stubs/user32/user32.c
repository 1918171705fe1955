/*
 * Stand-in for the two functions of Windows' user32.dll that NuiKinect calls, SendInput and
 * SetCursorPos, so that its tests run where there is no Windows. Built as libuser32.so beside the
 * test assemblies, where Mono looks for DllImport("user32.dll"). Nothing is injected: each key
 * event and each cursor move is written to standard error.
 */
#include <stdint.h>
#include <stdio.h>

#define INPUT_KEYBOARD 1
#define KEYEVENTF_EXTENDEDKEY 0x0001
#define KEYEVENTF_KEYUP 0x0002
#define KEYEVENTF_SCANCODE 0x0008

typedef struct {
    int32_t dx;
    int32_t dy;
    uint32_t mouseData;
    uint32_t dwFlags;
    uint32_t time;
    uintptr_t dwExtraInfo;
} MOUSEINPUT;

typedef struct {
    uint16_t wVk;
    uint16_t wScan;
    uint32_t dwFlags;
    uint32_t time;
    uintptr_t dwExtraInfo;
} KEYBDINPUT;

typedef struct {
    uint32_t type;
    union {
        MOUSEINPUT mi;
        KEYBDINPUT ki;
    } u;
} INPUT;

/* Like Windows: 0 when cbSize is not the size of INPUT, else the number of inputs taken. */
uint32_t SendInput(uint32_t cInputs, const INPUT *pInputs, int cbSize)
{
    if (cbSize != (int)sizeof(INPUT))
        return 0;
    for (uint32_t i = 0; i < cInputs; i++) {
        const KEYBDINPUT *ki = &pInputs[i].u.ki;
        if (pInputs[i].type != INPUT_KEYBOARD)
            continue;
        if (ki->dwFlags & KEYEVENTF_SCANCODE)
            fprintf(stderr, "SendInput: scan code 0x%s%02x %s\n",
                    (ki->dwFlags & KEYEVENTF_EXTENDEDKEY) ? "e0" : "", ki->wScan,
                    (ki->dwFlags & KEYEVENTF_KEYUP) ? "up" : "down");
        else
            fprintf(stderr, "SendInput: virtual key 0x%02x %s\n", ki->wVk,
                    (ki->dwFlags & KEYEVENTF_KEYUP) ? "up" : "down");
    }
    return cInputs;
}

int SetCursorPos(int x, int y)
{
    fprintf(stderr, "SetCursorPos: %d %d\n", x, y);
    return 1;
}
