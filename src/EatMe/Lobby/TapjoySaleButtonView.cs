/*
 * Drives a countdown label for the active Tapjoy sale. When TapjoyService reports starter pack
 * content ready, DoesSaleCountdownExist looks up the sale's end time, stored in PlayerPrefs under
 * the active sale's name. If that value parses, a coroutine on the shared UnityTaskManager updates
 * the label once a second. At expiry it either stores a new end time 24 hours ahead, when the
 * starter pack is still ready, or shows the end text and deletes the stored key; either way the
 * coroutine then stops.
 */
namespace EatMe.Lobby
{
    using EatMe.Tutorial;
    using Calleza.Packets;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using Debug = UnityEngine.Debug;
    using UnityEngine.UI;
    using EatMe.Scripts.Util;
    using EatMe.Tapjoy;
    using BranoVex.Util;
    using Calleza.Enums;


    public class TapjoySaleButtonView : MonoBehaviour
    {
        public event Action OnSaleButtonClickedEvent;

        [SerializeField]
        private Button saleButton;

        [SerializeField]
        private TextMeshProUGUI saleCountdownText;

        /// <summary>
        /// Localized text shown once a sale ends or a new window begins.
        /// </summary>
        string saleEndString;
        /// <summary>
        /// PlayerPrefs key for the stored end time, set by DoesSaleCountdownExist, which must run
        /// before CreateNewSaleDate or TapjoySaleEnd use it.
        /// </summary>
        string activeSaleString;
        const string SALE_FORMAT = "{0}h {1}m {2}s";
        /// <summary>
        /// Holds when the sale ends, not when it started.
        /// </summary>
        DateTime startedSaleDateTime;

        void Awake()
        {
            this.saleEndString = SmartLocalization.LanguageManager.Instance.GetTextValue("SALE_END");
            Singleton<TapjoyService>.Instance.OnStarterPackContentReady += () =>
            {
                if (DoesSaleCountdownExist())
                {
                    // Started on the task manager rather than this component, so the coroutine's
                    // lifetime follows that object.
                    MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.StartCoroutine(SaleCountDownText());
                }
            };
            this.saleButton.onClick.AddListener(() =>
            {
                if(this.OnSaleButtonClickedEvent != null) OnSaleButtonClickedEvent();
            });
        }

        void CreateNewSaleDate()
        {
            this.saleCountdownText.text = saleEndString;

            startedSaleDateTime = DateTime.Now.AddHours(24d);
            PlayerPrefs.SetString(activeSaleString, startedSaleDateTime.ToString());
            PlayerPrefs.Save();
        }

        void TapjoySaleEnd()
        {
            this.saleCountdownText.text = saleEndString;
            PlayerPrefs.DeleteKey(activeSaleString);
        }

        IEnumerator SaleCountDownText()
        {
            saleCountdownText.gameObject.SetActive(true);

            while (true)
            {
                var timeRemaining = startedSaleDateTime - DateTime.Now;
                
                // Example: an end time one second in the past gives components 0, 0 and -1, which
                // counts as expired.
                if (timeRemaining.Hours <= 0 && timeRemaining.Minutes <= 0 && timeRemaining.Seconds <= 0)
                {
                    if (Singleton<TapjoyService>.Instance.IsStarterPackReady())
                    {
                        CreateNewSaleDate();
                    }
                    else
                    {
                        TapjoySaleEnd();
                    }

                    yield break;
                }
                else if (timeRemaining.Seconds > 0)
                {
                    // Example: 1 hour 5 minutes 30 seconds left shows "1h 5m 30s".
                    saleCountdownText.text = string.Format(SALE_FORMAT, timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
                }

                yield return new WaitForSeconds(1f);
            }
        }

        bool DoesSaleCountdownExist()
        {
            activeSaleString = Singleton<TapjoyService>.Instance.ActiveSale;
            if (activeSaleString == null)
            {
                Debug.Log("SaleCountdownText() -> There is no active tapjoy sale.");
                return false;
            }

            DateTime dt;
            if (DateTime.TryParse(PlayerPrefs.GetString(activeSaleString), out dt))
            {
                startedSaleDateTime = dt;
                return true;
            }

            return false;
        }
    }
}
