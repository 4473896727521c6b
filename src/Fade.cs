/*
 * Fades the whole screen with the TweenAlpha on the same object: a fade-out plays it forward, a
 * fade-in plays it in reverse, and the coroutine ends after the given seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面全体のフェード
/// </summary>
public class Fade : MonoBehaviour
{
	public IEnumerator FadeOut(float time)
	{
		return Play(time, true);
	}

	public IEnumerator FadeIn(float time)
	{
		return Play(time, false);
	}

	IEnumerator Play(float time, bool is_out)
	{
		TweenAlpha alpha = GetComponent<TweenAlpha>();
		alpha.duration = time;
		if (is_out)
		{
			alpha.PlayForward();
		}
		else
		{
			alpha.PlayReverse();
		}
		yield return new WaitForSeconds(time);
	}
}
