/*
 * Drag-and-fling scrolling of one object along one axis. Start scans the children once for a
 * border value. While the button is held, Update eases the object after the pointer's world-space
 * drag. On release, a long enough swipe starts a coroutine that glides the object further and
 * clamps it between 0 and the border. A new press sets _exit, which ends any running glide.
 */
using UnityEngine;
using System.Collections;

namespace Assets.scripts.All
    {
	class Scroll : MonoBehaviour
	{
        public enum Vector
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Press-time snapshot: screen position and time, the same point in world space, and the
        /// object's position.
        /// </summary>
        private Vector3 _tempVector3, _realTimeScroling, _startSOPos;
		/// <summary>
		/// Starts at 0 and only moves outward, so it ends as the lowest child y below 0 (vertical)
		/// or the highest child x above 0 (horizontal); the glide uses its absolute value as the
		/// far limit.
		/// </summary>
		private float _borderMin;
        private float _time;
        public Transform ScrolableObject;
        public Vector vector = Vector.Vertical;
        /// <summary>
        /// True while the button is held; a glide quits on the first frame it sees it set.
        /// </summary>
        private bool _exit;

        void Start()
        {
            if (vector == Vector.Vertical)
            {
                for (var i = 0; i < ScrolableObject.childCount; i++)
                {
                    if (ScrolableObject.GetChild(i).position.y < _borderMin)
                        _borderMin = ScrolableObject.GetChild(i).position.y;
                }
            }
            else
            {
                for (var i = 0; i < ScrolableObject.childCount; i++)
                {
                    if (ScrolableObject.GetChild(i).position.x > _borderMin)
                        _borderMin = ScrolableObject.GetChild(i).position.x;
                }
            }
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _tempVector3 = Input.mousePosition;
                _time = Time.time;
                _exit = true;
                _realTimeScroling = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _startSOPos = ScrolableObject.position;
            }
            if (Input.GetMouseButtonUp(0))
            {
                _exit = false;

                // Swipe length in screen pixels, release minus press; more than 60 either way
                // counts as a fling.
                var dy = vector == Vector.Vertical ? Input.mousePosition.y - _tempVector3.y : Input.mousePosition.x - _tempVector3.x;
                var dt = Time.time - _time;

                if(Mathf.Abs(dy) > 60)
                    StartCoroutine(_scroll(dt, dy));
            }
            if (Input.GetMouseButton(0))
            {
                var realTimePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                if (vector == Vector.Vertical)
                {
                    // The target is the press-time position plus the pointer's travel, so a 2-unit
                    // upward drag targets 2 units above _startSOPos; Lerp eases toward it instead
                    // of jumping.
                    var deltaY = _realTimeScroling.y - realTimePos.y;
                    ScrolableObject.position = Vector3.Lerp(ScrolableObject.position, new Vector3(ScrolableObject.position.x, _startSOPos.y - deltaY, ScrolableObject.position.z), Time.deltaTime * 4);
                }
                else
                {
                    var deltaX = _realTimeScroling.x - realTimePos.x;
                    ScrolableObject.position = Vector3.Lerp(ScrolableObject.position, new Vector3(_startSOPos.x - deltaX, ScrolableObject.position.y, ScrolableObject.position.z), Time.deltaTime * 4);
                }
            }
        }

		IEnumerator _scroll(float dt, float dy)
		{
			// Swipes that took longer than one second don't glide.
			if (Mathf.Abs(dt) > 1)
				yield break;

            var move = ScrolableObject.position;

            // A 200-pixel swipe sets a target 10 units away in the swipe direction.
            if (vector == Vector.Vertical)
                move += new Vector3(0, dy / 20.0f, 0);
            else
                move += new Vector3(dy / 20.0f, 0, 0);

            print(move + " " + ScrolableObject.position);

			while(Vector3.Distance(move, ScrolableObject.position) > 0.1f)
			{
				if (_exit) yield break;

				// The lerp fraction is the swipe duration times the frame time, so a slower swipe
				// glides faster.
				ScrolableObject.position = Vector3.Lerp(ScrolableObject.position, move, dt*Time.deltaTime);

			    if (vector == Vector.Vertical)
			    {
			        // Reaching either end of 0 to |_borderMin| snaps the object onto that end and
			        // stops the glide.
			        if (ScrolableObject.position.y >= Mathf.Abs(_borderMin))
			        {
			            ScrolableObject.position = new Vector3(ScrolableObject.position.x, Mathf.Abs(_borderMin),
			                ScrolableObject.position.z);
			            yield break;
			        }
			        if (ScrolableObject.position.y <= 0)
			        {
			            ScrolableObject.position = new Vector3(ScrolableObject.position.x, 0, ScrolableObject.position.z);
			            yield break;
			        }
			    }
			    else
			    {
			        // Horizontal travel is held between -|_borderMin| and 0.
			        if (Mathf.Abs(ScrolableObject.position.x) >= Mathf.Abs(_borderMin))
			        {
			            ScrolableObject.position = new Vector3(-Mathf.Abs(_borderMin), ScrolableObject.position.y,
			                ScrolableObject.position.z);
			            yield break;
			        }
			        if (ScrolableObject.position.x >= 0)
			        {
                        ScrolableObject.position = new Vector3(0, ScrolableObject.position.y, ScrolableObject.position.z);
			            yield break;
			        }
			    }
				yield return null;
			}

			// Within 0.1 units of the target, snap exactly onto it.
			ScrolableObject.position = move;
		}
	}
}
