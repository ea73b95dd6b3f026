/* Stand-in for Windows' user32.dll, built as libuser32.so: Mono looks for "user32.dll" under that
 * name on LD_LIBRARY_PATH. There is no Windows window manager here, so both calls that FormConsole
 * makes to drag its borderless window report success and do nothing. */

int ReleaseCapture(void)
{
    return 1;
}

int SendMessage(void *hWnd, int msg, int wParam, int lParam)
{
    return 0;
}
