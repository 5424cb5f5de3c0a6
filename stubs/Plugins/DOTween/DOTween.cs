// Stand-in for DOTween (DG.Tweening): real tweens through getters and setters, sequences, eases, delays and loops,
// advanced once a frame by a hidden DontDestroyOnLoad behaviour.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.update(); }
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();
	/// <summary>
	/// Only four eases exist in this stub, while DOTween's Ease enum has many more; a tween with no
	/// ease set falls to the default case in Tweener.ease.
	/// </summary>
	public enum Ease { Linear, InOutQuad, OutBack, InOutBack }
	public enum LoopType { Restart }

	public abstract class Tween
	{
		internal float mDuration, mDelay, mDelayLeft, mPos;	// mPos: time played, 0 .. full (delay excluded)
		internal int mLoops = 1;
		internal bool mAutoKill = true, mUnscaled = DOTween.defaultTimeScaleIndependent, mPlaying = true, mBackwards, mRelative, mStarted, mKilled;
		internal Ease? mEase;
		internal object mTarget;
		internal Sequence mParent;
		internal TweenCallback mOnComplete;

		internal Tween() { DOTween.add(this); }

		internal float full { get { return mLoops < 0 ? float.PositiveInfinity : mDuration * mLoops; } }
		internal virtual bool dead { get { return mTarget is UnityEngine.Object o && o == null; } }
		// Shows the state at a time inside one loop; back = moving toward the start.
		internal abstract void apply(float local, bool back);

		int loopOf(float pos) { return mDuration <= 0 ? 0 : (int)Math.Min(pos / mDuration, mLoops < 0 ? int.MaxValue : mLoops - 1); }

		internal void goTo(float pos)
		{
			float old = mPos;
			mPos = Math.Clamp(pos, 0f, full);
			int ol = loopOf(old), nl = loopOf(mPos);
			float local = mPos - nl * mDuration;
			if (nl > ol) { apply(mDuration, false); apply(local, true); }
			else if (nl < ol) { apply(0, true); apply(local, false); }
			else apply(local, mPos < old);
		}

		internal void update(float dt)
		{
			if (!mPlaying) return;
			if (mDelayLeft > 0 && !mBackwards)
			{
				mDelayLeft -= dt;
				if (mDelayLeft > 0) return;
				dt = -mDelayLeft;
				mDelayLeft = 0;
			}
			goTo(mPos + (mBackwards ? -dt : dt));
			if (mBackwards ? mPos <= 0 : mPos >= full) finish();
		}

		internal void finish()
		{
			mPlaying = false;
			if (mBackwards) return;
			if (mOnComplete != null) mOnComplete();
			if (mAutoKill) mKilled = true;
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Tweener, Action<float>> mSetup;	// reads the start value, returns the setter of an eased 0..1 progress
		Action<float> mSet;

		internal Tweener(Func<Tweener, Action<float>> setup, float duration) { mSetup = setup; mDuration = duration; }

		internal override void apply(float local, bool back)
		{
			if (!mStarted) { mStarted = true; mSet = mSetup(this); }
			mSet(ease(mDuration > 0 ? local / mDuration : 1));
		}

		float ease(float t)
		{
			const float s = 1.70158f, s2 = s * 1.525f;
			switch (mEase)
			{
				case Ease.Linear: return t;
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
				case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				case Ease.InOutBack:
					t *= 2;
					if (t < 1) return 0.5f * t * t * ((s2 + 1) * t - s2);
					t -= 2;
					return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
				default: return -t * (t - 2);	// DOTween's default ease (OutQuad)
			}
		}
	}

	// Drives its children by its own time, forward or backwards; a child is shown once the sequence has reached it.
	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> mItems = new List<KeyValuePair<float, Tween>>();

		internal void add(float at, Tween t)
		{
			t.mParent = this;
			mItems.Add(new KeyValuePair<float, Tween>(at, t));
			mDuration = Math.Max(mDuration, at + t.mDelay + t.full);
		}

		internal override bool dead { get { return base.dead || mItems.Count > 0 && mItems.TrueForAll(i => i.Value.dead); } }

		internal override void apply(float local, bool back)
		{
			mStarted = true;
			for (int k = 0; k < mItems.Count; k++)
			{
				var item = mItems[back ? mItems.Count - 1 - k : k];
				Tween t = item.Value;
				float p = local - item.Key - t.mDelay;
				if (t.dead || p < 0 && !t.mStarted) continue;
				t.goTo(p);
			}
		}
	}

	public static class DOTween
	{
		public static bool defaultTimeScaleIndependent;
		static readonly List<Tween> sTweens = new List<Tween>();
		static DOTweenComponent sRunner;

		static DOTween() { Engine.OnReset += () => { sTweens.Clear(); defaultTimeScaleIndependent = false; }; }

		internal static void add(Tween t)
		{
			sTweens.Add(t);
			if (sRunner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				sRunner = go.AddComponent<DOTweenComponent>();
			}
		}

		internal static void update()
		{
			int n = sTweens.Count;
			for (int i = 0; i < n && i < sTweens.Count; i++)
			{
				Tween t = sTweens[i];
				if (t.mParent != null || t.mKilled) continue;
				if (t.dead) t.mKilled = true;
				else t.update(t.mUnscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			sTweens.RemoveAll(t => t.mParent != null || t.mKilled);
		}

		public static Sequence Sequence() { return new Sequence(); }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new Tweener(t => { float a = getter(), b = t.mRelative ? a + endValue : endValue; return p => setter(a + (b - a) * p); }, duration);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new Tweener(t => { Vector3 a = getter(), b = t.mRelative ? a + endValue : endValue; return p => setter(a + (b - a) * p); }, duration);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new Tweener(t =>
			{
				// SetRelative is ignored for colours in this stub, whereas DOTween adds the start
				// colour to the end value of a relative colour tween.
				Color a = getter(), b = endValue;
				return p => setter(new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p));
			}, duration);
		}

		// Only the alpha moves; the colour is read again at each step.
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return new Tweener(t =>
			{
				float a = getter().a, b = t.mRelative ? a + endValue : endValue;
				return p => { Color c = getter(); c.a = a + (b - a) * p; setter(c); };
			}, duration);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.mEase = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.mDelay = t.mDelayLeft = delay; return t; }
		public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.mRelative = isRelative; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.mTarget = target; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.mAutoKill = autoKillOnCompletion; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.mUnscaled = isIndependentUpdate; return t; }
		/// <summary>
		/// The loopType argument is ignored here, so every loop restarts from the start; DOTween
		/// also offers Yoyo and Incremental loops.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.mLoops = loops == 0 ? 1 : loops; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.mOnComplete = action; return t; }

		public static Sequence Append(this Sequence s, Tween t) { s.add(s.mDuration, t); return s; }
		public static Sequence AppendInterval(this Sequence s, float interval) { s.mDuration += interval; return s; }
		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.add(atPosition, t); return s; }
	}

	public static class TweenExtensions
	{
		public static T Pause<T>(this T t) where T : Tween { t.mPlaying = false; return t; }
		public static void PlayForward(this Tween t) { t.mBackwards = false; t.mPlaying = t.mPos < t.full || !t.mStarted; }
		public static void PlayBackwards(this Tween t) { t.mBackwards = true; t.mPlaying = t.mPos > 0; }
		public static bool IsPlaying(this Tween t) { return t.mPlaying && !t.mKilled; }
		public static void Kill(this Tween t) { t.mKilled = true; t.mPlaying = false; }

		public static void Restart(this Tween t, bool includeDelay)
		{
			t.mBackwards = false;
			if (t.mStarted) t.goTo(0);
			t.mDelayLeft = includeDelay ? t.mDelay : 0;
			t.mPlaying = true;
		}

		// Jumps to the end in the direction of play (the start when playing backwards); does nothing with infinite loops.
		public static void Complete(this Tween t)
		{
			if (t.mLoops < 0 || t.mKilled) return;
			t.mDelayLeft = 0;
			if (t.mBackwards ? t.mPos <= 0 : t.mPos >= t.full && t.mStarted) { t.mPlaying = false; return; }
			t.goTo(t.mBackwards ? 0 : t.full);
			t.finish();
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.position, x => target.position = x, endValue, duration).SetTarget(target);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration).SetTarget(target);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = snapping ? (float)Math.Round(y) : y; target.localPosition = p; }, endValue, duration).SetTarget(target);
		}
	}
}
