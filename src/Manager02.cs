/*
 * Runs stage 02's puzzle chain as a GameManager subclass. Tap handlers give items, spend an item
 * only when item.item_state holds its name plus _u, and set boolean flags that gate later steps.
 * Timed sequences run as coroutines that hide the tool bars and turn on a blocker, then bring them
 * back. Counters such as inputcnt and beastcnt are one-shot triggers: a handler raises one to 1,
 * and the next BackBtnAction acts on it and raises it to 2 so it cannot fire again. The soup
 * ending can be reached by adding the herb or the fire in either order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager02 : GameManager
{
    public GameObject fireplacesoup;
    public GameObject up_boxtop;
    public GameObject up_boxopen;
    public GameObject up_itemstone;
    public GameObject up_usestone;
    public GameObject fireplacefire;
    public GameObject up_birdeye;
    public GameObject up_eggtop;
    public GameObject up_eggopen;
    public GameObject up_eggmodo;
    public GameObject up_itemwood;
    public GameObject up_firewooduse;
    public GameObject up_fireplacefire;
    public GameObject up_soupbuku;
    public GameObject up_useherb;
    public GameObject up_soupkanse;

    public GameObject beastobj;
    public GameObject beastfire;

    public GameObject backlampdoor;
    public GameObject backsmoke;
    public GameObject up_smoke;

    public TweenAlpha beast01;
    public TweenAlpha beast02;
    public TweenAlpha beast03;
    public TweenAlpha beast04;
    public TweenAlpha birdlight;
    public TweenAlpha egglight;
    public TweenRotation eggstick;

    public List<GameObject> eggs;
    public List<GameObject> up_eggs;

    /// <summary>
    /// Counts OnEgg calls; the fourth call merges the shells.
    /// </summary>
    int eggcnt = 0;
    int inputcnt = 0;
    int beastcnt = 0;

    /// <summary>
    /// iseggget enables the desk box, isrecipelook the herb pickup and isscr03lock the direct door
    /// move, while isboxopen and iseggopen track views that toggle back and forth.
    /// </summary>
    bool iseggget = false;
    bool isboxopen = false;
    bool isscr03lock = false;
    bool isbirdstone = false;
    bool iseggmodo = false;
    bool isstart = false;
    bool iseggopen = false;
    bool iseggmodoget = false;
    bool isbeastfind = false;
    bool isrecipelook = false;
    bool isherbget = false;
    bool isfire = false;
    bool isherbin = false;

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        // 魔術書の状態を変動させるのにStart()の最後で呼び出し 
        yield return new WaitForSeconds(0.01f);
        UiBookShow();
        AudioController.PlayMusic("bgm");
    }

    public override void MgicCloseEvent()
    {
        base.MgicCloseEvent();
        // isstart limits the intro line to the first book close; later closes only run the base
        // handler.
        if (!isstart)
        {
            isstart = true;
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ02セリフ", 0);
        }
    }

    protected override void StageUpdate()
    {

    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);

        string name2d = string.Empty;

        // Only logs the tapped 2D object's name; this stage adds no tap logic beyond the base
        // class.
        if (obj2d != null)
        {
            name2d = obj2d.name;
            Debug.Log(name2d);
        }
    }

    /// <summary>
    /// 場面ごとで起動
    /// </summary>
    /// <param name="screen_num">場面番号</param>
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                // Screen 2 plays the beast entrance only once, because isbeastfind is set right
                // after the coroutine starts; IBeastMove brings back the top, move and action
                // tools and lifts the blocker.
                if (!isbeastfind)
                {
                    ui.tool.top.obj.SetActive(false);
                    ui.tool.move.obj.SetActive(false);
                    ui.magic.bookbtn.SetActive(false);
                    screen.blocker.SetActive(true);
                    StartCoroutine(IBeastMove());
                    isbeastfind = true;
                }
                break;
        }
    }

    IEnumerator IBeastMove()
    {
        yield return new WaitForSeconds(0.2f);
        screen.blocker.SetActive(true);
        yield return new WaitForSeconds(1f);
        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ02セリフ", 17);
        ui.tool.action.obj.SetActive(false);
        beast01.PlayForward();
        beast02.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        beast02.PlayReverse();
        beast03.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        beast03.PlayReverse();
        ui.tool.top.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        screen.blocker.SetActive(false);
    }


    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // 戻るボタンを押した時のイベント

        // 玄関キーパッド入力 01_05
        if (inputcnt == 1)
        {
            // inputcnt is 1 only after InputAfter; raising it to 2 makes this close-and-move
            // happen once.
            inputcnt++;
            UpscreenClose();
            OnScr02Move();
        }

        // エンディング 4_02
        if (beastcnt == 1)
        {
            // beastcnt becomes 1 in OnBeastSt02, so the back press after the beast's last line
            // starts StageClear once.
            beastcnt++;
            StartCoroutine(StageClear());
        }
    }

    #region 01_03
    // 01_03
    public void OnEgg(int num)
    {
        // Hides the egg in both the main and close-up views; eggcnt counts calls, not distinct
        // indices.
        eggs[num].SetActive(false);
        up_eggs[num].SetActive(false);
        eggcnt++;
        switch (num)
        {
            case 0:
                ItemGet("item_egg_shell1");
                UpscreenShow("item_egg_shell1", "up_screen");
                TextShow("アイテムゲット時St02", 0);
                break;
            case 1:
                ItemGet("item_egg_shell2");
                UpscreenShow("item_egg_shell2", "up_screen");
                TextShow("アイテムゲット時St02", 0);
                break;
            case 2:
                ItemGet("item_egg_shell3");
                UpscreenShow("item_egg_shell3", "up_screen");
                TextShow("アイテムゲット時St02", 0);
                break;
            case 3:
                ItemGet("item_egg_shell4");
                UpscreenShow("item_egg_shell4", "up_screen");
                TextShow("アイテムゲット時St02", 0);
                break;
        }
        // At four, the separate shells are spent and replaced by the single item_egg_shell that
        // OnUpEggShelf later consumes, and iseggget unlocks the desk box.
        if (eggcnt == 4)
        {
            ItemUse("item_egg_shell1");
            ItemUse("item_egg_shell2");
            ItemUse("item_egg_shell3");
            ItemUse("item_egg_shell4");
            ItemGet("item_egg_shell");
            TextShow("アイテムゲット時St02", 2);
            iseggget = true;
        }
    }

    // 01_05
    public void OnDeskScr01St01()
    {
        // Resets the desk box view to closed every time the desk is entered.
        isboxopen = false;
        up_boxtop.SetActive(true);
        up_boxopen.SetActive(false);
        OnDeskScr01();
    }

    // 01_05
    public void OnUpDeskBox()
    {
        // Before the four shells are merged, taps on the box do nothing.
        if (iseggget)
        {
            if (!isboxopen)
            {
                AudioController.Play("shelf");
                isboxopen = true;
                up_boxtop.SetActive(false);
                up_boxopen.SetActive(true);
            }
            else
            {
                AudioController.Play("shelf");
                isboxopen = false;
                up_boxtop.SetActive(true);
                up_boxopen.SetActive(false);
            }
        }
    }

    // 1_04
    public void OnRecipeSt02()
    {
        // Reading the recipe is what unlocks OnItemHerb.
        isrecipelook = true;
        UpscreenShow("Up_Recipe", "upscreen", true);
        TextShow("ステージ02セリフ", 20);
    }

    // 01_05
    public void OnUpEggShelf()
    {
        // Before the egg appears there are three cases: closed opens, open with item_egg_shell_u
        // in item_state starts IEggModo, and open without it closes. After iseggmodo, a tap gives
        // item_egg once.
        if (!iseggmodo)
        {
            if (!iseggopen)
            {
                AudioController.Play("ton");
                iseggopen = true;
                up_eggtop.SetActive(false);
                up_eggopen.SetActive(true);
            }
            else
            {
                if (item.item_state.Contains("item_egg_shell_u"))
                {
                    ItemUse("item_egg_shell");
                    TextShow("ステージ02セリフ", 9);
                    ui.tool.top.obj.SetActive(false);
                    ui.tool.action.obj.SetActive(false);
                    up_screen.blocker.SetActive(true);
                    StartCoroutine(IEggModo());
                }
                else
                {
                    AudioController.Play("ton");
                    iseggopen = false;
                    up_eggtop.SetActive(true);
                    up_eggopen.SetActive(false);
                }
            }
        }
        else
        {
            if (!iseggmodoget)
            {
                iseggmodoget = true;
                ItemGet("item_egg");
                up_eggmodo.SetActive(false);
                UpscreenShow("item_egg", "upscreen");
                TextShow("アイテムゲット時St02", 12);
            }
        }
    }

    IEnumerator IEggModo()
    {
        yield return new WaitForSeconds(0.5f);
        up_screen.blocker.SetActive(true);
        AudioController.Play("ton");
        // Closes the shelf for the stick and light tweens, then reopens it with up_eggmodo shown
        // and sets iseggmodo so the next tap takes the egg.
        iseggopen = false;
        up_eggtop.SetActive(true);
        up_eggopen.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        eggstick.PlayForward();
        egglight.PlayForward();
        yield return new WaitForSeconds(1f);
        egglight.PlayReverse();
        yield return new WaitForSeconds(1f);
        AudioController.Play("tin");
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("ton");
        iseggopen = true;
        up_eggtop.SetActive(false);
        up_eggopen.SetActive(true);
        up_eggmodo.SetActive(true);
        iseggmodo = true;
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    // 01_03
    public void OnItemHerb()
    {
        if (isrecipelook && !isherbget)
        {
            ItemGet("item_herb");
            UpscreenShow("item_herb", "up_screen");
            isherbget = true;
            TextShow("アイテムゲット時St02", 10);
        }
        else
        {
            TextShow("共通セリフ", 60);
        }
    }

    public void OnItemStone()
    {
        up_itemstone.SetActive(false);
        ItemGet("item_stone");
        UpscreenShow("item_stone", "up_screen");
        TextShow("アイテムゲット時St02", 4);
    }

    public void OnScr03DoorSt01()
    {
        // isscr03lock stays false until InputAfter, so until then the door shows its close-up
        // instead of moving.
        if (!isscr03lock)
        {
            UpscreenShow("Up_Door", "upscreen", true);
            TextShow("ステージ02セリフ", 11);
        }
        else
        {
            OnScr02Move();
        }
    }

    /// <summary>
    /// 鳥の石像クリック
    /// </summary>
    public void OnUpBirdInputObj()
    {
        // Before the stone is set the close-up is Up_BirdUp; after OnUpBirdEye it is Up_BirdBtn.
        if (!isbirdstone)
        {
            UpscreenShow("Up_BirdUp", "upscreen", true);
        }
        else
        {
            UpscreenShow("Up_BirdBtn", "upscreen", true);
        }
    }

    // 01_06
    public void OnUpBirdEye()
    {
        // Without item_stone_u in item_state the tap does nothing.
        if (item.item_state.Contains("item_stone_u"))
        {
            AudioController.Play("gacha");
            ItemUse("item_stone");
            up_usestone.SetActive(true);
            up_birdeye.SetActive(true);
            isbirdstone = true;
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(IBirdEye());
        }
    }
    IEnumerator IBirdEye()
    {
        yield return new WaitForSeconds(1.5f);
        // Steps back out of the close-up before the bird light plays, then reveals backlampdoor.
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        birdlight.PlayForward();
        yield return new WaitForSeconds(1.2f);
        backlampdoor.SetActive(true);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    // 01_05
    public void InputAfter()
    {
        // inputcnt 1 makes the next BackBtnAction close the close-up and move the scene;
        // isscr03lock then lets OnScr03DoorSt01 move directly.
        inputcnt++;
        TextShow("ステージ02セリフ", 15);
        isscr03lock = true;
    }

    public void OnItemFireWood()
    {
        ItemGet("item_firewoodo");
        up_itemwood.SetActive(false);
        UpscreenShow("item_firewoodo", "upscreen");
        TextShow("アイテムゲット時St02", 6);
    }

    // 01_06
    public void OnFireDragon()
    {
        if (item.item_state.Contains("item_firewoodo_u"))
        {
            AudioController.Play("fire");
            ItemUse("item_firewoodo");
            ui.magic.bookbtn.SetActive(false);
            beastobj.SetActive(false);
            beastfire.SetActive(true);
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            screen.blocker.SetActive(true);
            StartCoroutine(IFireDragon());
        }
        else
        {
            AudioController.Play("fire");
            beastobj.SetActive(false);
            beastfire.SetActive(true);
            UpscreenShow("Up_Text", "upscreen");
            TextShow("共通セリフ", 4);
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            screen.blocker.SetActive(true);
            StartCoroutine(IFireNon());
        }
    }

    IEnumerator IFireNon()
    {
        yield return new WaitForSeconds(1.2f);
        beastobj.SetActive(true);
        beastfire.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
    }

    IEnumerator IFireDragon()
    {
        yield return new WaitForSeconds(1.2f);
        beastobj.SetActive(true);
        beastfire.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        // The lit firewood is granted last, after the beast sprite and the tools are back.
        GetFire();
    }

    void GetFire()
    {
        ItemGet("item_firewoodo_fire");
        UpscreenShow("item_firewoodo_fire", "upscreen");
        TextShow("アイテムゲット時St02", 8);
    }



    public void OnUpFirePlace()
    {
        // Lighting the fireplace sets isfire, so a herb added later goes straight to IHerbSoup.
        if (item.item_state.Contains("item_firewoodo_fire_u"))
        {
            AudioController.Play("fire");
            isfire = true;
            ItemUse("item_firewoodo_fire");
            up_firewooduse.SetActive(true);
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(IFireWoodUse());
        }
    }

    IEnumerator IFireWoodUse()
    {
        yield return new WaitForSeconds(0.8f);
        up_firewooduse.SetActive(false);
        up_fireplacefire.SetActive(true);
        fireplacefire.SetActive(true);
        yield return new WaitForSeconds(1f);
        AudioController.Play("buku");
        up_smoke.SetActive(true);
        backsmoke.SetActive(true);
        up_soupbuku.SetActive(true);

        // If the herb went in before the fire, the soup finish runs here; its steps match
        // IHerbSoup, so both orders end the same way.
        if (isherbin)
        {
            yield return new WaitForSeconds(1.8f);
            up_useherb.GetComponent<TweenAlpha>().PlayForward();
            up_soupkanse.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            up_soupbuku.SetActive(false);
            fireplacesoup.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Leaves the close-up, hides the book and move tools and blocks the main screen while
            // beast04 appears.
            UpscreenClose(true);
            ui.magic.bookbtn.SetActive(false);
            ui.tool.move.obj.SetActive(false);
            screen.blocker.SetActive(true);
            yield return new WaitForSeconds(0.8f);
            beast04.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            ui.tool.top.obj.SetActive(true);
            ui.tool.action.obj.SetActive(true);
            up_screen.blocker.SetActive(false);
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ02セリフ", 25);
        }
        else
        {
            ui.tool.top.obj.SetActive(true);
            ui.tool.action.obj.SetActive(true);
            up_screen.blocker.SetActive(false);
        }
    }

    public void OnUpSoup()
    {
        // isherbin lets IFireWoodUse finish the soup later if there is no fire yet; with isfire
        // already set, IHerbSoup starts now.
        if (item.item_state.Contains("item_herb_u"))
        {
            AudioController.Play("water");
            isherbin = true;
            ItemUse("item_herb");
            up_useherb.SetActive(true);
            if (isfire)
            {
                ui.tool.top.obj.SetActive(false);
                ui.tool.action.obj.SetActive(false);
                up_screen.blocker.SetActive(true);
                StartCoroutine(IHerbSoup());
            }
        }
    }

    IEnumerator IHerbSoup()
    {
        // Same steps as the isherbin branch of IFireWoodUse; a change to one needs the same change
        // in the other.
        yield return new WaitForSeconds(1.8f);
        up_useherb.GetComponent<TweenAlpha>().PlayForward();
        up_soupkanse.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        up_soupbuku.SetActive(false);
        fireplacesoup.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        UpscreenClose(true);
        ui.magic.bookbtn.SetActive(false);
        ui.tool.move.obj.SetActive(false);
        screen.blocker.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        beast04.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ02セリフ", 25);
    }

    public void OnBeastSt02()
    {
        // Arms the ending: the next back press sees beastcnt 1 and runs StageClear.
        beastcnt++;
        beast04.gameObject.SetActive(false);
        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ02セリフ", 27);
    }
    #endregion
}
