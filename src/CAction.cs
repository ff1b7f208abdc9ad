/*
 * A small tween library built on MonoBehaviours. runAction calls begin so the action can capture
 * the target's start values; after that, each frame's Update adds game time and passes the clamped
 * fraction of mDuration to update until the time is used up. The move, scale and curve-scale
 * actions lerp local transform values. The elastic ease, sequence and spawn wrappers call begin
 * and update on their inner actions directly. Those inner actions stay idle in their own Update,
 * because only runAction sets the running flag. An action whose duration is zero or less applies
 * its end state at once.
 */
using UnityEngine;

public enum EaseType
{
	EaseIn,
	EaseOut,
	EaseInOut
}

/// <summary>
/// Base of the action library: an action changes its target over mDuration seconds of game
/// time once runAction is called; composites drive their inner actions themselves.
/// </summary>
public class CAction : MonoBehaviour
{
	public float mDuration;
	protected GameObject mTarget;
	private float mElapsed;
	private bool mbRunning;

	public bool isRunning
	{
		get { return mbRunning; }
	}

	/// <summary>
	/// begin runs before the flag is set. With no duration, update(1) is applied here and the
	/// action never enters Update, so Update never divides by a zero mDuration.
	/// </summary>
	public void runAction()
	{
		begin();
		mElapsed = 0f;
		mbRunning = true;
		if (mDuration <= 0f)
		{
			update(1f);
			mbRunning = false;
		}
	}

	public void stopAction()
	{
		mbRunning = false;
	}

	/// <summary>Takes the target's starting values.</summary>
	public virtual void begin()
	{
	}

	/// <summary>Applies the progress t, 0 at the start and 1 at the end.</summary>
	public virtual void update(float t)
	{
	}

	private void Update()
	{
		if (!mbRunning)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		// The clamp makes the last frame land exactly on 1 even when elapsed time overshoots: a
		// duration of 0.5 and an elapsed time of 0.52 give 1.
		update(Mathf.Clamp01(mElapsed / mDuration));
		if (mElapsed >= mDuration)
		{
			mbRunning = false;
		}
	}
}

public class CMoveTo : CAction
{
	private Vector3 mvFrom;
	private Vector3 mvTo;

	public void actionWith(GameObject pTarget, Vector3 pPosition, float pDuration)
	{
		mTarget = pTarget;
		mvTo = pPosition;
		mDuration = pDuration;
	}

	public override void begin()
	{
		// The start point is read when the action begins, not when actionWith is called, so it
		// follows wherever the target is at that moment.
		mvFrom = mTarget.transform.localPosition;
	}

	public override void update(float t)
	{
		if (mTarget != null)
		{
			// The unclamped lerp lets eased progress beyond 0..1 overshoot the target, as the
			// elastic ease does.
			mTarget.transform.localPosition = Vector3.LerpUnclamped(mvFrom, mvTo, t);
		}
	}
}

public class CScaleTo : CAction
{
	private Vector3 mvFrom;
	private Vector3 mvTo;

	public void actionWith(GameObject pTarget, Vector3 pScale, float pDuration)
	{
		mTarget = pTarget;
		mvTo = pScale;
		mDuration = pDuration;
	}

	public override void begin()
	{
		mvFrom = mTarget.transform.localScale;
	}

	public override void update(float t)
	{
		if (mTarget != null)
		{
			mTarget.transform.localScale = Vector3.LerpUnclamped(mvFrom, mvTo, t);
		}
	}
}

/// <summary>Scales the target to _DestinationScale along _Curve (evaluated over 0..1).</summary>
public class CScale3dCurve : CAction
{
	public AnimationCurve _Curve;
	public Transform mGameObjTransform;
	public Vector3 _DestinationScale;
	private Vector3 mvFrom;

	public void actionWith(GameObject pTarget, Vector3 pScale, float pDuration)
	{
		mTarget = pTarget;
		mGameObjTransform = pTarget.transform;
		_DestinationScale = pScale;
		mDuration = pDuration;
	}

	public override void begin()
	{
		mvFrom = mGameObjTransform.localScale;
	}

	public override void update(float t)
	{
		if (mGameObjTransform != null)
		{
			// With no curve keys the progress is used as is. A curve may return values outside
			// 0..1 to overshoot the destination scale.
			float tValue = (_Curve != null && _Curve.length > 0) ? _Curve.Evaluate(t) : t;
			mGameObjTransform.localScale = Vector3.LerpUnclamped(mvFrom, _DestinationScale, tValue);
		}
	}
}

/// <summary>Runs an inner action with an elastic ease.</summary>
public class CEaseElastic : CAction
{
	private CAction mInner;
	private EaseType meEaseType;

	public void actionWithAction(CAction pAction, EaseType pEaseType)
	{
		mInner = pAction;
		meEaseType = pEaseType;
		// The inner duration is copied once here, so changing it later leaves this wrapper's
		// timing as it was.
		mDuration = pAction.mDuration;
	}

