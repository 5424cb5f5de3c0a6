/*
 * Sizes the attached tk2dSlicedSprite to frame mTargetTextMesh, padded by mExtents. Each enable
 * and each language change starts textCheck. At the end of each of the next two frames, textCheck
 * resizes only if the text differs from the text cached at the last resize.
 */
using System.Collections;
using UnityEngine;

using SmartLocalization;

public class SlicedSpriteDimensionToTextMesh : MonoBehaviour
{
    public tk2dTextMesh mTargetTextMesh;
    public Vector2 mExtents = new Vector2( 0.25f, 0.25f );

    string mCacheText = string.Empty;

    void Awake()
    {
        LanguageManager.Instance.OnChangeLanguage += resizeCheck;
    }

    void OnDestroy()
    {
        if( LanguageManager.HasInstance )
            LanguageManager.Instance.OnChangeLanguage -= resizeCheck;
    }

    void OnEnable()
    {
        resizeCheck();
    }

    void resizeCheck( LanguageManager languageManager = null )
    {
        // StartCoroutine cannot run on an inactive object, so a language change while hidden is
        // skipped here and picked up by OnEnable.
        if( !isActiveAndEnabled )
            return;

        StartCoroutine( textCheck() );
    }

    IEnumerator textCheck()
    {
        for( int i = 0; i < 2; ++i )
        {
            yield return new WaitForEndOfFrame();

            // Fit Box!
            if( string.Compare( mCacheText, mTargetTextMesh.text ) != 0 )
                resize();

            yield return null;
        }
    }

    public void resize()
    {
        mCacheText = mTargetTextMesh.text;

        tk2dSlicedSprite slicedSprite = GetComponent<tk2dSlicedSprite>();

        float ppm = Camera.main.GetComponent<tk2dCamera>().CameraSettings.orthographicPixelsPerMeter;

        // Render bounds plus padding, converted to pixels with the tk2d camera's pixels per meter.
        // For example, text 2 wide with 0.25 padding at 100 ppm gives 225.
        float newWidth = ( mTargetTextMesh.GetComponent<Renderer>().bounds.size.x + mExtents.x ) * ppm;
        float newHeight = ( mTargetTextMesh.GetComponent<Renderer>().bounds.size.y + mExtents.y ) * ppm;

        slicedSprite.dimensions = new Vector2( newWidth, newHeight );
    }
}
