/*
 * Converts physical inches to tk2d camera world units. Inches times DPI give pixels, which are
 * scaled by the camera's screen extents over the ScreenUtils game size.
 */
using UnityEngine;

public static class tk2dUtils
{
  public static float inchToWorldSpaceHeight( this tk2dCamera cam, float inch )
  {
    // For example, DPI 160, 0.5 inch, extents height 10 and game height 800 give 160*0.5*10/800 =
    // 1.
    return ScreenUtils.DPI * inch * (cam.ScreenExtents.height / ScreenUtils.GameHeight);
  }

  public static float inchToWorldSpaceWidth( this tk2dCamera cam, float inch )
  {
    return ScreenUtils.DPI * inch * (cam.ScreenExtents.width / ScreenUtils.GameWidth);
  }

  public static Vector2 inchToWorldSpace( this tk2dCamera cam, Vector2 inchSize )
  {
    Vector2 invGameSize = new Vector2( 1.0f/ScreenUtils.GameWidth, 1.0f/ScreenUtils.GameHeight );
    return Vector2.Scale( inchSize * ScreenUtils.DPI, Vector2.Scale(cam.ScreenExtents.size, invGameSize) );
  }
}
