/*
 * Holds an editor-assigned reference to the menu's clouds object.
 */
using Assets.scripts.All;
using UnityEngine;

namespace Assets.scripts.Menu
{
    class View : MonoBehaviour
    {
        public GameObject Clouds;
    }
}
