/*
 * Runs the main menu scene: on start it logs the screen, loads the locale, hides the ad-removal
 * purchase button when adverts are already disabled, and schedules push setup four seconds later.
 * A static instance and a shared static timer let other code call StartInter, which shows a
 * fullscreen ad at most once per 90 seconds.
 */
using Assets.scripts.All;
using UnityEngine;

namespace Assets.scripts.Menu
{
    class MenuController : MonoBehaviour
    {
        public Form Form;

        /// <summary>
        /// Assigned in Awake, so it points at the most recently awoken menu.
        /// </summary>
        public static MenuController Instance;

        public Button PurchaseButton;

        public C_Locale LocalePanel;

        private void Awake()
        {
            Instance = this;
        }

        public static C_Enums.Local Locale = C_Enums.Local.ENG;

        private static float _time = 0f;

        private void Start()
        {
            GoogleAnalytics.Instance.LogScreen("Menu");

            C_MainMenu.f_SetBanerUP(false);

            Locale = C_Locale.f_GetLang();

            LocalePanel.f_Start();

            // Resetting here means no interstitial can appear within 90 seconds of opening the
            // menu.
            _time = Time.time;

            // Invoke looks the method up by name, so renaming ShowPush silently stops the call.
            Invoke("ShowPush", 4f);

            PurchaseButton.OnClick += () =>
            {
                BillingManager.Instance.Purchase("admob");
            };

            if (AdmobManager.Instance.isAdvertsDisabled)
            {
                PurchaseButton.gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                Application.Quit();
        }

        public void DisablePurchaseButton()
        {
            PurchaseButton.gameObject.SetActive(false);
        }

        public static void SetBanerUp(bool b)
        {
        }

        public static void StartInter()
        {
            // Example: if the last ad was at 100s, any call up to 190s returns early.
            if (_time + 90f >= Time.time)
                return;

            _time = Time.time;

            ManagerGoogle.Instance.ShowFullscreenBanner();
        }

        private void ShowPush()
        {
            PsvPushService.Instance.PSInit("icon_app", "New Message!", string.Empty);
        }
    }
}
