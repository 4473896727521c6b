/*
 * Runs stage 06: tap handlers show close-ups, take or grant inventory items through the base
 * ItemGet/ItemUse calls, and switch scene objects on or off. Bool and int fields carry progress
 * between handlers: watering the plant opens the night room, entering the table code and pressing
 * back unlocks the drawer, and the music box, mirror beast and reverse aroma together lead to the
 * baku. Timed sequences run as coroutines that hide the top and action toolbars and raise the
 * upscreen blocker until they finish. After the baku is tapped, two back presses clear the stage.
 */
using UnityEngine;
using System.Collections;

//ステージ06：よるのあかりのへや
public class Manager06 : GameManager {
	/*
	--------
	ゲームオブジェクト
	--------
	*/
	//アイテム
	public GameObject item_flyer;//菱形記憶
	public GameObject item_pot;//広口瓶、飛口瓶
	
	//|Z|:出現物
	//リアルサイズ
	public GameObject backAroma;//逆アロマオイル
	public GameObject nightorgel;//ナイトテーブルオルゴール
	public GameObject beastbakushadow;//茶バク
	public GameObject beastbaku;//本物の茶バク
	public GameObject vineback;//生命の木の蔦あり
	
	//演出用
	//アップ表示
	public GameObject up_itempot;//壊れたガラス
	public GameObject up_snowon;//雪のスノードームON
	public GameObject up_snowoff;//雪のスノードームOFF
	public GameObject up_globesnow01;//スノードームの雪1
	public GameObject up_globesnow02;//スノードームの雪2
	public GameObject up_globelight;//スノードームの明かり
	public GameObject up_tableopen;//ナイトテーブルの引き出し
	public GameObject up_itemaromaoil;//テーブル上のアイテム
	public GameObject up_metersnow;//寒暖計
	public GameObject up_metersun;//寒暖計
	public GameObject up_metermarksnow;//寒暖計
	public GameObject up_metersnowup;//寒暖計
	public GameObject up_itemorgel;//タンスの上のオルゴール
	public GameObject up_bakushadow;//茶バク影
	
	//リアルサイズ
	public GameObject up_aromasmoke;//アロマの跡地
	public GameObject up_orgelput;//オルゴールあり
	
	//共通画像
	public GameObject scr_snow;//雪パーティクル
	public GameObject loftorgel;
	public TweenScale mandravine01;
	public TweenScale mandravine02;
	public TweenScale mandravine03;
	public TweenAlpha mandrawater;
	public TweenAlpha onpu;
	public GameObject eggtop;//地球模型
	public GameObject eggopen;//地球開く
	public TweenAlpha egglight;
	public TweenRotation eggstick;
	/// <summary>
	/// Set only at the end of IEggModo; once true, OnUpEggShelf ignores every tap.
	/// </summary>
	bool iseggmodo;
	bool iseggopen;
	
	//外キャラ
	public TweenAlpha beast01;
	public TweenAlpha beast02;
	public TweenAlpha beastdream;
	
	/*
	--------
	ステージ固有変数
	--------
	*/
	int vinecnt;//生命の木の蔦セリフ
	/// <summary>
	/// Counts taps on the real baku; BackBtnAction reads 1 and 2 as the last two steps before
	/// clearing the stage.
	/// </summary>
	int bakucnt;
	/// <summary>
	/// TableInputAfter raises this to 1, and the next back press moves it to 2 and unlocks the
	/// drawer.
	/// </summary>
	int inpcnt;
	bool isnightroom;//ナイトルーム移動
	
	bool isglobeon;//スノードーム
	bool istableinput;//鍵解除
	bool istableopen;//鍵開け
	bool isaroma;//逆アロマ
	bool isbeastlook;//茶バク
	bool isorgelput;//オルゴール
	bool issleep;//ベッドに横たわる
	bool isstart;
	
	/// <summary>
	/// The base Start runs to completion before the action and move tools are turned back on, so
	/// the base setup is in place before the book and music start.
	/// </summary>
	protected override IEnumerator Start () {
		//ゲームマネージャー取得
		yield return StartCoroutine(base.Start());
		
		//リセット
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		
		yield return new WaitForSeconds(0.01f);
		
		//会話の有無で魔法使い表示/会話
		UiBookShow();
		
		//音楽再生
		AudioController.PlayMusic("bgm");
	}
	
	//魔法使い会話閉じる時の処理
	public override void MgicCloseEvent(){
		// isstart makes the stage's opening line (entry 0) appear only after the first time the
		// wizard dialogue closes; later closes only run the base handler.
		base.MgicCloseEvent();
		
		if(!isstart){
			isstart = true;
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ06セリフ", 0);
		}
	}
	
