/*
 * Slides a room-specific help sprite onto the screen and back. Start records the resting position
 * and hides the object; ShowPanel activates it, picks the sprite for the room index and moves it
 * toward a fixed point; HidePanel moves it back to the recorded spot and then deactivates it.
 */
using System.Collections;
using UnityEngine;

namespace Assets.scripts.Game
{
    public class C_HelpPanel : MonoBehaviour
    {
        private SpriteRenderer _spriteRenderer;
        private Vector3 _messagePos;
        public Sprite[] RoomSprites;

        void Start ()
        {
            _messagePos = transform.position;
            _spriteRenderer = GetComponent<SpriteRenderer>();
            gameObject.SetActive(false);
	    }

        public void ShowPanel(int room)
        {
            gameObject.SetActive(true);
            
            try
            {
                // An index outside RoomSprites throws, and the empty catch swallows it, so the
                // renderer keeps whatever sprite it showed last.
                _spriteRenderer.sprite = RoomSprites[room];
            }
            catch { }

            StartCoroutine(_ShowPanel());
        }

        private IEnumerator _ShowPanel()
        {
            var targetPos = new Vector3(0, -1.37f);
            yield return null;
            while (transform.position != targetPos)
            {
                // The step is 2 world units per frame, not scaled by deltaTime; MoveTowards never
                // overshoots, so the loop ends exactly on targetPos.
                transform.position = Vector3.MoveTowards(transform.position, targetPos, 2);
                yield return null;
            }
        }

        public void HidePanel()
        {
            StartCoroutine(_HidePanel());
        }

        private IEnumerator _HidePanel()
        {
            while (transform.position != _messagePos)
            {
                transform.position = Vector3.MoveTowards(transform.position, _messagePos, 2);
                yield return null;
            }
            gameObject.SetActive(false);
        }
    }
}
