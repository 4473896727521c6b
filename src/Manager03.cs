/*
 * Runs stage 03's puzzle chain on the same GameManager pattern: handlers check bool flags and
 * whether item.item_state holds an item name plus _u, and timed steps run in coroutines that hide
 * tools and turn on blockers. InputSt03 reports a correct post button sequence through InputAfter.
 * Most major steps are split in two: a handler raises a counter to 1, and the next BackBtnAction
 * acts on it and raises it further so it runs once. The ending takes two back presses, one for the
 * last line and one for StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager03 : GameManager
{
    public GameObject itemspice;
    public GameObject beastplant;
    public GameObject beastbalance;
    public GameObject gagokey;
    public GameObject postflag;


    public GameObject up_itemspice;
    public GameObject up_gargoylewake;
    public GameObject up_postopen;
    public GameObject up_itemicegrace;
    public GameObject up_postclose;
    public GameObject up_useicegrace;
    public GameObject ui_orderinput;
    public GameObject up_order;

    public GameObject up_balancegrass;
    public GameObject up_balancebeast;
    public GameObject postupcol;
    public GameObject beastst05;
    public GameObject beastfire;

    public TweenAlpha balanceeye;

    public TweenPosition balanceleft;
    public TweenPosition balanceright;
    public TweenPosition itemkey;
    public Animator balance;

    /// <summary>
    /// One-shot triggers read in BackBtnAction; endcnt is the only one raised there rather than in
    /// a handler.
    /// </summary>
    int doorcnt = 0;
    int ordercnt = 0;
    int orderok = 0;
    int postcnt = 0;
    int beastcnt = 0;
    int endcnt = 0;

    /// <summary>
    /// isscr04 unlocks the door, ispostinput swaps the post close-up from the button panel to the
    /// open/close toggle, and isorderlook marks that the order has been read.
    /// </summary>
    bool isscr04 = false;
    bool ispostinput = false;
    bool ispostopen = false;
    bool isorderlook = false;
    bool isstart = false;
    bool isorderok = false;
    bool isgagowake = false;
    bool isgagofirst = false;
    bool ispostfirst = false;

    protected override IEnumerator Start()
    {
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
        if (!isstart)
        {
            isstart = true;
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ03セリフ", 0);
        }
    }

    protected override void StageUpdate()
    {

    }

    /// <summary>
    /// タップした時の処理
    /// </summary>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);

        string name2d = string.Empty;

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
        }
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // 戻るボタンを押した時のイベント

        // 鍵付き扉 03_01
        if (doorcnt == 1)
        {
            doorcnt++;
            UpscreenClose();
            OnScr03Move();
        }

        //プレート入力確認 03_04
        if (ordercnt == 1 && !isorderlook)
        {
            OnPost();
            isorderlook = true;
            ordercnt++;
            up_screen.blocker.SetActive(true);
            ui_orderinput.SetActive(true);
        }

        // 注文内容回答あってる場合
        if (orderok == 1)
        {
            // Set by OrderInputOK; IOrderOk closes the post and puts the ice grass in it.
            orderok++;
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(IOrderOk());
        }

        // 04_02(クリア後)
        if (postcnt == 1)
        {
            // postcnt is 1 after InputAfter; IInputAfter then opens the post and sets ispostinput.
            postcnt++;
            ui.tool.top.obj.SetActive(false);
            ui.tool.move.obj.SetActive(false);
            ui.magic.bookbtn.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(IInputAfter());
        }

        // エンディング
        if (beastcnt == 1)
        {
            beastcnt++;
            endcnt++;
            beastplant.SetActive(false);
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ03セリフ", 23);
        }
        else if (endcnt == 1)
        {
            endcnt++;
            StartCoroutine(StageClear());
        }
    }

    #region 03_02
    // 03_02
    /// <summary>
    /// スパイスをアイテムにする
    /// </summary>
    public void OnItemSpice()
    {
        ItemGet("item_spices");
        itemspice.SetActive(false);
        up_itemspice.SetActive(false);
        UpscreenShow("item_spices", "upscreen");
        TextShow("アイテムゲット時St03", 0);
    }

    // 03_03
    /// <summary>
    /// スパイスを振りかけると石像が動き始めてかぎの場所を教えてくれる
    /// </summary>
    public void OnUpGargoyleSt03()
    {
        if (isgagofirst)
        {
            if (item.item_state.Contains("item_spices_u"))
            {
                AudioController.Play("water");
                ItemUse("item_spices");
                TextShow("ステージ03セリフ", 8);
                up_gargoylewake.SetActive(false);
                itemkey.PlayForward();
                ui.tool.top.obj.SetActive(false);
                ui.tool.action.obj.SetActive(false);
                up_screen.blocker.SetActive(true);
                StartCoroutine(IGargoyleWake());
            }
            else
            {
                if (!isgagowake)
                {
                    TextShow("ステージ03セリフ", 5);
                }
            }
        }
        else
        {
            isgagofirst = true;
            TextShow("ステージ03セリフ", 5);
        }
    }

    IEnumerator IGargoyleWake()
    {
        yield return new WaitForSeconds(0.3f);
        up_screen.blocker.SetActive(true);
        yield return new WaitForSeconds(1f);
        isgagowake = true;
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        KeyGet();
    }

    /// <summary>
    /// 鍵をアイテムにする
    /// </summary>
    void KeyGet()
    {
        gagokey.SetActive(false);
        ItemGet("item_key");
        UpscreenShow("item_key", "upscreen");
        TextShow("アイテムゲット時St03", 2);

    }
    // 03_03
    public void OnBeastPlant()
    {
        TextShow("共通セリフ", 25);
    }

    // 03_01
    /// <summary>
    /// 鍵付き扉
    /// </summary>
    public void OnDoorScr03St03()
    {
        // isscr04 is set by OnUpScr03Door; before that the door only shows its close-up.
        if (!isscr04)
        {
            UpscreenShow("Up_DoorScr03", "upscreen", true);
            TextShow("共通セリフ", 0);
        }
        else
        {
            OnScr03Move();
        }
    }

    // 03_06
    /// <summary>
    /// 鍵付き扉を開く
    /// </summary>
    public void OnUpScr03Door()
    {
        if (item.item_state.Contains("item_key_u"))
        {
            AudioController.Play("open");
            ItemUse("item_key");
            TextShow("共通セリフ", 48);
            // doorcnt 1 makes the next back press close the close-up and move the scene.
            doorcnt++;
            isscr04 = true;
        }
    }
    #endregion

    #region 03_04
    // 03_04
    /// <summary>
    /// ポストをクリックした時の処理
    /// </summary>
    public void OnPostSt03()
    {
        OnPost();
        ispostopen = false;
        up_postopen.SetActive(false);
        up_postclose.SetActive(true);
        if (!ispostfirst)
        {
            ispostfirst = true;
            TextShow("ステージ03セリフ", 14);
        }
    }

    // 03_04
    /// <summary>
    /// ポストをクリックした時の拡大処理
    /// </summary>
    public void OnUpPostSt03()
    {
        // Until InputAfter's step is done the close-up is the button panel; afterwards taps toggle
        // the post open and closed.
        if (!ispostinput)
        {
            UpscreenShow("Up_PostBtn", "upscreen", true);
        }
        else
        {
            if (!ispostopen)
            {
                AudioController.Play("shelf");
                ispostopen = true;
                up_postopen.SetActive(true);
                up_postclose.SetActive(false);
            }
            else
            {
                AudioController.Play("shelf");
                ispostopen = false;
                up_postopen.SetActive(false);
                up_postclose.SetActive(true);
            }
        }
    }

    // 01_05
    public void InputAfter()
    {
        // Called by InputSt03 after a correct sequence; postcnt 1 waits for the next back press.
        postcnt++;
        TextShow("共通セリフ", 48);
    }

    IEnumerator IInputAfter()
    {
        yield return new WaitForSeconds(0.8f);
        ispostopen = true;
        up_postclose.SetActive(false);
        up_postopen.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        ispostinput = true;
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    /// <summary>
    /// 注文ファイルクリック
    /// </summary>
    public void OnOrder()
    {
        if (!isorderlook)
        {
            ordercnt++;
            postupcol.SetActive(false);
            up_order.GetComponent<Collider>().enabled = false;
            TextShow("ステージ03セリフ", 12);
            up_screen.blocker.SetActive(true);
        }
        else
        {
            up_screen.blocker.SetActive(true);
            ui_orderinput.SetActive(true);
        }
    }

    /// <summary>
    /// プレートの注文をやって正解した時
    /// </summary>
    public void OrderInputOK()
    {
        // The colliders stay off until IOrderOk, which the next back press starts through orderok.
        orderok++;
        postupcol.SetActive(false);
        up_order.GetComponent<Collider>().enabled = false;
        up_screen.blocker.SetActive(true);
        ui_orderinput.SetActive(false);
        TextShow("ステージ03セリフ", 19);
    }

    IEnumerator IOrderOk()
    {
        yield return new WaitForSeconds(0.8f);
        ispostopen = false;
        up_postopen.SetActive(false);
        up_postclose.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        UpscreenClose();
        ui.tool.move.obj.SetActive(false);
        screen.blocker.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("tin");
        // Turns back on the colliders disabled in OnOrder and OrderInputOK, swaps the order for
        // the ice grass and shows postflag.
        postupcol.SetActive(true);
        up_order.GetComponent<Collider>().enabled = true;
        up_order.SetActive(false);
        up_itemicegrace.SetActive(true);
        postflag.SetActive(true);
        ui.tool.top.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        screen.blocker.SetActive(false);
        up_screen.blocker.SetActive(false);
    }

    /// <summary>
    /// プレートの注文をやって不正解した時
    /// </summary>
    public void OrderInputNG()
    {
        // A wrong answer hides the panel and turns the colliders back on, so the order can be
        // tapped again.
        ui_orderinput.SetActive(false);
        postupcol.SetActive(true);
        up_order.GetComponent<Collider>().enabled = true;
        TextShow("ステージ03セリフ", 17);
    }

    // 03_05
    public void OnItemIceGrass()
    {
        ItemGet("item_icegrass");
        up_itemicegrace.SetActive(false);
        UpscreenShow("item_icegrass", "upscreen");
        TextShow("アイテムゲット時St03", 4);
    }

    // 03_06
    // 天秤右下クリック
    public void OnUpBalanceRight()
    {
        // Needs item_icegrass_u in item_state. IBalanceMove then plays three Animator states in
        // order and ends by setting beastcnt to 1 for the ending.
        if (item.item_state.Contains("item_icegrass_u"))
        {
            AudioController.Play("gacha");
            ItemUse("item_icegrass");
            up_balancegrass.SetActive(true);
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            StartCoroutine(IBalanceMove());
        }
    }

    IEnumerator IBalanceMove()
    {
        yield return new WaitForSeconds(0.5f);
        balance.Play("movegrass");
        yield return new WaitForSeconds(1f);
        AudioController.Play("gacha");
        up_balancebeast.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        balance.Play("movebeast");
        yield return new WaitForSeconds(1.2f);
        AudioController.Play("magic2");
        balanceeye.PlayForward();
        yield return new WaitForSeconds(0.2f);
        balance.Play("movebeastchange");
        yield return new WaitForSeconds(1.2f);
        balanceeye.PlayReverse();
        yield return new WaitForSeconds(1.2f);
        up_balancebeast.SetActive(false);
        beastcnt++;
        TextShow("ステージ03セリフ", 21);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
    }

    public void OnBeastSt03()
    {

    }
    #endregion

    // 03_03
    public void OnFireDragon()
    {
        // This stage's beast always gives the no-fire response; IFireNon restores beastst05 and
        // the tools after 1.2 and then 0.3 seconds.
        AudioController.Play("fire");
        beastst05.SetActive(false);
        beastfire.SetActive(true);
        UpscreenShow("Up_Text", "upscreen");
        TextShow("共通セリフ", 4);
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        screen.blocker.SetActive(true);
        StartCoroutine(IFireNon());
    }

    IEnumerator IFireNon()
    {
        yield return new WaitForSeconds(1.2f);
        beastst05.SetActive(true);
        beastfire.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
    }
}
