using UnityEngine;

/// <summary>
/// A level pickup: a balloon, the secret star or an extra life. The player takes it by touching its
/// trigger; it hides until the level is reset.
/// </summary>
public class Collectable : Prop
{
    public enum Kind { Baloon, SecretStar, Life }

    public Kind mKind;

    protected override bool needReset { get { return true; } }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer != GamePlayManager.PlayerLayer) return;

        gameObject.SetActive(false);
        switch (mKind)
        {
            case Kind.Baloon: GameStats.Instance.BaloonsCollected += 1; break;
            case Kind.SecretStar: GameStats.Instance.onSecretStarCollected(); break;
            case Kind.Life: GameStats.Instance.addLife(); break;
        }
    }
}
