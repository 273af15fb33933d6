/*
 * Groups a menu Interface and View so that both can be assigned in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.Menu
{
    internal class Form : MonoBehaviour
    {
        public Interface Interface;
        public View View;
    }
}
