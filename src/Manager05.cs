/*
 * Runs the stage 05 puzzle: a joker poker game that leads to a shelf key, a shelf bottom that
 * opens only with that key, a bag opened by swiping, a spring and eye drops, and a dragon whose
 * scale can only be taken safely while it sleeps. Public handlers are called from gimmicks and UI;
 * they set flags and counters and start coroutines. Most coroutines hide the tool bars and raise a
 * blocker, play sounds and tweens, then restore input. Progress follows a fixed order: spring
 * before eye drops, eye drops before the dragon can be put to sleep, and the back button advances
 * the joker, poker-win and scale steps.
 */
using UnityEngine;
using System.Collections;
using System;
using TMPro;

/// <summary>
/// Builds on GameManager, using its ui, up_screen, screen, item and text helpers to drive the
/// stage's events.
/// </summary>
public class Manager05 : GameManager {


    // 動かすパーツ

    // カバンの全体像
    public GameObject up_itembag;
    // 本棚の引き出しの中
    public GameObject up_shelfbtmclose,up_shelfbtmopen;
    // カバンのなか
    public GameObject up_bagmouse;
    // 上に一瞬ばねをみせる
    public GameObject up_itemspring;
    // やじろべえ　点眼薬
    public GameObject up_itemeyedrop;
    // minibox
    public GameObject up_boxspring;
    // ほんとのばね
    public GameObject backspring;
    // 本物の逆鱗
    public GameObject beastst05;
    public GameObject beastfire;



    // ドラゴンイベントに使うもの
    public GameObject jokerkey;
    public GameObject realkey;
    /// <summary>
    /// Dragon tweens: dragonwake and dragonsleep play together when the dragon is put to sleep, and
    /// the collider on dragonsleep is only turned on by DragonSleepAfter.
    /// </summary>
    public TweenAlpha dragonwake;
    public TweenAlpha dragonsleep;
    public TweenAlpha jokerafter;
    public TweenAlpha bageye;
    public TweenAlpha bagclose;
    public TweenAlpha orgelnote;
    public TweenPosition bagleft;
    public TweenPosition bagright;
    /// <summary>
    /// Poker component. CardRe is called on it after a loss so another round can be played.
    /// </summary>
    public PokerSt05 pokerscr;


    // 演出をする場合に使用する
    private int bagcnt;
    /// <summary>
    /// Joker event step: 0 means idle, 1 means the joker has been tapped before a win, and 2 means
    /// the card screen was opened from the back button. A loss resets it to 0.
    /// </summary>
    private int jokercnt;
    /// <summary>
    /// Goes to 1 after a poker win and to 2 once the back button has handled that win, so the
    /// real-key sequence runs once.
    /// </summary>
    private int wincnt;
    /// <summary>
    /// Counts scale pickups. The back button starts StageClear while it equals 1.
    /// </summary>
    private int beastget;


    // ステージの制御関連
    private bool ispoker = false;
    private bool isbtmshelf = false;
    private bool isbtmopen = false;
    private bool iseyedrop = false;
    private bool isdragonsleep = false;
    private bool isspringuse = false;
    private bool ispokerfirst = false;
    private bool iseyeget = false;
    private bool issprget = false;
    /// <summary>
    /// Guards the opening dialogue in MgicCloseEvent so it is shown once per stage load.
    /// </summary>
    private bool isstart = false;

    // 初期化処理
    protected override IEnumerator Start() {
        // Base setup has to finish before this stage changes the tool bars.
        yield return StartCoroutine(base.Start());

        // 最初から開いているSE
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        // A one-frame-scale delay before the book UI is shown, so the base start has settled.
        yield return new WaitForSeconds(0.01f);

        UiBookShow();  // タップしたら画面移動できる （ 黒本ui有効化

        // BGMを流す
        AudioController.PlayMusic("bgm");
    }

    public override void MgicCloseEvent() {
        base.MgicCloseEvent();

        // The first time the magic closes, the opening text is shown on the upper screen. Later
        // closes only run the base behaviour.
        if (isstart == false) {
            isstart = true;

            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ05セリフ", 0);
        }

    }

    // 更新処理
    protected override void StageUpdate() {
    }

