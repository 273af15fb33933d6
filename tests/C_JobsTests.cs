/*
 * Drives the game's jobs end to end through the engine stub, one test per job. Each test first
 * calls a C_Play setup helper (f_Reset, f_New or f_NewGame) so that no state is carried over from
 * an earlier test. It then uses C_Host to feed presses, drags, Escape and elapsed time, and checks
 * what the scripts leave behind: scene numbers, object state, components and the lines read back
 * with f_Log. Other state the tests share, such as AudioListener.volume, Engine.m_Quit and
 * AdmobManager.Instance, is static, so the tests depend on those helpers putting it back.
 */
using System.Linq;
using Assets.scripts.Game;
using Assets.scripts.Menu;
using UnityEngine;
using Xunit;
using static C_Play;

/// <summary>
/// One test a job of the game, played through the example's scenes.
/// </summary>
public class C_JobsTests
{
    [Fact]
    public void BootFadesLoadsEffectsAndOpensTheMenu()
    {
        f_Reset();
        Engine.LoadScene(0);
        C_Host.f_Wait(0.2f);
        // After 0.2 s of the boot scene, the "Dark" overlay is expected to be part way through its
        // fade, so its alpha is neither fully clear nor fully dark.
        Assert.InRange(f_Get<SpriteRenderer>("Dark").color.a, 0.01f, 0.9f);
        // Eleven effect clips are expected to have been loaded by name from the Resources folder,
        // with the tvOn entry keyed by its path under Other.
        Assert.Equal(11, Interface.AudioClips.Count);
        Assert.Equal("Other/tvOn", Interface.AudioClips[C_Enums.Effects.tvOn].name);
        Assert.Equal(0, Engine.m_Scene);
        // The boot scene is still showing at 0.2 s, and by 1.7 s the menu, scene 1, has replaced
        // it; the ManagerGoogle object is expected to be there by then.
        C_Host.f_Wait(1.5f);
        Assert.Equal(1, Engine.m_Scene);
        Assert.NotNull(Engine.Find("ManagerGoogle"));

        Engine.LoadScene(2);
        var manager = new GameObject("Manager");
        // AddComponent already calls Engine.f_Wake, so isStart is set between adding the component
        // and SetActive(true), which wakes the object again, and that wake sees the flag.
        manager.SetActive(false);
        manager.AddComponent<C_StartManagerGoogle>().isStart = true;
        manager.SetActive(true);
        Engine.Frame();
        // One frame later the start manager is expected to have sent the game back to scene 1, and
        // "Manager" is still found after that load.
        Assert.Equal(1, Engine.m_Scene);
        Assert.NotNull(Engine.Find("Manager"));
    }

    [Fact]
    public void MenuOpensWithScreenBannerLocalePushAndPurchase()
    {
        f_New("fr_FR.UTF-8");
        Assert.Equal(C_Enums.Local.FRA, MenuController.Locale);
        C_Host.f_Wait(4f);
        var log = f_Log();
        Assert.Contains("analytics screen Menu", log);
        Assert.Contains("ads banner Bottom_Centered", log);
        Assert.Contains(log, l => l.StartsWith("push init"));
        Assert.True(Engine.Find("Purchase").activeSelf);

        // With adverts already disabled, loading the menu again is expected to hide the Purchase
        // button at once.
        AdmobManager.Instance.isAdvertsDisabled = true;
        Engine.LoadScene(1);
        C_Host.f_Wait(0.1f);
        Assert.False(Engine.Find("Purchase").activeSelf);
    }

    [Fact]
    public void InterfaceButtonsRateSiteExitPlay()
    {
        f_New();
        f_Tap("RateButton");
        f_Tap("SiteButton");
        f_Tap("ExitButton");
        var log = f_Log();
        // Each of the three buttons plays the shared button sound once, so the sound appears
        // exactly three times; the two store pages and the quit request are checked separately.
        Assert.Equal(3, log.Count(l => l == "sound Other/otherButton"));
        Assert.Contains("open market://details?id=com.example.app", log);
        Assert.Contains("open market://search?q=pub:Example+Studio", log);
        Assert.Contains("quit", log);
        f_Tap("PlayButton");
        Assert.Equal(2, Engine.m_Scene);
        Assert.Contains("sound Other/startButton", f_Log());
    }

