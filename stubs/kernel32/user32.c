/*
 * Stand-in for the Windows user32 functions the program calls (BrareLia BizLogic/HotKey.cs,
 * MainForm.cs, T02Meter.cs, VirtualGEditor.cs, Dpi/Display.cs), which Mono lacks. Built as libuser32.so.
 * Mono's WinForms window handles are not Windows windows: no system-wide hot key can be
 * registered, no window style can be read, and window messages to native edit controls go
 * nowhere, and the display modes belong to the X server, so each call reports failure or nothing.
 */
int RegisterHotKey(void *hwnd, int id, unsigned int modifiers, unsigned int vk) { return 0; }

int UnregisterHotKey(void *hwnd, int id) { return 0; }

int SendMessage(void *hwnd, int msg, int wparam, const void *lparam) { return 0; }

int GetWindowLong(void *hwnd, int index) { return 0; }

void SwitchToThisWindow(void *hwnd, int alt_tab) { }

int EnumDisplaySettings(const char *device, int mode, void *devmode) { return 0; }

int ChangeDisplaySettings(void *devmode, int flags) { return -1; }
