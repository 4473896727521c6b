/*
 * Holds the card objects; CardRe hides every one of them so that a new round starts with no card
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ05のトランプ画面 (勝ち負けはカードのボタンがManager05のPokerWin/PokerLoseを呼ぶ)
/// </summary>
public class PokerSt05 : MonoBehaviour
{
	// めくったカードの表
	public List<GameObject> cards;

	//新しい勝負のためにカードを全部裏に戻す
	public void CardRe()
	{
		for (int i = 0; i < cards.Count; i++)
		{
			cards[i].SetActive(false);
		}
	}
}
