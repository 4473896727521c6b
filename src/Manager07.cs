/*
 * Runs one puzzle stage as a GameManager subclass, where Unity UI callbacks and base-class
 * overrides lead the player through a fixed chain. An opening text plays, the pen case moves on
 * the first visit to screen 5, and a word written on the desk paper animates either the locker or
 * the ice tweens. A correct flower name then gives the mirror, and the snow globe switch freezes
 * or thaws it, which is how the beast is caught in the iced mirror and later released to clear the
 * stage. Progress lives in private bool flags and the two counters flowercnt and clearcnt, which
 * several handlers read, so the order of taps decides which branch runs. Most sequences are
 * coroutines that hide tool buttons and raise blockers, wait fixed delays while tweens play, then
 * restore the controls and show dialogue by index.
 */
using System.Collections;
using UnityEngine;

public class Manager07 : GameManager
{
    public GameObject backcard;
    public GameObject backmirror;
    public GameObject beastout;

    public GameObject itempen;

    public GameObject up_itempen;
    public GameObject up_itemmirror;
    public GameObject up_itemcard;
    public GameObject up_mirrorbeast;
    public GameObject up_cardback;
    public GameObject up_mirroruse;
    public GameObject up_snowmark;
    public GameObject up_snowmeter;
    public GameObject up_warmmeter;

    public GameObject papercol;
    public TweenAlpha sleepbeast;
    public TweenAlpha mirrorbeast;
    public GameObject uidicinput;

    public GameObject uiflowerinput;
    public TweenAlpha locker01;
    public TweenAlpha locker02;
    public TweenAlpha locker03;
    public TweenAlpha locker04;
    public TweenAlpha ice01;
    public TweenAlpha ice02;
    public TweenAlpha ice03;
    public TweenAlpha ice04;
    public TweenScale flowermouse;

    public GameObject snowon;
    public GameObject snowoff;
    public GameObject globesnow01;
    public GameObject globesnow02;
    public GameObject globelight;

    public GameObject scr_snow;

    public Animator pencase;

    public TweenAlpha warmice;
    public TweenAlpha icewarm;

    /// <summary>
    /// Goes 0→1 in LockerInputOk and 1→2 in whichever handler then hands over the mirror;
    /// BackBtnAction only acts when it is exactly 1.
    /// </summary>
    private int flowercnt = 0;
    /// <summary>
    /// Goes 0→1 when IMirrorWarm releases the beast; BackBtnAction then moves it to 2 with text 37,
    /// and a later back press at 2 starts StageClear.
    /// </summary>
    private int clearcnt = 0;

    /// <summary>
    /// Chooses the direction in OnUpSnowGlobeSwitch: false runs the freezing path, true runs the
    /// thawing path.
    /// </summary>
    private bool issnowswitch = false;

    private bool ismirrorget = false;
    private bool isbeastin = false;
    private bool ismirrorice = false;
    private bool islibrarymove = false;
    private bool islockerflower = false;
    private bool isdictext = false;
    private bool isflowerok = false;

    private bool isstart = false;
    private bool isflowerinput = false;

    protected override IEnumerator Start()
    {
        // Stopped before base setup runs, so the snow particles stay off until the globe switch
        // turns them on.
        scr_snow.GetComponent<ParticleSystem>().Stop();
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);

        UiBookShow();

