/*
 * Represents an item that sits on a scene place, can follow the cursor, and can be stored in the
 * inventory. f_Start records its scene scale, derives its bag scale, parents it to the place and
 * creates a hidden prototype with the same sprite. Setting s_InBug to true shows that prototype
 * fitted into a small box; setting it to false destroys the prototype and shows the shadow. Red
 * and green hints overlay a flickering sprite for four seconds.
 */
using System.Collections;
using UnityEngine;

public class C_Item : MonoBehaviour
{
    public bool m_HaveShadow;
    public float m_ScaleIndex;
    public int m_ID;
    [HideInInspector]
    public bool m_SetInTrue;

    private bool m_InBug;
    private GameObject _redHint, _greenHint;

    [HideInInspector]
    public Vector3 m_StartScaleOnBug;
    [HideInInspector]
    public Vector3 m_StartPosOnInventar;
    [HideInInspector]
    public Transform ms_Parent;
    [HideInInspector]
    public GameObject PrototypeGameObject;
    [HideInInspector]
    public int m_Telega = -1, m_PlaceNum = -1;
    public int m_CurentID = -1;
    [HideInInspector]
    public Vector3 m_StartScaleOnScene = Vector3.one;
    private Vector3 _posInTelega;

    public int RoomId {
        // Integer division by 10, so m_ID 37 gives room 3.
        get { return m_ID/10; }
    }

    public bool s_InBug
    {
        get { return m_InBug; }
        set { 
            // True needs the prototype that f_Start creates; false destroys it, so it must be
            // created again before the next true.
            m_InBug = value;
            if (m_InBug)
                SetPrototypePos();
            else
            {
                Destroy(PrototypeGameObject);
                f_SetShadow(true);
            }
        }
    }

    public void RedHint()
    {
        // The overlay is created once, as a child at the item's origin, with a sprite loaded from
        // Resources by a path built from m_ID; later calls reuse it.
        if (!_redHint)
        {
            _redHint = new GameObject("Red");
            _redHint.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(string.Format("Red/{0}", m_ID));
            _redHint.transform.parent = transform;
            _redHint.transform.localPosition = Vector3.zero;
        }
        // Each call starts a new coroutine, so overlapping calls all write the same overlay's
        // colour.
        StartCoroutine(_Hint(_redHint.GetComponent<SpriteRenderer>()));
    }

    public void GreenHint()
    {
        if (!_greenHint)
        {
            _greenHint = new GameObject("Green");
            _greenHint.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(string.Format("Green/{0}", m_ID));
            _greenHint.transform.parent = transform;
            _greenHint.transform.localPosition = Vector3.zero;
        }
        StartCoroutine(_Hint(_greenHint.GetComponent<SpriteRenderer>()));
    }

    /// <summary>
    /// For 4 seconds the alpha is picked at random between 0.5 and 1 each frame, then set to 0,
    /// leaving the overlay in place but invisible.
    /// </summary>
    private IEnumerator _Hint(SpriteRenderer spriteRenderer)
    {
        var time = Time.time + 4;
        while (Time.time < time)
        {
            spriteRenderer.color = new Color(1, 1, 1, Random.Range(0.5f, 1f));
            yield return null;
        }
        spriteRenderer.color = new Color(1, 1, 1, 0);
    }

    void Start ()
    {
        f_SetShadow(false);
    }

    /// <summary>
    /// Fits the prototype into 1.8 units: a wider sprite is scaled down by width, and one more than
    /// 2.2 times taller than wide is turned 90 degrees and scaled by height; a 1 by 3 sprite ends
    /// rotated at scale 0.6.
    /// </summary>
    public void SetPrototypePos()
    {
        PrototypeGameObject.SetActive(true);
        PrototypeGameObject.transform.localPosition = Vector3.zero;
        print("Allah Akbar");
        var spriteBounds = PrototypeGameObject.GetComponent<SpriteRenderer>().sprite.bounds;
        const float maxValue = 1.8f;
        if (maxValue < spriteBounds.size.x)
        {
            PrototypeGameObject.transform.localScale = new Vector3(maxValue / spriteBounds.size.x, maxValue / spriteBounds.size.x);
        }

        if (spriteBounds.size.x * 2.2 < spriteBounds.size.y)
        {
            PrototypeGameObject.transform.eulerAngles = new Vector3(0, 0, 90);
            if (maxValue < spriteBounds.size.y)
            {
                PrototypeGameObject.transform.localScale = new Vector3(maxValue / spriteBounds.size.y,
                maxValue / spriteBounds.size.y);
            }
        }
    }

