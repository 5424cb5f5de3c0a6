/*
 * Raises EvtOnFallIntoPit when anything on the player layer enters the trigger, and deactivates
 * any other object that does.
 */
using UnityEngine;

public class Pit : MonoBehaviour
{
    public static event System.Action EvtOnFallIntoPit;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == GamePlayManager.PlayerLayer)
        {
            if (EvtOnFallIntoPit != null) EvtOnFallIntoPit();
        }
        else
        {
            other.gameObject.SetActive(false);
        }
    }
}
