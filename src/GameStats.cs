/*
 * Holds the play state of the current level: lives, balloon count, secret star, elapsed time,
 * rockets and power-ups. It raises an Action event whenever one of these changes so other code can
 * react. Each category lives in a small nested holder class whose reset writes back through the
 * singleton, so Instance must be set in Awake before Start runs reset. A coroutine advances the
 * level timer every tenth of a second and escalates warning sounds as the limit nears; win, lose
 * and every reset kill any warning cue still playing. Three perfect flags track no damage taken,
 * all balloons collected and finishing within the time limit.
 */
using UnityEngine;

public class GameStats : MonoBehaviour
{
    public static GameStats Instance { get; protected set; }

    void Awake()
    {
        Instance = this;
        mLevel = StaticGameData.sCurrentLevel;

        // GamePlayManager.instance must already exist here; stopMisc is subscribed to both
        // outcomes so warning sounds stop when the level ends.
        GamePlayManager.instance.EvtOnWin += stopMisc;
        GamePlayManager.instance.EvtOnLose += stopMisc;
    }

    void Start()
    {
        // initializeData must run first because LifeClass.reset copies MaxValue into Life. The
        // balloon setter also clamps to MaxBaloon, so with a max of 0 a reset to 0 balloons would
        // count as all collected and play the cheer.
        initializeData();
        reset();
    }

    void initializeData()
    {
        MaxLife = mDefaultLife;
        MaxBaloon = mMaxBaloons;
        TimeLimit = mTimeLimit;
    }

    public void reset()
    {
        // Each holder's reset goes through GameStats.Instance, so the Life and BaloonsCollected
        // setters raise their change events here too.
        mLife.reset();
        mBaloon.reset();
        mSecretStar.reset();
        mTimer.reset();

        stopMisc();

        RocketsUsed = 0;
        PowerUpCollected = 0;
        IsOverTheTop = false;
        if (EvtOnReset != null)
            EvtOnReset();
    }

    public void stopMisc()
    {
        if (mWarningTickerCue != null)
            mWarningTickerCue.kill();
        if (mWarningRingingCue != null)
            mWarningRingingCue.kill();
        if (mWarningFinalCue != null)
            mWarningFinalCue.kill();
    }

    public void addLife()
    {
        // The setter ignores values of 9 or more, so at 8 lives the sound is skipped and Life
        // stays put, but PowerUpCollected still counts.
        if (Life < 8)
        {
            SoundManager.Instance.playCue("game", "life_up");
        }
        ++Life;
        ++PowerUpCollected;
    }

    public void minusLife(int dmg = 1)
    {
        if (dmg > 0)
        {
            SoundManager.Instance.playCue("game", "life_down");

            // break perfect
            if (mLife.IsPefect)
            {
                mLife.IsPefect = false;
                if (EvtOnLifeLosePerfect != null)
                    EvtOnLifeLosePerfect();
            }
        }
        // With Life 2 and dmg 2 the result is 0, which is not above 0, so Life becomes 0 and the
        // game is lost; with dmg 1 Life drops to 1. A dmg of 0 takes this branch without changing
        // Life.
        if (Life - dmg > 0)
        {
            // The crowd sound's chance is 1 minus Life/3, taken before the hit: at 3 lives it
            // never plays, at 1 life about two times in three.
            float ratio = Life / 3.0f;
            float rnd = Random.Range(0.0f, 1.0f);
            if (rnd > ratio)
            {
                SoundManager.Instance.playCue("game", "crowd_aww");
            }
            Life -= dmg;
            mLife.LifeLose += dmg;
        }
        else
        {
            Life = 0;
            GamePlayManager.instance.loseGame();
        }
    }

    public void timerStart()
    {
        mTimer.IsRunning = true;
        // Subtracting the cached duration resumes rather than restarts. If the timer was paused at
        // 30 s elapsed and starts again at Time.time 100, TimeStart is 70 and elapsed reads 30.
        mTimer.TimeStart = Time.time - mTimer.CacheDuration;
        // Only one timer loop runs, however soon after a pause it is started again.
        StopAllCoroutines();
        StartCoroutine(timerImp());
    }

    /// <summary>
    /// The coroutine sees IsRunning false on its next pass and exits; timerStart stops it and
    /// starts a fresh one.
    /// </summary>
    public void timerPause() { mTimer.IsRunning = false; mTimer.CacheDuration = Time.time - mTimer.TimeStart; }

