/*
 * DOTween extension methods for tk2d sprites, text meshes and cameras. Each builds a getter/setter
 * tween on one property: color, alpha, scale or zoom. Each also sets the component as the tween
 * target, so DOTween calls that filter by target, such as killing an object's tweens, find them.
 */
using UnityEngine;
using DG.Tweening;

public static class  tk2dTweenUtils
{
  public static Tweener DoColor( this tk2dTextMesh target, Color endValue, float duration )
  {
    return DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
  }

  public static Tweener DoColor( this tk2dBaseSprite target, Color endValue, float duration )
  {
    return DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
  }

  public static Tweener DoFade( this tk2dTextMesh target, float endValue, float duration )
  {
    // ToAlpha tweens only the alpha channel, leaving RGB as read from the current color.
    return DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
  }

  public static Tweener DoFade( this tk2dBaseSprite target, float endValue, float duration )
  {
    return DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
  }

  /// <summary>
  /// Fades every active text mesh and sprite in this object and its children, texts first. It
  /// returns one tween per component; for example, 2 texts and 3 sprites give an array of 5.
  /// </summary>
  public static Tweener[] DoFade( this GameObject target, float endValue, float duration )
  {
    tk2dTextMesh[] texts = target.GetComponentsInChildren<tk2dTextMesh>();
    tk2dBaseSprite[] sprites = target.GetComponentsInChildren<tk2dBaseSprite>();

    Tweener[] tweens = new Tweener[texts.Length + sprites.Length];
    int i=0;

    foreach (var text in texts)
    {
      tweens[i++] = text.DoFade( endValue, duration );
    }

    foreach (var sprite in sprites)
    {
      tweens[i++] = sprite.DoFade( endValue, duration );
    }

    return tweens;
  }

  public static Tweener DoScale( this tk2dBaseSprite target, Vector3 endValue, float duration )
  {
    return DOTween.To(() => target.scale, x => target.scale = x, endValue, duration).SetTarget(target);
  }

  /// <summary>
  /// Uniform scale: endValue 2 tweens toward (2, 2, 2).
  /// </summary>
  public static Tweener DoScale( this tk2dBaseSprite target, float endValue, float duration )
  {
    return DOTween.To(() => target.scale, x => target.scale = x, new Vector3(endValue, endValue, endValue), duration).SetTarget(target);
  }

  // Camera Tween..
  public static Tweener DoZoomFactor( this tk2dCamera target, float endValue, float duration )
  {
    return DOTween.To(() => target.ZoomFactor, x => target.ZoomFactor = x, endValue, duration).SetTarget(target);
  }
}