	public override void begin()
	{
		mInner.begin();
	}

	public override void update(float t)
	{
		mInner.update(Ease(t));
	}

	private float Ease(float t)
	{
		// The endpoints pass through unchanged, so the inner action starts and ends exactly on its
		// from and to values.
		if (t <= 0f || t >= 1f)
		{
			return t;
		}
		const float period = 0.3f;
		switch (meEaseType)
		{
			case EaseType.EaseIn:
				return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1f - period / 4f) * Mathf.PI * 2f / period);
			case EaseType.EaseOut:
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - period / 4f) * Mathf.PI * 2f / period) + 1f;
			default:
				// The in-out ease joins two mirrored halves. At t = 0.5, Ease2(0) = sin(-π/2) + 1
				// = 0, so the result is 0.5.
				return t < 0.5f ? 0.5f * (1f - Ease2(1f - 2f * t)) : 0.5f * (1f + Ease2(2f * t - 1f));
		}
	}

	private float Ease2(float t)
	{
		return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * Mathf.PI * 2f / 0.3f) + 1f;
	}
}

/// <summary>Calls back once when reached.</summary>
public class CCallFunc : CAction
{
	public delegate void CallBack();

	private CallBack mCallBack;
	private bool mbCalled;

	public void actionWithCallBack(CallBack pCallBack)
	{
		mCallBack = pCallBack;
		// A zero duration makes the callback instant. Inside a sequence it fires during the same
		// update call that reaches it.
		mDuration = 0f;
	}

	public override void begin()
	{
		// The guard is cleared on begin so a rerun calls back again. CSpawnAction sends update(1)
		// to this action on every frame, and the flag keeps the callback from repeating.
		mbCalled = false;
	}

	public override void update(float t)
	{
		if (!mbCalled && mCallBack != null)
		{
			mbCalled = true;
			mCallBack();
		}
	}
}

/// <summary>Runs its actions one after another.</summary>
public class CSequence : CAction
{
	private CAction[] mActions;
	private int miCurrent;

	public void actionWithActions(CAction[] pActions)
	{
		mActions = pActions;
		mDuration = 0f;
		foreach (CAction action in pActions)
		{
			// The sequence duration is the sum of its parts: 0.3, 0 and 0.5 give 0.8.
			mDuration += action.mDuration;
		}
	}

	public override void begin()
	{
		miCurrent = 0;
		if (mActions.Length > 0)
		{
			mActions[0].begin();
		}
	}

	public override void update(float t)
	{
		// Trace with durations 0.3 and 0.5 (total 0.8): t = 0.5 gives tTime 0.4. The first action
		// ended at 0.3, so it gets update(1); then the second begins and gets (0.4 − 0.3) / 0.5 =
		// 0.2.
		float tTime = t * mDuration;
		float tStart = 0f;
		for (int i = 0; i < miCurrent; i++)
		{
			tStart += mActions[i].mDuration;
		}
		while (miCurrent < mActions.Length)
		{
			CAction action = mActions[miCurrent];
			float tEnd = tStart + action.mDuration;
			// The t < 1 test forces every remaining action to finish at t = 1, even when rounding
			// leaves tTime just short of an end time.
			if (tTime < tEnd && t < 1f)
			{
				action.update(action.mDuration > 0f ? (tTime - tStart) / action.mDuration : 1f);
				return;
			}
			// Each action that is passed over is finished with update(1) before the next one
			// begins, so a long frame never leaves an action halfway. Zero-length actions always
			// take this path.
			action.update(1f);
			miCurrent++;
			tStart = tEnd;
			if (miCurrent < mActions.Length)
			{
				mActions[miCurrent].begin();
			}
		}
	}
}

/// <summary>Runs its actions together.</summary>
public class CSpawnAction : CAction
{
	private CAction[] mActions;

	public void actionWithActions(CAction[] pActions)
	{
		mActions = pActions;
		mDuration = 0f;
		foreach (CAction action in pActions)
		{
			// The parallel duration is the longest part. With parts of 0.3 and 0.5, t = 0.5 gives
			// tTime 0.25, which becomes 0.83 for the first part and 0.5 for the second.
			mDuration = Mathf.Max(mDuration, action.mDuration);
		}
	}

	public override void begin()
	{
		foreach (CAction action in mActions)
		{
			action.begin();
		}
	}

	public override void update(float t)
	{
		float tTime = t * mDuration;
		foreach (CAction action in mActions)
		{
			// Shorter actions clamp at 1 and hold their end state while longer ones continue.
			// Zero-length actions receive 1 on every call.
			action.update(action.mDuration > 0f ? Mathf.Clamp01(tTime / action.mDuration) : 1f);
		}
	}
}