    System.Collections.IEnumerator timerImp()
    {
        while (mTimer.IsRunning)
        {
            mTimer.TimeElapsed = Time.time - mTimer.TimeStart;
            if(EvtOnTimerTick != null)
                EvtOnTimerTick(mTimer.TimeElapsed);

            // With the default 120 s limit, a ticking cue plays from 100 s and is replaced by a
            // ringing cue from 110 s. Past 120 s the time-perfect flag clears, EvtOnTimedOut fires
            // and a crowd cue plays. Clearing the flag skips this block afterwards, so the timeout
            // fires once per reset.
            if (IsPerfectTime)
            {
                if (TimeElapsed > TimeLimit)
                {
                    mTimer.IsPefect = false;

                    if (EvtOnTimedOut != null)
                        EvtOnTimedOut();

                    if (mWarningRingingCue != null)
                        mWarningRingingCue.kill();

                    // The onKill callback nulls the field when the cue ends, and the null checks
                    // keep each warning cue from starting twice.
                    if (mWarningFinalCue == null)
                        mWarningFinalCue = SoundManager.Instance.playCue("game", "crowd_aww").onKill(sfx => mWarningFinalCue = null);
                }
                else if (TimeElapsed >= TimeLimit - 10)
                {
                    if (mWarningTickerCue != null)
                        mWarningTickerCue.kill();

                    if (mWarningRingingCue == null)
                        mWarningRingingCue = SoundManager.Instance.playCue("game", "timer_ring").onKill(sfx => mWarningRingingCue = null);
                }
                else if (TimeElapsed >= TimeLimit - 20)
                {
                    if (mWarningTickerCue == null)
                        mWarningTickerCue = SoundManager.Instance.playCue("game", "timer_tick").onKill(sfx => mWarningTickerCue = null);
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void onSecretStarCollected()
    {
        // This makes the event and cheer happen at most once until reset clears the flag.
        if (IsSecretStarCollected) return;

        mSecretStar.IsCollected = true;

        if (EvtOnSecretStarCollected != null)
            EvtOnSecretStarCollected();

        SoundManager.Instance.playCue("game", "crowd_woah");
    }

    public void onRocketUsed() { ++RocketsUsed; }

    // definition
    [System.Serializable]
    public class LifeClass
    {
        public bool IsPefect { get; set; }
        public int Value { get; set; }
        public int MaxValue { get; set; }
        /// <summary>
        /// Totals damage taken since the last reset, counted only for hits the player survives.
        /// </summary>
        public int LifeLose { get; set; }

        public void reset()
        {
            IsPefect = true;
            GameStats.Instance.Life = MaxValue;
            LifeLose = 0;
        }
    }

    public class BaloonClass
    {
        public bool IsPefect { get; set; }
        public int Value { get; set; }
        public int MaxValue { get; set; }

        /// <summary>
        /// Perfect here means all balloons gathered, so it starts false.
        /// </summary>
        public void reset() { IsPefect = false; GameStats.Instance.BaloonsCollected = 0; }
    }

    public class SecretStarClass
    {
        public bool IsCollected { get; set; }

        public void reset() { IsCollected = false; }
    }

    public class TimerClass
    {
        public bool IsPefect { get; set; }
        public bool IsRunning { get; set; }
        public float CacheDuration { get; set; }
        public float TimeElapsed { get; set; }
        public float TimeStart { get; set; }
        public float TimeLimit { get; set; }

        public void reset()
        {
            IsPefect = true;
            IsRunning = false;
            CacheDuration = 0;
            TimeStart = 0;
            TimeElapsed = 0;
        }
    }

    // attributes
    public int Level { get { return mLevel; } }
    public int Life { get { return mLife.Value; } private set { if (value < 9) { mLife.Value = value; if(EvtOnLifeChange != null)EvtOnLifeChange(mLife.Value); } } }
    public int MaxLife { get { return mLife.MaxValue; } set { mLife.MaxValue = value; } }
    public bool IsPerfectLife { get { return mLife.IsPefect; } }
    /// <summary>
    /// Counts are clamped to MaxBaloon. The first time the count equals the max (e.g. 33 of 33),
    /// the flag is set, a cheer plays and EvtOnAllBaloonsCollected fires, once until the next
    /// reset.
    /// </summary>
    public int BaloonsCollected { get { return mBaloon.Value;} set {mBaloon.Value = Mathf.Min(value, mBaloon.MaxValue); if(EvtOnBaloonCollected != null)EvtOnBaloonCollected(mBaloon.Value);if (!mBaloon.IsPefect && mBaloon.Value == mBaloon.MaxValue) { mBaloon.IsPefect = true; SoundManager.Instance.playCue("game", "crowd_bewildered"); if (EvtOnAllBaloonsCollected != null)EvtOnAllBaloonsCollected(); } } }
    public int MaxBaloon { get { return mBaloon.MaxValue; } private set { mBaloon.MaxValue = value; if(EvtOnMaxBaloonSet != null) EvtOnMaxBaloonSet(mBaloon.MaxValue); } }
    public bool IsPerfectBaloons { get { return mBaloon.IsPefect; } }
    public float TimeElapsed { get { return mTimer.TimeElapsed; } }
    public float TimeLimit { get { return mTimer.TimeLimit; } private set { mTimer.TimeLimit = value; if(EvtOnTimeLimitSet != null) EvtOnTimeLimitSet(mTimer.TimeLimit); } }
    public bool IsPerfectTime { get { return mTimer.IsPefect; } }
    public bool IsSecretStarCollected { get { return mSecretStar.IsCollected; } }
    public int RocketsUsed { get; private set; }
    public int PowerUpCollected { get; private set; }
    public bool IsOverTheTop { get; set; }

    // events
    public System.Action<int> EvtOnLifeChange;
    public System.Action EvtOnLifeLosePerfect;
    public System.Action<int> EvtOnMaxBaloonSet;
    public System.Action<int> EvtOnBaloonCollected;
    public System.Action EvtOnAllBaloonsCollected;
    public System.Action EvtOnSecretStarCollected;
    public System.Action<float> EvtOnTimeLimitSet;
    public System.Action<float> EvtOnTimerTick;
    public System.Action EvtOnTimedOut;
    public System.Action EvtOnReset;

    private SFX mWarningTickerCue;
    private SFX mWarningRingingCue;
    private SFX mWarningFinalCue;

    // data holder
    private LifeClass mLife = new LifeClass();
    private BaloonClass mBaloon = new BaloonClass();
    private SecretStarClass mSecretStar = new SecretStarClass();
    private TimerClass mTimer = new TimerClass();
    private int mLevel = -1;

    // constant
    public int mDefaultLife = 3;
    public int mMaxBaloons = 33;
    public float mTimeLimit = 120;
}
