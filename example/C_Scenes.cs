/*
 * Builds the three scenes the engine loads, wiring each script's public fields by hand. f_Register
 * puts a builder under each level number, and Engine.LoadScene calls the builder and wakes the
 * scripts afterward, so Awake already sees these assignments. Every builder starts with a camera
 * at z -10 and then lays out objects in world units. The helpers at the end give an object a
 * position and parent, a sprite of a given size and alpha, a box collider with a tag, or a
 * clickable button. Depth in z decides which collider a tap reaches.
 */
using System.Collections.Generic;
using Assets.scripts.All;
using Assets.scripts.Game;
using Assets.scripts.Menu;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes' part: builds scenes 0 (start), 1 (menu) and 2 (game) from the game's classes, with
/// the fields, tags, sizes and positions the scripts expect. Colliders nearer the camera (lower z)
/// take the tap: panel buttons at z -3, the input block at -1, the game at 0.
/// </summary>
public static class C_Scenes
{
    public static void f_Register()
    {
        // The keys are the level numbers passed to Engine.LoadScene; a level without an entry
        // makes the dictionary lookup there throw.
        Engine.md_Scenes[0] = f_Start;
        Engine.md_Scenes[1] = f_Menu;
        Engine.md_Scenes[2] = f_Game;
    }

    public static void f_Start()
    {
        // Every scene needs this camera: the host converts taps through Camera.main, and the
        // engine's mouse and visibility passes do nothing without one.
        f_Make("Main Camera", 0f, 0f, -10f).AddComponent<Camera>();
        // f_Dark gives an opaque black cover, so a fade-out of C_Zatemnenie starts from full
        // darkness.
        f_Make("Start", 0f, 0f).AddComponent<C_Start>().mc_Dark = f_Dark();
        f_Make("ManagerGoogle", 0f, 0f).AddComponent<C_StartManagerGoogle>();
    }

