/*
 * Drives the menu buttons. Start begins loading scene 2 in the background and wires each button's
 * OnClick event to a handler. Each handler plays a click sound from the shared AudioClips table,
 * then either lets the loaded scene open, opens a store page or quits.
 */
using System.Collections.Generic;
using Assets.scripts.All;
using UnityEngine;
namespace Assets.scripts.Menu
{
    public class Interface : MonoBehaviour
    {
        public AudioSource Effects;
        public Assets.scripts.All.Button PlayButton;
        public Assets.scripts.All.Button SiteButton;
        public Assets.scripts.All.Button ExitButton;
        public Assets.scripts.All.Button RateButton;
        private AsyncOperation _asyncOperation;

        /// <summary>
        /// Shared across scenes and filled by C_Start before the menu runs. An effect missing from
        /// it makes the handlers' lookups throw.
        /// </summary>
        public static Dictionary<C_Enums.Effects, AudioClip> AudioClips = new Dictionary<C_Enums.Effects, AudioClip>();

        private void Start()
        {
            // Activation is held back, so the scene loads but does not open until Play is pressed.
            _asyncOperation = Application.LoadLevelAsync(2);
            _asyncOperation.allowSceneActivation = false;

            PlayButton.OnClick += OnPlayButton_Press;
            RateButton.OnClick += OnRateButton_Press;
            SiteButton.OnClick += OnSiteButton_Press;
            ExitButton.OnClick += OnExitButton_Press;
        }

        public void OnPlayButton_Press()
        {
            C_Sound.f_PlaySound(Effects, AudioClips[C_Enums.Effects.startButton]);
            // Releasing activation lets the preloaded scene open as soon as its loading has
            // finished.
            _asyncOperation.allowSceneActivation = true;
        }

        public void OnRateButton_Press()
        {
            C_Sound.f_PlaySound(Effects, AudioClips[C_Enums.Effects.otherButton]);
            Application.OpenURL("market://details?id=com.example.app");
        }

        public void OnSiteButton_Press()
        {
            C_Sound.f_PlaySound(Effects, AudioClips[C_Enums.Effects.otherButton]);
            Application.OpenURL("market://search?q=pub:Example+Studio");
        }

        public void OnExitButton_Press()
        {
            C_Sound.f_PlaySound(Effects, AudioClips[C_Enums.Effects.otherButton]);
            Application.Quit();
        }
    }
}
