/*
 * Drives stage one's scripted puzzle chain on top of GameManager. Tap handlers wired to scene
 * objects give and use items and flip progress flags. The counters startserif, shelfcnt and
 * clearcnt arm a step that BackBtnAction runs on the next back press: the egg hatching, the shelf
 * drawer opening and the clear sequence. Timed animations run as coroutines that hide the top and
 * action tools and enable the up-screen blocker, then restore them when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Manager01 : GameManager {

	public GameObject startegg;
	public GameObject eggbeast;
	public GameObject plantglow;
	public GameObject plantfruit;
	public GameObject shleffruit1;
	public GameObject shleffruit2;
	public GameObject itemseed;
	public GameObject beastobj;

	public GameObject up_cookie;
	public GameObject up_itemseed;
	public GameObject up_plantfruit;
	public GameObject up_shelffruit01;
	public GameObject up_shelffruit02;
	public GameObject up_itemglove;
	public GameObject up_shelffruits1;
	public GameObject	up_shelffruits2;
	public GameObject up_useseed;
	public GameObject up_plantglow;
	public GameObject up_boxclose;
	public GameObject up_boxopen;
	public GameObject up_boxaftersmoke;
	public GameObject up_boxfruit;
	public GameObject up_eggbeast;
	public GameObject seedcol;
	public GameObject up_shelftop;
	public GameObject beastfire;
	public GameObject beastst07;
	public TweenAlpha boxhatena;
	public TweenAlpha boxguru;
	public TweenAlpha boxbikkuri;
	public TweenPosition boxlever;
	public TweenColor boxshadow;

	//流れ制御
	int fruitcnt;
	/// <summary>
	/// Set when the lucky cookie is used; it picks the lucky branch of the box handle.
	/// </summary>
	bool iscookieeat;
	bool isfruitok;
	bool isshelftop;
	bool isbeastget;
	bool isluckyget;
	bool isfirstplant;
	bool isboxfirst;
	bool isstart;
	/// <summary>
	/// Becomes 1 after the intro text. The next back press moves it to 2 and hatches the egg, after
	/// which it never changes.
	/// </summary>
	int startserif;
	/// <summary>
	/// Becomes 1 when the second fruit is shelved. The next back press moves it to 2 and opens the
	/// drawer once.
	/// </summary>
	int shelfcnt;
	/// <summary>
	/// Goes up by one each time the glove is used on the beast. At 1, a back press shows a line and
	/// advances it to 2. From 2 on, every back press starts StageClear.
	/// </summary>
	int clearcnt;

	protected override IEnumerator Start(){
		// Waits for the base start to finish before touching ui, whose tool objects it then shows.
		yield return StartCoroutine(base.Start());
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		UiBookShow();
		AudioController.PlayMusic("bgm");
	}
	protected override void StageUpdate(){
	}
	protected override void Gimmic(Transform obj3d=null, Transform obj2d=null){
		base.Gimmic(obj3d, obj2d);
	}

	//位置演出
	public override void LocationEvent(int screen_num){
		base.LocationEvent(screen_num);
	}

	//虫眼鏡演出処理
	public override void MgicCloseEvent(){
		base.MgicCloseEvent();
		// isstart makes the intro show only on the first magnifier close.
		if(!isstart){
			isstart = true;
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ01セリフ",0);
			startserif++;
		}
	}

	//ヘルプページOK
	public override void TapBtnAction(string text_gimmic=""){
		base.TapBtnAction(text_gimmic);
	}

	//バックボタン
	public override void BackBtnAction(){
		base.BackBtnAction();
		if(startserif==1){
			startserif++;
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ01セリフ",8);
			// Enabling the tween starts the egg moving. StartEgg then swaps the egg for eggbeast
			// one second later.
			startegg.GetComponent<TweenPosition>().enabled=true;
			StartCoroutine(StartEgg());
		}
		if(shelfcnt==1){
			shelfcnt++;
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IFruitAfter());
		}
		// The else-if keeps the step that sets clearcnt to 2 from also starting StageClear in the
		// same call.
		if(clearcnt==1){
			clearcnt++;
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ01セリフ",35);
		}else if(clearcnt==2){
			StartCoroutine(StageClear());
		}
	}

	//==============================================
	// 以下オブジェクトごとの処理
	//==============================================
	// 各タップオブジェクトに設置しているイベント

	IEnumerator StartEgg(){
		yield return new WaitForSeconds(1);
		AudioController.Play("pan"); 
		startegg.SetActive(false);
		eggbeast.SetActive(true);
	}

	//ドアタップ
	public void OnScr03DoorSt01(){
		UpscreenShow("Up_Door","upscreen",true);
		TextShow("ステージ01セリフ",29);
	}

	//ボックスタップ
	public void OnHatenaBox(){
		UpscreenShow("Up_LoftHatena","upscreen",true);
		// There are three lines: one for the first look, one for later looks while the fruit is
		// still inside, and one after the fruit is won.
		if(!isluckyget){
			if(!isboxfirst){
				isboxfirst = true;
				TextShow("ステージ01セリフ",19);
			}else{
				TextShow("ステージ01セリフ",44);
			}
		}else{
			TextShow("共通セリフ",11);
		}
	}
	public void OnUpBoxBeastSt01(){
		// The glove is used up here, so a second tap falls to the threat branch unless another
		// glove is held.
		if(item.item_state.Contains("item_glove")){
			clearcnt++; //クリア候補
			ItemUse("item_glove");
			eggbeast.SetActive(false);
			up_eggbeast.SetActive(false);
			TextShow("ステージ01セリフ",33);
		}else{
			AudioController.Play("threat"); 
			TextShow("ステージ01セリフ",14);
		}
	}

	//クッキー
	public void OnItemLucky(){
		ItemGet("item_luckycookie",true,true);
		up_cookie.SetActive(false);
		UpscreenShow("item_luckycookie","upscreen",false);
		TextShow("アイテムゲット時St01",9);
	}
	public void OnUpItemLucky(){
		AudioController.Play("eat"); 
		ItemUse("item_luckycookie");
		UpscreenClose(true);
		UpscreenShow("Up_Text","upscreen",false);
		TextShow("ステージ01セリフ",26);
		iscookieeat = true;
	}

	//仕掛けボックス
	public void OnUpLoftBoxHandle(){
		// The cookie not eaten plays a failed shake. The cookie eaten plays the opening sequence.
		// Once the fruit is won, only a line is shown.
		if(!iscookieeat && !isluckyget){
			AudioController.Play("spring"); 
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IBoxUnLucky());
		}else if(iscookieeat && !isluckyget){
			AudioController.Play("spring"); 
			boxlever.enabled = true;
			boxshadow.enabled = true;
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IBoxLucky());
		}else{
			TextShow("共通セリフ",11);
		}
	}
	/// <summary>
	/// It takes 0.5 + 2.5 + 0.5 = 3.5 seconds before the tools return and the failure line shows.
	/// </summary>
	IEnumerator IBoxUnLucky(){
		boxlever.enabled = true;
		boxshadow.enabled = true;
		yield return new WaitForSeconds(0.5f);
		boxhatena.PlayForward();
		boxguru.PlayForward();
		yield return new WaitForSeconds(2.5f);
		boxlever.enabled = false;
		boxshadow.enabled = false;
		boxhatena.PlayReverse();
		boxguru.PlayReverse();
		yield return new WaitForSeconds(0.5f);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		TextShow("ステージ01セリフ",22);
	}
	/// <summary>
	/// It takes 0.5 + 2.5 + 0.5 + 0.5 + 1.0 + 0.8 = 5.8 seconds before the fruit is granted and
	/// isluckyget is set.
	/// </summary>
	IEnumerator IBoxLucky(){
		boxlever.enabled = true;
		boxshadow.enabled = true;
		yield return new WaitForSeconds(0.5f);
		boxhatena.PlayForward();
		boxguru.PlayForward();
		yield return new WaitForSeconds(2.5f);
		boxlever.enabled = false;
		boxshadow.enabled = false;
		boxbikkuri.PlayForward();
		boxguru.PlayReverse();
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("pan"); 
		up_boxclose.SetActive(false);
		up_boxopen.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		up_boxaftersmoke.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		up_boxfruit.SetActive(true);
		yield return new WaitForSeconds(0.8f);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		isluckyget = true;
		ItemGet("item_fruit_2",true,true);
		up_boxfruit.SetActive(false);
		Fruitget();
	}
		
	void Fruitget(){
		UpscreenShow("item_fruit_2","upscreen",false);
		TextShow("ステージ01セリフ",24);
	}
	//種
	public void OnItemSeed(){
		ItemGet("item_seed",true,true);
		itemseed.SetActive(false);
		up_itemseed.SetActive(false);
		UpscreenShow("item_seed","upscreen",false);
		TextShow("アイテムゲット時St01",0);
	}
	//植木鉢に種まき
	public void OnPlantSt01(){
		OnPlant();
		// Only the first visit shows the stage line; later visits show a common one.
		if(!isfirstplant){
			isfirstplant = true;
			TextShow("ステージ01セリフ",16);
		}else{
			TextShow("共通セリフ",23);
		}
	}
	public void OnUpPlant(){
		// Without a seed the tap does nothing; with one, the seed is used and its collider removed
		// so planting happens once.
		if(item.item_state.Contains("item_seed")){
			ItemUse("item_seed");
			seedcol.SetActive(false);
			up_useseed.SetActive(true);
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IPlantGlow());
		}
	}
	/// <summary>
	/// The glow, then the fruit close-up, then the scene objects appear over 0.5 + 1.2 + 0.8 = 2.5
	/// seconds.
	/// </summary>
	IEnumerator IPlantGlow(){
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("magic1");
		up_plantglow.SetActive(true);
		yield return new WaitForSeconds(1.2f);
		up_plantfruit.SetActive(true);
		yield return new WaitForSeconds(0.8f);
		plantfruit.SetActive(true);
		plantglow.SetActive(true);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

	public void OnPlant_Fruit(){
		ItemGet("item_fruit_1",true,true);
		plantfruit.SetActive(false);
		up_plantfruit.SetActive(false);
		UpscreenShow("item_fruit_1","upscreen",false);
		TextShow("アイテムゲット時St01",2);
	}

	//ロフトの棚
	public void OnLoftShelfSt01(){
		OnLoftShelf();
		// Opening the shelf view always resets the drawer to closed, matching its flag.
		isshelftop=false;
		up_shelftop.SetActive(false);
	}
	public void OnUpShelfTop(){
		// Before the drawer is unlocked by IFruitAfter, the top shows the button close-up;
		// afterwards each tap toggles the drawer.
		if(!isfruitok){
			UpscreenShow("Up_LoftShelfBtn","upscreen",true);
		}else{
			if(!isshelftop){
				AudioController.Play("drawer"); 
				isshelftop = true;
				up_shelftop.SetActive(true);
			}else{
				AudioController.Play("drawer"); 
				isshelftop = false;
				up_shelftop.SetActive(false);
			}
		}
	}
	public void OnUpLoftShelf01(){
		// If both fruits are held, item_fruit_1 is placed first. Turning the slot collider off
		// lets each slot take one fruit, so fruitcnt reaches 2 only when both slots are filled.
		if(item.item_state.Contains("item_fruit_1")){
			shleffruit2.SetActive(true);
			up_shelffruits2.SetActive(true);
			AudioController.Play("gacha"); 
			ItemUse("item_fruit_1");
			up_shelffruit01.GetComponent<SpriteRenderer>().enabled = true;
			up_shelffruit01.GetComponent<Collider>().enabled = false;
			fruitcnt++;
			if(fruitcnt==2){
				TextShow("ステージ01セリフ",31);
				shelfcnt++;
			}
		}else if(item.item_state.Contains("item_fruit_2")){
			shleffruit2.SetActive(true);
			up_shelffruits2.SetActive(true);
			AudioController.Play("gacha"); 
			ItemUse("item_fruit_2");
			up_shelffruit01.GetComponent<SpriteRenderer>().enabled = true;
			up_shelffruit01.GetComponent<Collider>().enabled = false;
			fruitcnt++;
			if(fruitcnt==2){
				TextShow("ステージ01セリフ",31);
				shelfcnt++;
			}
		}

	}
	/// <summary>
	/// Opens the drawer and sets isfruitok, which switches OnUpShelfTop to toggling.
	/// </summary>
	IEnumerator IFruitAfter(){
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("drawer"); 
		isshelftop = true;
		up_shelftop.SetActive(true);
		isfruitok = true;
		yield return new WaitForSeconds(0.5f);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}
	/// <summary>
	/// Does the same as OnUpLoftShelf01 for the second slot, with the same count toward fruitcnt.
	/// </summary>
	public void OnUpLoftShelf02(){
		if(item.item_state.Contains("item_fruit_1")){
			shleffruit1.SetActive(true);
			up_shelffruits1.SetActive(true);
			AudioController.Play("gacha"); 
			ItemUse("item_fruit_1");
			up_shelffruit02.GetComponent<SpriteRenderer>().enabled = true;
			up_shelffruit02.GetComponent<Collider>().enabled = false;
			fruitcnt++;
			if(fruitcnt==2){
				TextShow("ステージ01セリフ",31);
				shelfcnt++;
			}
		}else if(item.item_state.Contains("item_fruit_2")){
			shleffruit1.SetActive(true);
			up_shelffruits1.SetActive(true);
			AudioController.Play("gacha"); 
			ItemUse("item_fruit_2");
			up_shelffruit02.GetComponent<SpriteRenderer>().enabled = true;
			up_shelffruit02.GetComponent<Collider>().enabled = false;
			fruitcnt++;
			if(fruitcnt==2){
				TextShow("ステージ01セリフ",31);
				shelfcnt++;
			}
		}

	}

	//グラブ
	public void OnItemGlove(){
		ItemGet("item_glove",true,true);
		up_itemglove.SetActive(false);
		UpscreenShow("item_glove","upscreen",false);
		TextShow("アイテムゲット時St01",6);
	}

	/// <summary>
	/// Shows the fire sprite in place of the beast for 1.2 seconds. The tools return 0.3 seconds
	/// later.
	/// </summary>
	public void OnFireDragon(){
		AudioController.Play("fire");
		beastst07.SetActive(false);
		beastfire.SetActive(true);
		UpscreenShow("Up_Text","upscreen",false);
		TextShow("共通セリフ",4);
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		screen.blocker.SetActive(true);
		StartCoroutine(IFireNon());
	}
	IEnumerator IFireNon(){
		yield return new WaitForSeconds(1.2f);
		beastst07.SetActive(true);
		beastfire.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
	}
}
