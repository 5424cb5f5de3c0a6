/*
 * Picks one of mSpriteNames at random on Start, in the editor as well as in play.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dBaseSprite))]
[ExecuteInEditMode]
public class RandomSprite : MonoBehaviour
{
    public string[] mSpriteNames;

    void Start()
    {
        GetComponent<tk2dBaseSprite>().SetSprite(mSpriteNames[Random.Range(0, mSpriteNames.Length)]);
    }
}
