/* Stand-in for BringWindowToTop of Windows' user32.dll, which Linux lacks. Built into
   libuser32.so beside TrayNotification.exe, where Mono looks for "user32.dll". MainForm
   activates the window itself after this call; the stand-in only reports success. */
int BringWindowToTop(void *hwnd)
{
    return hwnd != 0;
}