    [Fact]
    public void RaycastMenuButtonsActOnRelease()
    {
        f_New();
        f_Tap("Site");
        f_Tap("Rate");
        f_Tap("Exit");
        var log = f_Log();
        Assert.Equal(3, log.Count(l => l == "sound Other/otherButton"));
        Assert.Equal(2, log.Count(l => l.StartsWith("open market://")));
        Assert.Contains("quit", log);
        // The Exit tap has already set m_Quit, so the flag is cleared first to show that Escape
        // sets it again, and cleared afterwards so that later steps start from false.
        Engine.m_Quit = false;
        C_Host.f_Escape();
        Assert.True(Engine.m_Quit);
        Engine.m_Quit = false;

        var play = Engine.Find("Play");
        C_Host.f_Press(play.transform.position.x, play.transform.position.y, true);
        // Holding the press shrinks the Play button to 0.9 of its size, and releasing restores 1,
        // so the action runs on release rather than on press.
        Assert.Equal(0.9f, play.transform.localScale.x, 3);
        C_Host.f_Press(play.transform.position.x, play.transform.position.y, false);
        Assert.Equal(1f, play.transform.localScale.x, 3);
        Assert.False(Engine.Find("Clouds").activeSelf);
        C_Host.f_Wait(5f);
        // After the release the camera zooms in below size 2 within 5 s while the menu stays
        // loaded; the game, scene 2, follows within another 4 s.
        Assert.True(Camera.main.orthographicSize < 2f);
        Assert.Equal(1, Engine.m_Scene);
        C_Host.f_Wait(4f);
        Assert.Equal(2, Engine.m_Scene);
        Assert.Contains("sound Other/startButton", f_Log());
    }

    [Fact]
    public void PurchaseIsUnpaidUntilTheBillingCallback()
    {
        f_New();
        f_Tap("Purchase");
        Assert.Contains("billing purchase admob: not paid", f_Log());
        Assert.False(AdmobManager.Instance.isAdvertsDisabled);
        Assert.True(Engine.Find("Purchase").activeSelf);
        // SetPaid plays the part of the billing callback: only after it runs are adverts disabled
        // and the Purchase button hidden.
        BillingManager.Instance.SetPaid("admob");
        Assert.True(AdmobManager.Instance.isAdvertsDisabled);
        Assert.False(Engine.Find("Purchase").activeSelf);
    }

