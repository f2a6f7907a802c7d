/*
 * Central popup coordinator. It keeps a queue of popups waiting to be shown and a list of popups
 * on screen, whose last entry counts as the active one. A queued popup is shown only when nothing
 * is active and no loading screen, game-over screen or quest-complete popup is up; otherwise it
 * waits for that to close and tries again. It also loads popup prefabs from Resources by type name
 * and caches them, and runs the disconnect and can't-connect popups. A flag keeps the disconnect
 * popup from covering the can't-connect message.
 */
using EatMe.Scripts.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Events;

using Calleza.Packets;

using BranoVex.Network;
using EatMe.GameOver;


using BranoVex.Util;

using BranoVex.Util.TaskManager;
using SmartLocalization;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Popup
{
    public class PopupManager : MonoSingleton<PopupManager>
    {
        private const string RESOURCE_PATH = "Popup/";

        public event Action OnAllPopupClosed;

        /// <summary>
        /// The most recently shown popup still open, or null when none. Popups only count once they
        /// report themselves through OnPopupShown.
        /// </summary>
        public IPopupController activePopup
        {
            get
            {
                return showingPopups.Count > 0 ?
                            showingPopups.Last() : null;
            }
        }

        public bool HasAnyPopupShowing
        {
            get { return activePopup != null; }
        }
        public bool HasQueuedPopupToShow
        {
            get { return popupsToShow.Count > 0; }
        }
        /// <summary>
        /// Set when the player picks login on the lost-authentication popup, and nothing here
        /// clears it.
        /// </summary>
        public bool isTryingToLoginToFacebook;

        /// <summary>
        /// True while the can't-connect or lost-Facebook-authentication message is up.
        /// ShowDisconnectionPopup does nothing while it is set.
        /// </summary>
        private bool isCantConnectPopupShowing = false;

        /// <summary>
        /// Popup instances created by Open, one per controller type, reused on later opens.
        /// </summary>
        private Dictionary<Type, GameObject> popupServices = new Dictionary<Type, GameObject>();
        /// <summary>
        /// Popups waiting their turn. The check in QueueOpenPopup keeps each at most once.
        /// </summary>
        private Queue<IPopupController> popupsToShow = new Queue<IPopupController>();
        /// <summary>
        /// Open popups in the order they were shown. The last one is activePopup.
        /// </summary>
        private List<IPopupController> showingPopups = new List<IPopupController>();

        /// <summary>
        /// Must be called when a popup appears so that it becomes activePopup. A repeat call leaves
        /// it at its old position instead of moving it to the end.
        /// </summary>
        public void OnPopupShown(IPopupController controller)
        {
            if (!showingPopups.Contains(controller))
            {
                showingPopups.Add(controller);
            }
        }

        private void ShowQueuePopup()
        {
            // Does nothing while a popup is active, and OnPopupHide calls back here when that
            // popup closes.
            if (activePopup == null)
            {
                if (LoadingController.Instance.isLoading)
                {
                    // The handler removes itself before retrying so it runs once per wait. The
                    // retry re-checks every condition, since another blocker may still be up.
                    Action callback = null;
                    callback = () =>
                    {
                        LoadingController.Instance.OnLoadingFinishedEvent -= callback;

                        ShowQueuePopup();
                    };
                    LoadingController.Instance.OnLoadingFinishedEvent += callback;
                }
                else if (GameOverController.Instance.IsShowing || ServiceGameOver.Instance.HasDeathMatchEndPacket)
                {
                    // Waits while the game-over screen shows or a deathmatch end packet is
                    // pending, and retries when game over closes.
                    Action callback = null;
                    callback = () =>
                    {
                        GameOverController.Instance.OnClosedGameOverEvent -= callback;

                    ShowQueuePopup();
                    };
                    GameOverController.Instance.OnClosedGameOverEvent += callback;
                }
                else if (PopupController<EatMe.Mission.QuestCompletePopupController>.Instance.isVisible)
                {
                    // Waits for the quest-complete popup to close before retrying.
                    Action callback = null;
                    callback = () =>
                    {
                        PopupController<EatMe.Mission.QuestCompletePopupController>.Instance.OnQuestCompletePopupClosed -= callback;

                        ShowQueuePopup();
                    };
                    PopupController<EatMe.Mission.QuestCompletePopupController>.Instance.OnQuestCompletePopupClosed += callback;
                }
                else if (popupsToShow.Count > 0)
                {
                    // Shows only the head of the queue; the rest wait until that popup hides.
                    popupsToShow.Dequeue().Show();
                }
            }
        }

        public void QueueOpenPopup(IPopupController controller)
        {
            // A popup already on screen is not queued, and one already in the queue is not queued
            // twice; both cases only log.
            if (!controller.isPopupShown)
            {
                if (!popupsToShow.Contains(controller))
                {
                    popupsToShow.Enqueue(controller);
                    ShowQueuePopup();
                }
                else
                {
                    Debug.LogFormat("QueueOpenPopup - duplicated popup try to queue and show : {0}", controller);
                }
            }
            else
            {
                Debug.LogFormat("QueueOpenPopup - failed to queue and show because it is showing : {0}", controller);
            }
        }

        public void OnPopupHide(IPopupController controller)
        {
            // Only hiding the active, topmost popup advances the queue. Hiding one beneath it just
            // drops it from the list.
            if (activePopup == controller)
            {
                showingPopups.Remove(controller);

                if (popupsToShow.Count > 0)
                {
                    ShowQueuePopup();
                }
            }
            else
            {
                showingPopups.Remove(controller);
            }

            // Fires whenever the list is empty after a hide, including when the hidden controller
            // was never in the list.
            if (showingPopups.Count == 0)
            {
                if (OnAllPopupClosed != null)
                {
                    OnAllPopupClosed();
                }
            }
        }

        /// <summary>
        /// Only affects popups loaded through Open. The type-T component on the cached instance is
        /// told to hide, and the instance stays cached.
        /// </summary>
        public void Close<T>() where T : IPopupController
        {
            if (popupServices.ContainsKey(typeof(T)))
            {
                GameObject popup = popupServices[typeof(T)];
                popup.GetComponent<T>().Hide();
            }
        }

        public void Open<T>() where T : IPopupController
        {
            // Both load paths and the final sibling-index call push the popup to the end of the
            // child list. In Unity UI the last sibling draws on top.
            int lastSiblingIndex = transform.childCount;
            // The first open of a type loads and caches its prefab, and later opens reuse that
            // instance.
            if (!popupServices.ContainsKey(typeof(T)))
            {
                LoadFromResource<T>();
            }
            else
            {
                LoadFromDictionary<T>();
            }
            popupServices[typeof(T)].transform.SetSiblingIndex(lastSiblingIndex + 1);
        }

        private void LoadFromResource<T>()
        {
            // The path is the folder plus the type's simple name, for example
            // Popup/DisconnectPopupController for T = DisconnectPopupController.
            string path = RESOURCE_PATH + typeof(T).Name;
            var prefab = Resources.Load(path, typeof(UnityEngine.Object));
            GameObject popup = Instantiate(prefab) as GameObject;

            // If the instantiated object is not a GameObject, nothing is parented or cached.
            if (popup == null)
            {
                return;
            }

            // SetParent keeps world position by default, so local position and scale are reset
            // afterwards. With sizeDelta zero, the rect matches its anchors.
            popup.transform.SetParent(transform);
            popup.transform.SetSiblingIndex(transform.childCount);
            var rt = popup.GetComponent<RectTransform>();
            popup.transform.localPosition = Vector3.zero;
            popup.transform.localScale = Vector3.one;
            rt.sizeDelta = Vector2.zero;
            rt.anchoredPosition = Vector2.zero;

            popupServices.Add(typeof(T), popup);
        }

        private void LoadFromDictionary<T>()
        {
            GameObject popup = popupServices[typeof(T)];
            popup.transform.SetSiblingIndex(transform.childCount);
        }

        public void HideDisconnectionPopup()
        {
            PopupController<DisconnectPopupController>.Instance.Hide();
        }

        /// <summary>
        /// Skipped while the can't-connect message is up, so the retry-or-quit question stays
        /// visible.
        /// </summary>
        public void ShowDisconnectionPopup()
        {
            if (isCantConnectPopupShowing)
            {
                Debug.Log("#auth Cant connect popup is visible, not showing disconnect popup");
            }
            else
            {
                ShowDisconnectPopupForcefully();
            }
        }

        public void ShowCantConnectPopup(string msg)
        {
            // Only one can't-connect question at a time. Retry clears the flag, shows the
            // disconnect popup if still disconnected, and starts a new login. Quit clears the flag
            // and exits the application.
            if (!isCantConnectPopupShowing)
            {
                isCantConnectPopupShowing = true;
                PopupController<DisconnectPopupController>.Instance.Hide();
                PopupController<GenericPopupController>.Instance.ShowQuestion(LanguageManager.Instance.GetTextValue("GenericPopup_CantConnectTitle"),
                    msg,
                    LanguageManager.Instance.GetTextValue("Button_Retry"),
                    LanguageManager.Instance.GetTextValue("Button_Quit"),
                    () =>
                    {
                        isCantConnectPopupShowing = false;
                        ShowDisconnectionPopup();
                        MonoSingleton<BranoVex.Auth.LoginService>.Instance.Login();
                    },
                    () =>
                    {
                        isCantConnectPopupShowing = false;
                        Application.Quit();
                    });
            }
        }

        public void ShowLostAuthenticationWithFacebookPopup()
        {
            // Sets the same flag as the can't-connect popup, so other disconnect requests stay
            // suppressed. The login button shows the disconnect popup directly, bypassing that
            // check, and the flag stays set until HideCantConnectPopup.
            isCantConnectPopupShowing = true;
            PopupController<DisconnectPopupController>.Instance.Hide();
            string subject = LanguageManager.Instance.GetTextValue("Facebook.Unauthenticated.Subject");
            string message = LanguageManager.Instance.GetTextValue("Facebook.Unauthenticated.Message");
            string loginStr = LanguageManager.Instance.GetTextValue("Facebook.Login");
            PopupController<GenericPopupController>.Instance.ShowMessage(subject, message, loginStr, () =>
            {
                isTryingToLoginToFacebook = true;
                PopupController<DisconnectPopupController>.Instance.Show();
                Singleton<EatMe.WebGL.WebGLService>.Instance.PopupLoginFacebook();
            });
        }


        public void HideCantConnectPopup()
        {
            // Hides the generic popup only when the flag says one of these messages is up, then
            // clears the flag.
            if (isCantConnectPopupShowing)
            {
                PopupController<GenericPopupController>.Instance.Hide();
                isCantConnectPopupShowing = false;
            }
        }

        private void ShowDisconnectPopupForcefully()
        {
            // Shown only if not already visible and the master server connection is down.
            if (!PopupController<DisconnectPopupController>.Instance.isVisible
                && !Server.INSTANCE.IsMasterConnected())
            {
                PopupController<DisconnectPopupController>.Instance.Show();
            }
            else
            {
                Debug.Log("Can't show disconnection popup because still connected!");
            }
        }

        private bool IsActivePopupAllowedHideByBackButton(params Type[] notAllowedType)
        {
            // True when the active popup's type matches none of the given types. activePopup must
            // not be null here.
            return Array.TrueForAll(notAllowedType, type => activePopup.GetType() != type);
        }

        /// <summary>
        /// Disconnect and quest-complete popups cannot be closed with the back button. Call only
        /// while a popup is active.
        /// </summary>
        public bool IsAllowToHideActivePopup()
        {
            Type[] notAllowedType =
            {
                typeof(DisconnectPopupController),
                typeof(EatMe.Mission.QuestCompletePopupController)
            };
            return IsActivePopupAllowedHideByBackButton(notAllowedType);
        }

        public void ExecuteActivePopupAndroidBackButton()
        {
            // With no popup open, the back button press is ignored here.
            if (activePopup != null)
            {
                activePopup.OnAndroidBackButtonClicked();
            }
        }
    }
}
