// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dSpriteDefinition).
// There is no sprite art, so a sprite keeps only its state and every sprite is 1x1 world unit.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    // Sprite names get ids in the order they are first asked for.
    static readonly List<string> sSpriteNames = new List<string>();

    static tk2dBaseSprite()
    {
        Engine.OnReset += () => sSpriteNames.Clear();
    }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Vector3 mScale = Vector3.one;
    [SerializeField] string mSpriteName = string.Empty;
    [SerializeField] int mSortingOrder;

    public Color color { get { return mColor; } set { mColor = value; } }
    public Vector3 scale { get { return mScale; } set { mScale = value; } }
    public int SortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }

    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = mSpriteName }; } }

    public int GetSpriteIdByName(string name)
    {
        int id = sSpriteNames.IndexOf(name);
        if (id < 0) {
            id = sSpriteNames.Count;
            sSpriteNames.Add(name);
        }
        return id;
    }

    public void SetSprite(string name)
    {
        GetSpriteIdByName(name);
        mSpriteName = name;
    }

    public void SetSprite(int spriteId)
    {
        if (spriteId >= 0 && spriteId < sSpriteNames.Count) mSpriteName = sSpriteNames[spriteId];
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] Vector2 mDimensions;

    public Vector2 dimensions { get { return mDimensions; } set { mDimensions = value; } }
}

public class tk2dSpriteDefinition
{
    public string name;

    public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(1, 1, 0)); }

    public Bounds GetUntrimmedBounds() { return GetBounds(); }
}
