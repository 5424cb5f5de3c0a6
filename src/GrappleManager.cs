/*
 * Turns a press on the BackgroundUI item into a grapple. While the press lasts, each tk2d input
 * update looks for the nearest Grapple collider within mGrappleCheckRadius of Slinky and begins
 * it, and releasing ends it.
 */
using UnityEngine;

public class GrappleManager : MonoBehaviour
{
    public static GrappleManager instance { get; private set; }

    public LayerMask mGrappleMask;
    public float mGrappleCheckRadius = 3.15f;

    tk2dUIItem mBackgroundUI;
    Grapple mActiveGrapple;

    public tk2dUITouch touchState { get { return mBackgroundUI.Touch; } }

    public void resetGrapple() { mActiveGrapple = null; }

    void Start()
    {
        instance = this;
        mBackgroundUI = ChaseCam.instance.transform.FindChild("BackgroundUI").GetComponent<tk2dUIItem>();
        mBackgroundUI.OnDown += onTouchDown;
        mBackgroundUI.OnUp += onTouchUp;
    }

    void onTouchDown()
    {
        if (mActiveGrapple != null || !Slinky.isActive) return;

        // Only the polling is armed here. Because a Grapple that fails to reach calls
        // resetGrapple, a held press keeps searching on later updates.
        tk2dUIManager.Instance.OnInputUpdate += onInputUpdate;
    }

    void onInputUpdate()
    {
        if (mActiveGrapple != null) return;

        Grapple grapple = null;
        float minDistance = float.PositiveInfinity;
        Vector3 slinkyPos = Slinky.instance.transform.position;
        Collider2D[] nearByGrapples = Physics2D.OverlapCircleAll(slinkyPos, mGrappleCheckRadius, mGrappleMask);
        foreach (Collider2D collider in nearByGrapples)
        {
            // Squared distances suffice for comparing; on a tie the later collider wins.
            float distance = (collider.transform.position - slinkyPos).sqrMagnitude;
            if (distance > minDistance) continue;
            grapple = collider.GetComponent<Grapple>();
            minDistance = distance;
        }

        if (grapple == null) return;

        mActiveGrapple = grapple;
        grapple.beginGrapple();
    }

    void onTouchUp()
    {
        tk2dUIManager.Instance.OnInputUpdate -= onInputUpdate;
        if (mActiveGrapple == null) return;

        mActiveGrapple.endGrapple();
        mActiveGrapple = null;
    }
}
