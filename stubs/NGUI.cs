// Stand-in for the NGUI plug-in: the tweens, the label, the sprite and the UI camera, as far as the
// game calls them. Nothing is drawn; a tween moves its factor, and TweenPosition its transform.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;
	int direction = 1;

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	void Play(int to)
	{
		direction = to;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		tweenFactor = direction > 0 ? 0f : 1f;
		Sample(tweenFactor);
	}

	/// <summary>Plays while enabled, then disables itself at its end.</summary>
	void Update()
	{
		tweenFactor = System.Math.Clamp(tweenFactor + direction * Time.deltaTime / duration, 0f, 1f);
		Sample(tweenFactor);
		if (tweenFactor == (direction > 0 ? 1f : 0f)) enabled = false;
	}

	protected virtual void Sample(float factor) { }
}

public class TweenAlpha : UITweener { }

public class TweenScale : UITweener { }

public class TweenColor : UITweener { }

public class TweenRotation : UITweener { }

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = new Vector3(from.x + (to.x - from.x) * factor, from.y + (to.y - from.y) * factor, from.z + (to.z - from.z) * factor);
	}
}

public class UILabel : Behaviour
{
	public string text;
}

public class UIBasicSprite : Behaviour { }

public class UICamera : Behaviour
{
	public static Camera mainCamera = new GameObject("UICamera").AddComponent<Camera>();
}