    /// <summary>
    /// The bag scale is the scene scale times m_ScaleIndex, e.g. scale 2 and index 0.5 give 1; the
    /// prototype stays without a parent until f_SetParent.
    /// </summary>
    public void f_Start(Transform place, int _id)
    {      
        m_StartScaleOnScene = transform.localScale;
        m_CurentID = _id;
        m_StartScaleOnBug = m_StartScaleOnScene * m_ScaleIndex;
        ms_Parent = place;
        // The world position of place is written as local position before reparenting.
        transform.localPosition = place.position;
        transform.parent = place;
        PrototypeGameObject = new GameObject(gameObject.name + "Prototype");
        var spriteRenderer = PrototypeGameObject.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        PrototypeGameObject.SetActive(false);
    }

    public void f_SetSortingLayer(string sortingLayerName)
    {
        GetComponent<SpriteRenderer>().sortingLayerName = sortingLayerName;
        // Children without a SpriteRenderer make the assignment throw, and the empty catch skips
        // them.
        for (int i = 0; i < transform.childCount; i++)
        {
            try {
                transform.GetChild(i).GetComponent<SpriteRenderer>().sortingLayerName = sortingLayerName;
            }
            catch { }
        }
    }

    /// <summary>
    /// A null result means the item has m_SetInTrue set and nothing was changed; otherwise its
    /// shadow is hidden and it is enlarged to 1.4.
    /// </summary>
    public C_Item f_ScaleUp()
    {
        if (m_SetInTrue)
            return null;

        f_SetShadow(false);
        transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        return this;
    }

    public void f_Move()
    {
        // The item eases toward the cursor's world point, covering 10*deltaTime of the remaining
        // distance per frame, and keeps its own z.
        Vector3 CursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = Vector3.Lerp(transform.position, new Vector3(CursorPos.x, 
            CursorPos.y, transform.position.z), Time.deltaTime * 10);
    }

    public void f_SetOnPlace(C_Telega telega)
    {
        print("f_SetOnPlace");
        // Started without an argument, the coroutine moves the item to its parent's local origin.
        StartCoroutine(c_MoveToStartPos());
        print("dest position = " + ms_Parent.position);
    }

    public void f_GoBack()
    {
        gameObject.transform.localPosition = m_StartPosOnInventar;
    }

    IEnumerator c_MoveToPos()
    {
        while (Vector3.Distance(m_StartPosOnInventar, transform.position) > 0.1f)
        {
          transform.position = Vector3.MoveTowards(
            transform.position, m_StartPosOnInventar, Time.deltaTime * 9f);
          yield return null;
        }
        transform.position = m_StartPosOnInventar;
    }

    public void f_SetOnPlace()
    {
        transform.localPosition = Vector3.zero;
        print("dest position = " + ms_Parent.position);
    }

    /// <summary>
    /// Moves at 4 local units per second, snaps when closer than 0.1, then f_SetRotate resets the
    /// scale to one.
    /// </summary>
    IEnumerator c_MoveToStartPos(Vector3 destPos = new Vector3())
    {
        while (Vector3.Distance(destPos, transform.localPosition) >= 0.1f)
        {
            transform.localPosition = Vector3.MoveTowards(
              transform.localPosition, destPos, Time.deltaTime * 4f);
            yield return null;
        }
        transform.localPosition = destPos;
        f_SetRotate();
    }

    /// <summary>
    /// The item goes under iParent while its prototype, when present, goes under parent.
    /// </summary>
    public void f_SetParent(Transform parent, Transform iParent)
    {
        transform.parent = iParent;
        if (PrototypeGameObject)
            PrototypeGameObject.transform.parent = parent;
    }

    public void f_SetScale(Vector3 scale)
    {
        transform.localScale = scale;
    }

    /// <summary>
    /// With m_HaveShadow set, a child named "shadow" with a SpriteRenderer must exist.
    /// </summary>
    public void f_SetShadow(bool b)
    {
        if (m_HaveShadow)
            gameObject.transform.Find("shadow").GetComponent<SpriteRenderer>().enabled = b;
    }

    public void f_SetRotate()
    {
        print("setRitare");
        gameObject.transform.localScale = Vector3.one;
    }

    public void f_BoxCollOff()
    {
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    public Vector3 f_GetPos()
    {
        return transform.position;
    }

    public void f_SetPos(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    public void f_SetOrder()
    {
        print("order");
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = -20;
        if (m_HaveShadow)
            gameObject.transform.Find("shadow").GetComponent<SpriteRenderer>().sortingOrder = -21;
    }

    /// <summary>
    /// The shadow is kept one order below the item so it is drawn behind it.
    /// </summary>
    public void f_SetOrder(int order)
    {
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = order;
        if (m_HaveShadow)
            gameObject.transform.Find("shadow").GetComponent<SpriteRenderer>().sortingOrder = order - 1;
    }

    public void ShowHint(bool isInInventar)
    {
        
    }
}
