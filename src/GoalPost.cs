/*
 * Marks the level goal: the first time Slinky enters the trigger, it fires both rockets, records
 * whether Slinky was above the collider's center and raises EvtReachedGoalPost; reset lets it
 * trigger again.
 */
using UnityEngine;

public class GoalPost : MonoBehaviour
{
    bool mComplete;

	public static GoalPost instance { get; private set; }

    public static event System.Action EvtReachedGoalPost;

	public RocketFX mRocket1;
	public RocketFX mRocket2;

    float mGoalPostY;

	void Awake()
	{
		instance = this;
        mGoalPostY = transform.TransformPoint(GetComponent<BoxCollider2D>().offset).y;
	}

    public void reset() { mComplete = false; }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (mComplete || collider.gameObject != Slinky.instance.gameObject) return;

        GameStats.Instance.IsOverTheTop = collider.transform.position.y - mGoalPostY > 0;
		mRocket1.fire();
		mRocket2.fire();
        mComplete = true;

        if (EvtReachedGoalPost != null) EvtReachedGoalPost();
    }
}