    public static void f_Menu()
    {
        f_Make("Main Camera", 0f, 0f, -10f).AddComponent<Camera>();
        var menu = f_Make("Menu", 0f, 0f);
        var mc_Menu = menu.AddComponent<C_MainMenu>();
        var mc_Controller = menu.AddComponent<MenuController>();
        mc_Menu.mas_Effects = menu.AddComponent<AudioSource>();
        mc_Menu.mc_Dark = f_Dark();
        // The same cloud object is handed to View at 155, so both scripts move one object.
        mc_Menu.Clauds = f_Sprite(f_Make("Clouds", 0f, 3.5f, 2f), 17f, 3f).gameObject;

        var form = f_Make("Form", 0f, 0f);
        mc_Controller.Form = form.AddComponent<Form>();
        var mc_Interface = mc_Controller.Form.Interface = form.AddComponent<Interface>();
        mc_Controller.Form.View = form.AddComponent<View>();
        mc_Controller.Form.View.Clouds = mc_Menu.Clauds;
        mc_Interface.Effects = form.AddComponent<AudioSource>();
        // A parent for the five panel buttons, given to C_ButtonOff as ms_Button; the buttons sit
        // at z -3, nearer than anything at 0.
        var buttons = f_Make("Buttons", 0f, 0f).transform;
        // All.Button derives from Game.Button, so it meets f_Button's constraint; these buttons
        // get a null OnClick.
        mc_Interface.PlayButton = f_Button<Assets.scripts.All.Button>("PlayButton", -6f, 3f, -3f, buttons, null);
        mc_Interface.RateButton = f_Button<Assets.scripts.All.Button>("RateButton", -6f, 1.5f, -3f, buttons, null);
        mc_Interface.SiteButton = f_Button<Assets.scripts.All.Button>("SiteButton", -6f, 0f, -3f, buttons, null);
        mc_Interface.ExitButton = f_Button<Assets.scripts.All.Button>("ExitButton", -6f, -1.5f, -3f, buttons, null);
        mc_Controller.PurchaseButton = f_Button<Assets.scripts.All.Button>("Purchase", 6f, 3f, -3f, buttons, null);

        var mc_ButOff = mc_Menu.mc_ButOff = f_Make("ButtonOff", 0f, 0f).AddComponent<C_ButtonOff>();
        mc_ButOff.ms_Button = buttons.gameObject;
        mc_ButOff.ms_AppName = f_Sprite(f_Make("AppName", 0f, 2f, 1f), 6f, 1f).gameObject;
        mc_ButOff.ms_House = f_Sprite(f_Make("House", 0f, 0f, 3f), 12f, 8f);
        // Window starts fully transparent (alpha 0).
        mc_ButOff.ms_SceneWindow = f_Sprite(f_Make("Window", 0f, -0.5f, 2.5f), 1f, 1f, 0f);
        var types = new[] { C_Enums.ButtonType.eRate, C_Enums.ButtonType.eSite, C_Enums.ButtonType.ePro, C_Enums.ButtonType.eExit, C_Enums.ButtonType.eSound, C_Enums.ButtonType.ePlay };
        for (int i = 0; i < types.Length; i++)
        {
            // Names drop the enum's leading "e", and the bottom row steps 3 units from x -6: eRate
            // gives "Rate" at -6, and eSound (i = 4) gives "Sound" at 6. ePlay is placed by itself
            // at (0, -1).
            var button = types[i] == C_Enums.ButtonType.ePlay ? f_Make("Play", 0f, -1f) : f_Make(types[i].ToString().Substring(1), -6f + 3f * i, -3.5f);
            mc_ButOff.ml_ButtonsMenu.Add(f_Sprite(button, 2f, 1f));
            f_Box(button, 2f, 1f, "menuItems");
            button.AddComponent<C_ButtonType>().me_Type = types[i];
        }
        // "Sound" is the button made in the loop above from eSound, so this lookup depends on that
        // loop running first; its loop sprite becomes the "on" image.
        var mc_Sound = Engine.Find("Sound").AddComponent<C_SoundCheck>();
        mc_Sound.ms_SpriteRenderer = Engine.Find("Sound").GetComponent<SpriteRenderer>();
        mc_Sound.ms_On = mc_Sound.ms_SpriteRenderer.sprite;
        mc_Sound.ms_Off = new Sprite(2f, 1f) { name = "sound off" };

        var mc_Locale = mc_Controller.LocalePanel = f_Make("Flags", 0f, 0f).AddComponent<C_Locale>();
        // The strip is a child of the window at (6, 0.5), so at local 0 it shares the window's
        // world position.
        mc_Locale.ms_lang = f_Make("FlagStrip", 0f, 0f, 0f, f_Make("FlagWindow", 6f, 0.5f).transform).transform;
        mc_Locale.ml_Button.Add(f_Box(f_Make("ArrowUp", 7.5f, 1.5f), 1f, 1f, "arrowUp"));
        mc_Locale.ml_Button.Add(f_Box(f_Make("ArrowDown", 7.5f, -0.5f), 1f, 1f, "arrowDown"));

        f_Make("Pointer", 1.5f, 0f).AddComponent<C_Help>().m_Go = true;
        var list = f_Make("List", 0f, 0f, 4f);
        // Scroll moves the List itself, whose two lines sit 3 units apart as children.
        list.AddComponent<Scroll>().ScrolableObject = list.transform;
        f_Make("Line1", 0f, 0f, 0f, list.transform);
        f_Make("Line2", 0f, -3f, 0f, list.transform);
    }

