/*
 * Records the native screen size and a reduced game resolution, and derives a scaled DPI from
 * them. The getters fall back to Screen values, or to a ratio of 1, until
 * setupBestHeightResolution or setupBestWidthResolution has stored values.
 */
using UnityEngine;

public class ScreenUtils {

	private static float sNativeWidth;
	private static float sNativeHeight = 0;
	private static float sGameHeight;
	private static float sGameWidth;
	private static float sDownScaleRatio;
	private static float sDPI;

	/// <summary>
	/// A zero field means no setup has run yet.
	/// </summary>
	public static float NativeHeight {
		get { 
			if (sNativeHeight == 0) {
				return Screen.height;
			}
			return sNativeHeight; 
		}
	}

	public static float NativeWidth
	{
		get { 
			if (sNativeWidth == 0) {
				return Screen.width;
			}
			return sNativeWidth;
		}
	}

	public static float GameHeight
	{
		get { 
			if (sGameHeight == 0) {
				return Screen.height;
			}
			return sGameHeight;
		}
	}

	public static float GameWidth
	{
		get { 
			if (sGameWidth == 0) {
				return Screen.width;
			}
			return sGameWidth;
		}
	}

	public static float DownScaleRatio
	{
		get {
			if (sDownScaleRatio == 0) {
				return 1;
			}
			return sDownScaleRatio; 
		}
	}

	public static float DPI
	{
		get { 
			// The value is cached on first read, so reading DPI before a setup call keeps the
			// unscaled result. For example, a reported dpi of 0 falls back to 96, and 96 × 720 /
			// 1080 = 64 after a 1080-to-720 setup.
			if (sDPI == 0) {
				float dpi = Screen.dpi;
				if (dpi <= 0) {
					dpi = 96;
				}
				sDPI = dpi * GameHeight / NativeHeight;
			}
			return sDPI; 
		}
	}

	public static void setupBestHeightResolution(int targetHeight, int fps = 60)
	{
		Application.targetFrameRate = fps;
		int nativeHeight = Screen.height;
		sNativeHeight = nativeHeight;
		sNativeWidth = Screen.width;
		
		// The aspect ratio is kept. For example, a 1920×1080 native screen with targetHeight 720
		// gives 1280.
		int targetWidth = (int)(sNativeWidth * targetHeight / sNativeHeight);
		sGameHeight = targetHeight;
		sGameWidth = targetWidth;
		
		// Resolution is only lowered, never raised; otherwise sDownScaleRatio stays 0 and
		// DownScaleRatio reports 1.
		if (nativeHeight > targetHeight) {
			Screen.SetResolution(targetWidth, targetHeight, Screen.fullScreen, fps);
			sDownScaleRatio = sGameHeight / sNativeHeight;
		}
	}
	
	public static void setupBestWidthResolution(int targetWidth, int fps = 60)
	{
		Application.targetFrameRate = fps;
		int nativeHeight = Screen.height;
		int nativeWidth = Screen.width;
		sNativeHeight = nativeHeight;
		sNativeWidth = nativeWidth;

		int targetHeight = (int)(sNativeHeight * targetWidth / sNativeWidth);
		sGameHeight = targetHeight;
		sGameWidth = targetWidth;
		
		if (nativeWidth > targetWidth) {
			Screen.SetResolution(targetWidth, targetHeight, Screen.fullScreen, fps);
			sDownScaleRatio = sGameWidth / sNativeWidth;
		}
	}

	/** eg: Phone like xperia sp with 288DPI and 480 vericle screen width */
	public static float getDPIWidthScaling(float targetDPI, int targetNativeScreenWidth)
	{
		// This is the DPI the reference device would have at the current game width; the return
		// value is the ratio of this screen's DPI to that.
		float currentDpiNW = targetDPI * GameWidth / targetNativeScreenWidth;
		return DPI / currentDpiNW;
	}

	/** eg: Phone like xperia sp with 288DPI and 854 horizontal screen height */
	public static float getDPIHeightScaling(float targetDPI, int targetNativeScreenHeight)
	{
		float currentDpiNH = targetDPI * GameHeight / targetNativeScreenHeight;
		return DPI / currentDpiNH;
	}
}
