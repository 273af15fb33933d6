/*
 * Shows an inventory as a side panel holding C_Item objects in a vertical column. Awake parks the
 * panel at the left screen edge and computes the open position one background width further right.
 * Open puts the current room's items first, lays every item out from a top limit downward, slides
 * the panel in and starts a 5 second timer that raises ToCloseInventar. Close slides it back,
 * restores the items' sorting layer and cancels the timer. The scroll buttons shift all items by
 * one item's height plus the 0.5 gap, tracked by two counters that Open and MoweToPos reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.Game
{
    public class C_Inventar : MonoBehaviour
    {
        /// <summary>
        /// Raised by CloseInventarOnTime 5 seconds after Open; the panel does not close itself, so
        /// whoever subscribes decides what happens.
        /// </summary>
        public event OnClick ToCloseInventar;

        public float Speed = 10f;

        public int MaxItemCount = 100;

        /// <summary>
        /// List order is display order, from top to bottom.
        /// </summary>
        private List<C_Item> _items = new List<C_Item>();
        public Button ButtonHide;
        public Button ButtonScrolUp;
        public Button ButtonScrollDown;

        private Vector3 _startPosition, _openPosition;
        private SpriteRenderer _spriteRenderer;
        /// <summary>
        /// _isOpening and _isClosing are true only while the slide coroutines run, and Open refuses
        /// to start during either.
        /// </summary>
        private bool _isOpening, _isClosing, _isOpen, _scrollBreak;

        public event OnClick OnCloseInventar, OnOpenInventar;

        /// <summary>
        /// _upperBorder is the y of the top of the next free slot and only decreases while items
        /// are laid out; _centerX is the items' local x, half the background width back from the
        /// panel origin.
        /// </summary>
        private float _upperBorder, _centerX;
        private int _scrolUpPos, _scrolDownPos;

        public BoxCollider MenuButton;

        /// <summary>
        /// Index 0 is used outside the inventory and index 1 while an item is shown in it.
        /// </summary>
        private readonly string[] _sortingLayers = {"Default", "Inventar"};

        public bool IsOpen
        {
            get { return _isOpen; }
        }


        private void Awake()
        {
            _spriteRenderer = transform.FindChild("BG").gameObject.GetComponent<SpriteRenderer>();
            // ScreenToWorldPoint of the screen origin gives the world x of the left screen edge,
            // where the closed panel sits.
            _startPosition = new Vector3(
                Camera.main.ScreenToWorldPoint(Vector3.zero).x, 0, 0);
            transform.position = _startPosition;
            // The background's world width is the sprite width times the child's scale, e.g. width
            // 2 and scale 1.5 put the open position 3 units right of the closed one.
            _openPosition = _startPosition + new Vector3(
                _spriteRenderer.sprite.bounds.size.x * _spriteRenderer.transform.localScale.x, 0, 0);

            ButtonHide.OnClick = Close;
            ButtonScrolUp.OnClick = ScrollUp;
            ButtonScrollDown.OnClick = ScrollDown;

            _centerX = -_spriteRenderer.sprite.bounds.size.x * _spriteRenderer.transform.localScale.x / 2f;
        }

        public void Open(int roomId)
        {
            // Ignored while already shown or while either slide is still running.
            if (_isOpen || _isOpening || _isClosing)
                return;

            if (OnOpenInventar != null)
                OnOpenInventar.Invoke();

            MenuButton.enabled = false;

            _isOpen = true;
            _scrolUpPos = 0;
            _scrolDownPos = 0;
            // Negating the world y of the screen bottom gives the top edge when the camera is
            // centred on y 0; the list starts 3.5 below it, e.g. bottom -5 gives a border of 1.5.
            _upperBorder = -Camera.main.ScreenToWorldPoint(Vector3.zero).y - 3.5f;

            StartCoroutine(_Open());

            // A stable split: items of roomId come first and each group keeps its previous
            // relative order.
            var tempList = new List<C_Item>();
            tempList.AddRange(_items.Where(i => i.RoomId == roomId));
            tempList.AddRange(_items.Where(i => i.RoomId != roomId));
            _items = tempList;


            // Each item is centred half its height below the border, then the border drops by its
            // height plus 0.5; heights 1 and 2 from border 1.5 give centres 1.0 and -1.0 and leave
            // the border at -2.5.
            foreach (var item in _items)
            {
                item.f_SetSortingLayer(_sortingLayers[1]);
                var spriteRenderer = item.GetComponent<SpriteRenderer>();
                item.m_StartPosOnInventar =
                    new Vector3(_centerX, _upperBorder - spriteRenderer.sprite.bounds.size.y/2f);
                item.f_GoBack();
                _upperBorder -= spriteRenderer.sprite.bounds.size.y;
                _upperBorder -= 0.5f;
            }
            Invoke();
        }

        public void Invoke()
        {
            // This is MonoBehaviour.Invoke, calling CloseInventarOnTime by name after 5 seconds;
            // the CancelInvoke in Close drops it.
            Invoke("CloseInventarOnTime", 5);
        }

        private void CloseInventarOnTime()
        {
            if (ToCloseInventar != null)
            {
                ToCloseInventar.Invoke();
            }
        }

        /// <summary>
        /// Opens the panel only when the room has items, flashes a green hint on each of them, and
        /// reports whether there were any.
        /// </summary>
        public bool Hint(int roomId)
        {
            var items = _items.Where(i => i.RoomId == roomId).ToList();
            if ((!_isOpen) && items.Any())
            {
                Open(roomId);
            }
            foreach (var item in items)
            {
                item.GreenHint();
            }
            return items.Any();
        }

        /// <summary>
        /// Runs without checking state, so it can start a close over a running open, which _Open
        /// then aborts on seeing _isClosing.
        /// </summary>
        public void Close()
        {
            if (OnCloseInventar != null)
                OnCloseInventar.Invoke();

            _isOpen = false;

            MenuButton.enabled = true;

            foreach (var item in _items)
            {
                item.f_SetSortingLayer(_sortingLayers[0]);
            }

            StartCoroutine(_Close());
            // CancelInvoke without arguments cancels every pending Invoke on this behaviour.
            CancelInvoke();
        }

        /// <summary>
        /// Duplicates are skipped; while the panel is closed the item is placed at the column's x
        /// at local y 0.
        /// </summary>
        public void AddItem(C_Item item)
        {
            if (!_items.Contains(item))
                _items.Add(item);

            if (!IsOpen)
                item.transform.localPosition = new Vector3(_centerX, 0);
        }

        /// <summary>
        /// Appends the item in the next free slot, relying on _upperBorder left by the last layout,
        /// then switches it to its bag scale and marks it as stored.
        /// </summary>
        public void PutItemInInventar(C_Item item)
        {
            item.f_SetSortingLayer(_sortingLayers[1]);
            var spriteRenderer = item.GetComponent<SpriteRenderer>();
            item.m_StartPosOnInventar =
                new Vector3(_centerX, _upperBorder - spriteRenderer.sprite.bounds.size.y / 2f);
            item.f_GoBack();
            _upperBorder -= spriteRenderer.sprite.bounds.size.y;
            _upperBorder -= 0.5f;
            item.f_SetScale(item.m_StartScaleOnBug);
            // Setting s_InBug to true also places the item's prototype through SetPrototypePos.
            item.s_InBug = true;
            item.m_CurentID = -1;
        }

        public void RemoveItem(C_Item item)
        {
            if (_items.Contains(item))
            {
                _items.Remove(item);
                item.f_SetSortingLayer(_sortingLayers[0]);
                MoweToPos();
            }
        }

        /// <summary>
        /// Refuses when closed or full, and, when b is set, when the item's world position lies
        /// outside the background.
        /// </summary>
        public bool AddItemInOpenInventar(C_Item item, Transform parent, bool b = false)
        {
            if (!_isOpen || MaxItemCount == _items.Count || (b && !IsInBounds(item.transform.position)))
                return false;

            // The item is reparented to the panel before being placed, since AddItem and
            // PutItemInInventar set local positions.
            item.f_SetParent(parent, transform);
            AddItem(item);
            PutItemInInventar(item);
            return true;
        }

        /// <summary>
        /// Moves the column up only while the last item's bottom edge is below a limit 3 units
        /// above the screen bottom.
        /// </summary>
        public void ScrollUp()
        {
            print("ScrollUp");
            if (!_isOpen || _items.Count == 0)
                return;

            var upperBorder = Camera.main.ScreenToWorldPoint(Vector3.zero).y + 3f;
            if (_items.Last().transform.position.y - _items.Last().gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2 < upperBorder)
            {
                foreach (var item in _items)
                {
                    // The shift is the height of the item at Count-1-_scrolUpPos plus the 0.5 gap;
                    // with 4 items and _scrolUpPos 0 that is the last item's height.
                    item.m_StartPosOnInventar = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y +
                        _items[_items.Count - 1 - _scrolUpPos].gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y + 0.5f,
                        item.transform.localPosition.z);
                    item.f_GoBack();
                }
                // Counters move only with a shift, so they stay within the list.
                _scrolUpPos++;
                if (_scrolDownPos > 0)
                    _scrolDownPos--;
            }
        }

        /// <summary>
        /// Moves the column down only while the first item's top edge is above the same top limit
        /// Open starts from.
        /// </summary>
        public void ScrollDown()
        {
            print("ScrollDown");
            if (!_isOpen || _items.Count == 0)
                return;

            var downBorder = -Camera.main.ScreenToWorldPoint(Vector3.zero).y - 3.5f;
            if (downBorder < _items.First().transform.position.y + _items.First().gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2)
            {
                foreach (var item in _items)
                {
                    // The shift uses the height of the item at index _scrolDownPos plus the 0.5
                    // gap.
                    item.m_StartPosOnInventar = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y - _items[_scrolDownPos]
                        .gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y - 0.5f, item.transform.localPosition.z);
                    item.f_GoBack();
                }
                _scrolDownPos++;
                if (_scrolUpPos > 0)
                    _scrolUpPos--;
            }
        }

        public bool IsInBounds(Vector3 pos)
        {
            // The BG renderer's bounds are in the world, as pos is.
            return transform.FindChild("BG").GetComponent<SpriteRenderer>().bounds.Contains(pos);
        }

        private void MoweToPos()
        {
            // Restarts from the top limit, so any scroll offset is dropped, with its counters.
            _scrolUpPos = 0;
            _scrolDownPos = 0;
            _upperBorder = -Camera.main.ScreenToWorldPoint(Vector3.zero).y - 3.5f;
            // Same layout as in Open, but the sorting layer is left as it is and z is set to 0.
            foreach (var item in _items)
            {
                var spriteRenderer = item.GetComponent<SpriteRenderer>();
                item.m_StartPosOnInventar =
                    new Vector3(_centerX, _upperBorder - spriteRenderer.sprite.bounds.size.y / 2f, 0);
                item.f_GoBack();
                _upperBorder -= spriteRenderer.sprite.bounds.size.y;
                _upperBorder -= 0.5f;
            }
        }

        IEnumerator _Scroll(float length)
        {
            C_Item fItem;
            if (length > 0)
                fItem = _items.First();
            else
                fItem = _items.Last();
            var destPos = new Vector3(fItem.transform.position.x, fItem.transform.position.y + length, fItem.transform.position.z);
            while (Vector3.Distance(fItem.transform.position, destPos) > 0.1f)
            {
                foreach (var item in _items)
                {
                    item.transform.position = Vector3.MoveTowards(item.transform.position, destPos, Speed * Time.deltaTime);
                    if (_scrollBreak)
                    {
                        _scrollBreak = false;
                        yield break;
                    }
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Lerp with factor Speed*deltaTime eases out: at Speed 10 and 60 fps each frame covers
        /// about a sixth of the remaining distance, and the position snaps once within 0.01.
        /// </summary>
        private IEnumerator _Open()
        {
            _isOpening = true;
            while (Vector3.Distance(transform.position, _openPosition) > 0.01f)
            {
                transform.position = Vector3.Lerp(transform.position, _openPosition, Speed * Time.deltaTime);
                // A close started meanwhile wins: the open stops and clears its flag so _Close
                // runs alone.
                if (_isClosing)
                {
                    _isOpening = false;
                    yield break;
                }
                yield return null;
            }
            transform.position = _openPosition;
            _isOpening = false;
        }

        private IEnumerator _Close()
        {
            _isClosing = true;
            while (Vector3.Distance(transform.position, _startPosition) > 0.01f)
            {
                transform.position = Vector3.Lerp(transform.position, _startPosition, Speed * Time.deltaTime);
                yield return null;
            }
            transform.position = _startPosition;
            // Clearing _isClosing here is what lets Open run again.
            _isClosing = false;
        }
    }
}
