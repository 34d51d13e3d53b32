/* Stand-in for the Windows functions the code imports, which Mono on Linux cannot find:
   user32.dll SetProcessDPIAware, ShowWindow, GetForegroundWindow, GetDC; gdi32.dll GetDeviceCaps;
   winmm.dll PlaySound, mciSendString. win32.dll.config maps those DLL names to this library. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define LOGPIXELSX 88
#define LOGPIXELSY 90

/* One screen and no windows of our own: one handle stands for the screen's DC and the window. */
static void *const screen = (void *)1;

int SetProcessDPIAware(void) { return 1; }

void *GetForegroundWindow(void) { return screen; }

void *GetDC(void *hwnd) { return screen; }

int ShowWindow(void *hwnd, int nCmdShow)
{
    printf("ShowWindow(%p, %d)\n", hwnd, nCmdShow);
    fflush(stdout);
    return 1;
}

/* The screen's DPI as libgdiplus reads it for Graphics.FromHwnd: X resource Xft.dpi, else 96. */
static int screen_dpi(void)
{
    double dpi = 96;
    void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
    void *(*open_display)(const char *) = x11 ? dlsym(x11, "XOpenDisplay") : NULL;
    char *(*get_default)(void *, const char *, const char *) = x11 ? dlsym(x11, "XGetDefault") : NULL;
    int (*close_display)(void *) = x11 ? dlsym(x11, "XCloseDisplay") : NULL;
    void *display = open_display && get_default && close_display ? open_display(NULL) : NULL;
    if (display) {
        const char *value = get_default(display, "Xft", "dpi");
        if (value)
            dpi = atof(value);
        close_display(display);
    }
    return (int)(dpi + 0.5);
}

int GetDeviceCaps(void *hdc, int index)
{
    return index == LOGPIXELSX || index == LOGPIXELSY ? screen_dpi() : 0;
}

/* No sound device: both report success. */
int64_t PlaySound(const char *fileName, int64_t module, int64_t flags) { return 1; }

int64_t mciSendString(const char *command, char *returnString, int32_t returnSize, void *callback)
{
    return 0;
}