    [Fact]
    public void FlagArrowsStepTheLocaleAndTheGameUsesIt()
    {
        f_New("ru_RU.UTF-8");
        var strip = Engine.Find("FlagStrip").transform;
        // With the Russian locale the flag strip starts at y = -1.8. One step down to French moves
        // it a further 1.8, to -3.6.
        Assert.Equal(-1.8f, strip.localPosition.y, 3);
        f_Tap("ArrowDown");
        C_Host.f_Wait(1f);
        Assert.Equal(C_Enums.Local.FRA, MenuController.Locale);
        Assert.Equal(-3.6f, strip.localPosition.y, 3);
        Engine.LoadScene(2);
        C_Host.f_Wait(0.1f);
        // The new locale carries into the game: its voice clip is loaded from the FRA folder, and
        // the exit prompt reads in French.
        Assert.Contains("sound FRA/Other/0", f_Log());
        f_Tap("Back");
        C_Host.f_Wait(0.1f);
        Assert.Equal("Sortie?", f_Get<UnityEngine.UI.Text>("Text").text);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        f_New();
        var sprite = f_Get<SpriteRenderer>("Sound");
        f_Tap("Sound");
        Assert.Equal(0f, AudioListener.volume);
        // Muting sets the listener volume to 0 and swaps the button sprite, and later sounds are
        // logged as muted.
        Assert.Equal("sound off", sprite.sprite.name);
        f_Tap("Pro");
        Assert.Contains("sound Other/startButton (muted)", f_Log());
        Engine.LoadScene(1);
        C_Host.f_Wait(0.1f);
        // The lookup is repeated after the reload; the muted sprite must still show there, and a
        // second tap sets the volume back to 1.
        sprite = f_Get<SpriteRenderer>("Sound");
        Assert.Equal("sound off", sprite.sprite.name);
        f_Tap("Sound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("Sound", sprite.sprite.name);
    }

    [Fact]
    public void BannerTopRightInGameAndInterstitialWhenLeft()
    {
        f_New();
        // The 91 s spent in the menu come before the game is entered. Leaving it with Escape is
        // then expected to return to the menu and show an interstitial.
        C_Host.f_Wait(91f);
        Engine.LoadScene(2);
        C_Host.f_Wait(0.1f);
        Assert.Equal("ads banner Top_Right", f_Log().Last(l => l.StartsWith("ads banner")));
        C_Host.f_Escape();
        Assert.Equal(1, Engine.m_Scene);
        Assert.Contains("ads interstitial", f_Log());
    }

    [Fact]
    public void ArrowMovesOneRoomAndTheCharacterWalks()
    {
        f_NewGame();
        f_Tap("ArrowLeft");
        C_Host.f_Wait(1f);
        // While the view moves, the Block collider is on and the character walks facing left, with
        // its x scale set to -1.
        Assert.True(f_Get<BoxCollider>("Block").enabled);
        Assert.True(f_Get<Animator>("Char").md_Bools["move"]);
        Assert.Equal(-1f, Engine.Find("Char").transform.localScale.x);
        C_Host.f_Wait(2.2f);
        // After about 3.2 s the move is over: the game is in room 3, the rooms have shifted to x =
        // -45, Block is off and the walk has stopped.
        Assert.Equal(3, C_Game.m_CurentRoom);
        Assert.Equal(-45f, Engine.Find("Rooms").transform.position.x, 3);
        Assert.False(f_Get<BoxCollider>("Block").enabled);
        Assert.False(f_Get<Animator>("Char").md_Bools["move"]);
    }

    [Fact]
    public void ItemsAreShuffledOverThePlacesAndTapsSetOrStoreThem()
    {
        f_NewGame();
        var items = f_Items();
        // Fourteen items in all. Exactly one starts stored, and it belongs to room 4; every other
        // item sits under the C_Place whose m_IDPlace matches its m_CurentID.
        Assert.Equal(14, items.Count);
        Assert.Equal(1, f_Game().ml_BugDespPos[1].m_Curent);
        var carted = items.Single(i => i.s_InBug);
        Assert.Equal(4, carted.RoomId);
        Assert.All(items.Where(i => !i.s_InBug), i => Assert.Equal(i.m_CurentID, i.transform.parent.GetComponent<C_Place>().m_IDPlace));

        // Items on screen that belong to another room are stored in two ways: by a drag to (-7.6,
        // -3), and, 5 s later, by a plain tap. Either way each ends up under Inventar.
        var foreign = f_OnScreen().Where(i => i.RoomId != 4).ToList();
        var p = foreign[0].transform.position;
        C_Host.f_Drag(p.x, p.y, -7.6f, -3f);
        Assert.True(foreign[0].s_InBug);
        Assert.Equal(Engine.Find("Inventar").transform, foreign[0].transform.parent);
        Assert.Equal(1, f_Game().ml_BugDespPos[0].m_Curent);
        C_Host.f_Wait(5f);
        f_Tap(foreign[1].gameObject);
        Assert.True(foreign[1].s_InBug);
        Assert.Equal(0, foreign[1].m_Telega);
        Assert.Equal(2, f_Game().ml_BugDespPos[0].m_Curent);

        f_Tap("Handle");
        C_Host.f_Wait(1f);
        p = carted.transform.position;
        // Once the inventory is open, dragging the stored room-4 item to the middle of the screen
        // sets it into Place plus its m_ID. Its shadow is then drawn below it.
        C_Host.f_Drag(p.x, p.y, 0f, 0f);
        Assert.True(carted.m_SetInTrue);
        Assert.Equal(Engine.Find("Place" + carted.m_ID).transform, carted.transform.parent);
        Assert.True(carted.transform.Find("shadow").GetComponent<SpriteRenderer>().sortingOrder < carted.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(0, f_Game().ml_BugDespPos[1].m_Curent);
    }

    [Fact]
    public void InventoryOpensWithThisRoomsItemsFirstAndCloses()
    {
        f_NewGame();
        var inventar = f_Game().Inventar;
        // The inventory is open when the game starts and closes by itself within 5.5 s.
        Assert.True(inventar.IsOpen);
        C_Host.f_Wait(5.5f);
        Assert.False(inventar.IsOpen);
        foreach (var item in f_OnScreen().Where(i => i.RoomId != 4)) f_Tap(item.gameObject);
        f_Tap("Handle");
        C_Host.f_Wait(1f);
        Assert.True(inventar.IsOpen);
        // Sorted from top to bottom, the stored list is expected to start with this room's item.
        // ScrollUp brings it back to its start position, above y = 1.01.
        var stored = f_Items().Where(i => i.s_InBug).OrderByDescending(i => i.transform.position.y).ToList();
        Assert.Equal(4, stored[0].RoomId);
        Assert.True(stored.Count > 1);
        f_Tap("ScrollUp");
        Assert.Equal(stored[0].m_StartPosOnInventar.y, stored[0].transform.localPosition.y);
        Assert.True(stored[0].transform.position.y > 1.01f);
        f_Tap("Hide");
        Assert.False(inventar.IsOpen);
        // Opening the inventory and then moving to another room closes it again.
        f_Tap("Handle");
        f_Tap("ArrowRight");
        Assert.False(inventar.IsOpen);
    }

    [Fact]
    public void HintsFlashGreenThenRedAndBlinkTheArrows()
    {
        f_NewGame();
        var carted = f_Items().Single(i => i.s_InBug);
        Assert.True(carted.transform.Find("Green").GetComponent<SpriteRenderer>().color.a >= 0.5f);
        var p = carted.transform.position;
        C_Host.f_Drag(p.x, p.y, 0f, 0f);
        // After the last placement no hint sounds within 4.5 s, but one sounds within 5.5 s. It
        // marks every misplaced item on screen with Red and starts fading arrow 1.
        C_Host.f_Wait(4.5f);
        Assert.DoesNotContain("sound Other/help", f_Log());
        C_Host.f_Wait(1f);
        Assert.Contains("sound Other/help", f_Log());
        var misplaced = f_OnScreen();
        Assert.NotEmpty(misplaced);
        Assert.All(misplaced, i => Assert.NotNull(i.transform.Find("Red")));
        var a = f_Game().ml_Arrow[1].color.a;
        C_Host.f_Wait(0.2f);
        Assert.True(f_Game().ml_Arrow[1].color.a < a);
        // A sideways drag from (3, 1) to (-3, 1) brings every arrow back to full alpha.
        C_Host.f_Drag(3f, 1f, -3f, 1f);
        Assert.All(f_Game().ml_Arrow, arrow => Assert.Equal(1f, arrow.color.a));
    }

    [Fact]
    public void HelpShowsTheRoomsSpriteAndHidesOnTap()
    {
        f_NewGame();
        f_Tap("What");
        C_Host.f_Wait(0.5f);
        var help = Engine.Find("Help");
        Assert.True(help.activeSelf);
        // The help picture shown is the one for room 4, the starting room, placed at y = -1.37.
        Assert.Equal("help 4", help.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(-1.37f, help.transform.position.y, 3);
        f_Tap(help);
        C_Host.f_Wait(0.5f);
        Assert.False(help.activeSelf);
    }

    [Fact]
    public void ExitPromptNoHidesYesLeavesEscapeLeavesAtOnce()
    {
        f_NewGame();
        f_Tap("Back");
        C_Host.f_Wait(0.5f);
        Assert.True(Engine.Find("Ask").activeSelf);
        // The prompt text is in English here. While the prompt is up, the Block collider stops
        // other input.
        Assert.Equal("Exit?", f_Get<UnityEngine.UI.Text>("Text").text);
        Assert.True(f_Get<BoxCollider>("Block").enabled);
        f_Tap("No");
        C_Host.f_Wait(0.5f);
        Assert.False(Engine.Find("Ask").activeSelf);
        Assert.False(f_Get<BoxCollider>("Block").enabled);
        f_Tap("Back");
        C_Host.f_Wait(0.5f);
        f_Tap("Yes");
        Assert.Equal(1, Engine.m_Scene);

        Engine.LoadScene(2);
        C_Host.f_Wait(0.1f);
        // In the game, Escape leaves for the menu without asking.
        C_Host.f_Escape();
        Assert.Equal(1, Engine.m_Scene);
    }

    [Fact]
    public void FinishedRoomBringsTheParentsAndItsCelebration()
    {
        f_NewGame();
        // f_Sweep keeps going until the mother starts walking in; room 4 is expected to be the
        // finished room, and its hall changes from HallWin0 to HallWin1.
        f_Sweep(() => f_Log().Contains("anim Mother: move True"));
        Assert.Equal(4, C_Game.m_CurentRoom);
        Assert.True(Engine.Find("HallWin1").activeSelf);
        Assert.False(Engine.Find("HallWin0").activeSelf);
        Assert.True(f_Get<BoxCollider>("Block").enabled);
        // After 4 s the mother has stopped and speaks her room-4 line. After 1.5 s more the laugh
        // plays and the father falls. After another 1.5 s Block is off and the mother is back at x
        // = -12 with her fall cleared.
        C_Host.f_Wait(4f);
        var log = f_Log();
        Assert.Contains("anim Mother: move False", log);
        Assert.Contains("anim Mother: speak True", log);
        Assert.Contains("sound ENG/Mama/4/4", log);
        C_Host.f_Wait(1.5f);
        Assert.Contains("sound Other/parentsHAHA", f_Log());
        Assert.True(f_Get<Animator>("Father").md_Bools["fall"]);
        C_Host.f_Wait(1.5f);
        Assert.False(f_Get<BoxCollider>("Block").enabled);
        Assert.False(f_Get<Animator>("Mother").md_Bools["fall"]);
        Assert.Equal(-12f, Engine.Find("Mother").transform.position.x, 3);
    }

    [Fact]
    public void EveryItemSetWinsZoomsOutAndLoadsTheMenu()
    {
        f_NewGame();
        // Sweeping to the win leaves every item set. After 9 s the camera has zoomed out to at
        // least 35.5, the water sound is off and the two closing voice lines have played.
        f_Sweep(() => C_Game.Win);
        Assert.True(f_Items().All(i => i.m_SetInTrue));
        C_Host.f_Wait(9f);
        Assert.True(Camera.main.orthographicSize >= 35.5f);
        Assert.False(f_Get<AudioSource>("Water").enabled);
        var log = f_Log();
        Assert.Contains("sound ENG/Other/2", log);
        Assert.Contains("sound ENG/Other/3", log);
        Assert.Contains("anim MotherOut: fall True", log);
        C_Host.f_Wait(2f);
        // Two seconds later the menu is loaded. In a new game, moving left turns the water sound
        // back on.
        Assert.Equal(1, Engine.m_Scene);
        Engine.LoadScene(2);
        C_Host.f_Wait(0.1f);
        f_Move("ArrowLeft");
        Assert.True(f_Get<AudioSource>("Water").enabled);
    }

    [Fact]
    public void WaterBordersPigPointerAndTraining()
    {
        f_NewGame();
        var water = f_Get<AudioSource>("Water");
        Assert.False(water.enabled);
        // The water sound plays only in the room to the left of the start and stops on the way
        // back.
        f_Move("ArrowLeft");
        Assert.True(water.enabled);
        f_Move("ArrowRight");
        Assert.False(water.enabled);
        // The borders sit at the view's edges: the camera's size 5 times its 16/9 aspect gives a
        // half width of 8.889.
        Assert.Equal(-8.889f, Engine.Find("BorderLeft").transform.position.x, 2);
        Assert.Equal(8.889f, Engine.Find("BorderRight").transform.position.x, 2);

        // The two training hints appear one after the other, and each tap hides the current one.
        Assert.True(Engine.Find("Task0").activeSelf);
        f_Tap("Task0");
        Assert.False(Engine.Find("Task0").activeSelf);
        Assert.True(Engine.Find("Task1").activeSelf);
        f_Tap("Task1");
        Assert.False(Engine.Find("Task1").activeSelf);

        f_Get<Animator>("Mother").SetBool("fall", true);
        // f_FallOff clears the fall flag. After f_LoadLevel, a single frame is enough for the menu
        // to load.
        Engine.Find("Mother").transform.SendMessage("f_FallOff");
        Assert.False(f_Get<Animator>("Mother").md_Bools["fall"]);
        Engine.Find("Mother").transform.SendMessage("f_LoadLevel");
        Engine.Frame();
        Assert.Equal(1, Engine.m_Scene);

        var pointer = Engine.Find("Pointer").transform;
        var x = pointer.position.x;
        C_Host.f_Wait(0.1f);
        // The pointer keeps moving on its own: its x position changes within 0.1 s.
        Assert.NotEqual(x, pointer.position.x);
    }

    [Fact]
    public void ScrollDragsItsObjectAndButtonsShrinkUnderTheMouse()
    {
        f_New();
        // The mouse already rests on the Site button when the menu starts.
        C_Host.f_Press(-6f, 0f, false);
        // Loading the menu again after the mouse is placed lets it start over the Site button,
        // which shrinks to about 0.9. Once the mouse moves away, it grows back toward 1.
        Engine.LoadScene(1);
        var button = Engine.Find("SiteButton").transform;
        C_Host.f_Wait(2f);
        Assert.InRange(button.localScale.x, 0.9f, 0.92f);
        C_Host.f_Press(0f, 0f, false);
        C_Host.f_Wait(2f);
        Assert.InRange(button.localScale.x, 0.98f, 1f);

        var list = Engine.Find("List").transform;
        // Dragging up lifts the list above 0.5. Within 2 s it settles between 0 and 3.
        C_Host.f_Drag(3f, -1.5f, 3f, 1.5f);
        Assert.True(list.position.y > 0.5f);
        C_Host.f_Wait(2f);
        Assert.InRange(list.position.y, 0f, 3f);

        var content = new GameObject("Content");
        new GameObject("Line").transform.parent = content.transform;
        content.transform.GetChild(0).localPosition = new Vector3(0f, -3f, 0f);
        var scroller = new GameObject("Scroller");
        scroller.transform.position = new Vector3(6f, 0f, 0f);
        scroller.AddComponent<Assets.scripts.All.Scroll>().ScrolableObject = content.transform;
        // A Scroll added by hand moves its ScrolableObject up with the drag while the content's x
        // stays at 0.
        C_Host.f_Drag(3f, -1.5f, 3f, 1.5f);
        Assert.Equal(0f, content.transform.position.x, 3);
        Assert.True(content.transform.position.y > 0.5f);
    }
}
