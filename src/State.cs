using System.Collections;
using UnityEngine;

/// <summary>
/// One state of a StateMachine. The machine runs onPush then onEnter when the state goes on top of
/// its stack, and onPop when it is taken off.
/// </summary>
public class State : MonoBehaviour
{
    public virtual IEnumerator onPush()
    {
        gameObject.SetActive( true );
        yield break;
    }

    public virtual IEnumerator onEnter()
    {
        yield break;
    }

    public virtual IEnumerator onPop()
    {
        gameObject.SetActive( false );
        yield break;
    }
}