        AudioController.PlayMusic("bgm");
    }

    public override void MgicCloseEvent()
    {
        base.MgicCloseEvent();
        // The opening dialogue is shown only on the first close of the magic UI; later closes
        // change nothing here.
        if (isstart == false)
        {
            isstart = true;
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ07セリフ", 0);
        }
    }
    protected override void StageUpdate()
    {
    }
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
    }
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        // The flag is set at once, so entering screen 5 again never restarts the move; the book
        // button, top and move tools are hidden and both screens are blocked while it runs.
        if (screen_num == 5 && islibrarymove == false)
        {
            islibrarymove = true;
            ui.magic.bookbtn.SetActive(false);
            ui.tool.top.obj.SetActive(false);
            ui.tool.move.obj.SetActive(false);
            screen.blocker.SetActive(true);
            up_screen.blocker.SetActive(true);
            StartCoroutine(ILibraryMove());
        }
    }
    /// <summary>
    /// Takes about 3.3 s: 0.3 s, then 1.0 s, then the pen case plays "move" and 2.0 s pass before
    /// the top and move tools come back, both blockers drop and text 5 shows.
    /// </summary>
    IEnumerator ILibraryMove()
    {
        yield return new WaitForSeconds(0.3F);
        screen.blocker.SetActive(true);
        yield return new WaitForSeconds(1.0F);
        pencase.Play("move");
        yield return new WaitForSeconds(2.0F);
        ui.tool.top.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        screen.blocker.SetActive(false);
        up_screen.blocker.SetActive(false);
        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ07セリフ", 5);
    }
    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }
    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // Back-button route to the mirror: after a correct flower name (flowercnt 1), with no
        // up-screen open and the mirror not yet taken, closing hands it over and flowercnt becomes
        // 2.
        if (isflowerinput == true && ismirrorget == false && up_screen.now_up == string.Empty && flowercnt == 1)
        {
            flowercnt += 1;
            GetMirror();
        }
        // Leaving to anything other than an item view or the desk paper rewinds locker04 and
        // ice04, undoing the last step of either word animation.
        if (up_screen.now_up.Contains("item_") == false && up_screen.now_up.Contains("Up_DeskPaper") == false)
        {
            locker04.ResetToBeginning();
            ice04.ResetToBeginning();
        }
        if (clearcnt == 1)
        {
            clearcnt += 1;
            beastout.SetActive(false);
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ07セリフ", 37);
        }
        else if (clearcnt == 2)
        {
            StartCoroutine(StageClear());
        }
    }
    private void GetMirror()
    {
        // Setting ismirrorget first makes the guards in all three callers refuse a second pickup.
        ismirrorget = true;
        ItemGet("item_mirror");
        up_itemmirror.SetActive(false);
        UpscreenShow("item_mirror", "upscreen");
        TextShow("アイテムゲット時St07", 4);
    }
    public void OnItemPen()
    {
        ItemGet("item_pen");
        // Both the scene pen and its up-screen copy are hidden so the pen can be picked up only
        // once.
        itempen.SetActive(false);
        up_itempen.SetActive(false);
        UpscreenShow("item_pen", "upscreen");
        TextShow("アイテムゲット時St07", 0);
    }
    public void OnUpItemPen()
    {
        TextShow("ステージ07セリフ", 8);
    }
    public void OnBookBack()
    {
        UpscreenShow("Up_BookDownShelf", "upscreen", true);
    }
    public void OnItemCard()
    {
        ItemGet("item_card_mark");
        backcard.SetActive(false);
        up_itemcard.SetActive(false);
        UpscreenShow("item_card_mark", "upscreen");
        TextShow("アイテムゲット時St07", 2);
    }
    public void OnUpItemCard()
    {
        AudioController.Play("pera");
        // Each tap flips the card back, e.g. active becomes inactive and the next tap shows it
        // again.
        up_cardback.SetActive(!up_cardback.activeSelf);
    }
    public void OnLibraryDeskPaper()
    {
        isdictext = false;
        papercol.SetActive(false);
        UpscreenShow("Up_DeskPaper", "upscreen", true);
    }
    public void OnUpLibraryPaper()
    {
        // The word input only opens once item_state contains "item_pen_u"; before that the tap
        // does nothing.
        if (item.item_state.Contains("item_pen_u") == true)
        {
            up_screen.blocker.SetActive(true);
            uidicinput.SetActive(true);
        }
    }
    /// <summary>
    /// Resetting locker01 before enabling it makes a repeated correct word replay from the first
    /// frame; controls stay locked until ILockerDic ends.
    /// </summary>
    public void DictionaryLockerFlower()
    {
        AudioController.Play("writing");
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        papercol.SetActive(true);
        uidicinput.SetActive(false);
        locker01.ResetToBeginning();
        locker01.gameObject.SetActive(true);
        StartCoroutine(ILockerDic());
    }
    /// <summary>
    /// Steps 0.5 s, then four 0.6 s waits (2.9 s in all): locker01 and 02 forward, 02 back, 03
    /// forward, 03 back with 04 forward, then the controls return.
    /// </summary>
    IEnumerator ILockerDic()
    {
        yield return new WaitForSeconds(0.5F);
        locker01.PlayForward();
        locker02.PlayForward();
        yield return new WaitForSeconds(0.6F);
        locker02.PlayReverse();
        yield return new WaitForSeconds(0.6F);
        locker03.PlayForward();
        yield return new WaitForSeconds(0.6F);
        locker03.PlayReverse();
        locker04.PlayForward();
        yield return new WaitForSeconds(0.6F);
        isdictext = true;
        // InputLockerFlower needs this flag before it will open the flower-name panel.
        islockerflower = true;
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        TextShow("ステージ07セリフ", 14);
    }
    /// <summary>
    /// Same flow as DictionaryLockerFlower but plays the ice tweens through IIceDic.
    /// </summary>
    public void DictionaryIceMirror()
    {
        AudioController.Play("writing");
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        papercol.SetActive(true);
        uidicinput.SetActive(false);
        ice01.ResetToBeginning();
        ice01.gameObject.SetActive(true);
        StartCoroutine(IIceDic());
    }
    /// <summary>
    /// Same 2.9 s timing as ILockerDic on the ice tweens; it leaves islockerflower unchanged and
    /// ends on text 18.
    /// </summary>
    IEnumerator IIceDic()
    {
        yield return new WaitForSeconds(0.5F);
        ice01.PlayForward();
        ice02.PlayForward();
        yield return new WaitForSeconds(0.6F);
        ice02.PlayReverse();
        yield return new WaitForSeconds(0.6F);
        ice03.PlayForward();
        yield return new WaitForSeconds(0.6F);
        ice03.PlayReverse();
        ice04.PlayForward();
        yield return new WaitForSeconds(0.6F);
        isdictext = true;
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        TextShow("ステージ07セリフ", 18);
    }
    public void DictionaryMiss()
    {
        up_screen.blocker.SetActive(false);
        uidicinput.SetActive(false);
        TextShow("ステージ07セリフ", 12);
    }
    /// <summary>
    /// With the locker word done, the mirror not taken and no name entered, it opens the flower
    /// panel; after a correct name it gives the mirror (flowercnt 1→2); in every other case, such
    /// as before the word or after the pickup, text 45 shows.
    /// </summary>
    public void InputLockerFlower()
    {
        if (islockerflower == true && ismirrorget == false && isflowerinput == false)
        {
            up_screen.blocker.SetActive(true);
            uiflowerinput.SetActive(true);
        }
        else if (isflowerinput == true && ismirrorget == false)
        {
            flowercnt += 1;
            GetMirror();
        }
        else
        {
            TextShow("ステージ07セリフ", 45);
        }
        
    }
    /// <summary>
    /// The blocker stays on while text 27 plays; the mirror is then given by a back press, a stand
    /// tap or a locker tap.
    /// </summary>
    public void LockerInputOk()
    {
        isflowerinput = true;
        up_screen.blocker.SetActive(true);
        uiflowerinput.SetActive(false);
        up_itemmirror.SetActive(true);
        flowercnt += 1;
        TextShow("ステージ07セリフ", 27);
    }
    public void LockerInputNG()
    {
        // isflowerinput stays false, so the flower panel can be opened again for another try.
        up_screen.blocker.SetActive(true);
        uiflowerinput.SetActive(false);
        TextShow("ステージ07セリフ", 25);
    }
    public void OnUpLockerStand()
    {
        // Same pickup as the other routes; before a correct name the tap opens the flower-name
        // view with text 22.
        if (isflowerinput == true && ismirrorget == false)
        {
            flowercnt += 1;
            GetMirror();
        }
        else
        {
            UpscreenShow("Up_LockerFlowerName", "upscreen", true);
            TextShow("ステージ07セリフ", 22);
        }
    }
    public void OnUpSnowGlobeSwitch()
    {
        // Without the mirror the switch only shows text 31; with it, each press flips the globe
        // and runs the matching coroutine.
        if (ismirrorget == true)
        {
            if (issnowswitch == false)
            {
                AudioController.Play("btn");
                issnowswitch = true;
                up_snowmark.SetActive(true);
                up_snowmeter.SetActive(true);
                up_warmmeter.SetActive(false);
                snowoff.SetActive(false);
                snowon.SetActive(true);
                globelight.SetActive(true);
                globesnow01.SetActive(true);
                globesnow02.SetActive(true);
                scr_snow.SetActive(true);
                scr_snow.GetComponent<ParticleSystem>().Play();
                ui.tool.top.obj.SetActive(false);
                ui.tool.action.obj.SetActive(false);
                up_screen.blocker.SetActive(true);
                StartCoroutine(IMirrorCold());
            }
            else
            {
                AudioController.Play("btn");
                issnowswitch = false;
                up_snowmark.SetActive(false);
                up_snowmeter.SetActive(false);
                up_warmmeter.SetActive(true);
                snowoff.SetActive(true);
                snowon.SetActive(false);
                globelight.SetActive(false);
                globesnow01.SetActive(false);
                globesnow02.SetActive(false);
                scr_snow.GetComponent<ParticleSystem>().Stop();
                ui.tool.top.obj.SetActive(false);
                ui.tool.action.obj.SetActive(false);
                up_screen.blocker.SetActive(true);
                StartCoroutine(IMirrorWarm());
            }
        }
        else
        {
            TextShow("ステージ07セリフ", 31);
        }
    }
    /// <summary>
    /// Takes 2.7 s: close the up-screen, open the mirror view, cross-fade warmice forward and
    /// icewarm back, then swap the plain mirror for the iced one.
    /// </summary>
    IEnumerator IMirrorCold()
    {
        yield return new WaitForSeconds(0.8F);
        UpscreenClose(true);
        ui.magic.bookbtn.SetActive(false);
        ui.tool.move.obj.SetActive(false);
        yield return new WaitForSeconds(0.5F);
        UpscreenShow("item_mirror", "upscreen", true);
        ui.tool.action.obj.SetActive(false);
        yield return new WaitForSeconds(0.2F);
        warmice.PlayForward();
        icewarm.PlayReverse();
        yield return new WaitForSeconds(1.2F);
        ItemUse("item_mirror");
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        IceChange();
    }
    void IceChange()
    {
        // ItemUse has already removed the plain mirror, so this leaves only the iced mirror in the
        // inventory.
        ItemGet("item_mirror_ice");
        UpscreenClose(true);
        UpscreenShow("item_mirror_ice", "upscreen");
        TextShow("アイテムゲット時St07", 6);
    }
    IEnumerator IMirrorWarm()
    {
        yield return new WaitForSeconds(0.8F);
        UpscreenClose(true);
        ui.magic.bookbtn.SetActive(false);
        ui.tool.move.obj.SetActive(false);
        yield return new WaitForSeconds(0.5F);
        UpscreenShow("item_mirror_ice", "upscreen", true);
        ui.tool.action.obj.SetActive(false);
        yield return new WaitForSeconds(0.2F);
        warmice.PlayReverse();
        icewarm.PlayForward();
        yield return new WaitForSeconds(1.2F);
        
        // With the beast inside, thawing releases it: after 1.5 s more the main screen is blocked,
        // backmirror and then beastout appear, only the top tool returns, and clearcnt goes 0→1.
        if (isbeastin == true)
        {
            yield return new WaitForSeconds(1.5F);
            UpscreenClose(true);
            ui.magic.bookbtn.SetActive(false);
            ui.tool.move.obj.SetActive(false);
            screen.blocker.SetActive(true);
            backmirror.SetActive(true);
            yield return new WaitForSeconds(0.5F);
            
            beastout.SetActive(true);
            yield return new WaitForSeconds(1.0F);
            ui.tool.top.obj.SetActive(true);
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ07セリフ", 35);
            clearcnt += 1;
        }
        else
        {
            // Without the beast, thawing just swaps the iced mirror back to the plain one.
            ui.tool.top.obj.SetActive(true);
            ui.tool.action.obj.SetActive(true);
            up_screen.blocker.SetActive(false);
            ItemUse("item_mirror_ice");
            WarmChange();
        }
    }
    void WarmChange()
    {
        // Returns the plain mirror, so the globe can freeze it again on the next switch press.
        ItemGet("item_mirror");
        UpscreenClose(true);
        UpscreenShow("item_mirror", "upscreen");
        TextShow("アイテムゲット時St07", 8);
    }
    public void OnUpMirror()
    {
        // Works only before the beast is caught and while item_state holds "item_mirror_ice_u".
        if (isbeastin == false && item.item_state.Contains("item_mirror_ice_u") == true)
        {
            up_mirroruse.SetActive(true);
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(IBeastMirrorIn());
        }
    }
    /// <summary>
    /// Takes 3 s: sound and both beast tweens at 0.5 s, mirrorbeast reversed at 1.5 s, overlays
    /// swapped at 3 s; isbeastin is set only at the very end.
    /// </summary>
    IEnumerator IBeastMirrorIn()
    {
        yield return new WaitForSeconds(0.5F);
        AudioController.Play("magic1");
        sleepbeast.PlayForward();
        mirrorbeast.PlayForward();
        yield return new WaitForSeconds(1.0F);
        mirrorbeast.PlayReverse();
        yield return new WaitForSeconds(1.5F);
        up_mirroruse.SetActive(false);
        up_mirrorbeast.SetActive(true);
        UpscreenShow("item_mirror_ice", "upscreen",true);
        TextShow("アイテムゲット時St07", 10);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        isbeastin = true;
    }
    public void OnUpItemMirror()
    {
        TextShow("ステージ07セリフ", 29);
    }
}
