/* Stand-in for Windows' user32.dll (the window manager these machines lack): the one window's
   rectangle and show state, each change printed on standard output. */
#include <stdio.h>

static int x, y, width, height, showCommand;

int GetForegroundWindow(void) { return 1; }

int MoveWindow(int window, int newX, int newY, int newWidth, int newHeight, int repaint)
{
    x = newX; y = newY; width = newWidth; height = newHeight;
    printf("window %d moved to %d,%d, %dx%d\n", window, x, y, width, height);
    fflush(stdout);
    return 1;
}

int ShowWindowAsync(int window, int command)
{
    showCommand = command;
    printf("window %d shown with command %d\n", window, showCommand);
    fflush(stdout);
    return 1;
}
