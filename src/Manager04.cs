/*
 * Drives the stage's puzzle chain on top of GameManager: the chest and cup, the library door, the
 * bookmark puzzle that unlocks the recipe, the powder-and-cup candy mix, the spell book that turns
 * one candy into another, and the beast that each candy is given to. Click handlers read and set
 * shared flags, so later steps are gated on earlier ones: for example, isrecipe gates the powders
 * and the soup, and these in turn gate the kitchen bowl. Multi-step actions hide the tool bars and
 * raise a blocker, then a coroutine restores them. Small counters set by handlers are consumed in
 * BackBtnAction to run a follow-up step once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager04 : GameManager
{
	public GameObject itemcup;
	public GameObject itempowder;
	public GameObject candykanse;
	public GameObject beastbefore;
	public GameObject beastfly;

	public GameObject up_itemcup;
	public GameObject up_itempowder;
	public GameObject up_itemkey;
	public GameObject up_itembookmark;		
	public GameObject up_shelfletter;
	public GameObject	up_candykanse;
	public GameObject	up_bookmarkuse;
	public GameObject	up_candyuse;
	public GameObject up_makimodoopen;
	public GameObject up_makicupuse;
	public GameObject up_modotop;

	public Collider	beastcol;	
	public GameObject	beastst05;
	public GameObject	beastfire;

	public GameObject 	booklight;
	public GameObject	pagelight;
	public GameObject	bookmark;
	public GameObject	bookmarklight;
	public GameObject	changepage;
	public GameObject	dummypage;	
	public GameObject	astrologymark;
	public GameObject	deskmark;
	public GameObject	astmark;
	public GameObject	deskbookmark;	

	public TweenAlpha	booktext00;
	public TweenAlpha	booktext01;
	public TweenAlpha	booktext02;
	public TweenAlpha	booktext03;
	public TweenAlpha	booktext04;

	public TweenAlpha	textin00;
	public TweenAlpha	textin01;
	public TweenAlpha	textin02;
	public TweenAlpha	textin03;
	public TweenAlpha	textin04;

	public TweenAlpha	candy00;
	public TweenAlpha	candy01;
	public TweenAlpha	candy02;
	public TweenAlpha	candy03;
	public TweenAlpha	candy04;
	public TweenAlpha	candy05;

	public TweenAlpha modolight;
	public TweenRotation modostick;

	public TweenPosition bowlstick;

	public GameObject leftpow;
	public GameObject rightpow;
	public GameObject drag;

	/// <summary>
	/// Counters used as one-shot triggers: a handler or coroutine sets one to 1, and BackBtnAction
	/// acts on it and moves it off 1.
	/// </summary>
	int voicemode;
	int beastcall;
	int flyafter;
	int doorcnt;
	int nonmarkbookcnt;

	/// <summary>
	/// Progress flags shared between handlers; most are set once and gate later steps.
	/// </summary>
	bool islibrarydoor;
	bool ismakimodoopen;
	bool ismodook;
	bool isbowlup;
	bool isbeastfly;
	bool isstart;
	bool isrecipe;
	bool isspelllook;
	bool iscandyhave;
	bool islibraryfirst;
	bool iscandymake;
	bool ispowderget;
	bool isdragget;

	/// <summary>
	/// The base Start is awaited first, so the tool bars are enabled only after it finishes.
	/// UiBookShow then waits a further 0.01 s.
	/// </summary>
	protected override IEnumerator Start ()
	{
		yield return StartCoroutine (base.Start ());
		ui.tool.action.obj.SetActive (true);
		ui.tool.move.obj.SetActive (true);
		yield return new WaitForSeconds (0.01f);
		UiBookShow ();		
		AudioController.PlayMusic ("bgm");
	}
		
	public override void MgicCloseEvent ()
	{
		base.MgicCloseEvent ();
		// isstart makes the opening text appear only the first time this event fires.
		if (!isstart) {
			isstart = true;
			UpscreenShow ("Up_Text", "upscreen");
			TextShow ("ステージ04セリフ", 0);
		}
	}

	protected override void StageUpdate ()
	{

	}		

	/// <summary>
	/// Apart from the base call, this only logs the name of the clicked 2D object.
	/// </summary>
	protected override void Gimmic (Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic (obj3d, obj2d);	
		string n2d = string.Empty;	
		if (obj2d != null) {
			n2d = obj2d.name;
			Debug.Log (n2d);
		}			
	}
		

	public override void LocationEvent (int screen_num)
	{
		base.LocationEvent (screen_num);
		switch (screen_num) {
		case 5:
			// islibraryfirst limits the intro to the first visit to screen 5. The move bar is
			// hidden at once, and again once the 0.3 s delay ends.
			if (!islibraryfirst) {
				ui.tool.move.obj.SetActive (false);
				islibraryfirst = true;
				StartCoroutine (ILibraryFirst ());
			}
			break;
		default:
			break;
		}
	}

	IEnumerator ILibraryFirst ()
	{
		yield return new WaitForSeconds (0.3f);
		ui.tool.move.obj.SetActive (false);		
		UpscreenShow ("Up_Text", "upscreen");	
		TextShow ("ステージ04セリフ", 8);
	}

	/// <summary>
	/// The checks below are separate ifs, not else-ifs, so one call can run several follow-ups.
	/// Each counter is moved off 1 before its work, so it fires only once per trigger.
	/// </summary>
	public override void BackBtnAction ()
	{
		base.BackBtnAction ();
		if (up_screen.now_up.Contains ("Up_Bowl")&&isbowlup) {
			isbowlup = false;
			bowlstick.enabled = false;
		} if (doorcnt == 1) {
			doorcnt++;
			UpscreenClose ();
			OnScr05Move ();
		} if (beastcall == 1) {
			beastcall = 0;
			up_screen.blocker.SetActive (false);
			beastcol.enabled = true;
			if (isbeastfly) {
				beastcol.gameObject.SetActive (false);
				beastcall = 2;
				UpscreenClose (true);
				ui.magic.bookbtn.SetActive (false);
				ui.tool.top.obj.SetActive (false);	
				ui.tool.move.obj.SetActive (false);
				ui.tool.action.obj.SetActive (false);
				screen.blocker.SetActive (true);
				StartCoroutine (IBeastFly ());
			}
		} if (flyafter == 1) {
			flyafter++;	
			StartCoroutine (StageClear ());
		} if (nonmarkbookcnt == 1) {
			nonmarkbookcnt = 0;
			ItemGet ("item_bookmarker", true, true);	
			UpscreenShow ("item_bookmarker", "upscreen");			
			astrologymark.SetActive (false);
			deskmark.SetActive (false);
			astmark.SetActive (false);
			deskbookmark.SetActive (false);
		}
	}

	IEnumerator IBeastFly ()
	{
		yield return new WaitForSeconds (0.5f);
		beastbefore.SetActive (false);
		beastfly.SetActive (true);
		yield return new WaitForSeconds (1f);
		beastfly.GetComponent<TweenAlpha> ().PlayReverse ();
		yield return new WaitForSeconds (0.5f);
		UpscreenShow ("Up_Text", "upscreen");
		TextShow ("ステージ04セリフ", 47);		
		ui.tool.top.obj.SetActive (true);
		ui.tool.action.obj.SetActive (true);
		// Arms the StageClear step in BackBtnAction.
		flyafter++;
	}

	//こっぷかけら（アイテム）
	public void OnItemCupAfter ()
	{
		ItemGet ("item_cup_broken_key", true, true);
		itemcup.SetActive (false);
		up_itemcup.SetActive (false);			
		UpscreenShow ("item_cup_broken_key", "upscreen");
		TextShow ("アイテムゲット時St04", 0);
	}
		
	//まきもの（アイテム）
	public void OnItemPowder ()
	{
		// Nothing happens until isrecipe has been set by IDummyBookMark. Both powders are then
		// given, and ispowderget becomes one of the two conditions for the kitchen bowl.
		if (isrecipe) {
			ItemGet ("item_powder_b", true, true);
			ItemGet ("item_powder_c", true, true);
			itempowder.SetActive (false);
			up_itempowder.SetActive (false);			
			UpscreenShow ("Up_ItemPowder", "upscreen");
			TextShow ("アイテムゲット時St04", 12);
			ispowderget = true;
		}
	}
		
	//かぎ
	public void OnItemKeySt04 ()
	{
		ItemUse ("item_cup_broken_key");	
		ItemGet ("item_cup_broken", true, true);
		ItemGet ("item_key_library", true, true);
		up_itemkey.SetActive (false);
		UpscreenShow ("item_key_library", "upscreen");
		TextShow ("アイテムゲット時St04", 2);
	}

	//キッチンチェスト
	public void OnUpMakimodoSt04 ()
	{
		// チェスト開く
		if(!ismakimodoopen){
			AudioController.Play ("ton");	
			ismakimodoopen = true;
			up_makimodoopen.SetActive (true);
			up_modotop.SetActive (false);
		}
		// ロボット
		else if (item.item_state.Contains ("item_cup_broken_u")) {
			ItemUse ("item_cup_broken");
			up_makicupuse.SetActive (true);
			ui.tool.top.obj.SetActive (false);
			ui.tool.action.obj.SetActive (false);
			up_screen.blocker.SetActive (true);
			StartCoroutine (IMakimodo ());
		}
		// チェスト閉じる
		else if(!ismodook){
			AudioController.Play ("ton");	
			ismakimodoopen = false;
			up_makimodoopen.SetActive (false);
			up_modotop.SetActive (true);
		}
		// レバープレイ後
		else {
			// Gives the cup once; clearing ismodook returns later clicks to plain open and close.
			ItemGet ("item_cup", true, true);
			up_makicupuse.SetActive (false);
			UpscreenShow ("item_cup", "upscreen");
			ismodook = false;
			TextShow ("アイテムゲット時St04", 4);
			up_screen.blocker.SetActive (false);
		}
	}
	/// <summary>
	/// Closes the chest and plays the light and stick animation (about 4.3 s), then reopens the
	/// chest with ismodook set and unblocks the screen.
	/// </summary>
	IEnumerator IMakimodo ()
	{
		yield return new WaitForSeconds (0.5f);
		AudioController.Play ("ton");
		ismakimodoopen = false;
		up_makimodoopen.SetActive (false);
		up_modotop.SetActive (true);							
		yield return new WaitForSeconds (0.3f);								
		modolight.PlayForward ();
		modostick.PlayForward ();
		yield return new WaitForSeconds (1f);							
		modolight.PlayReverse ();
		yield return new WaitForSeconds (1f);
		AudioController.Play ("tin");
		yield return new WaitForSeconds (0.5f);
		AudioController.Play ("ton");	
		ismodook = true;
		ismakimodoopen = true;
		up_makimodoopen.SetActive (true);
		up_modotop.SetActive (false);
		ui.tool.top.obj.SetActive (true);
		ui.tool.action.obj.SetActive (true);
		up_screen.blocker.SetActive (false);
	}
		
	//スープ
	public void OnUpSoup ()
	{
		// Needs both the selected cup and isrecipe. isdragget becomes the second condition for the
		// kitchen bowl.
		if (item.item_state.Contains ("item_cup_u") && isrecipe) {
			ItemUse ("item_cup");
			ItemGet ("item_cup_soup", true, true);	
			UpscreenShow ("item_cup_soup", "upscreen");
			TextShow ("アイテムゲット時St04", 10);
			isdragget = true;
		}
	}
		
	//レシピ
	public void OnUpShelfLetter ()
	{
		up_shelfletter.SetActive (true);
	}

	//出口
	public void OnScr05DoorSt04 ()
	{
		// Before the key is used, this shows the door close-up; afterwards, a click goes straight
		// through.
		if (!islibrarydoor) {
			UpscreenShow ("Up_DoorScr05", "upscreen", true);
			TextShow ("共通セリフ", 0);
		} else {
			OnScr05Move ();
		}
	}

	//出口開けた
	public void OnUpScr05Door ()
	{
		// Only acts with the library key selected. The raised doorcnt lets the next back action
		// close the view and move to screen 5.
		if (item.item_state.Contains ("item_key_library_u")) {
			AudioController.Play ("open");
			doorcnt++;
			ItemUse ("item_key_library");	
			TextShow ("共通セリフ", 48);
			islibrarydoor = true;
		}
	}
		
	//しおり（アイテム）
	public void OnItemBookMark ()
	{
		ItemGet ("item_bookmarker", true, true);
		up_itembookmark.SetActive (false);
		UpscreenShow ("item_bookmarker", "upscreen");
		TextShow ("アイテムゲット時St04", 6);
	}

	//下の本
	public void OnLibraryDeskBookSt04 ()
	{
		UpscreenShow ("Up_DeskBook", "upscreen", true);
		TextShow ("図書館本", 0);
	}
	public void OnUpLibraryDeskBookSt04 ()
	{
		AudioController.Play ("pera");
		UpscreenShow ("Up_DeskBook_Opem", "upscreen", true);
	}
	/// <summary>
	/// With the bookmark selected, the bookmark is spent and shown on the desk book.
	/// IAstBookMarkAfter then raises nonmarkbookcnt, so the bookmark is returned on the next back
	/// action.
	/// </summary>
	public void OnUpLibraryDeskBookOpenSt04 ()
	{
		if (item.item_state.Contains ("item_bookmarker_u")) {
			AudioController.Play ("ton");
			ItemUse ("item_bookmarker");
			deskmark.SetActive (true);
			deskbookmark.SetActive (true);
			ui.tool.top.obj.SetActive (false);
			ui.tool.action.obj.SetActive (false);
			up_screen.blocker.SetActive (true);
			StartCoroutine (IAstBookMarkAfter ());
		} else {
			TextShow ("図書館本", 2);
		}
	}

	//占星術関係
	public void OnAstrologyBookSt04 ()
	{
		UpscreenShow ("Up_Book_Astrology", "upscreen", true);
		TextShow ("図書館本", 5);
	}
	public void OnUpAstrologyBookSt04 ()
	{
		AudioController.Play ("pera");
		UpscreenShow ("Up_BookAstrology_Open", "upscreen", true);
	}
	/// <summary>
	/// Same flow as the desk book: the bookmark is placed here, then handed back through
	/// nonmarkbookcnt.
	/// </summary>
	public void OnUpAstrologyBookOpenSt04 ()
	{
		if (item.item_state.Contains ("item_bookmarker_u")) {
			AudioController.Play ("ton");
			ItemUse ("item_bookmarker");
			astmark.SetActive (true);
			astrologymark.SetActive (true);
			ui.tool.top.obj.SetActive (false);
			ui.tool.action.obj.SetActive (false);
			up_screen.blocker.SetActive (true);
			StartCoroutine (IAstBookMarkAfter ());
		} else {
			TextShow ("図書館本", 7);
		}
	}

	//しおり置いた後
	IEnumerator IAstBookMarkAfter ()
	{
		yield return new WaitForSeconds (0.5f);
		UpscreenBack ();
		yield return new WaitForSeconds (1f);
		nonmarkbookcnt++;		
		TextShow ("ステージ04セリフ", 11);		
		ui.tool.top.obj.SetActive (true);
		ui.tool.action.obj.SetActive (true);
		up_screen.blocker.SetActive (false);
	}

	//マジカルツール関連
	public void OnMaficaltoolBookSt04 ()
	{
		UpscreenShow ("Up_Book_Maficaltool", "upscreen", true);
		TextShow ("図書館本", 9);
	}
	public void OnUpMaficaltoolBookSt04 ()
	{
		AudioController.Play ("pera");
		UpscreenShow ("Up_BookMaficaltool_Open", "upscreen", true);
		// The text shown depends on whether the recipe page has been revealed yet.
		if (!isrecipe) {
			TextShow ("図書館本", 11);
		} else {
			TextShow ("ステージ04セリフ", 15);	
		}
	}
		
		
	//ダミーページ
	public void OnUpDummyPageSt04 ()
	{
		// This is the page where the bookmark is not handed back: IDummyBookMark replaces the
		// dummy page and sets isrecipe.
		if (item.item_state.Contains ("item_bookmarker_u")) {	
			AudioController.Play ("ton");
			ItemUse ("item_bookmarker");
			up_bookmarkuse.SetActive (true);
			ui.tool.top.obj.SetActive (false);
			ui.tool.action.obj.SetActive (false);
			up_screen.blocker.SetActive (true);
			StartCoroutine (IDummyBookMark ());
		} else if (!isrecipe) {
			TextShow ("図書館本", 11);
		} else {
			TextShow ("ステージ04セリフ", 15);
		}
	}

	//しおり置いた後
	IEnumerator IDummyBookMark ()
	{
		yield return new WaitForSeconds (0.5f);
		UpscreenBack ();		
		bookmark.SetActive (true);
		yield return new WaitForSeconds (0.2f);		
		bookmarklight.SetActive (true);
		yield return new WaitForSeconds (1.2f);		
		AudioController.Play ("magic1");		
		booklight.SetActive (true);
		pagelight.SetActive (true);
		yield return new WaitForSeconds (1.2f);	
		booklight.GetComponent<TweenAlpha> ().PlayReverse ();
		dummypage.SetActive (false);
		changepage.SetActive (true);
		yield return new WaitForSeconds (1.2f);	
		UpscreenShow ("Up_BookMaficaltool_Open", "upscreen", true);
		TextShow ("ステージ04セリフ", 13);
		ui.tool.top.obj.SetActive (true);
		ui.tool.action.obj.SetActive (true);
		up_screen.blocker.SetActive (false);
		isrecipe = true;
	}

	//呪文関連
	public void OnSpellBookSt04 ()
	{
		UpscreenShow ("Up_Book_Spell", "upscreen", true);
		// The first look shows a different line; every later look shows the same one.
		if (!isspelllook) {
			isspelllook = true;
			TextShow ("ステージ04セリフ", 25);
		} else {
			TextShow ("図書館本", 13);
		}
	}
	public void OnUpSpellBookSt04 ()
	{
		AudioController.Play ("pera");
		UpscreenShow ("Up_BookSpell_Open", "upscreen", true);
	}
	/// <summary>
	/// num 0 to 4 selects one text tween; any other value plays no tween, but it still blocks the
	/// screen and starts a coroutine. The check is against "item_candy0" without the "_u" suffix
	/// used elsewhere.
	/// </summary>
	public void OnUpSpellOpen (int num)
	{
		switch (num) {
		case 0:
			booktext00.PlayForward ();
			break;
		case 1:
			booktext01.PlayForward ();
			break;
		case 2:
			booktext02.PlayForward ();
			break;
		case 3:
			booktext03.PlayForward ();
			break;
		case 4:
			booktext04.PlayForward ();
			break;
		default:
			break;
		}		

		if (item.item_state.Contains ("item_candy0")) {
			ItemUse ("item_candy0");
			up_candyuse.SetActive (true);
			ui.tool.top.obj.SetActive (false);
			ui.tool.action.obj.SetActive (false);
			up_screen.blocker.SetActive (true);
			StartCoroutine (ISpellCandyUse (num));
		} else {
			ui.tool.top.obj.SetActive (false);
			ui.tool.action.obj.SetActive (false);
			up_screen.blocker.SetActive (true);
			StartCoroutine (ISpellPush (num));
		}
	}

	/// <summary>
	/// Without a candy, the pressed text just fades back after 1 s, and the controls return 1 s
	/// later.
	/// </summary>
	IEnumerator ISpellPush (int num)
	{
		yield return new WaitForSeconds (1f);
		switch (num) {
		case 0:
			booktext00.PlayReverse ();
			break;
		case 1:
			booktext01.PlayReverse ();
			break;
		case 2:
			booktext02.PlayReverse ();
			break;
		case 3:
			booktext03.PlayReverse ();
			break;
		case 4:
			booktext04.PlayReverse ();
			break;
		}
		yield return new WaitForSeconds (1f);	
		ui.tool.top.obj.SetActive (true);
		ui.tool.action.obj.SetActive (true);
		up_screen.blocker.SetActive (false);
		TextShow ("ステージ04セリフ", 53);
	}

	/// <summary>
	/// The candy tweens and items are offset by one from num. Example: num 2 reverses booktext02,
	/// then plays textin02 and candy03, and finally gives item_candy3. The whole sequence takes
	/// about 4 s before the item is shown.
	/// </summary>
	IEnumerator ISpellCandyUse(int num){
		yield return new WaitForSeconds (1f);
		switch (num) {
		case 0:
			AudioController.Play ("magic2");
			booktext00.PlayReverse ();
			textin00.PlayForward ();
			break;
		case 1:
			AudioController.Play ("magic2");
			booktext01.PlayReverse ();
			textin01.PlayForward ();
			break;
		case 2:
			AudioController.Play ("magic2");
			booktext02.PlayReverse ();
			textin02.PlayForward ();
			break;
		case 3:
			AudioController.Play ("magic2");
			booktext03.PlayReverse ();
			textin03.PlayForward ();
			break;
		case 4:
			AudioController.Play ("magic2");
			booktext04.PlayReverse ();
			textin04.PlayForward ();
			break;
		}
		yield return new WaitForSeconds (1f);
		switch (num) {
		case 0:	
			// ResetToBeginning before PlayForward makes the tween replay from its start even if it
			// has played before.
			candy01.ResetToBeginning ();
			candy01.PlayForward ();
			textin00.PlayReverse ();
			break;
		case 1:
			candy02.ResetToBeginning ();
			candy02.PlayForward ();
			textin01.PlayReverse ();
			break;
		case 2:
			candy03.ResetToBeginning ();
			candy03.PlayForward ();
			textin02.PlayReverse ();
			break;
		case 3:
			candy04.ResetToBeginning ();
			candy04.PlayForward ();
			textin03.PlayReverse ();
			break;
		case 4:
			candy05.ResetToBeginning ();
			candy05.PlayForward ();
			textin04.PlayReverse ();
			break;
		}
		yield return new WaitForSeconds (1f);
		yield return new WaitForSeconds (1f);
		up_candyuse.SetActive (false);
		ui.tool.top.obj.SetActive (true);
		ui.tool.action.obj.SetActive (true);
		up_screen.blocker.SetActive (false);
		switch (num) {
		case 0:
			candy01.PlayReverse ();
			ItemGet ("item_candy1", true, true);
			UpscreenShow ("item_candy1", "upscreen");
			TextShow ("アイテムゲット時St04", 16);
			break;
		case 1:
			candy02.PlayReverse ();
			ItemGet ("item_candy2", true, true);
			UpscreenShow ("item_candy2", "upscreen");
			TextShow ("アイテムゲット時St04", 16);
			break;
		case 2:
			candy03.PlayReverse ();
			ItemGet ("item_candy3", true, true);
			UpscreenShow ("item_candy3", "upscreen");
			TextShow ("アイテムゲット時St04", 16);
			break;
		case 3:
			candy04.PlayReverse ();
			ItemGet ("item_candy4", true, true);
			UpscreenShow ("item_candy4", "upscreen");
			TextShow ("アイテムゲット時St04", 16);
			break;
		case 4:
			candy05.PlayReverse ();
			ItemGet ("item_candy5", true, true);
			UpscreenShow ("item_candy5", "upscreen");
			TextShow ("アイテムゲット時St04", 16);
			break;
		}
	}

	//外のやつ
	public void OnBeastSt04 ()
	{
		if (item.item_state.Contains ("item_candy1_u")) {
			beastcol.enabled = false;
			up_screen.blocker.SetActive (true);	
			beastcall++;
			ItemUse ("item_candy1");
			// Clearing iscandyhave lets OnItemCandy give a fresh candy. The final else branch
			// leaves it unchanged.
			iscandyhave = false;
			TextShow ("ステージ04セリフ", 33);
		} else if (item.item_state.Contains ("item_candy2_u")) {
			beastcol.enabled = false;
			up_screen.blocker.SetActive (true);	
			beastcall++;
			ItemUse ("item_candy2");
			iscandyhave = false;
			TextShow ("ステージ04セリフ", 45);
			isbeastfly = true;
		} else if (item.item_state.Contains ("item_candy3_u")) {
			beastcol.enabled = false;
			up_screen.blocker.SetActive (true);	
			beastcall++;
			ItemUse ("item_candy3");
			iscandyhave = false;
			TextShow ("ステージ04セリフ", 36);
		} else if (item.item_state.Contains ("item_candy4_u")) {
			beastcol.enabled = false;
			up_screen.blocker.SetActive (true);	
			beastcall++;
			ItemUse ("item_candy4");
			iscandyhave = false;
			TextShow ("ステージ04セリフ", 39);
		} else if (item.item_state.Contains ("item_candy5_u")) {
			beastcol.enabled = false;
			up_screen.blocker.SetActive (true);	
			beastcall++;
			ItemUse ("item_candy5");
			iscandyhave = false;
			TextShow ("ステージ04セリフ", 42);
		} else {
			beastcol.enabled = false;
			up_screen.blocker.SetActive (true);	
			beastcall++;
			TextShow ("ステージ04セリフ", 55);
		}
	}		

	//キッチン
	public void OnKitchenBowlSt04 ()
	{
		// The powders, drag and stirring stick are set up only before the candy is made and after
		// both the powders and the soup are held. OnKitchenBowl runs whatever the case.
		if (!iscandymake && ispowderget && isdragget) {
			leftpow.SetActive (true);
			rightpow.SetActive (true);
			drag.SetActive (true);
			bowlstick.ResetToBeginning ();
			bowlstick.enabled = true;
		}
		OnKitchenBowl ();
	}		

	//中身完成
	public void CandyKanse ()
	{
		ItemUse ("item_powder_b");
		ItemUse ("item_powder_c");
		ItemUse ("item_cup_soup");
		leftpow.SetActive (false);
		rightpow.SetActive (false);
		drag.SetActive (false);
		ui.tool.top.obj.SetActive (true);
		ui.tool.action.obj.SetActive (true);
		up_screen.blocker.SetActive (false);
		bowlstick.enabled = false;
		iscandymake = true;
		candykanse.SetActive (true);
		up_candykanse.SetActive (true);
		TextShow ("ステージ04セリフ", 23);		
	}		
		
	public void OnItemCandy ()
	{
		// iscandyhave limits the player to one candy at a time; OnBeastSt04 clears it when a candy
		// is given.
		if (!iscandyhave) {
			ItemGet ("item_candy0", true, true);
			iscandyhave = true;
			UpscreenShow ("item_candy0", "upscreen");
			TextShow ("アイテムゲット時St04", 14);
		}
	}

	/// <summary>
	/// Shows beastfire in place of beastst05 for 1.2 s, then swaps back and restores the tool bars
	/// 0.3 s later.
	/// </summary>
	public void OnFireDragon(){
		AudioController.Play ("fire");
		beastst05.SetActive (false);
		beastfire.SetActive (true);		
		UpscreenShow ("Up_Text", "upscreen");
		TextShow ("共通セリフ", 4);		
		ui.tool.top.obj.SetActive (false);
		ui.tool.action.obj.SetActive (false);
		screen.blocker.SetActive (true);
		StartCoroutine (IFireNon());
	}

	IEnumerator IFireNon(){
		yield return new WaitForSeconds (1.2f);
		beastst05.SetActive (true);
		beastfire.SetActive (false);	
		yield return new WaitForSeconds (0.3f);
		ui.tool.top.obj.SetActive (true);
		ui.tool.action.obj.SetActive (true);
	}		
}
