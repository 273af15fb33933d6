/*
 * Runs the room-furnishing puzzle scene. Start spawns one copy of each prefab item, scatters the
 * copies over the places of six rooms and moves every item whose ID matches a random place of room
 * 4 into cart 1. Each frame Update reads clicks, drags and swipes, runs the idle hint timer and
 * blinks the arrows. On release a pressed item is handled as a tap or a drag: it goes onto its
 * matching place in the current room, into a cart, or back to where it was. When every place of
 * the room is ready and no stray item is left, the room's win effect plays; the static
 * m_CurentRoom and Win are reset by Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Game;
using Assets.scripts.Menu;

public class C_Game : MonoBehaviour
{

    private C_Item mc_Item;
    public C_Rooms mc_Rooms;
    public C_Parent mc_Parent;
    public static bool m_Blink;
    public static bool Win;
    /// <summary>
    /// Index 0 is the left arrow and index 1 the right one, as f_ArrowOff enables them per room;
    /// f_ArrowBlinck fades all of them together.
    /// </summary>
    public List<SpriteRenderer> ml_Arrow = new List<SpriteRenderer>();

    public C_Inventar Inventar;
    public Animator ma_Box;
    public GameObject m_Cake;
    public ParticleSystem mPs_Bubbles;
    public GameObject mPs_Confeti;

    public float m_time;
    /// <summary>
    /// True until the first f_StartHelp call, which shows the hint at once instead of waiting for
    /// the idle delay.
    /// </summary>
    private bool m_FirstStartHelp = true;
    public bool m_CanStartHelp = true;
    private bool m_ItemBugTrue;
    private bool m_arrowBlinc;
    public bool m_Move;
    public AudioSource mas_Effects;
    private C_Enums.Effects me_type;
    /// <summary>
    /// Sign of the arrow fade, +1 while alpha rises and -1 while it falls; f_ArrowBlinck flips it
    /// at the 0 and 1 bounds.
    /// </summary>
    private int mult;
    private Touch _touch;
    /// <summary>
    /// Counts item presses in f_Click; only the ToCloseInventar handler in Start reads it and sets
    /// it back to 0.
    /// </summary>
    private int _doinngCount;

    /// <summary>
    /// The carts; each m_Curent counts the items a cart holds and is raised or lowered by every
    /// store or removal below.
    /// </summary>
    public List<C_Telega> ml_BugDespPos = new List<C_Telega>();
    public List<C_Place> ml_Room0 = new List<C_Place>();
    public List<C_Place> ml_Room1 = new List<C_Place>();
    public List<C_Place> ml_Room2 = new List<C_Place>();
    public List<C_Place> ml_Room3 = new List<C_Place>();
    public List<C_Place> ml_Room4 = new List<C_Place>();
    public List<C_Place> ml_Room5 = new List<C_Place>();

    public List<Transform> ml_RoomKids = new List<Transform>();
    /// <summary>
    /// Maps room index 0 to 5 to that room's place list; filled in Start before f_InitItems because
    /// f_SetPos walks it by index.
    /// </summary>
    private Dictionary<int, List<C_Place>> md_Rooms = new Dictionary<int, List<C_Place>>();
    public List<GameObject> ml_Predmets = new List<GameObject>();
    public List<Transform> ml_PositionDeff = new List<Transform>();
    /// <summary>
    /// Item indices already handed out by f_GetNum, so no item is given two places.
    /// </summary>
    public List<int> ml_IntTmp = new List<int>();
    private List<C_Item> ml_Items = new List<C_Item>();
    public C_AskPanel AskPanel;
    public C_HelpPanel HelpPanel;
    /// <summary>
    /// The starting room is 4. Start resets these static fields, and Win, because they keep their
    /// values across scene loads.
    /// </summary>
    public static int m_CurentRoom = 4;
    public static int m_MaxRooms = 6;
    /// <summary>
    /// Tap deadline: the press time plus 0.2 s. A release before it counts as a tap, a later one as
    /// a drag.
    /// </summary>
    private float time;
    public List<SpriteRenderer> ml_KabWin = new List<SpriteRenderer>();
    public List<SpriteRenderer> ml_HallWin = new List<SpriteRenderer>();
    public List<SpriteRenderer> ml_VannaWin=new List<SpriteRenderer>();
    /// <summary>
    /// Order matters here: the voice clips are loaded before clip 0 plays, and md_Rooms is filled
    /// before f_InitItems places the items.
    /// </summary>
    void Start()
    {
        _touch = new Touch(Inventar);
        mPs_Bubbles.renderer.sortingOrder = -31;

        GoogleAnalytics.Instance.LogScreen("Game");
        C_MainMenu.f_SetBanerUP(true);
        m_FirstStartHelp = true;
        m_CanStartHelp = true;
        // These statics keep their values across scene loads, so each new game resets them here.
        m_CurentRoom = 4;
        m_MaxRooms = 6;
        Win = false;
        
        C_Sound.f_LoadOtherVoise(MenuController.Locale + "/Other");
       
        AudioSource.PlayClipAtPoint(C_Sound.ml_OtherVoise[0], Vector3.zero);
        md_Rooms[0] = ml_Room0;
        md_Rooms[1] = ml_Room1;
        md_Rooms[2] = ml_Room2;
        md_Rooms[3] = ml_Room3;
        md_Rooms[4] = ml_Room4;
        md_Rooms[5] = ml_Room5;

        print(C_Sound.f_GetClip("0", 0));
        f_InitItems();
        // Starts the idle clock that f_StartHelp compares against.
        m_time = Time.time;
        mult = 1;
        // A close request closes the inventory only when no item was pressed since the last
        // request; otherwise it clears the count and calls Inventar.Invoke() instead.
        Inventar.ToCloseInventar += () =>
        {
            if (_doinngCount == 0)
            {
                Inventar.Close();
            }
            else
            {
                _doinngCount = 0;
                    Inventar.Invoke(); 
            }
        };
        // Parents the first arrow to the inventory so it moves with it.
        ml_Arrow[0].gameObject.transform.parent = Inventar.transform;
        Inventar.OnCloseInventar += () => { };
        Inventar.OnOpenInventar += () => { };
    }
    public void HideMenu()
    {
        Inventar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Input first, so a release this frame resets the hint timer before f_StartHelp checks it.
    /// </summary>
    void Update()
    {
        f_Click();
        f_StartHelp();
        f_ArrowBlinck();
    }

    /// <summary>
    /// Empties the room map; methods that index md_Rooms by room then find no entry.
    /// </summary>
    public void f_Erase()
    {
        md_Rooms.Clear();
        f_ArrowBlinck();
    }

    private void ShowMessage()
    {
        C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.otherButton]);
        // SendMessage calls f_SetBlock on every component of this GameObject; HideMessage sends
        // false to undo it.
        SendMessage("f_SetBlock", true);
        AskPanel.ShowMessage();
    }

    public void HideMessage()
    {
        SendMessage("f_SetBlock", false);
        C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.otherButton]);
        AskPanel.HideMessage();
    }
    public void LoadMenu()
    {
        Inventar.Close();
        C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.otherButton]);
        print("back");
        MenuController.StartInter();
        // Loads scene index 1, the same target as the Escape key in f_Click.
        Application.LoadLevel(1);
    }
    /// <summary>
    /// Dispatches clicks by collider tag: inventory, item, arrow, back button or help button. Held
    /// items follow the pointer; releases finish the item action or read a swipe.
    /// </summary>
    private void f_Click()
    {

        // Escape leaves straight away, while the back button only opens the ask panel first.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MenuController.StartInter();
            Application.LoadLevel(1);
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // 3D raycast up to 50 units; only colliders with one of the tags below react.
            if (Physics.Raycast(ray, out hit, 50f))
            {
                if (hit.collider.CompareTag("Inventar"))
                {
                    if (!Inventar.IsOpen)
                    {
                        Inventar.Open(m_CurentRoom);
                    }
                }
                else if (hit.collider.CompareTag("Item"))
                {
                    // Remembers the pressed item for the drag and release steps below and starts
                    // the 0.2 s tap window.
                    mc_Item = hit.collider.GetComponent<C_Item>();
                    _doinngCount++;
                    time = Time.time + 0.2f;
                }
                else if (hit.collider.CompareTag("Arrow"))
                {
                    Inventar.Close();
                    C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.otherButton]);
                    m_arrowBlinc = false;
                    for(int i=0;i<ml_Arrow.Count;i++)
                    ml_Arrow[i].color = new Color(1f, 1f, 1f, 1f);
                    // The arrow component chooses the direction; colours go back to white and
                    // blinking stops before the move.
                    mc_Rooms.f_RoomsMove(hit.collider.GetComponent<C_Arrow>().f_ArrowType());
                    
                }else if (hit.collider.CompareTag("back"))
                {
                    ShowMessage();
                }
                else if (hit.collider.CompareTag("What"))
                {
                    
                        HelpPanel.ShowPanel(m_CurentRoom);   
                    
                }
            }
            else
            {
                // A press on empty space only records the swipe start and time in Touch; it
                // returns 0 here and the value is not used.
                _touch.GetTouch();
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (mc_Item != null)
            {
                mc_Item.f_Move();
            }

        }
        if (Input.GetMouseButtonUp(0))
        {
      
            if (mc_Item != null)
            {
                // Tap: the item is first sent back, then handled as a click. A slower release is
                // handled as a drop at the drag position.
                if (time > Time.time)
                {
                    mc_Item.f_GoBack();
                    f_ItemActionClick();
                }
                else
                {
                    f_ItemActionMowe();
                }
                // Any finished item action re-arms the hint and restarts its 5 s idle clock.
                m_CanStartHelp = true;
                m_time = Time.time;
                C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.tindin]);
            }
            else if (!GetComponent<C_Rooms>().ms_Block.enabled)
            {
               
                // Swipes act only with no item held and the rooms' block sprite off. -1 (finger
                // moved right) moves left and 1 moves right, the same path as an arrow click; 0
                // does nothing.
                switch (_touch.GetTouch())
                {
                    case -1:
                        Inventar.Close();
                        C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.otherButton]);
                        m_arrowBlinc = false;
                        for (int i = 0; i < ml_Arrow.Count; i++)
                            ml_Arrow[i].color = new Color(1f, 1f, 1f, 1f);
                        mc_Rooms.f_RoomsMove(C_Enums.Arrow.left);
                        break;
                    case 1:
                        Inventar.Close();
                        C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.otherButton]);
                        m_arrowBlinc = false;
                        for (int i = 0; i < ml_Arrow.Count; i++)
                            ml_Arrow[i].color = new Color(1f, 1f, 1f, 1f);
                        mc_Rooms.f_RoomsMove(C_Enums.Arrow.right);
                        break;
                }

            }

        }
    }
    /// <summary>
    /// Room 0 hides the left arrow and room 5 the right one, the two ends of the rooms; any other
    /// room shows both. Room 0 does not re-enable the right arrow.
    /// </summary>
    public void f_ArrowOff()// включаем или выключаем стрелки
    {
        switch (m_CurentRoom)
        {
            case 0:
                ml_Arrow[0].enabled = false;
                break;
            case 5:
                ml_Arrow[1].enabled = false;
                break;
            default:
                if (m_CurentRoom != 0 && m_CurentRoom != 5) { ml_Arrow[0].enabled = true; ml_Arrow[1].enabled = true; }
                break;
        }
    }

    /// <summary>
    /// Handles a drop after a drag. A cart item either lands on its matching place or returns to
    /// its cart. A scene item lands on its place, goes into the cart it was dropped on, goes into
    /// the emptiest cart through the inventory, or returns to its start.
    /// </summary>
    private void f_ItemActionMowe()
    {
        if (mc_Item.s_InBug) // если был в багажнике
        {
            if (f_CanStateOnScene()) // если попадает на нужное место
            {
                mc_Item.s_InBug = false;
                Inventar.RemoveItem(mc_Item);
                // f_CanStateOnScene has just set m_PlaceNum, so the item is parented to its own
                // place in the current room.
                mc_Item.f_SetParent(null, md_Rooms[m_CurentRoom][mc_Item.m_PlaceNum].f_getTrans()); // ставим на место
                mc_Item.m_SetInTrue = true;
                mc_Item.f_BoxCollOff();
                mc_Item.f_SetOrder();
                // The item leaves its cart, so that cart's count drops by one.
                ml_BugDespPos[mc_Item.m_Telega].m_Curent -= 1;
                mc_Item.f_SetOnPlace();
                print(f_RoomBuild(md_Rooms[m_CurentRoom]));
                // The room is won once every place is ready and f_isExtraItem reports no stray
                // item.
                if (f_RoomBuild(md_Rooms[m_CurentRoom]) && f_isExtraItem()) { Inventar.Close(); f_StartFinAmination(m_CurentRoom); }
                mc_Item.f_SetScale(mc_Item.m_StartScaleOnScene);
            }
            else
            { // если не попал в место
                // No matching place in this room: the item stays a cart item at cart scale and
                // goes back.
                mc_Item.s_InBug = true;
                mc_Item.f_SetScale(mc_Item.m_StartScaleOnBug);
                mc_Item.f_GoBack();
            }
        }
        else  // если не был в багажнике
        {
            if (f_CanStateOnScene()) // если попадает в место
            {
                mc_Item.f_SetScale(mc_Item.m_StartScaleOnScene);
                mc_Item.s_InBug = false;
                mc_Item.f_SetParent(null, md_Rooms[m_CurentRoom][mc_Item.m_PlaceNum].f_getTrans());
                mc_Item.m_SetInTrue = true;
                mc_Item.f_SetShadow(true);
                mc_Item.f_BoxCollOff();
                mc_Item.f_SetOrder();
                mc_Item.f_SetOnPlace();
                print(f_RoomBuild(md_Rooms[m_CurentRoom]));
                mc_Item.f_SetRotate();
                if (f_RoomBuild(md_Rooms[m_CurentRoom]) && f_isExtraItem()) { Inventar.Close(); f_StartFinAmination(m_CurentRoom); }
            }
            else if (f_CanStateOnTelega() && !f_CanStateOnScene()) // если не попадает в место но есть в телеге
            {

                print("telega nomer = " + mc_Item.m_Telega);
                mc_Item.f_SetScale(mc_Item.m_StartScaleOnBug);
                mc_Item.f_SetParent(ml_BugDespPos[mc_Item.m_Telega].f_getTrans(), Inventar.transform);
                mc_Item.s_InBug = true;
                ml_BugDespPos[mc_Item.m_Telega].m_Curent += 1;
                ml_BugDespPos[mc_Item.m_Telega].f_SetItem(mc_Item);
                Inventar.AddItem(mc_Item);
                // Only with the inventory open is the item also put into it and sent back to its
                // slot.
                if (!Inventar.IsOpen)
                {

                }
                else
                {
                    Inventar.PutItemInInventar(mc_Item);
                    mc_Item.f_GoBack();
                }
                // -1 marks the item as sitting on no place, which f_isExtraItem and
                // ItemNotInPlaces rely on.
                mc_Item.m_CurentID = -1;
                if (f_RoomBuild(md_Rooms[m_CurentRoom]) && f_isExtraItem()) { Inventar.Close(); f_StartFinAmination(m_CurentRoom); }
                mc_Item.f_SetOrder(15);
                
            }
            else
            {
                // When the emptiest cart is full or this fails, the item cannot be stored, so it is
                // returned to its start. The voice line plays only if a cart is full.
                if (ml_BugDespPos[IndexEmtiTelega()].f_IsFull() || !Inventar.AddItemInOpenInventar(mc_Item, ml_BugDespPos[IndexEmtiTelega()].f_getTrans(), true)) // если телеги полны и мы закрыты и нету места на сцене
                {
                    print("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                    // Only carts 0 and 1 are checked for the voice line.
                    if (ml_BugDespPos[0].m_Curent == ml_BugDespPos[0].m_MaxItem || ml_BugDespPos[1].m_Curent == ml_BugDespPos[1].m_MaxItem)
                        AudioSource.PlayClipAtPoint(C_Sound.ml_OtherVoise[1], Vector3.zero);
                    mc_Item.f_SetScale(mc_Item.m_StartScaleOnScene);
                    mc_Item.f_GoBack();
                }
                else
                {
                    // The inventory has taken the item, so only the cart bookkeeping follows;
                    // s_InBug is not set on this path.
                    mc_Item.m_Telega = IndexEmtiTelega();
                    mc_Item.f_SetParent(ml_BugDespPos[mc_Item.m_Telega].f_getTrans(), Inventar.transform);
                    ml_BugDespPos[mc_Item.m_Telega].m_Curent += 1;
                    ml_BugDespPos[mc_Item.m_Telega].f_SetItem(mc_Item);
                    mc_Item.m_CurentID = -1;
                    if (f_RoomBuild(md_Rooms[m_CurentRoom]) && f_isExtraItem()) { Inventar.Close(); f_StartFinAmination(m_CurentRoom); }
                }
            }
        }
        // Clearing the held item ends the drag, so the next Update does not move it.
        mc_Item = null;

    }
    /// <summary>
    /// Handles a tap; the item was already sent back in f_Click. A matching item snaps to its place
    /// at zero offset. A cart item with no place here stays in the cart. A scene item with no place
    /// goes into the emptiest cart.
    /// </summary>
    private void f_ItemActionClick()
    {
        print("a");
        if (mc_Item.s_InBug) // если был в багажнике
        {
            print("b");
            if (f_CanStateOnScene()) // если попадает на нужное место
            {
                mc_Item.s_InBug = false;
                Inventar.RemoveItem(mc_Item);
                mc_Item.f_SetParent(null, md_Rooms[m_CurentRoom][mc_Item.m_PlaceNum].f_getTrans()); // ставим на место
                mc_Item.m_SetInTrue = true;
                mc_Item.f_BoxCollOff();
                mc_Item.f_SetOrder();
                ml_BugDespPos[mc_Item.m_Telega].m_Curent -= 1;
                // Unlike a drop, a tap snaps the item to the place's origin instead of calling
                // f_SetOnPlace.
                mc_Item.f_SetPos(Vector3.zero);
                print(f_RoomBuild(md_Rooms[m_CurentRoom]));
                if (f_RoomBuild(md_Rooms[m_CurentRoom]) && f_isExtraItem()) { Inventar.Close(); f_StartFinAmination(m_CurentRoom); }
                mc_Item.f_SetScale(mc_Item.m_StartScaleOnScene);
            }
        }
        else  // если не был в багажнике
        {
            if (f_CanStateOnScene()) // если попадает в место
            {
                print("c");
                mc_Item.f_SetScale(mc_Item.m_StartScaleOnScene);
                mc_Item.s_InBug = false;
                mc_Item.f_SetParent(null, md_Rooms[m_CurentRoom][mc_Item.m_PlaceNum].f_getTrans());
                mc_Item.m_SetInTrue = true;
                mc_Item.f_SetShadow(true);
                mc_Item.f_BoxCollOff();
                mc_Item.f_SetOrder();
                mc_Item.f_SetPos(Vector3.zero);
                print(f_RoomBuild(md_Rooms[m_CurentRoom]));
                mc_Item.f_SetRotate();
                if (f_RoomBuild(md_Rooms[m_CurentRoom]) && f_isExtraItem()) 
                { 
                    Inventar.Close(); 
                    f_StartFinAmination(m_CurentRoom); 
                }
            }
            else // если не попадает в место
            {
                print("d");
                print(0);
                // A full emptiest cart refuses the item, as a drop does: it stays where it is.
                if (ml_BugDespPos[IndexEmtiTelega()].f_IsFull())
                    AudioSource.PlayClipAtPoint(C_Sound.ml_OtherVoise[1], Vector3.zero);
                else if (!Inventar.AddItemInOpenInventar(mc_Item, ml_BugDespPos[IndexEmtiTelega()].f_getTrans(), false)) // если мы закрыты и нету места на сцене
                {  print(1); mc_Item.m_Telega = IndexEmtiTelega();
                    mc_Item.f_SetParent(ml_BugDespPos[mc_Item.m_Telega].f_getTrans(), Inventar.transform);
                    mc_Item.s_InBug = true;
                    ml_BugDespPos[mc_Item.m_Telega].m_Curent += 1;
                    ml_BugDespPos[mc_Item.m_Telega].f_SetItem(mc_Item);
                    Inventar.AddItem(mc_Item);

                    if (!Inventar.IsOpen)
                    { print(2); }
                    else
                    {
                        print(3);
                        Inventar.PutItemInInventar(mc_Item);
                        mc_Item.f_GoBack();
                    }
                    mc_Item.m_CurentID = -1;
                    if (f_RoomBuild(md_Rooms[m_CurentRoom]) && f_isExtraItem()) { print(4); Inventar.Close(); f_StartFinAmination(m_CurentRoom); }
                    mc_Item.f_SetOrder(15);
                }
                else
                {
                    print("e");
                    mc_Item.m_Telega = IndexEmtiTelega();
                    mc_Item.f_SetParent(ml_BugDespPos[mc_Item.m_Telega].f_getTrans(), Inventar.transform);
                    ml_BugDespPos[mc_Item.m_Telega].m_Curent += 1;
                    ml_BugDespPos[mc_Item.m_Telega].f_SetItem(mc_Item);
                    mc_Item.m_CurentID = -1;
                    if (f_RoomBuild(md_Rooms[m_CurentRoom]) && f_isExtraItem()) { Inventar.Close(); f_StartFinAmination(m_CurentRoom); }
                }
            }
        }
        mc_Item = null;

    }

    /// <summary>
    /// Each step keeps the lower-count cart of an adjacent pair, ties going to the earlier one.
    /// With counts [2,1] it returns 1 and with [1,1] it returns 0. With more than two carts only
    /// the last pair compared decides.
    /// </summary>
    private int IndexEmtiTelega()
    {
        int num = 0;
        for (int i = 1; i < ml_BugDespPos.Count; i++)
        {
            if (ml_BugDespPos[i].m_Curent < ml_BugDespPos[i - 1].m_Curent)
                num = i;
            else
                num = i - 1;
        }
        return num;
    }
    private bool f_CanStateOnTelega()
    {
        bool found = false;
        for (int i = 0; i < ml_BugDespPos.Count; i++)
            if (Vector3.Distance(ml_BugDespPos[i].f_getPos(), mc_Item.f_GetPos()) < 1f && !ml_BugDespPos[i].f_IsFull())
            {
                mc_Item.m_Telega = i;
                found = true;
                break;
            }
        return found;
    }
    /// <summary>
    /// Looks for the place in the current room whose m_IDPlace equals the item's m_ID. On a match
    /// it marks that place ready and records m_CurentID and m_PlaceNum at once, so every caller
    /// that tests it also commits the place.
    /// </summary>
    private bool f_CanStateOnScene()
    {
        bool found = false;
        for (int i = 0; i < md_Rooms[m_CurentRoom].Count; i++)
            if (mc_Item.m_ID == md_Rooms[m_CurentRoom][i].m_IDPlace)
            {
                found = true;
                mc_Item.m_CurentID = md_Rooms[m_CurentRoom][i].m_IDPlace;
                md_Rooms[m_CurentRoom][i].s_isReady = true;
                mc_Item.m_PlaceNum = i;
                break;
            }
        return found;
    }

    /// <summary>
    /// One item copy per prefab, created at the origin; f_SetPos then gives each its starting
    /// place.
    /// </summary>
    private void f_InitItems()
    {

        for (int i = 0; i < ml_Predmets.Count; i++)
        {
            GameObject copy = Instantiate(ml_Predmets[i], Vector3.zero, Quaternion.identity) as GameObject;
            ml_Items.Add(copy.GetComponent<C_Item>());
        }
        print(ml_Items.Count);
        f_SetPos();
    }

    /// <summary>
    /// Draws random indices until an unused one turns up. The number of places in all rooms must
    /// not exceed ml_Items.Count, or the do-while never ends.
    /// </summary>
    private int f_GetNum()
    {
        int n = 0;
        if (ml_IntTmp.Count == 0)
        {
            // Random.Range with ints excludes the upper bound, so n is 0 to ml_Items.Count - 1.
            n = Random.Range(0, ml_Items.Count);
        }
        else
        {
            do
            {
                n = Random.Range(0, ml_Items.Count);
            } while (ml_IntTmp.Contains(n));
        }
        ml_IntTmp.Add(n);
        return n;
    }
    /// <summary>
    /// Gives each place of each room a random unused item, which starts at that place with the
    /// place's ID. An item that happens to land on its own place is seated at once and the place is
    /// marked ready.
    /// </summary>
    private void f_SetPos()
    {
        // Room keys are read as 0 to Count - 1, so the keys filled in Start must stay contiguous.
        for (int i = 0; i < md_Rooms.Count; i++)
        {
            for (int j = 0; j < md_Rooms[i].Count; j++)
            {
                int n = f_GetNum();
                Transform t = md_Rooms[i][j].f_getTrans();
               
                ml_Items[n].f_Start(t, md_Rooms[i][j].m_IDPlace);
                if (f_ItemIsTrueStartInit(md_Rooms[i][j].m_IDPlace, ml_Items[n].m_ID))
                {
                    ml_Items[n].s_InBug = false;
                    ml_Items[n].m_SetInTrue = true;
                    ml_Items[n].f_SetShadow(true);
                    ml_Items[n].f_BoxCollOff();
                    ml_Items[n].f_SetOrder();
                    md_Rooms[i][j].s_isReady = true;
                }
                
            }
        }
        
        // Integer Random.Range(0, 4) yields 0 to 3, so room 4 needs at least four places.
        int placeIndex = Random.Range(0, 4);
        int id = md_Rooms[4][placeIndex].m_IDPlace;
        // Every item with that ID leaves its place for cart 1, and the place goes back to not
        // ready, which gives the starting room an item to place from the cart.
        for (int i = 0; i < ml_Items.Count; i++)
        {
            if (ml_Items[i].m_ID == id)
            {
                    ml_Items[i].m_SetInTrue = false;
                    ml_Items[i].GetComponent<BoxCollider>().enabled = true;
                    md_Rooms[4][placeIndex].s_isReady = false;
                    ml_Items[i].f_SetShadow(false);
                    ml_Items[i].f_SetScale(ml_Items[i].m_StartScaleOnBug);
                    ml_Items[i].f_SetParent(ml_BugDespPos[1].f_getTrans(), Inventar.transform);
                    ml_Items[i].s_InBug = true;
                    ml_BugDespPos[1].m_Curent += 1;
                    ml_Items[i].m_Telega = 1;
                    ml_Items[i].m_CurentID = -1;
                    Inventar.AddItem(ml_Items[i]);
            }

        }
    }
    private bool f_ItemIsTrueStartInit(int placeID, int itemID)
    {
        if (placeID == itemID)
            return true;
        return false;
    }
    /// <summary>
    /// Counts ready places and compares the count with the list size; an empty list counts as
    /// built.
    /// </summary>
    private bool f_RoomBuild(List<C_Place> list)
    {
        int countTru = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].s_isReady)
                countTru++;
        }
        print("countTru = " + countTru + "  list.Count =" + list.Count);
        if (countTru == list.Count)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Plays the win effect of the given room after mc_Parent.f_ParentMove. Room 2 first refuses
    /// when any item with an ID outside 20 to 29 sits on a place ID from 20 to 29: an item with
    /// m_ID 35 and m_CurentID 22 blocks it.
    /// </summary>
    private void f_StartFinAmination(int index)
    {
        if (index == 2)
        {
            if (ml_Items.Count(i => ((i.m_ID < 20 || i.m_ID >= 30) && (i.m_CurentID >= 20 && i.m_CurentID < 30))) != 0)
                return;
        }
        mc_Parent.f_ParentMove(index);
        switch (index)
        {
            case 0:

                break;
            case 1:
                C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.chikengame]);
                StartCoroutine(c_SetVisible(ml_KabWin[0], ml_KabWin[1]));
                break;
            case 2:
                C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.jokebox]);
                me_type = C_Enums.Effects.firework;
                // me_type is set before the delayed call so f_PlaySoundInvoke plays the second
                // sound 0.5 s after the first.
                Invoke("f_PlaySoundInvoke", 0.5f);
                mPs_Confeti.SetActive(true);
                ma_Box.gameObject.SetActive(true);
                ma_Box.SetBool("Start", true);
                break;
            case 3:
                mPs_Bubbles.Play();
                // Starts at 1 because element 0 is faded in by the coroutine below instead.
                for (int i = 1; i < ml_VannaWin.Count; i++)
                {
                   
                    ml_VannaWin[i].gameObject.SetActive(true);
                }
                StartCoroutine(c_SetVisible(ml_VannaWin[0]));
                break;
            case 4:
                C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.lampOn]);
                me_type = C_Enums.Effects.tvOn;
                Invoke("f_PlaySoundInvoke", 0.5f);
                ml_HallWin[0].gameObject.SetActive(false);
                ml_HallWin[1].gameObject.SetActive(true);
                break;
            case 5:
                C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.showcake]);
                m_Cake.SetActive(true);
                break;
            default:
                print("default");
                break;
        }
    }
    /// <summary>
    /// True only when every spawned item has m_SetInTrue; an empty item list also counts as clear.
    /// </summary>
    public bool f_RoomsClear()
    {
        int n = 0;
        for (int i = 0; i < ml_Items.Count; i++)
        {
            if (ml_Items[i].m_SetInTrue)
                n++;
        }
        if (n == ml_Items.Count)
            return true;
        return false;
    }
    /// <summary>
    /// Returns true when the current room has no stray item. In room 2 any item with m_CurentID 666
    /// makes it false. In other rooms any item that carries one of the room's place IDs but is not
    /// seated makes it false. The inner loop repeats the room 2 check per place without changing
    /// the result.
    /// </summary>
    private bool f_isExtraItem()
    {
        bool rez = false;
        for (int i = 0; i < ml_Items.Count; i++)
        {
            for (int j = 0; j < md_Rooms[m_CurentRoom].Count; j++)
            {
                if (m_CurentRoom == 2)
                {
                    if (ml_Items[i].m_CurentID == 666)
                        rez = true;
                }
                else if(ml_Items[i].m_CurentID == md_Rooms[m_CurentRoom][j].m_IDPlace && !ml_Items[i].m_SetInTrue)
                    rez = true;
            }
        }
            
        if (rez)
            return false;
        return true;
    }
    /// <summary>
    /// Fades the sprites in one after another, adding 3 alpha per second until alpha passes 1; from
    /// 0 that takes about a third of a second per sprite.
    /// </summary>
    IEnumerator c_SetVisible(params SpriteRenderer[] arg)
    {
        SpriteRenderer spr = null;
        for (int i = 0; i < arg.Length; i++)
        {
            spr = arg[i];
            while (spr.color.a <= 1)
            {
                spr.color += new Color(0f, 0f, 0f, 3 * Time.deltaTime);
                yield return null;
            }
        }

      yield return null;
    }


    /// <summary>
    /// The first call shows the hint at once. After that, a hint fires only after 5 s without a
    /// finished item action and while m_Move is false. Setting m_CanStartHelp to false keeps it to
    /// one hint until the next release re-arms it in f_Click.
    /// </summary>
    private void f_StartHelp()
    {

        if (m_CanStartHelp)
        {
            if (m_FirstStartHelp)
            {
                m_FirstStartHelp = false;
                m_CanStartHelp = false;
                Inventar.Hint(m_CurentRoom);
            }
            else if (m_time + 5 < Time.time && !m_FirstStartHelp && !m_Move)
            {
                C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[C_Enums.Effects.help]);
                print("help");
                m_time = Time.time;
                m_CanStartHelp = false;
                m_ItemBugTrue = false;

                // When Inventar.Hint returns false, the arrows start blinking to point at the
                // other rooms.
                if (!Inventar.Hint(m_CurentRoom) && !m_ItemBugTrue)
                {
                    m_arrowBlinc = true;
                }
                ItemNotInPlaces();
            }
        }
    }
    /// <summary>
    /// While carts 0 and 1 are not both full, every unseated item that carries a place ID of the
    /// current room gets a red hint.
    /// </summary>
    private void ItemNotInPlaces()
    {
        
        if (!ml_BugDespPos[0].f_IsFull() || !ml_BugDespPos[1].f_IsFull())
        {
            if (!m_ItemBugTrue)
               {
                   print("telega empty");
                for (int i = 0; i < md_Rooms[m_CurentRoom].Count; i++)
                    {
                        foreach (C_Item it in ml_Items.Where(it => it.m_CurentID == md_Rooms[m_CurentRoom][i].m_IDPlace && !it.m_SetInTrue))
                        { it.RedHint(); }
                    }
               }
        }
    }
    /// <summary>
    /// Returns the m_ID of the first item whose m_Telega is 1, or -666 when there is none.
    /// </summary>
    private int f_GetIdItemOnTelega()
    {
        int rez = -666;
        for (int i = 0; i < ml_Items.Count; i++)
        {
            if (ml_Items[i].m_Telega == 1)
            {
                rez = ml_Items[i].m_ID;
                break;
            }
        }
        return rez;
    }
    /// <summary>
    /// Back-dates the idle clock by 5 s, so the next f_StartHelp check passes as soon as
    /// m_CanStartHelp is true.
    /// </summary>
    private void f_ResetHelp()
    {
        m_time = Time.time - 5;
    }
    /// <summary>
    /// Swings the arrows' alpha between 0 and 1 at one unit per second. The blue channel moves with
    /// it, since the added colour holds mult in both blue and alpha.
    /// </summary>
    private void f_ArrowBlinck()
    {
        if (m_arrowBlinc)
        {
            if (ml_Arrow[0].color.a <= 0f)
            {
                mult = 1;
            }
            else if (ml_Arrow[0].color.a >= 1f)
            {
                mult = -1;
            }
            for (int i = 0; i < ml_Arrow.Count; i++)
                ml_Arrow[i].color += new Color(0f, 0f, mult, mult) * Time.deltaTime;
        }
    }
    private void f_PlaySoundInvoke()
    {
        C_Sound.f_PlaySound(mas_Effects, Interface.AudioClips[me_type]);
    }

    /// <summary>
    /// Turns a press and release into a swipe: horizontal swipes are returned to the caller,
    /// vertical ones scroll the inventory directly.
    /// </summary>
    public class Touch
    {
        private Vector3 _touchPos;
        private float _time;
        private C_Inventar _inventar;


        public Touch(C_Inventar inventar)
        {
            _inventar = inventar;
        }

        /// <summary>
        /// On press it stores the world position and a 1.5 s deadline. On a release within it, a
        /// swipe longer than 4 units that runs mostly along one axis counts. Example: (0,0) to
        /// (5,0.3) has length 5.009, under |dx| + 0.5 = 5.5, so it is horizontal and returns -1.
        /// Any other case returns 0, including after a scroll.
        /// </summary>
        public int GetTouch()
        {
            
            if (Input.GetMouseButtonDown(0))
            {
                _touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _time = Time.time + 1.5f;
            }
            else
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (_time>= Time.time)
                    {
                        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        // The path counts as horizontal when its full length exceeds its x span by
                        // less than 0.5, so little vertical movement is allowed.
                        if (Vector3.Distance(_touchPos, pos) < Vector3.Distance(new Vector3(_touchPos.x, 0),
                                new Vector3(pos.x, 0)) + 0.5f && Vector3.Distance(_touchPos, pos) > 4)
                        {
                            // Start left of end, a rightward swipe, returns -1; a leftward swipe
                            // returns 1.
                            return _touchPos.x < pos.x ? -1 : 1;
                        }
                        else
                            if (Vector3.Distance(_touchPos, pos) < Vector3.Distance(new Vector3(0, _touchPos.y),
                                new Vector3(0, pos.y)) + 0.5f && Vector3.Distance(_touchPos, pos) > 4)
                            {
                                if (_touchPos.y < pos.y)
                                    _inventar.ScrollUp();
                                else
                                    _inventar.ScrollDown();
                            }

                    }
                }
            }
            return 0;
        }
    }
}
