/*
 * Runs the part that every stage manager shares: the room screens, one close-up view with a back
 * history, a text box filled from a tab-separated line table, and the held-item list. Start reads
 * the table, closes the close-up and the text, shows screen 0, fades in, and only then shows the
 * top tools. Update passes each frame to the stage's StageUpdate. The close-up methods and the
 * back button share now_up and the history, and every close resets both. StageClear hides the
 * tools, fades out, records the stage as cleared and loads the stage select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 各ステージの共通処理: ツール、魔術書、アップ画面と戻る履歴、テキスト、アイテム、ステージクリア
/// </summary>
public abstract class GameManager : MonoBehaviour
{
	[Serializable]
	public class ToolObj
	{
		public GameObject obj;
	}
	[Serializable]
	public class ToolSet
	{
		public ToolObj top;
		public ToolObj move;
		public ToolObj action;
	}
	[Serializable]
	public class MagicSet
	{
		public GameObject obj;
		public GameObject bookbtn;
	}
	[Serializable]
	public class TextSet
	{
		public GameObject obj;
		public UILabel label;
	}
	[Serializable]
	public class UiSet
	{
		public ToolSet tool;
		public MagicSet magic;
		public Fade fade;
		public TextSet text;
	}
	[Serializable]
	public class ItemSet
	{
		// 選択中のアイテムは名前に"_u"を付けて並べる
		public List<string> item_state;
	}
	[Serializable]
	public class ScreenSet
	{
		public GameObject blocker;
		public List<GameObject> scr;
	}
	[Serializable]
	public class UpScreenSet
	{
		public GameObject obj;
		public GameObject blocker;
		public string now_up = string.Empty;
		public List<GameObject> views;
	}

	public UiSet ui;
	public ItemSet item;
	public ScreenSet screen;
	public UpScreenSet up_screen;

	// 戻るボタンで戻るアップ画面の履歴
	List<string> up_history = new List<string>();
	/// <summary>
	/// Line text, keyed by the sheet name, a tab and the line number.
	/// </summary>
	Dictionary<string, string> serif = new Dictionary<string, string>();

	protected virtual IEnumerator Start()
	{
		foreach (string row in Resources.Load<TextAsset>("serif").text.Split('\n'))
		{
			string[] cols = row.TrimEnd('\r').Split('\t');
			// Rows without exactly three columns are skipped; if a sheet and number repeat, the
			// later row is kept.
			if (cols.Length == 3)
			{
				serif[cols[0] + "\t" + cols[1]] = cols[2];
			}
		}
		UpscreenClose(true);
		ui.magic.obj.SetActive(false);
		ui.tool.move.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		ScreenShow(0);
		// The top tools appear only after the one-second fade ends.
		yield return StartCoroutine(ui.fade.FadeIn(1f));
		ui.tool.top.obj.SetActive(true);
	}

	void Update()
	{
		StageUpdate();
	}

	protected abstract void StageUpdate();

	protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
	}

	public virtual void LocationEvent(int screen_num)
	{
	}

	public virtual void TapBtnAction(string text_gimmic = "")
	{
	}

	//魔術書を閉じる
	public virtual void MgicCloseEvent()
	{
		ui.magic.obj.SetActive(false);
	}

	public void UiBookShow()
	{
		ui.magic.obj.SetActive(true);
		ui.magic.bookbtn.SetActive(true);
	}

	//アップ画面表示 is_back:戻るボタンで戻ってくる画面
	public void UpscreenShow(string up_name, string se, bool is_back = false)
	{
		AudioController.Play(se);
		ViewShow(up_name);
		if (is_back)
		{
			// A view already in the history becomes its last entry again: with [A, B, C], showing
			// A leaves [A].
			int i = up_history.IndexOf(up_name);
			if (i < 0)
			{
				up_history.Add(up_name);
			}
			else
			{
				up_history.RemoveRange(i + 1, up_history.Count - i - 1);
			}
		}
	}

	void ViewShow(string up_name)
	{
		up_screen.obj.SetActive(true);
		for (int i = 0; i < up_screen.views.Count; i++)
		{
			// Views are matched by GameObject name; a name with no view hides every view but still
			// becomes now_up.
			up_screen.views[i].SetActive(up_screen.views[i].name == up_name);
		}
		up_screen.now_up = up_name;
		ui.tool.move.obj.SetActive(false);
		ui.magic.bookbtn.SetActive(false);
		ui.tool.action.obj.SetActive(true);
	}

	//ひとつ前のアップ画面へ、なければ部屋へ
	public void UpscreenBack()
	{
		// The shown view is last in the history only if it was shown with is_back; dropping it
		// lets Back go one step earlier. With [A, B] and item_x shown without is_back, B stays and
		// is shown.
		if (up_history.Count > 0 && up_history[up_history.Count - 1] == up_screen.now_up)
		{
			up_history.RemoveAt(up_history.Count - 1);
		}
		if (up_history.Count > 0)
		{
			ViewShow(up_history[up_history.Count - 1]);
		}
		else
		{
			UpscreenClose();
		}
	}

	//部屋に戻る is_text:テキストも閉じる
	public void UpscreenClose(bool is_text = false)
	{
		up_screen.obj.SetActive(false);
		for (int i = 0; i < up_screen.views.Count; i++)
		{
			up_screen.views[i].SetActive(false);
		}
		up_screen.now_up = string.Empty;
		up_history.Clear();
		screen.blocker.SetActive(false);
		up_screen.blocker.SetActive(false);
		ui.tool.move.obj.SetActive(true);
		ui.magic.bookbtn.SetActive(true);
		if (is_text)
		{
			ui.text.obj.SetActive(false);
		}
	}

	//戻るボタン: テキストが出ていれば閉じるだけ
	public virtual void BackBtnAction()
	{
		if (ui.text.obj.activeSelf)
		{
			ui.text.obj.SetActive(false);
		}
		else if (up_screen.now_up != string.Empty)
		{
			UpscreenBack();
		}
	}

	public void TextShow(string sheet, int num)
	{
		ui.text.obj.SetActive(true);
		// A sheet and number missing from the table throw KeyNotFoundException.
		ui.text.label.text = serif[sheet + "\t" + num];
	}

	public void ItemGet(string item_name, bool is_se = false, bool is_select = false)
	{
		// There is no duplicate check, so getting the same name twice holds it twice.
		item.item_state.Add(item_name);
		if (is_se)
		{
			AudioController.Play("itemget");
		}
		if (is_select)
		{
			ItemSelect(item_name);
		}
	}

	public void ItemUse(string item_name)
	{
		// Remove drops only the first match of each name.
		item.item_state.Remove(item_name);
		item.item_state.Remove(item_name + "_u");
	}

	//アイテム欄タップ: 選択中をもう一度タップすると選択解除
	public void ItemSelect(string item_name)
	{
		bool is_select = item.item_state.Contains(item_name + "_u");
		// Tapping the selected item again removes its _u entry and adds none, so nothing stays
		// selected.
		item.item_state.RemoveAll(name => name.EndsWith("_u"));
		if (!is_select)
		{
			item.item_state.Add(item_name + "_u");
		}
	}

	void ScreenShow(int screen_num)
	{
		for (int i = 0; i < screen.scr.Count; i++)
		{
			screen.scr[i].SetActive(i == screen_num);
		}
	}

	void ScrMove(int screen_num)
	{
		ScreenShow(screen_num);
		LocationEvent(screen_num);
	}

	public void OnScr02Move()
	{
		ScrMove(2);
	}

	public void OnScr03Move()
	{
		ScrMove(3);
	}

	public void OnScr04Move()
	{
		ScrMove(4);
	}

	public void OnScr05Move()
	{
		ScrMove(5);
	}

	public void OnDeskScr01()
	{
		UpscreenShow("Up_DeskScr01", "upscreen", true);
	}

	public void OnPlant()
	{
		UpscreenShow("Up_Plant", "upscreen", true);
	}

	public void OnLoftShelf()
	{
		UpscreenShow("Up_LoftShelf", "upscreen", true);
	}

	public void OnPost()
	{
		UpscreenShow("Up_Post", "upscreen", true);
	}

	public void OnKitchenBowl()
	{
		UpscreenShow("Up_Bowl", "upscreen", true);
	}

	public void OnScr01Shelf()
	{
		UpscreenShow("Up_Scr01Shelf", "upscreen", true);
	}

	protected IEnumerator StageClear()
	{
		ui.tool.top.obj.SetActive(false);
		ui.tool.move.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		ui.magic.bookbtn.SetActive(false);
		screen.blocker.SetActive(true);
		AudioController.Play("clear");
		// The record and the scene load wait for the one-second fade to finish.
		yield return StartCoroutine(ui.fade.FadeOut(1f));
		// クリア記録: Manager01なら"Stage01"
		PlayerPrefs.SetInt(GetType().Name.Replace("Manager", "Stage"), 1);
		SceneManager.LoadScene("StageSelect");
	}
}
