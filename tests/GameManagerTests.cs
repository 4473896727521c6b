/*
 * Checks the shared manager rules on stage 1 after two seconds of play: item selection, the
 * close-up back history, closing to the room, and the back button closing the text before the
 * view.
 */
using Xunit;

/// <summary>The rules of GameManager that every stage rests on, through stage 1's manager.</summary>
public class GameManagerTests
{
	static GameManager Started(out Stage stage)
	{
		stage = new Stage(1);
		// Two seconds is 120 frames, enough for Start's one-second fade to finish.
		stage.Play("wait 2");
		return stage.Manager;
	}

	[Fact]
	public void ItemsAreHeldAndSelectedWithU()
	{
		var m = Started(out _);
		m.ItemGet("item_a");
		m.ItemGet("item_b", false, true);
		Assert.Equal(new[] { "item_a", "item_b", "item_b_u" }, m.item.item_state);
		m.ItemSelect("item_a");
		// Selecting another item replaces the old _u entry.
		Assert.Equal(new[] { "item_a", "item_b", "item_a_u" }, m.item.item_state);
		m.ItemSelect("item_a");
		Assert.Equal(new[] { "item_a", "item_b" }, m.item.item_state);
		m.ItemSelect("item_b");
		m.ItemUse("item_b");
		Assert.Equal(new[] { "item_a" }, m.item.item_state);
	}

	[Fact]
	public void BackReturnsThroughTheCloseUpHistory()
	{
		var m = Started(out _);
		m.UpscreenShow("Up_A", "upscreen", true);
		m.UpscreenShow("Up_B", "upscreen", true);
		// Because item_x is shown without is_back, it stays out of the history, so Back returns to
		// Up_B.
		m.UpscreenShow("item_x", "upscreen");
		m.UpscreenBack();
		Assert.Equal("Up_B", m.up_screen.now_up);
		m.UpscreenShow("Up_C", "upscreen", true);
		// Showing Up_A again cuts the history to [Up_A], so the next Back empties it and closes
		// the view.
		m.UpscreenShow("Up_A", "upscreen", true);
		m.UpscreenBack();
		Assert.Equal("", m.up_screen.now_up);
		Assert.False(m.up_screen.obj.activeSelf);
	}

	[Fact]
	public void CloseReturnsToTheRoom()
	{
		var m = Started(out _);
		m.UpscreenShow("Up_A", "upscreen", true);
		m.screen.blocker.SetActive(true);
		m.up_screen.blocker.SetActive(true);
		m.UpscreenClose();
		Assert.False(m.screen.blocker.activeSelf || m.up_screen.blocker.activeSelf);
		Assert.True(m.ui.tool.move.obj.activeSelf && m.ui.magic.bookbtn.activeSelf);
		m.UpscreenShow("item_x", "upscreen");
		// After a close the history is empty, so Back from a view shown without is_back goes
		// straight to the room.
		m.UpscreenBack();
		Assert.Equal("", m.up_screen.now_up);
	}

	[Fact]
	public void BackClosesTheTextBeforeTheView()
	{
		var m = Started(out var stage);
		m.UpscreenShow("Up_A", "upscreen", true);
		m.TextShow("ステージ01セリフ", 8);
		Assert.Equal("up=Up_A | text=[ステージ01セリフ 8] | items=-", stage.Status);
		m.BackBtnAction();
		Assert.Equal("up=Up_A | text=- | items=-", stage.Status);
		m.BackBtnAction();
		Assert.Equal("up=- | text=- | items=-", stage.Status);
	}
}
