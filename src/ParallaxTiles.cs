/*
 * Covers the view with copies of one sprite that scroll at mOffsetFactor of the camera's speed.
 * Start clones the sprite into a grid big enough for the view plus a tile margin. LateUpdate moves
 * the grid whenever the camera moves, snapping its corner to the tile grid so the pattern stays
 * continuous.
 */
using UnityEngine;

public class ParallaxTiles : MonoBehaviour
{
    public tk2dSprite mSprite;
    
    Vector2 mHalfViewBounds;
    Vector2 mTileBounds;
    Vector2 mInvertTileBounds;
    int mTileCountX;
    int mTileCountY;
    Transform[] mTiles;

    public float mOffsetFactor = 0.5f;

	void Start ()
    {
        mTileBounds = mSprite.CurrentSprite.GetUntrimmedBounds().size;
        mInvertTileBounds.Set(1 / mTileBounds.x, 1 / mTileBounds.y);
        Vector2 currPos = transform.position;
        Vector2 rightTopPos = Camera.main.ViewportToWorldPoint(Vector2.one);
        // The half view plus one tile is measured from this object's position. A half view of (10,
        // 6) with 2-unit tiles gives (12, 8) and a 12 by 8 grid of 96 tiles.
        mHalfViewBounds = rightTopPos - currPos + mTileBounds;

        mTileCountX = Mathf.CeilToInt(mHalfViewBounds.x * 2 * mInvertTileBounds.x);
        mTileCountY = Mathf.CeilToInt(mHalfViewBounds.y * 2 * mInvertTileBounds.y);

        int tileCount = mTileCountX * mTileCountY;
        mTiles = new Transform[tileCount];

        mTiles[0] = mSprite.transform;
        for (int i = 1; i < tileCount; ++i)
        {
            GameObject tile = Instantiate(mSprite.gameObject);
            tile.transform.SetParent(transform, false);
            mTiles[i] = tile.transform;
        }
	}

    void LateUpdate()
    {
        Transform cameraTrans = Camera.main.transform;
        if (!cameraTrans.hasChanged) return;

        Vector2 currentCamPos = cameraTrans.position;
        Vector2 offsetPos = currentCamPos * mOffsetFactor;
        Vector2 adjustedPos = currentCamPos - mHalfViewBounds;
        Vector2 diff = adjustedPos - offsetPos;
        // With camera x 10, factor 0.5, half width 12 and tile 2: offset 5, corner -2, (-2 - 5) /
        // 2 = -3.5 ceils to -3, times 2 is -6, plus 5 puts the first column at -1.
        diff.Scale(mInvertTileBounds);
        diff.x = Mathf.Ceil(diff.x);
        diff.y = Mathf.Ceil(diff.y);
        diff.Scale(mTileBounds);
        diff += offsetPos;

        // start from bottom left
        Vector2 pos = diff;
        for (int y = 0; y < mTileCountY; ++y)
        {
            for (int x = 0; x < mTileCountX; ++x)
            {
                mTiles[x + y * mTileCountX].position = pos;
                pos.x += mTileBounds.x;
            }

            // restart x
            pos.x = diff.x;
            pos.y += mTileBounds.y;
        }
    }
}
