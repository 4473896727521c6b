/*
 * Makes an eye object flicker at random: while it is hidden, each frame has a one-in-thirty chance
 * to show it, and a coroutine hides it again after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class BeastSt03Eye : MonoBehaviour
{    
    public GameObject beasteye;

    private int eyecnt;

    private bool iseye;

	private void Update(){
		if (iseye == false)
        {
            eyecnt = Random.Range(0, 30);
            if (eyecnt == 3)
            {
                beasteye.SetActive(true);
                // Set before starting the coroutine so Update stops rolling and no second
                // coroutine can overlap.
                iseye = true;   
                StartCoroutine(IEyeOpen());
            }
        }
	}
    
    private IEnumerator IEyeOpen()
    {
        yield return new WaitForSeconds(0.2f);
        beasteye.SetActive(false);
        iseye = false;
    }

}
