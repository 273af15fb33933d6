/*
 * Exit-confirmation panel. A static table holds the prompt for each supported locale, and Start
 * shows the entry for MenuController.Locale, falling back to English when the lookup throws.
 * ShowMessage activates the panel and slides it to a fixed point. HideMessage slides it back to
 * the position recorded in Start and then deactivates it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.Menu;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

namespace Assets.scripts.Game
{
    public class C_AskPanel : MonoBehaviour
    {
        public Text Text;
        private static readonly Dictionary<C_Enums.Local, string> Asks;

        private Vector3 _messagePos;

        static C_AskPanel()
        {
            Asks = new Dictionary<C_Enums.Local, string>
            {
                {C_Enums.Local.ENG, "Exit?"},
                {C_Enums.Local.ISP, "Salida?"},
                {C_Enums.Local.PORT, "Saída?"},
                {C_Enums.Local.RUS, "Выйти?"},
                {C_Enums.Local.FRA, "Sortie?"}
            };
        }

        private void Start()
        {
            // Home position that HideMessage returns to.
            _messagePos = transform.position;
            try
            {
                Text.text = Asks[MenuController.Locale];
            }
            catch
            {
                Text.text = Asks[C_Enums.Local.ENG];
            }
        }

        public void ShowMessage()
        {
            gameObject.SetActive(true);
            StartCoroutine(_ShowMessage());
        }

        private IEnumerator _ShowMessage()
        {
            var targetPos = new Vector3(0, -1.37f);
            while (transform.position != targetPos)
            {
                // The step is a fixed 2 units per frame, not scaled by deltaTime, so the slide
                // takes the same number of frames at any frame rate.
                transform.position = Vector3.MoveTowards(transform.position, targetPos, 2);
                yield return null;
            }
        }

        public void HideMessage()
        {
            StartCoroutine(_HideMessage());
        }

        private IEnumerator _HideMessage()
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
