using System.Runtime.InteropServices;
using UnityEngine;

public class ApplyFullscreen : MonoBehaviour
{
    public const int WM_SIZE = 0x0005;
    public const int SIZE_MAXIMIZED = 0x0002;
    public static ApplyFullscreen _instance;
    
    [DllImport("user32.dll")]
    public static extern int SendMessage(int hWnd, uint Msg, long wParam, long lParam);

    [DllImport("user32.dll")]
    private static extern int GetForegroundWindow();

    [DllImport("user32.dll")]
    private static extern int MoveWindow(int hwnd, int x, int y, int nWidth, int nHeight, int bRepaint);

    [DllImport("user32.dll", EntryPoint = "SetWindowLongA")]
    private static extern int SetWindowLong(int hwnd, int nIndex, int dwNewLong);

    [DllImport("user32.dll")]
    static extern bool ShowWindowAsync(int hWnd, int nCmdShow);

    /// <summary>
    /// Uses whichever window is in the foreground at startup, then sizes it to the current
    /// resolution and shows it maximized as a window rather than exclusive fullscreen.
    /// </summary>
    void Start()
    {
        int window = GetForegroundWindow();

        int screenWidth = Screen.width;     // ask your engine to get the resolution width and height
        int screenHeight = Screen.height;   //

        Screen.SetResolution(screenWidth, screenHeight, false);   // apply the resolution in windowed mode
        
        MoveWindow(window, 0, 0, screenWidth, screenHeight, 1);   // move the window and fit it to the screen area
        // 3 is the Win32 show-maximized command.
        ShowWindowAsync(window, 3);
    }
}
