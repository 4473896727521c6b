/*
 * Checks a four-press button sequence on the post against a fixed answer list. Each OnBtn call
 * records the index, flashes that button's mark and disables every button collider, and BtnCheck
 * runs after two 0.1-second waits. Fewer than four presses re-enables the colliders. Four presses
 * that match the list go to Manager03.InputAfter and leave the buttons disabled. A mismatch clears
 * the presses and flashes the whole row before input returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputSt03 : MonoBehaviour
{
    public Manager03 mana;

    public List<Collider> btncols;
    public List<TweenColor> btnmarks = new List<TweenColor>();

    List<int> pushes = new List<int>();
    /// <summary>
    /// Expected press order; its length of four sets how many presses trigger a check.
    /// </summary>
    List<int> answers = new List<int>() { 0, 1, 0, 3 };

    // ポストの回答ボタンを押した時に
    public void OnBtn(int num)
    {
        AudioController.Play("btn");
        pushes.Add(num);
        btnmarks[num].PlayForward();
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;
        }
        StartCoroutine(IOnBtn(num));
    }

    IEnumerator IOnBtn(int num)
    {
        yield return new WaitForSeconds(0.1f);
        btnmarks[num].PlayReverse();
        yield return new WaitForSeconds(0.1f);
        BtnCheck();
    }

    // ボタン入力数チェック
    void BtnCheck()
    {
        if (pushes.Count == answers.Count)
        {
            if (MyExtention.ListEqual(pushes, answers))
            {
                AudioController.Play("open");
                mana.InputAfter();
            }
            else
            {
                // Clearing here means a wrong attempt restarts from the first press, not from the
                // wrong one.
                pushes.Clear();
                mana.ui.tool.action.obj.SetActive(false);
                for (int i = 0; i < btnmarks.Count; i++)
                {
                    btnmarks[i].PlayForward();
                }
                mana.TextShow("共通セリフ", 2);
                StartCoroutine(IInputNgPost());
            }
        }
        else
        {
            for (int i = 0; i < btncols.Count; i++)
            {
                btncols[i].enabled = true;
            }
        }
    }

    IEnumerator IInputNgPost()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < btnmarks.Count; i++)
        {
            btnmarks[i].PlayReverse();
        }
        yield return new WaitForSeconds(0.5f);
        mana.ui.tool.action.obj.SetActive(true);
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;
        }
    }
}
