// Stand-in for 2D Toolkit's tk2dSpriteAnimator. There are no animation clips, so nothing advances.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    public virtual void LateUpdate()
    {
        UpdateAnimation(Time.deltaTime);
    }

    public void UpdateAnimation(float deltaTime)
    {
    }
}
