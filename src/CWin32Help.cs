/*
 * Gives callers a chain for the IME open status: GetProcessWnd, then GetIme, then GetImeStatus or
 * SetImeStatus. Off Windows the window handle is zero, so each later step returns zero or false,
 * or does nothing.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 視窗輸入法(IME)控制: Windows 上呼叫 user32/imm32; 其他系統沒有IME, 一律回報關閉
/// </summary>
public static class CWin32Help
{
	[DllImport("user32.dll")]
	private static extern IntPtr GetActiveWindow();
	[DllImport("imm32.dll")]
	private static extern IntPtr ImmGetContext(IntPtr hWnd);
	[DllImport("imm32.dll")]
	private static extern bool ImmGetOpenStatus(IntPtr hIMC);
	[DllImport("imm32.dll")]
	private static extern bool ImmSetOpenStatus(IntPtr hIMC, bool bOpen);

	//取得遊戲視窗
	public static IntPtr GetProcessWnd()
	{
		// OperatingSystem.IsWindows guards the user32 call, because that library exists only on
		// Windows.
		return OperatingSystem.IsWindows() ? GetActiveWindow() : IntPtr.Zero;
	}

	//取得視窗的輸入法
	public static IntPtr GetIme(IntPtr hWnd)
	{
		return hWnd != IntPtr.Zero ? ImmGetContext(hWnd) : IntPtr.Zero;
	}

	//輸入法是否開啟
	public static bool GetImeStatus(IntPtr hIMC)
	{
		return hIMC != IntPtr.Zero && ImmGetOpenStatus(hIMC);
	}

	//開關輸入法
	public static void SetImeStatus(IntPtr hIMC, bool bOpen)
	{
		if (hIMC != IntPtr.Zero) ImmSetOpenStatus(hIMC, bOpen);
	}
}
