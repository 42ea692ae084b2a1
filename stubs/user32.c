/* Stand-in for the two user32.dll functions that FormTitleBar calls, for Mono on Linux, where
   ControlLib.dll.config maps user32.dll to this library. They do nothing: a press on the title bar
   runs without an error, but the window does not move. */
#include <stdint.h>

void ReleaseCapture(void)
{
}

intptr_t SendMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    return 0;
}
