/*
 * A hoverable button: the pointer entering eases its scale down by 10% on x and y, leaving eases
 * it back, and releasing the mouse over it calls the OnClick delegate. _mouseOverLock is shared by
 * both directions. It lets OnMouseOver start only one shrink per hover. Each coroutine quits as
 * soon as the flag flips, so a shrink and a grow never run against each other on the scale.
 */
using System.Collections;
using UnityEngine;

namespace Assets.scripts.Game
{
    public class Button : MonoBehaviour
    {
        public OnClick OnClick;
        private const int Speed = 3;

        private bool _mouseOverLock;
        private Vector3 _scleOffset;
        private Vector3 _startScale;

        private void Start()
        {
            // The z offset is 0, so depth scale is never changed.
            _scleOffset = new Vector3(0.1f * transform.localScale.x, 0.1f * transform.localScale.y);
            _startScale = transform.localScale;
        }

        private void OnMouseOver()
        {
            if (_mouseOverLock) return;
            _mouseOverLock = true;
            StartCoroutine(_OnMouseOver());
        }

        private IEnumerator _OnMouseOver()
        {
            var target = _startScale - _scleOffset;
            while (Vector3.Distance(transform.localScale, target) > 0.01f)
            {
                if (!_mouseOverLock)
                    yield break;
                // Lerp closes a fixed share of the gap each frame and never lands exactly, so the
                // loop stops within 0.01 of the target.
                transform.localScale = Vector3.Lerp(transform.localScale, target, Speed*Time.deltaTime);
                yield return null;
            }
        }

        private void OnMouseExit()
        {
            if(!_mouseOverLock) return;
            _mouseOverLock = false;
            StartCoroutine(_OnMouseExit());
        }

        private IEnumerator _OnMouseExit()
        {
            // On exit the scale eases back to the start scale.
            var target = _startScale;
            while (Vector3.Distance(transform.localScale, target) > 0.01f)
            {
                if (_mouseOverLock)
                    yield break;
                transform.localScale = Vector3.Lerp(transform.localScale, target, Speed*Time.deltaTime);
                yield return null;
            }
        }

        private void OnMouseUp()
        {
            // A missing handler is caught and logged instead of thrown; the handler's own
            // exceptions go on to the engine.
            try
            {
                OnClick();
            }
            catch (System.NullReferenceException) when (OnClick == null)
            {
                print("OnClick not Set");
            }
        }
    }
}