    public static void f_Game()
    {
        f_Make("Main Camera", 0f, 0f, -10f).AddComponent<Camera>();
        var game = f_Make("Game", 0f, 0f);
        var mc_Game = game.AddComponent<C_Game>();
        var mc_Rooms = mc_Game.mc_Rooms = game.AddComponent<C_Rooms>();
        var mc_Parent = mc_Game.mc_Parent = game.AddComponent<C_Parent>();
        mc_Game.mas_Effects = game.AddComponent<AudioSource>();
        mc_Rooms.mc_Game = mc_Parent.mc_Game = mc_Game;
        // The three game scripts hold references to one another, so each is given the others here
        // rather than finding them.
        mc_Parent.mc_Rooms = mc_Rooms;
        mc_Rooms.mas_Efeect = f_Make("Steps", 0f, 0f).AddComponent<AudioSource>();
        mc_Parent.mas_Source = f_Make("Voice", 0f, 0f).AddComponent<AudioSource>();
        // A screen-sized collider (17.8 × 10) at z -1, nearer than the game objects at 0, so that
        // while enabled it takes every tap meant for them; it starts disabled.
        mc_Rooms.ms_Block = f_Box(f_Make("Block", 0f, 0f, -1f), 17.8f, 10f);
        mc_Rooms.ms_Block.enabled = false;
        mc_Rooms.ms_Char = f_Make("Char", 0f, -3f).AddComponent<C_MainChar>();
        mc_Rooms.ms_Char.ms_MainAnimator = mc_Rooms.ms_Char.gameObject.AddComponent<Animator>();

        // The strip of six rooms, 15 units apart, showing room 4; a room r place has ID 10 r + j.
        var strip = mc_Rooms.ms_Rooms = f_Make("Rooms", -60f, 0f).transform;
        var rooms = new List<C_Place>[] { mc_Game.ml_Room0, mc_Game.ml_Room1, mc_Game.ml_Room2, mc_Game.ml_Room3, mc_Game.ml_Room4, mc_Game.ml_Room5 };
        var room = new Transform[6];
        for (int r = 0; r < 6; r++)
        {
            // Rooms sit 15 units apart inside a strip at x -60, so room r is at world x 15r - 60;
            // room 4 lands at 0, the camera's centre.
            room[r] = f_Make("Room" + r, 15f * r, 0f, 0f, strip).transform;
            int count = r == 4 ? 4 : 2;
            for (int j = 0; j < count; j++)
            {
                int id = 10 * r + j;
                // Room 4 gets four places at x -4.5, -1.5, 1.5 and 4.5, and every other room two
                // at -3 and 3, all at y -2.
                var place = f_Make("Place" + id, count == 4 ? -4.5f + 3f * j : -3f + 6f * j, -2f, 0f, room[r]).AddComponent<C_Place>();
                place.m_IDPlace = id;
                rooms[r].Add(place);
                var item = f_Make("Item" + id, 0f, 0f);
                f_Sprite(item, 1f, 1f);
                f_Box(item, 1f, 1f, "Item");
                f_Sprite(f_Make("shadow", 0f, -0.4f, 0f, item.transform), 1f, 0.3f);
                var mc_Item = item.AddComponent<C_Item>();
                mc_Item.m_ID = id;
                mc_Item.m_ScaleIndex = 0.6f;
                mc_Item.m_HaveShadow = true;
                // Prefab takes the item and its shadow child out of ml_Objects, so the item exists
                // only as a template in ml_Predmets until it is copied.
                mc_Game.ml_Predmets.Add(Engine.Prefab(item));
            }
        }
        mc_Game.ml_KabWin.Add(f_Sprite(f_Make("KabWin0", -2f, 2f, 0f, room[1]), 2f, 2f, 0f));
        mc_Game.ml_KabWin.Add(f_Sprite(f_Make("KabWin1", 2f, 2f, 0f, room[1]), 2f, 2f, 0f));
        mc_Game.ma_Box = f_Make("Box", 0f, 2f, 0f, room[2]).AddComponent<Animator>();
        // Confetti is a bare object with no components; only its active state is used.
        mc_Game.mPs_Confeti = f_Make("Confetti", 0f, 3f, 0f, room[2]);
        mc_Game.mPs_Bubbles = f_Make("Bubbles", 0f, 2f, 0f, room[3]).AddComponent<ParticleSystem>();
        mc_Game.mPs_Bubbles.gameObject.AddComponent<Renderer>();
        mc_Game.ml_VannaWin.Add(f_Sprite(f_Make("VannaWin0", -2f, 2f, 0f, room[3]), 2f, 2f, 0f));
        // Unlike VannaWin0, this window is drawn opaque; it starts hidden at 250.
        mc_Game.ml_VannaWin.Add(f_Sprite(f_Make("VannaWin1", 2f, 2f, 0f, room[3]), 2f, 2f));
        var water = f_Make("Water", 4f, 2f, 0f, room[3]);
        f_Sprite(water, 2f, 1f);
        water.AddComponent<C_Water>().mas_Water = water.AddComponent<AudioSource>();
        mc_Game.ml_HallWin.Add(f_Sprite(f_Make("HallWin0", 0f, 2f, 0f, room[4]), 2f, 2f));
        // Both hall windows share one spot; the second starts hidden.
        mc_Game.ml_HallWin.Add(f_Sprite(f_Make("HallWin1", 0f, 2f, 0f, room[4]), 2f, 2f));
        mc_Game.m_Cake = f_Sprite(f_Make("Cake", 0f, 2f, 0f, room[5]), 2f, 1f).gameObject;
        // These objects start inactive, so they get no Start, Update or visibility messages until
        // switched on.
        foreach (var hidden in new[] { mc_Game.ma_Box.gameObject, mc_Game.mPs_Confeti, mc_Game.ml_VannaWin[1].gameObject, mc_Game.ml_HallWin[1].gameObject, mc_Game.m_Cake })
            hidden.SetActive(false);

        for (int i = 0; i < 2; i++)
        {
            // The two carts stand at x 5 and 7, y -4, each holding at most five items.
            mc_Game.ml_BugDespPos.Add(f_Sprite(f_Make("Cart" + i, 5f + 2f * i, -4f), 1.5f, 1f).gameObject.AddComponent<C_Telega>());
            mc_Game.ml_BugDespPos[i].m_MaxItem = 5;
        }
        for (int i = 0; i < 2; i++)
        {
            // The arrows stand at x -8 and 8, just inside the screen's edges.
            var arrow = f_Make(i == 0 ? "ArrowLeft" : "ArrowRight", i == 0 ? -8f : 8f, 0f);
            mc_Game.ml_Arrow.Add(f_Sprite(arrow, 1f, 1f));
            f_Box(arrow, 1f, 1f, "Arrow");
            arrow.AddComponent<C_Arrow>().m_ArrowType = i == 0 ? C_Enums.Arrow.left : C_Enums.Arrow.right;
        }
        f_Box(f_Make("Back", -1f, 4.3f), 1f, 0.8f, "back");
        f_Box(f_Make("What", 1f, 4.3f), 1f, 0.8f, "What");

        // The inventory: its background, hide and scroll buttons, and its handle.
        var inventar = f_Make("Inventar", 0f, 0f);
        // The background is offset by half its 2.5 width, so it spans x -2.5 to 0 of the
        // inventory, and the handle at 0.4 sits just outside it.
        f_Sprite(f_Make("BG", -1.25f, 0f, 0f, inventar.transform), 2.5f, 10f);
        mc_Game.Inventar = inventar.AddComponent<C_Inventar>();
        mc_Game.Inventar.ButtonHide = f_Button<Assets.scripts.Game.Button>("Hide", -1.25f, 4.4f, -3f, inventar.transform, null);
        mc_Game.Inventar.ButtonScrolUp = f_Button<Assets.scripts.Game.Button>("ScrollUp", -1.25f, 3.4f, -3f, inventar.transform, null);
        mc_Game.Inventar.ButtonScrollDown = f_Button<Assets.scripts.Game.Button>("ScrollDown", -1.25f, -4.4f, -3f, inventar.transform, null);
        mc_Game.Inventar.MenuButton = f_Box(f_Make("Handle", 0.4f, 2f, 0f, inventar.transform), 0.8f, 1.5f, "Inventar");

        // The help panel starts at y 12, above the visible area, rather than inactive.
        var help = f_Make("Help", 0f, 12f, -3f);
        f_Sprite(help, 8f, 6f);
        mc_Game.HelpPanel = help.AddComponent<C_HelpPanel>();
        mc_Game.HelpPanel.RoomSprites = new Sprite[6];
        for (int i = 0; i < 6; i++) mc_Game.HelpPanel.RoomSprites[i] = new Sprite(8f, 6f) { name = "help " + i };
        // Shifting the collider's centre 3 units toward the camera puts it in front of the panel's
        // own depth.
        f_Box(help, 8f, 6f).center = new Vector3(0f, 0f, -3f);
        // A tap anywhere on the panel hides it.
        help.AddComponent<Assets.scripts.Game.Button>().OnClick = mc_Game.HelpPanel.HidePanel;

        var ask = f_Make("Ask", 0f, 12f, -3f);
        f_Sprite(ask, 6f, 3f);
        mc_Game.AskPanel = ask.AddComponent<C_AskPanel>();
        mc_Game.AskPanel.Text = f_Make("Text", 0f, 0.8f, 0f, ask.transform).AddComponent<Text>();
        f_Button<Assets.scripts.Game.Button>("Yes", -1.5f, -0.5f, -3f, ask.transform, mc_Game.LoadMenu);
        f_Button<Assets.scripts.Game.Button>("No", 1.5f, -0.5f, -3f, ask.transform, mc_Game.HideMessage);
        // The question panel, unlike help, starts inactive; Yes loads the menu and No hides the
        // message.
        ask.SetActive(false);

        // The parents, who walk in from the screen edges, their doubles outside the house, the cover.
        for (int i = 0; i < 2; i++)
        {
            // The parents start at x -12 and 12, outside the visible area of about ±8.9.
            var parent = f_Make(i == 0 ? "Mother" : "Father", i == 0 ? -12f : 12f, -2f);
            f_Sprite(parent, 1f, 2f);
            mc_Parent.ml_ParentAnimator.Add(parent.AddComponent<Animator>());
            parent.AddComponent<C_Pig>();
            // The outdoor doubles stand at y -9, below the screen.
            mc_Parent.ml_ParentAnimatorHouseOut.Add(f_Make(i == 0 ? "MotherOut" : "FatherOut", i == 0 ? -3f : 3f, -9f).AddComponent<Animator>());
        }
        // The cover (z -5) and the house and background behind the game start fully transparent.
        mc_Parent.msr_ZTm = f_Sprite(f_Make("Cover", 0f, 0f, -5f), 40f, 25f, 0f);
        mc_Parent.msr_House = f_Sprite(f_Make("HouseOut", 0f, 0f, 1f), 30f, 20f, 0f);
        mc_Parent.msr_Bg = f_Sprite(f_Make("Background", 0f, 0f, 2f), 80f, 50f, 0f);
        f_Sprite(f_Make("Sky", 0f, 10f, 0f, mc_Parent.msr_Bg.transform), 80f, 20f, 0f);

        var border = f_Make("BorderLeft", -5f, 0f).AddComponent<c_border>();
        border.delta = game;
        // Only the right border sets me_side; the left one keeps the field's initial value.
        border = f_Make("BorderRight", 5f, 0f).AddComponent<c_border>();
        border.me_side = c_border.borderSide.right;
        border.delta = game;

        var training = f_Make("Training", 0f, 0f).AddComponent<C_Training>();
        training.TaskObjects = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The task buttons have no parent, sit top right at x 4 and 5.5, call TaskComplete,
            // and start hidden.
            training.TaskObjects[i] = f_Button<Assets.scripts.Game.Button>("Task" + i, 4f + 1.5f * i, 4.3f, -3f, null, training.TaskComplete).gameObject;
            training.TaskObjects[i].SetActive(false);
        }
    }

    private static GameObject f_Make(string name, float x, float y, float z = 0f, Transform parent = null)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so x, y and z are taken relative to it; with no
        // parent they are world coordinates.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static SpriteRenderer f_Sprite(GameObject go, float width, float height, float alpha = 1f)
    {
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite(width, height) { name = go.name };
        // Only alpha varies: a white tint leaves the sprite's colours as they are.
        sr.color = new Color(1f, 1f, 1f, alpha);
        return sr;
    }

    private static BoxCollider f_Box(GameObject go, float width, float height, string tag = "Untagged")
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1f);
        // Every collider gets a tag, "Untagged" by default, and the game's scripts tell taps apart
        // by tag.
        go.tag = tag;
        return box;
    }

    private static T f_Button<T>(string name, float x, float y, float z, Transform parent, Assets.scripts.Game.OnClick click) where T : Assets.scripts.Game.Button
    {
        var go = f_Make(name, x, y, z, parent);
        f_Sprite(go, 1.2f, 0.8f);
        // Button sprite and collider share one size, 1.2 × 0.8, so the visible area is the
        // tappable one.
        f_Box(go, 1.2f, 0.8f);
        var button = go.AddComponent<T>();
        button.OnClick = click;
        return button;
    }

    private static C_Zatemnenie f_Dark()
    {
        // At z -6 the cover is nearer than every other sprite built here, and at 40 × 25 it covers
        // the whole screen.
        var dark = f_Make("Dark", 0f, 0f, -6f);
        var mc_Dark = dark.AddComponent<C_Zatemnenie>();
        mc_Dark.msr_Dark = f_Sprite(dark, 40f, 25f);
        // Set after f_Sprite's white tint, this makes the cover opaque black.
        mc_Dark.msr_Dark.color = new Color(0f, 0f, 0f, 1f);
        return mc_Dark;
    }
}
