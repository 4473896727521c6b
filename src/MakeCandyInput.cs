/*
 * Records a fixed-order input sequence for the candy puzzle and checks it once eight inputs have
 * been entered. OnCandyMake appends the pressed input to powderin, hides the tool bars, raises the
 * upper-screen blocker and starts a short animation coroutine. Each coroutine ends in CandyCheck,
 * which either reports success to Manager04.CandyKanse, clears the sequence on a wrong answer, or
 * simply restores the controls for the next input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakeCandyInput : MonoBehaviour
{
	public Manager04 mana;
	public GameObject leftpowder;
	public GameObject rightpowder;
	public GameObject usecup;
	public TweenAlpha leftuse;
	public TweenAlpha rightuse;
	public TweenAlpha cupnaname;
	public Collider makecol;
	/// <summary>
	/// Holds the inputs in the order received, as 0, 1 or 2; it is cleared only after a full-length
	/// wrong answer.
	/// </summary>
	List<int> powderin = new List<int> ();
	/// <summary>
	/// The expected eight-input sequence; its Count also decides when CandyCheck compares rather
	/// than waits for more input.
	/// </summary>
	List<int> answers = new List<int>(){ 2, 0, 1, 1, 0, 0, 1, 2 };

	/// <summary>
	/// Only 0, 1 and 2 do anything; any other num leaves the list and UI untouched. Each accepted
	/// input hides the tools and blocks the upper screen first, so no second input can arrive until
	/// the coroutine's CandyCheck lifts the blocker again.
	/// </summary>
	public void OnCandyMake (int num)
	{
		if (num == 0) {
			AudioController.Play ("powder");
			powderin.Add (0);
			leftuse.PlayForward ();			
			mana.ui.tool.top.obj.SetActive (false);
			mana.ui.tool.action.obj.SetActive (false);
			mana.up_screen.blocker.SetActive (true);
			StartCoroutine (IPowderLeft ());
		} else if (num == 1) {
			AudioController.Play ("powder");
			powderin.Add (1);
			rightuse.PlayForward ();			
			mana.ui.tool.top.obj.SetActive (false);
			mana.ui.tool.action.obj.SetActive (false);
			mana.up_screen.blocker.SetActive (true);
			StartCoroutine (IPowderRight ());
		} else if (num == 2) {
			powderin.Add (2);
			mana.ui.tool.top.obj.SetActive (false);
			mana.ui.tool.action.obj.SetActive (false);
			mana.up_screen.blocker.SetActive (true);
			StartCoroutine (IUseCup ());
		}
	}

	/// <summary>
	/// Fades the left tween in, then back out, so the blocker stays up for 1.2 s before the check.
	/// </summary>
	IEnumerator IPowderLeft ()
	{
		yield return new WaitForSeconds (0.6f);
		leftuse.PlayReverse ();
		yield return new WaitForSeconds (0.6f);
		CandyCheck ();
	}

	IEnumerator IPowderRight ()
	{
		yield return new WaitForSeconds (0.6f);
		rightuse.PlayReverse ();
		yield return new WaitForSeconds (0.6f);
		CandyCheck ();
	}

	/// <summary>
	/// Runs for about 2.1 s in total: a 0.5 s lead-in, a 1 s fade-in of the cup and its label, then
	/// 0.6 s for them to fade back out.
	/// </summary>
	IEnumerator IUseCup ()
	{
		yield return new WaitForSeconds (0.5f);
		AudioController.Play ("water");
		usecup.GetComponent<TweenAlpha> ().PlayForward ();
		cupnaname.PlayForward ();		
		yield return new WaitForSeconds (1f);
		cupnaname.PlayReverse ();
		usecup.GetComponent<TweenAlpha> ().PlayReverse ();
		yield return new WaitForSeconds (0.6f);
		usecup.SetActive (true);
		CandyCheck ();
	}

	/// <summary>
	/// Example: after the third input Count is 3, not 8, so only the controls come back. At the
	/// eighth input the lists are compared: a match hands off to the manager, and anything else
	/// clears powderin so the next entry starts again from the beginning.
	/// </summary>
	void CandyCheck ()
	{
		if (powderin.Count == answers.Count) {
			if (MyExtention.ListEqual (powderin, answers)) {
				AudioController.Play ("pan");
				mana.CandyKanse ();
			} else {
				// Clearing here means a wrong answer needs all eight inputs entered again. In this
				// branch only the top tool bar is re-enabled, not the action bar.
				powderin.Clear ();
				mana.UpscreenClose ();
				mana.ui.tool.top.obj.SetActive (true);
				mana.up_screen.blocker.SetActive (false);
				mana.UpscreenShow ("Up_Text", "upscreen");
				mana.TextShow ("ステージ04セリフ", 21);
			}
		} else {
			mana.ui.tool.top.obj.SetActive (true);
			mana.ui.tool.action.obj.SetActive (true);
			mana.up_screen.blocker.SetActive (false);
		}
	}		
}
