/*
 * P/Invoke declarations for GDI and user32 calls that read a window's device context and bounds,
 * create a compatible memory DC and bitmap, and copy pixels with BitBlt. Each handle obtained must
 * be freed with its matching DeleteDC, DeleteObject or ReleaseDC call.
 */
using System;
using System.Runtime.InteropServices;

namespace Garvelix.Navisight {
	internal class NativeMethods {
		/// <summary>
		/// Raster-operation code passed as dwRop to BitBlt, making it copy source pixels unchanged.
		/// </summary>
		public const int SourceCopy = 13369376;

		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int nXDest,
			int nYDest, int nWidth, int nHeight, IntPtr hdcSrc,
			int nXSrc, int nYSrc, int dwRop);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hObject, int width, int height);
        
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);


		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hObject, IntPtr hGdiObj);
	
	
		[DllImport("user32.dll")]
		public static extern IntPtr GetDesktopWindow();

		[DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hdC);

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowRect(IntPtr hWnd,
			ref NativeRect lpWindowRect);

		/// <summary>
		/// Field order must match the Win32 RECT layout, since it is marshalled by position; Right
		/// and Bottom are edge coordinates, not sizes.
		/// </summary>
		public struct NativeRect {
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}
	}
}
