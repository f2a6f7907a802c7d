/*
 * Starts the Adjust SDK once as a MonoSingleton, hooks attribution updates to send them on to the
 * analytics service, and stores the Google advertising id when the SDK reports it.
 */
using UnityEngine;
using com.adjust.sdk;
using EatMe.Analytics;
using EatMe.Scripts.Util;
using BranoVex.Util;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Util
{
    [RequireComponent(typeof(Adjust))]
    public class AdjustInitializer : MonoSingleton<AdjustInitializer>
    {
        public string AppTokenAndroid;
        public string AppTokeniOS;

        public string AdId;

        protected override void Awake()
        {
            base.Awake();

            // The Android token is used only on Android; every other platform, the editor
            // included, uses the iOS token. Debug builds report to the sandbox environment.
            AdjustConfig adjustConfig = new AdjustConfig(
                Application.platform == RuntimePlatform.Android ? AppTokenAndroid : AppTokeniOS,
                UnityEngine.Debug.isDebugBuild ? AdjustEnvironment.Sandbox : AdjustEnvironment.Production);

            // The delegate is set before Adjust.start, so attribution arriving after start reaches
            // the handler.
            adjustConfig.attributionChangedDelegate = OnUpdateAttributionDetails;

            Adjust.start(adjustConfig);
            Debug.Log("Adjust is waking up!");

            Adjust.getGoogleAdId((id) =>
            {
                // Filled in asynchronously; until this callback runs, AdId keeps whatever value it
                // had.
                AdId = id;
                Debug.Log("Setting Adjust AD_ID = " + AdId);
            });
        }

        private void OnUpdateAttributionDetails(AdjustAttribution attributionDetails)
        {
            Debug.Log("Received attribution settings from adjust!");
            Singleton<AnalyticsService>.Instance.SendAttributionDetails(
                attributionDetails.network,
                attributionDetails.campaign,
                attributionDetails.adgroup,
                attributionDetails.creative
                );
        }
    }
}
