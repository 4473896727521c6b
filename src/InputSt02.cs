/*
 * Runs a nine-button pattern puzzle. Each button call flips one indicator object on or off.
 * Pressing OK plays a quick press-and-release tween on the OK button and then checks the pattern.
 * Only indicators 2, 5 and 7 lit solves it: all button colliders are disabled, isclear latches and
 * the manager's InputAfter runs. Any other pattern shows a hint line and re-arms the OK button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputSt02 : MonoBehaviour {

	public Manager02 mana;
	public TweenScale okbtn;

	public List<GameObject> pushs = new List<GameObject>();
	public List<Collider> btncols = new List<Collider>();

	bool isclear;

	/// <summary>
	/// num indexes pushs directly, and BtnCheck reads indices 0 to 8, so the list needs at least
	/// nine entries. Pressing the same button twice restores its state.
	/// </summary>
	public void OnBtn(int num){
		AudioController.Play("btn"); 
		pushs[num].SetActive(!pushs[num].activeSelf);
	}

	public void OnOkBtn(){
		// The OK collider stays off after a solve and is turned back on only by a failed check, so
		// rapid presses can't run overlapping checks.
		okbtn.GetComponent<Collider>().enabled = false;
		okbtn.PlayForward();
		StartCoroutine(IOnOkBtn());
		BtnCheck();
	}
	IEnumerator IOnOkBtn(){
		yield return new WaitForSeconds(0.05f);
		okbtn.PlayReverse();
	}
	void BtnCheck(){
		if(isclear==false){
			if(pushs[2].activeSelf == true && pushs[5].activeSelf == true && pushs[7].activeSelf == true &&
				pushs[0].activeSelf != true && pushs[1].activeSelf != true &&
				pushs[3].activeSelf != true && pushs[4].activeSelf != true && pushs[6].activeSelf != true && pushs[8].activeSelf != true){

				AudioController.Play("open"); 
				for(int i=0;i<btncols.Count;i++){
					btncols[i].enabled = false;
				}
				isclear = true;
				mana.InputAfter();
			}else{
				mana.TextShow("ステージ02セリフ",13);
				for(int i=0;i<btncols.Count;i++){
					btncols[i].enabled = true;
				}
				okbtn.GetComponent<Collider>().enabled = true;
			}
		}
	}
}