	//ステージ更新
	protected override void StageUpdate(){
		
	}
	
	//ギミック
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null){
		base.Gimmic(obj3d, obj2d);
	}
	
	//主人公の移動が完了したら
	public override void LocationEvent(int screen_num){
		base.LocationEvent(screen_num);
	}
	
	//入力を受けた時
	public override void TapBtnAction(string text_gimmic = ""){
		base.TapBtnAction(text_gimmic);
		
	}
	
	//戻るボタンタップ
	public override void BackBtnAction(){
		base.BackBtnAction();
		
		//ステージ別ギミック
		if(inpcnt == 1){
			inpcnt++;
			
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IInputAfter());
		}
		if(vinecnt == 1){
			vinecnt++;
			OnScr04Move();
		}
		if( bakucnt == 1){
			bakucnt++;
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ06セリフ", 21);
		}else if(bakucnt == 2){
			StartCoroutine(StageClear());
		}
	}
	
	//ナイトルーム　夜の絵
	public void OnNightArt(){
		UpscreenShow("Up_NightPicture", "upscreen", true);
	}
	
	//卵
	public void OnUpEggShelf(){
		// The egg has three states. With the lid closed, a tap opens it. With the lid open,
		// holding item_flyer (its name plus "_u" in item_state, the same check every item use here
		// makes) starts the repair sequence; any other tap closes the lid. After iseggmodo is set,
		// taps do nothing.
		if(!iseggmodo){
			
		if(!iseggopen){
			AudioController.Play("ton");
			iseggopen = true;
			
			eggtop.SetActive(false);
			eggopen.SetActive(true);
		}else{
			
			if(item.item_state.Contains("item_flyer_u")) {
				ItemUse("item_flyer");
				
				ui.tool.top.obj.SetActive(false);
				ui.tool.action.obj.SetActive(false);
				up_screen.blocker.SetActive(true);
				StartCoroutine(IEggModo());
			}else{
			
				AudioController.Play("ton");
				iseggopen = false;
				
				eggtop.SetActive(true);
				eggopen.SetActive(false);
			}
		}
		
		}
	}
	/// <summary>
	/// Input stays blocked for 0.5+0.3+1+1+0.5+1 = 4.3 s. In that time the lid closes, the stick
	/// and light tweens play, and the lid reopens. Then iseggmodo locks the shelf and
	/// item_flyer_recovery is granted.
	/// </summary>
	IEnumerator IEggModo(){
		yield return new WaitForSeconds(0.5f);
				AudioController.Play("ton");
				iseggopen = false;
				
				eggtop.SetActive(true);
				eggopen.SetActive(false);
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
				
				eggtop.SetActive(false);
				eggopen.SetActive(true);
		
		iseggmodo = true;
		yield return new WaitForSeconds(1f);
		
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		ItemGet("item_flyer_recovery");
		
		UpscreenShow("item_flyer_recovery", "upscreen", false);
		TextShow("アイテムゲット時St06", 2);
	}
	
	//熊
	public void OnModoFlyer(){
		TextShow("ステージ06セリフ", 8);
	}
	
	//頭上オルゴール
	public void OnItemOrgel(){
		//アイテム入手
		ItemGet("item_orgel");
		
		// Both the loft object and its close-up copy are hidden, so the music box cannot be picked
		// up again from either view.
		loftorgel.SetActive(false);
		up_itemorgel.SetActive(false);
		
		UpscreenShow("item_orgel", "upscreen", false);
		TextShow("アイテムゲット時St06", 11);
	}
	//菱形記憶
	public void OnItemFlyer(){
		//アイテム入手
		ItemGet("item_flyer");
		
		item_flyer.SetActive(false);
		
		UpscreenShow("item_flyer", "upscreen", false);
		TextShow("アイテムゲット時St06", 0);
	}
	
	//広口瓶ハメ込み
	public void OnItemPot(){
		//アイテム入手
		ItemGet("item_pot");
		
		item_pot.SetActive(false);
		up_itempot.SetActive(false);
		
		UpscreenShow("item_pot", "upscreen", false);
		TextShow("アイテムゲット時St06", 4);
	}
	
	//暖炉　水
	public void OnUpLibraryFire(){
		// Swaps item_pot for item_pot_water. Without the pot selected the tap does nothing.
		if(item.item_state.Contains("item_pot_u")){
			AudioController.Play("water");
			
			ItemUse("item_pot");
			ItemGet("item_pot_water");
			
			UpscreenShow("item_pot_water", "upscreen", false);
			TextShow("アイテムゲット時St06", 6);
		}
	}
	
	//ナイトルーム行き
	public void OnNightDoor(){
		if(!isnightroom){
			UpscreenShow("Up_BedDoor", "upscreen", true);
			TextShow("共通セリフ", 37);
		}else{
			OnScr04Move();
		}
	}
	
	public void OnUpNightDoorPlant(){
		// Uses up the water, grows the three vines and shows the water effect, then hands off to
		// IMandraWater.
		if(item.item_state.Contains("item_pot_water_u")){
			AudioController.Play("water");
			
			ItemUse("item_pot_water");
			
			mandravine01.PlayForward();
			mandravine02.PlayForward();
			mandravine03.PlayForward();
			mandrawater.gameObject.SetActive(true);
			
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			
			StartCoroutine(IMandraWater());
		}
	}
	
	/// <summary>
	/// After 2.2 s it removes the vine-covered background, closes the close-up and moves to screen
	/// 4. isnightroom is set last, once the toolbars are restored.
	/// </summary>
	IEnumerator IMandraWater(){
		yield return new WaitForSeconds(0.2f);
		AudioController.Play("gasa");
		yield return new WaitForSeconds(2f);
		
		vineback.SetActive(false);
		UpscreenClose(true);
		
		OnScr04Move();
		
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		
		isnightroom = true;
	}
	
	/// <summary>
	/// Both branches mirror each other over the globe, light, snow and thermometer objects. Off
	/// only stops the particles and leaves scr_snow active, so the next On calls Play again.
	/// </summary>
	public void OnUpSnowGlobeSwitch(){
		if(!isglobeon){
			AudioController.Play("btn");
			
			isglobeon = true;
			up_snowoff.SetActive(false);
			up_snowon.SetActive(true);
			up_globelight.SetActive(true);
			up_globesnow01.SetActive(true);
			up_globesnow02.SetActive(true);
			up_metersun.SetActive(false);
			up_metermarksnow.SetActive(true);
			up_metersnow.SetActive(true);
			up_metersnowup.SetActive(true);
			scr_snow.SetActive(true);
			scr_snow.GetComponent<ParticleSystem>().Play();
		}else{
			AudioController.Play("btn");
			
			isglobeon = false;
			up_snowoff.SetActive(true);
			up_snowon.SetActive(false);
			up_globelight.SetActive(false);
			up_globesnow01.SetActive(false);
			up_globesnow02.SetActive(false);
			up_metersun.SetActive(true);
			up_metermarksnow.SetActive(false);
			up_metersnow.SetActive(false);
			up_metersnowup.SetActive(false);
			scr_snow.GetComponent<ParticleSystem>().Stop();
		}
	}
	
	//ナイトテーブル
	public void OnUpNightTableDrawer(){
		// While istableinput is false the lock close-up opens; after the code is accepted, each
		// tap toggles the drawer.
		if(!istableinput){
			UpscreenShow("Up_NightTable_Lock", "upscreen", true);
		}else{
			if(!istableopen){
				AudioController.Play("drawer");
				
				istableopen = true;
				up_tableopen.SetActive(true);
			}else{
				AudioController.Play("drawer");
				
				istableopen = false;
				up_tableopen.SetActive(false);
			}
		}
	}
	
	public void TableInputAfter(){
		TextShow("共通セリフ", 48);
		inpcnt++;
	}
	
	/// <summary>
	/// After 0.8 s it marks the table as unlocked and already open, so the next drawer tap closes
	/// it.
	/// </summary>
	IEnumerator IInputAfter(){
		yield return new WaitForSeconds(0.8f);
		AudioController.Play("drawer");
		
		istableinput = true;
		istableopen = true;
		up_tableopen.SetActive(true);
		
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}
	
	//光る花　アロマオイル
	public void OnItemAromaOil(){
			//アイテム入手
			ItemGet("item_aroma");
			
			up_itemaromaoil.SetActive(false);
			
			UpscreenShow("item_aroma", "upscreen", false);
			TextShow("アイテムゲット時St06", 8);
	}
	
	//オルゴールをはめる
	public void OnUpNightTable(){
		// The first tap with the music box selected places it. Later taps play it, unless issleep
		// is already set.
		if(!isorgelput){
			if(item.item_state.Contains("item_orgel_u")){
				ItemUse("item_orgel");
				
				nightorgel.SetActive(true);
				up_orgelput.SetActive(true);
				isorgelput = true;
			}
		}else{
			if(!issleep){
				AudioController.PauseCategory("BGM");
				AudioController.Play("spring");
				
				ui.tool.top.obj.SetActive(false);
				ui.tool.action.obj.SetActive(false);
				up_screen.blocker.SetActive(true);
				
				StartCoroutine(IOrgelAfter());
			}
		}
	}
	/// <summary>
	/// Both the BGM category pause and the orgel sound end at the bottom of this coroutine. If the
	/// beast has not been seen, it only waits 3 s and restores the move tool. Otherwise the mirror
	/// opens and the beast falls asleep (issleep). If the aroma is already placed, the baku reveal
	/// runs here. If not, OnUpMirrorAroma runs it later through IBaku, so the two items can be used
	/// in either order.
	/// </summary>
	IEnumerator IOrgelAfter(){
		yield return new WaitForSeconds(0.5f);
		
		AudioController.Play("orgel");
		UpscreenClose(true);
		ui.magic.bookbtn.SetActive(false);
		ui.tool.move.obj.SetActive(false);
		onpu.PlayForward();
		
		if(isbeastlook){//鏡の会話
			yield return new WaitForSeconds(1f);
			
			UpscreenShow("Up_Mirror", "upscreen", true);
			
			ui.tool.action.obj.SetActive(false);
			
			yield return new WaitForSeconds(0.5f);
			
			//ベッド演出
			issleep = true;
			beast01.PlayReverse();
			beast02.PlayForward();
			
			//眠りの音
			AudioController.Play("sleep");
			
			//逆アロマ有
			if(isaroma){
				yield return new WaitForSeconds(0.5f);
				
				//夢
				beastdream.gameObject.SetActive(true);
			
				yield return new WaitForSeconds(0.5f);
				up_bakushadow.SetActive(true);
				beastbakushadow.SetActive(false);
				beastbaku.SetActive(true);
				yield return new WaitForSeconds(1.5f);
				
				BakuChange();
			}
			
		}else{
			yield return new WaitForSeconds(3f);
			ui.tool.move.obj.SetActive(true);
		}
		
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		AudioController.Stop("orgel", 1f);
		
		AudioController.UnpauseCategory("BGM");
		onpu.PlayReverse();
	}
	
	//茶バク
	public void OnMirrorSt06(){
		// The mirror close-up opens on every tap; the encounter runs only until isbeastlook is
		// set.
		UpscreenShow("Up_Mirror", "upscreen", true);
		if(!isbeastlook){
			AudioController.Play("water");
			
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			
			StartCoroutine(IBeastEnccount());
		}
	}
	/// <summary>
	/// isbeastlook is set 1.7 s in, after the beast fade, and IOrgelAfter's sleep branch depends on
	/// it.
	/// </summary>
	IEnumerator IBeastEnccount(){
		yield return new WaitForSeconds(0.5f);
		beast01.PlayForward();
		yield return new WaitForSeconds(1.2f);
		
		isbeastlook = true;
		TextShow("ステージ06セリフ", 4);
		
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}
	
	//逆アロマ
	public void OnUpMirrorAroma(){
		if(item.item_state.Contains("item_aroma_u")){
			AudioController.Play("picho");
			
			ItemUse("item_aroma");
			
			backAroma.SetActive(true);
			up_aromasmoke.SetActive(true);
			
			isaroma = true;
			
			//眠り侵入
			if(issleep){
				ui.tool.top.obj.SetActive(false);
				ui.tool.action.obj.SetActive(false);
				up_screen.blocker.SetActive(true);
				
				StartCoroutine(IBaku());
			}
		}else{
			TextShow("共通セリフ", 41);
		}
	}
	IEnumerator IBaku(){
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("magic2");
		beastdream.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("magic1");
		up_bakushadow.SetActive(true);
		beastbakushadow.SetActive(false);
		beastbaku.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		
		BakuChange();
		
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}
	
	void BakuChange(){
		UpscreenClose(true);
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ06セリフ", 16);
	}
	
	//茶バク　正体
	public void OnBeastSt06(){
		// Hides the real baku and raises bakucnt, so BackBtnAction's two remaining steps can run.
		bakucnt++;
		
		beastbaku.SetActive(false);
		
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ06セリフ", 19);
	}
	
	//ナイトルーム温度計1
	public void OnThermoMeter(){
		UpscreenShow("Up_Thermometer", "upscreen", true);
	}
	
	//ナイトルーム温度計2
	public void OnMeterMark(){
		UpscreenShow("Up_Thermometer_Mark", "upscreen", true);
	}
}