    // ギミックを触ったか
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
        base.Gimmic(obj3d, obj2d);
    }

    // 場所が変わった時に呼ばれるメソッド
    public override void LocationEvent(int screen_num) {
        base.LocationEvent(screen_num);
    }

    // タップするアクションボタンを押した時
    public override void TapBtnAction(string text_gimmic = "") {
        base.TapBtnAction(text_gimmic);
    }

    // BackBtnをおした時の処理（マジック準備だけど０３ではつかっているよ
    public override void BackBtnAction() {
        base.BackBtnAction();

        // ジョーカーイベント中
        if (jokercnt == 1) {

            // Before the first win, the first press after tapping the joker shows a hint line. The
            // next press moves jokercnt to 2 and opens the card screen with the action bar hidden.
            if (ispokerfirst == false) {
                ispokerfirst = true;
                TextShow("ステージ05セリフ", 10);
            } else {

                // マジック使用中
                jokercnt = jokercnt + 1;
                UpscreenShow("Up_Card", "upscreen", true);
                ui.tool.action.obj.SetActive(false);

            }
        }

        // まけたとき
        if (wincnt == 1) {
            wincnt = wincnt + 1;
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);

            up_screen.blocker.SetActive(true);
            StartCoroutine(IJokerAfter());
        }

        // どらごんイベント
        if(beastget == 1) {
            StartCoroutine(StageClear());
        }
    }

    /// <summary>
    /// Waits half a second behind the blocker, then plays a sound and shows the real key.
    /// RealKeyTweenAfter re-enables its collider and the UI.
    /// </summary>
    IEnumerator IJokerAfter() {
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("pan");

        realkey.SetActive(true);

    }
    /// <summary>
    /// Ends the real-key reveal: the key becomes tappable and the blocker and tool bars set in
    /// BackBtnAction are cleared.
    /// </summary>
    public void RealKeyTweenAfter() {
        realkey.GetComponent<Collider>().enabled = true;
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);

        up_screen.blocker.SetActive(false);
    }

    // ジョーカーをタップしたとき
    public void OnPoker() {

        UpscreenShow("Up_Joker", "upscreen", true);

        // ispoker only turns true after a win. Before that, tapping arms the joker event (jokercnt
        // = 1); after it, another line is shown.
        if (ispoker == false) {
            jokercnt = 1;
            TextShow("ステージ05セリフ", 5);
        } else {
            TextShow("ステージ05セリフ", 21);
        }
    }


    // 勝った時
    public void PokerWin() {
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);

        up_screen.blocker.SetActive(true);
        StartCoroutine(IPokerAfter());
    }

    IEnumerator IPokerAfter() {
        yield return new WaitForSeconds(0.5f);

        // Marks the poker as won and sets wincnt to 1. The real key then appears on the next back
        // button press.
        ispoker = true;
        jokerafter.PlayForward();
        wincnt = wincnt + 1;
        UpscreenBack();

        // 上の画面
        TextShow("ステージ05セリフ", 16);

        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);

        up_screen.blocker.SetActive(false);
    }


    // 負けたとき
    public void PokerLose() {
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);

        up_screen.blocker.SetActive(true);
        StartCoroutine(IPokerLose());
    }

    IEnumerator IPokerLose() {
        yield return new WaitForSeconds(0.5f);
        jokercnt = 0;
        UpscreenBack();

        // 上の画面
        TextShow("ステージ05セリフ", 14);

        pokerscr.CardRe();

        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);

        up_screen.blocker.SetActive(false);
    }


    // 本棚の鍵をゲットしたとき
    public void OnItemKey() {
        // Both the joker key and the real key are hidden once the shelf key is taken.
        ItemGet("item_key_shelf", true, true);
        jokerkey.SetActive(false);
        realkey.SetActive(false);

        UpscreenShow("item_key_shelf", "upscreen", false);
        TextShow("アイテムゲット時St05", 0);
    }

    // 本棚を開けた時
    // スタート、通常
    public void OnScr01ShelfSt05() {
        // Each time the shelf is opened, the bottom drawer is shown closed again, whatever state
        // it was left in.
        OnScr01Shelf();
        isbtmopen = false;

        up_shelfbtmclose.SetActive(true);
        up_shelfbtmopen.SetActive(false);
    }

    // 本棚の底面をおした時
    public void OnUpScr01ShelfBtmSt05() {
        // Until unlocked, a press only does something when item_key_shelf is in the item state.
        // That press uses up the key and sets isbtmshelf. After that, each press toggles the
        // drawer between open and closed.
        if (isbtmshelf == true) {
            // 開けた時
            if (isbtmopen == false) {
                AudioController.Play("shelf");
                isbtmopen = true;

                up_shelfbtmclose.SetActive(false);
                up_shelfbtmopen.SetActive(true);

            } else {
                AudioController.Play("shelf");
                isbtmopen = false;

                up_shelfbtmclose.SetActive(true);
                up_shelfbtmopen.SetActive(false);
            }
            // 鍵をつかった時
        } else {
            if (item.item_state.Contains("item_key_shelf") == true) {
                AudioController.Play("open");

                ItemUse("item_key_shelf");
                isbtmshelf = true;

                TextShow("共通セリフ", 48);
            }
        }
    }



    // カバンにカギをかけたとき
    public void OnItemAngerBag() {
        ItemGet("item_angerbag_close", true, true);
        up_itembag.SetActive(false);

        UpscreenShow("item_angerbag_close", "upscreen", false);
        TextShow("アイテムゲット時St05", 2);
    }

    // カバンのスライドボタンを押したとき
    public void SwipeBag() {
        // Each of the first five swipes moves both bag halves down 0.2 local units from where they
        // are now. After five swipes they have dropped 1.0 in total, and later calls do nothing.
        if (bagcnt < 5) {
            bagcnt = bagcnt + 1;

            bagleft.from = bagleft.transform.localPosition;
            bagleft.to = new Vector3(bagleft.transform.localPosition.x, bagleft.transform.localPosition.y - 0.2f, 0);
            bagleft.ResetToBeginning();
            bagleft.PlayForward();

            bagright.from = bagright.transform.localPosition;
            bagright.to = new Vector3(bagright.transform.localPosition.x, bagright.transform.localPosition.y - 0.2f, 0);
            bagright.ResetToBeginning();
            bagright.PlayForward();

            // On the fifth swipe the halves are hidden, the eye and close tweens play, and the
            // close object's collider is turned off so it cannot be tapped again.
            if (bagcnt == 5) {
                bagleft.gameObject.SetActive(false);
                bagright.gameObject.SetActive(false);
                bageye.PlayForward();
                bagclose.PlayForward();
                bagclose.GetComponent<Collider>().enabled = false;

                up_bagmouse.SetActive(true);

            }
        }
    }

    // ネジゲット後
    public void OnItemSpring() {

        ItemGet("item_spring", true, true);
        up_itemspring.SetActive(false);

        UpscreenShow("item_spring", "upscreen", false);
        TextShow("アイテムゲット時St05", 6);

        // The eye drops can only be taken after this flag is set.
        issprget = true;

    }

    // 目薬
    public void OnItemEyeDrop() {

        // Taking the eye drops also uses up the closed bag item.
        if (issprget == true) {
            ItemGet("item_eyedrops", true, true);
            up_itemeyedrop.SetActive(false);

            UpscreenClose(true);
            UpscreenShow("item_eyedrops", "upscreen", false);
            TextShow("アイテムゲット時St05", 4);

            iseyeget = true;

            ItemUse("item_angerbag_close");
        }
    }


    // 目薬つかったとき
    public void OnUpItemEyeDrop() {

        // The eye drops can be applied once. iseyedrop then decides which dragon sequence the
        // spring triggers.
        if (iseyedrop == false) {
            AudioController.Play("picho");

            UpscreenClose(true);
            ItemUse("item_eyedrops");
            iseyedrop = true;

            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ05セリフ", 25);
        }

    }


    // ばね出すとき
    public void OnUpLoftBoxSt05() {

        // ドラゴンイベント（２回目以降はカバンを開けたらの処理をしない　→処理するようになったよ
        if (isspringuse == false) {

            // ばねを使ったとき
            if (item.item_state.Contains("item_spring_u") == true) {
                AudioController.Play("ton");

                ItemUse("item_spring");

                backspring.SetActive(true);       // 上にある
                isspringuse = true;       // ばねを使っているか
                up_boxspring.SetActive(true);       // 左下のミニボックスのなか

                // 目薬付は 行程減らすのでdragonsleepへ
                if (iseyedrop == true) {

                    ui.tool.top.obj.SetActive(false);
                    ui.tool.action.obj.SetActive(false);

                    up_screen.blocker.SetActive(true);
                    StartCoroutine(IDragonSleep());

                    // ドラゴン起こしイベント（目薬ついてない
                } else {

                    ui.tool.top.obj.SetActive(false);
                    ui.tool.action.obj.SetActive(false);
                    up_screen.blocker.SetActive(true);
                    StartCoroutine(IDoubleSleep());
                }
            } else {
                // 初めてみた時   今2回みたらもういいよ的な話しにしてる
                if (PlayerPrefs.HasKey("安眠") == false) {
                    PlayerPrefs.SetString("安眠", "見た");
                    TextShow("共通セリフ", 14);
                } else {
                    TextShow("共通セリフ", 62);
                }
            }

            // 二回目以降
        } else {
            // 寝ていない時
            if (isdragonsleep == false) {
                if (iseyedrop == true) {

                    ui.tool.top.obj.SetActive(false);
                    ui.tool.action.obj.SetActive(false);
                    up_screen.blocker.SetActive(true);
                    StartCoroutine(IDragonSleep());

                    // ドラゴン起こしイベント（目薬ついてない
                } else {

                    ui.tool.top.obj.SetActive(false);
                    ui.tool.action.obj.SetActive(false);
                    up_screen.blocker.SetActive(true);
                    StartCoroutine(IDoubleSleep());
                }
            }
        }
    }


    // ドラゴンイベント前半
    IEnumerator IDragonSleep() {

        // ここからドラゴン起こすコルーチン
        yield return new WaitForSeconds(1.0f);

        AudioController.PauseCategory("BGM", 0);
        AudioController.Play("spring");
        AudioController.Play("orgel");

        UpscreenClose(true);

        // 黒本ボタン押しても動かないようにしてる 画面有効化
        ui.magic.bookbtn.SetActive(false);
        screen.blocker.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        orgelnote.PlayForward();
        dragonwake.PlayForward();
        dragonsleep.PlayForward();

        yield return new WaitForSeconds(1.5f);

        AudioController.Stop("orgel", 1.0f);
        AudioController.Play("sleep");
        AudioController.UnpauseCategory("BGM", 0);

        isdragonsleep = true;
        orgelnote.PlayReverse();

        ui.tool.top.obj.SetActive(true);

        up_screen.blocker.SetActive(false);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ05セリフ", 27);
    }

    // ドラゴン起こし
    IEnumerator IDoubleSleep() {

        AudioController.PauseCategory("BGM", 0);
        AudioController.Play("spring");
        AudioController.Play("orgel");

        yield return StartCoroutine(ui.fade.FadeOut(1.0f));

        UpscreenClose(false);
        screen.blocker.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(ui.fade.FadeIn(1.0f));

        AudioController.UnpauseCategory("BGM", 0);

        AudioController.Stop("orgel", 1.0f);

        ui.tool.top.obj.SetActive(true);
        up_screen.blocker.SetActive(false);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ05セリフ", 23);

    }


    // ドラゴンが起きた後にクリックのためのものはちゃんと置いておく
    public void DragonSleepAfter() {
        dragonsleep.GetComponent<Collider>().enabled = true;
    }


    // 逆鱗をゲットしたとき
    public void OnBeastSt05() {

        // The first pickup sets beastget to 1, which lets the next back button press start
        // StageClear.
        beastget = beastget + 1;

        dragonsleep.gameObject.SetActive(false);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ05セリフ", 30);
    }



    // 寝ていないドラゴンから逆鱗とると焼かれる
    public void OnFireDragon() {
        // Does nothing once the dragon sleeps. While it is awake, the scale is swapped for fire
        // and input is locked.
        if (isdragonsleep == false) {
            AudioController.Play("fire");
            beastst05.SetActive(false);
            beastfire.SetActive(true);

            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("共通セリフ", 4);

            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            screen.blocker.SetActive(true);

            StartCoroutine(IFireNon());
        }
    }

    // 一瞬火をみせる
    IEnumerator IFireNon() {
        yield return new WaitForSeconds(1.2f);

        beastst05.SetActive(true);
        beastfire.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
    }
}
