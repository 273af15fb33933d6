using System.Linq;
using Assets.scripts.Menu;
using UnityEngine;
using Xunit;
using static C_Play;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class C_RulesTests
{
    [Fact]
    public void SwipeMovesOnlyWhenLongQuickAndLevel()
    {
        f_NewGame();
        C_Host.f_Wait(5.5f);
        // None of these moves the room: a level 3-unit drag is too short, a 4-by-3 drag is not
        // level, and a 6-unit press held 1.6 s is too slow.
        C_Host.f_Drag(-3f, 1f, 0f, 1f);
        C_Host.f_Drag(-3f, 1f, 1f, 4f);
        C_Host.f_Press(-3f, 1f, true);
        C_Host.f_Wait(1.6f);
        C_Host.f_Press(3f, 1f, true);
        C_Host.f_Press(3f, 1f, false);
        Assert.Equal(4, C_Game.m_CurentRoom);
        Assert.False(f_Get<BoxCollider>("Block").enabled);

        // A 6-unit drag that rises 0.5 still counts as level. A rightward swipe lowers the room
        // number.
        C_Host.f_Drag(-3f, 1f, 3f, 1.5f);
        C_Host.f_Wait(3.2f);
        Assert.Equal(3, C_Game.m_CurentRoom);
        C_Host.f_Drag(3f, 1f, -3f, 1f);
        C_Host.f_Wait(3.2f);
        Assert.Equal(4, C_Game.m_CurentRoom);

        foreach (var item in f_OnScreen().Where(i => i.RoomId != 4)) f_Tap(item.gameObject);
        f_Tap("Handle");
        C_Host.f_Wait(1f);
        var first = f_Items().Where(i => i.s_InBug).OrderByDescending(i => i.transform.position.y).First();
        var y = first.transform.position.y;
        // A vertical drag over the open inventory scrolls its items and leaves the room as it is.
        C_Host.f_Drag(0f, -3f, 0f, 3f);
        Assert.True(first.transform.position.y > y);
        Assert.Equal(4, C_Game.m_CurentRoom);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(5)]
    public void RoomCelebratesOnlyOnceNoForeignItemSitsInIt(int room)
    {
        f_NewGame();
        foreach (var r in new[] { 4, 3, 2, 1, 0, 1, 2, 3, 4, 5 })
        {
            f_GoTo(r);
            // Gathers this room's items into the cart from other rooms, so they can be set from
            // the inventory later. Any with a false stop taps them all.
            if (r != room) f_OnScreen().Where(i => i.RoomId == room).Any(i => f_TapUntil(i, () => false));
        }
        f_GoTo(room);
        var foreign = f_OnScreen().Where(i => i.RoomId != room).ToList();
        Assert.NotEmpty(foreign);
        var visits = f_Log().Count(l => l == "anim Mother: move True");
        f_OnScreen().Where(i => i.RoomId == room).Any(i => f_TapUntil(i, () => false));
        f_PlaceGathered(() => false);
        Assert.All(room == 2 ? f_Game().ml_Room2 : f_Game().ml_Room5, p => Assert.True(p.s_isReady));
        // All places are ready, but there is no visit while foreign items sit in the room.
        Assert.Equal(visits, f_Log().Count(l => l == "anim Mother: move True"));
        foreach (var item in foreign) f_Tap(item.gameObject);
        // Exactly one visit, however many foreign items are taken out.
        Assert.Equal(visits + 1, f_Log().Count(l => l == "anim Mother: move True"));
        Assert.True(room == 2 ? Engine.Find("Box").activeSelf : Engine.Find("Cake").activeSelf);
    }

    [Fact]
    public void CartItemThatStartedOnItsPlaceIsSetAtSceneSizeAndFinishesItsRoom()
    {
        // With seed 22 exactly one item starts in the cart; Single throws otherwise.
        f_NewGame(seed: 22);
        var carted = f_Items().Single(i => i.s_InBug);
        var place = carted.ms_Parent.GetComponent<C_Place>();
        Assert.Equal(carted.m_ID, place.m_IDPlace);
        Assert.False(place.s_isReady);
        f_Tap(carted.gameObject);
        Assert.True(carted.m_SetInTrue);
        // Set at the scene's scale, not the cart's.
        Assert.Equal(Vector3.one, carted.transform.localScale);
        f_Sweep(() => Engine.Find("HallWin1").activeSelf);
        Assert.True(Engine.Find("HallWin1").activeSelf);
    }

    [Fact]
    public void DropOnCartStoresTheItemUntilTheCartIsFull()
    {
        f_NewGame();
        C_Host.f_Wait(5.5f);
        var cart = f_Game().ml_BugDespPos[0];
        var foreign = f_OnScreen().Where(i => i.RoomId != 4).ToList();
        var p = foreign[0].transform.position;
        C_Host.f_Drag(p.x, p.y, cart.transform.position.x, cart.transform.position.y);
        Assert.True(foreign[0].s_InBug);
        Assert.Equal(1, cart.m_Curent);

        // Capacity drops to what the cart holds, so the next drop is refused and the item stays
        // where it was.
        cart.m_MaxItem = 1;
        p = foreign[1].transform.position;
        C_Host.f_Drag(p.x, p.y, cart.transform.position.x, cart.transform.position.y);
        Assert.False(foreign[1].s_InBug);
        Assert.Equal(p, foreign[1].transform.position);
        Assert.Equal(1, cart.m_Curent);
        Assert.Contains("sound ENG/Other/1", f_Log());

        // Both carts full: a tap, or a drop on the open inventory, stores nothing either.
        f_Game().ml_BugDespPos[1].m_MaxItem = 1;
        f_Tap(foreign[1].gameObject);
        f_Tap("Handle");
        C_Host.f_Wait(1f);
        // A point on the open inventory.
        C_Host.f_Drag(p.x, p.y, -7.6f, -3f);
        Assert.False(foreign[1].s_InBug);
        Assert.Equal(1, cart.m_Curent);
        Assert.Equal(1, f_Game().ml_BugDespPos[1].m_Curent);
        // One refusal sound each for the drop, the tap and the drop on the inventory.
        Assert.Equal(3, f_Log().Count(l => l == "sound ENG/Other/1"));
    }

    [Fact]
    public void InventoryStaysOpenFiveSecondsMoreWhenAnItemWasGrabbed()
    {
        f_NewGame();
        var inventar = f_Game().Inventar;
        C_Host.f_Wait(5.5f);
        Assert.False(inventar.IsOpen);
        var foreign = f_OnScreen().First(i => i.RoomId != 4);
        f_Tap(foreign.gameObject);
        f_Tap("Handle");
        C_Host.f_Wait(1f);
        f_Tap(foreign.gameObject);
        // Five seconds have not yet passed since the grab, so the inventory is still open.
        C_Host.f_Wait(4.2f);
        Assert.True(inventar.IsOpen);
        C_Host.f_Wait(5f);
        Assert.False(inventar.IsOpen);
    }

    [Fact]
    public void InterstitialWaitsNinetySecondsFromTheMenu()
    {
        f_New();
        Engine.LoadScene(2);
        C_Host.f_Wait(1f);
        C_Host.f_Escape();
        Assert.Equal(1, Engine.m_Scene);
        // Leaving after one second stays inside the ninety seconds, so no interstitial is shown.
        Assert.DoesNotContain("ads interstitial", f_Log());
    }

    [Fact]
    public void LocaleWithoutItsOwnFallsBackToEnglish()
    {
        // The game starts in English here; German needs five steps down the strip.
        f_New("de_DE.UTF-8");
        Assert.Equal(C_Enums.Local.ENG, MenuController.Locale);
        for (int i = 0; i < 5; i++)
        {
            f_Tap("ArrowDown");
            C_Host.f_Wait(0.5f);
        }
        Assert.Equal(C_Enums.Local.GER, MenuController.Locale);
        Engine.LoadScene(2);
        C_Host.f_Wait(0.1f);
        f_Tap("Back");
        C_Host.f_Wait(0.1f);
        Assert.Equal("Exit?", f_Get<UnityEngine.UI.Text>("Text").text);
        Assert.Contains("sound GER/Other/0", f_Log());
    }

    [Fact]
    public void FlagStripStaysWithinTheTwelveLocales()
    {
        f_New();
        f_Tap("ArrowUp");
        C_Host.f_Wait(0.5f);
        Assert.Equal(C_Enums.Local.ENG, MenuController.Locale);
        // Twelve taps are one more than the eleven steps through twelve flags; the last must not
        // move past DUT.
        for (int i = 0; i < 12; i++)
        {
            f_Tap("ArrowDown");
            C_Host.f_Wait(0.5f);
        }
        Assert.Equal(C_Enums.Local.DUT, MenuController.Locale);
        Assert.Equal(-19.8f, Engine.Find("FlagStrip").transform.localPosition.y, 3);
    }

    [Fact]
    public void RoomsStopAtZeroAndFiveAndHideTheEndArrow()
    {
        f_NewGame();
        var arrows = f_Game().ml_Arrow;
        f_Move("ArrowRight");
        f_Move("ArrowRight");
        Assert.Equal(5, C_Game.m_CurentRoom);
        // -75 is five rooms of 15 units each.
        Assert.Equal(-75f, Engine.Find("Rooms").transform.position.x, 3);
        Assert.False(arrows[1].enabled);
        f_GoTo(0);
        // A further left from room 0 changes nothing.
        f_Move("ArrowLeft");
        Assert.Equal(0, C_Game.m_CurentRoom);
        Assert.Equal(0f, Engine.Find("Rooms").transform.position.x, 3);
        Assert.False(arrows[0].enabled);
        Assert.True(arrows[1].enabled);
    }
}
