/*
 * Each stage is played from a fresh Stage by feeding tap scripts through Play, and the test then
 * checks the printed output, the saved PlayerPrefs progress or the Status line. The theory walks
 * every stage to its clear. Each fact plays a wrong input, asserts the resulting Status, then
 * plays on the same Stage to show the branch recovers. State carries between Play calls on one
 * Stage, while each new Stage deletes PlayerPrefs and takes over the console output, so no test
 * depends on another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each stage from its start to its clear, then the branches the stages rest on.</summary>
public class StageTests
{
	/// <summary>
	/// Shared start for stages 2 to 7. It ends with a newline so the stage's own taps follow as
	/// separate lines. Stage 1 spells out its own start because it needs a wait 1.5 between the
	/// back taps.
	/// </summary>
	const string Open = "wait 2\nMgicCloseEvent\nBackBtnAction\nBackBtnAction\n";

	/// <summary>
	/// Each row is a stage number and its taps, one a line, handed in order to the player's Act. No
	/// script ends with a newline, so Split never yields an empty last line to act on.
	/// </summary>
	[Theory]
	[InlineData(1, "wait 2\nMgicCloseEvent\nBackBtnAction\nwait 1.5\nBackBtnAction\nBackBtnAction\nOnItemSeed\nOnPlantSt01\nBackBtnAction\nOnUpPlant\nwait 3\nOnPlant_Fruit\nOnItemLucky\nOnUpItemLucky\nBackBtnAction\nBackBtnAction\nOnHatenaBox\nBackBtnAction\nOnUpLoftBoxHandle\nwait 6\nBackBtnAction\nBackBtnAction\nBackBtnAction\nOnLoftShelfSt01\nOnUpLoftShelf01\nOnUpLoftShelf02\nBackBtnAction\nwait 1.5\nOnItemGlove\nBackBtnAction\nBackBtnAction\nBackBtnAction\nOnUpBoxBeastSt01\nBackBtnAction\nBackBtnAction\nwait 3")]
	[InlineData(2, Open + "OnEgg 0\nOnEgg 1\nOnEgg 2\nOnEgg 3\nBackBtnAction\nBackBtnAction\nOnRecipeSt02\nOnItemHerb\nBackBtnAction\nBackBtnAction\nOnDeskScr01St01\nOnUpEggShelf\nItemSelect item_egg_shell\nOnUpEggShelf\nwait 4\nOnItemStone\nBackBtnAction\nBackBtnAction\nOnScr03DoorSt01\nOnUpBirdInputObj\nItemSelect item_stone\nOnUpBirdEye\nwait 4\nOnUpBirdInputObj\nOnBtn 2\nOnBtn 5\nOnBtn 7\nOnOkBtn\nBackBtnAction\nwait 3\nBackBtnAction\nBackBtnAction\nOnItemFireWood\nItemSelect item_firewoodo\nOnFireDragon\nwait 2\nItemSelect item_firewoodo_fire\nOnUpFirePlace\nwait 2\nItemSelect item_herb\nOnUpSoup\nwait 6\nOnBeastSt02\nBackBtnAction\nwait 3")]
	[InlineData(3, Open + "OnItemSpice\nOnUpGargoyleSt03\nItemSelect item_spices\nOnUpGargoyleSt03\nwait 2\nOnDoorScr03St03\nItemSelect item_key\nOnUpScr03Door\nBackBtnAction\nOnPostSt03\nOnUpPostSt03\nOnBtn 0\nwait 0.5\nOnBtn 1\nwait 0.5\nOnBtn 0\nwait 0.5\nOnBtn 3\nwait 0.5\nBackBtnAction\nwait 2\nOnOrder\nBackBtnAction\nTextInput order\nTextCheck\nBackBtnAction\nwait 3\nOnPostSt03\nOnItemIceGrass\nItemSelect item_icegrass\nOnUpBalanceRight\nwait 7\nBackBtnAction\nBackBtnAction\nwait 3")]
	[InlineData(4, Open + "OnItemCupAfter\nOnItemKeySt04\nOnScr05DoorSt04\nOnUpScr05Door\nBackBtnAction\nwait 1\nBackBtnAction\nBackBtnAction\nOnItemBookMark\nOnMaficaltoolBookSt04\nOnUpMaficaltoolBookSt04\nOnUpDummyPageSt04\nwait 5\nOnItemPowder\nOnUpMakimodoSt04\nItemSelect item_cup_broken\nOnUpMakimodoSt04\nwait 4\nOnUpMakimodoSt04\nOnUpSoup\nOnKitchenBowlSt04\nOnCandyMake 2\nwait 2.5\nOnCandyMake 0\nwait 1.5\nOnCandyMake 1\nwait 1.5\nOnCandyMake 1\nwait 1.5\nOnCandyMake 0\nwait 1.5\nOnCandyMake 0\nwait 1.5\nOnCandyMake 1\nwait 1.5\nOnCandyMake 2\nwait 2.5\nOnItemCandy\nOnSpellBookSt04\nOnUpSpellBookSt04\nOnUpSpellOpen 1\nwait 5\nOnBeastSt04\nBackBtnAction\nwait 3\nBackBtnAction\nwait 3")]
	[InlineData(5, Open + "OnPoker\nBackBtnAction\nBackBtnAction\nPokerWin\nwait 1\nBackBtnAction\nwait 1\nRealKeyTweenAfter\nOnItemKey\nOnScr01ShelfSt05\nOnUpScr01ShelfBtmSt05\nOnItemAngerBag\nSwipeBag\nSwipeBag\nSwipeBag\nSwipeBag\nSwipeBag\nOnItemSpring\nOnItemEyeDrop\nOnUpItemEyeDrop\nItemSelect item_spring\nOnUpLoftBoxSt05\nwait 4\nOnBeastSt05\nBackBtnAction\nwait 3")]
	[InlineData(6, Open + "OnItemFlyer\nOnUpEggShelf\nItemSelect item_flyer\nOnUpEggShelf\nwait 5\nOnItemPot\nItemSelect item_pot\nOnUpLibraryFire\nOnNightDoor\nItemSelect item_pot_water\nOnUpNightDoorPlant\nwait 3\nOnItemOrgel\nOnUpNightTableDrawer\nTextInput table\nTextCheck\nBackBtnAction\nwait 1\nOnItemAromaOil\nOnMirrorSt06\nwait 2\nItemSelect item_aroma\nOnUpMirrorAroma\nItemSelect item_orgel\nOnUpNightTable\nOnUpNightTable\nwait 6\nOnBeastSt06\nBackBtnAction\nBackBtnAction\nwait 3")]
	[InlineData(7, Open + "OnItemPen\nOnScr05Move\nwait 4\nBackBtnAction\nBackBtnAction\nOnLibraryDeskPaper\nItemSelect item_pen\nOnUpLibraryPaper\nDictionaryLockerFlower\nwait 3\nBackBtnAction\nBackBtnAction\nInputLockerFlower\nTextInput locker\nTextCheck\nBackBtnAction\nBackBtnAction\nBackBtnAction\nOnUpSnowGlobeSwitch\nwait 3\nItemSelect item_mirror_ice\nOnUpMirror\nwait 3.5\nBackBtnAction\nBackBtnAction\nOnUpSnowGlobeSwitch\nwait 6\nBackBtnAction\nBackBtnAction\nwait 3")]
	public void StagePlaysToItsClear(int number, string taps)
	{
		// The newlines on both sides make this match only a whole printed line, not a longer scene
		// name that merely contains StageSelect.
		Assert.Contains("\nscene: StageSelect\n", new Stage(number).Play(taps));
		// PlayerPrefs were deleted when the Stage was built, so this 1 must have been written
		// during play. The key is built as Stage0 plus the number, so 4 gives Stage04; this only
		// holds for numbers below 10.
		Assert.Equal(1, PlayerPrefs.GetInt($"Stage0{number}"));
	}

	/// <summary>
	/// A single wrong button must hand the OK button back with text 13. The second script on the
	/// same Stage then enters the code and expects the button to stay off with text 15.
	/// </summary>
	[Fact]
	public void WrongLightCodeTurnsTheOkButtonBackOn()
	{
		var stage = new Stage(2);
		var input = stage.Part<InputSt02>();
		stage.Play("wait 2\nOnBtn 1\nOnOkBtn");
		Assert.True(input.okbtn.GetComponent<Collider>().enabled);
		Assert.Equal("up=- | text=[ステージ02セリフ 13] | items=-", stage.Status);
		stage.Play("OnBtn 1\nOnBtn 2\nOnBtn 5\nOnBtn 7\nOnOkBtn");
		Assert.False(input.okbtn.GetComponent<Collider>().enabled);
		Assert.Equal("up=- | text=[ステージ02セリフ 15] | items=-", stage.Status);
	}

	/// <summary>
	/// After the wrong order 0 1 0 0, the clearing order 0 1 0 3 from stage 3 succeeds straight
	/// away (text 48), so the wrong taps left nothing half entered.
	/// </summary>
	[Fact]
	public void WrongPostSequenceIsClearedAsAWhole()
	{
		var stage = new Stage(3);
		stage.Play("wait 2\nOnBtn 0\nwait 0.5\nOnBtn 1\nwait 0.5\nOnBtn 0\nwait 0.5\nOnBtn 0\nwait 2");
		Assert.Equal("up=- | text=[共通セリフ 2] | items=-", stage.Status);
		stage.Play("OnBtn 0\nwait 0.5\nOnBtn 1\nwait 0.5\nOnBtn 0\nwait 0.5\nOnBtn 3\nwait 0.5");
		Assert.Equal("up=- | text=[共通セリフ 48] | items=-", stage.Status);
	}

	/// <summary>
	/// The first recipe differs from the clearing one only in its first ingredient (1 instead of
	/// 2). The clearing recipe then works on the same Stage.
	/// </summary>
	[Fact]
	public void WrongCandyRecipeStartsOver()
	{
		var stage = new Stage(4);
		stage.Play("wait 2\n" + Taps("1 0 1 1 0 0 1 2"));
		Assert.Equal("up=Up_Text | text=[ステージ04セリフ 21] | items=-", stage.Status);
		stage.Play(Taps("2 0 1 1 0 0 1 2"));
		Assert.Equal("up=Up_Text | text=[ステージ04セリフ 23] | items=-", stage.Status);
	}

	/// <summary>
	/// Turns a recipe into tap lines with a 2.5 wait after every ingredient. For example, "2 0"
	/// becomes OnCandyMake 2, wait 2.5, OnCandyMake 0, wait 2.5, with no trailing newline.
	/// </summary>
	static string Taps(string recipe)
	{
		return string.Join("\n", recipe.Split(' ').Select(n => $"OnCandyMake {n}\nwait 2.5"));
	}

	/// <summary>
	/// A card object is added to PokerSt05.cards so the loss can be seen to deactivate it.
	/// Afterwards one OnPoker and one back reach the card screen again.
	/// </summary>
	[Fact]
	public void LostCardGameStartsTheJokerOver()
	{
		var stage = new Stage(5);
		var card = new GameObject("card");
		stage.Part<PokerSt05>().cards.Add(card);
		stage.Play("wait 2\nOnPoker\nBackBtnAction\nBackBtnAction\nPokerLose\nwait 1");
		Assert.False(card.activeSelf);
		Assert.Equal("up=Up_Joker | text=[ステージ05セリフ 14] | items=-", stage.Status);
		stage.Play("OnPoker\nBackBtnAction");
		Assert.Equal("up=Up_Card | text=- | items=-", stage.Status);
	}

	/// <summary>
	/// A double tap on the joker must not stop the two back taps from reaching the card screen.
	/// </summary>
	[Fact]
	public void JokerTappedTwiceStillOpensTheCards()
	{
		var stage = new Stage(5);
		stage.Play("wait 2\nOnPoker\nOnPoker\nBackBtnAction\nBackBtnAction");
		Assert.Equal("up=Up_Card | text=- | items=-", stage.Status);
	}

	/// <summary>
	/// Two separate stages check that the up screen's blocker is inactive once the bookmark
	/// sequence and the mirror have finished.
	/// </summary>
	[Fact]
	public void CloseUpTakesTapsAgainAfterTheBookmarkAndTheMirror()
	{
		var library = new Stage(4);
		library.Play("wait 2\nOnItemBookMark\nOnAstrologyBookSt04\nOnUpAstrologyBookSt04\nOnUpAstrologyBookOpenSt04\nwait 2");
		Assert.Equal("up=Up_Book_Astrology | text=[ステージ04セリフ 11] | items=-", library.Status);
		Assert.False(library.Manager.up_screen.blocker.activeSelf);
		var night = new Stage(6);
		night.Play("wait 2\nOnMirrorSt06\nwait 2");
		Assert.False(night.Manager.up_screen.blocker.activeSelf);
	}
}
