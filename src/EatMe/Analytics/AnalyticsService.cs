/*
 * Forwards game events to the GameAnalytics SDK and, for a few, to the game server as packets.
 * Currency methods log Shells and Coins as resource sources or sinks under a fixed item type,
 * merging the source and item id into one item string. Design, progression and custom-dimension
 * methods pass their arguments through with little change. Purchase events reach GameAnalytics
 * only for non-test users in non-debug builds.
 */
using GameAnalyticsSDK;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using BranoVex.Network;
using BranoVex.Util;
using EatMe.Scripts.GameData;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Analytics
{
    public class AnalyticsService : Singleton<AnalyticsService>
    {
        /// <summary>
        /// Sentinel item id: sent as the item type on every resource event, and when given as
        /// itemId it makes FormatItemId return the source alone.
        /// </summary>
        private const string DEFAULT_ITEM_ID = "DEFAULT";
        private const string COINS_RESOURCE = "Coins";
        private const string SHELLS_RESOURCE = "Shells";

        /// <summary>
        /// Unlike the other currency methods, itemId has no default here, so callers must always
        /// pass it.
        /// </summary>
        public void LogDecreaseShells(long amount, string source, string itemId)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, SHELLS_RESOURCE, amount, DEFAULT_ITEM_ID, FormatItemId(source, itemId));
        }

        public void LogIncreaseShells(long amount, string source, string itemId = DEFAULT_ITEM_ID)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, SHELLS_RESOURCE, amount, DEFAULT_ITEM_ID, FormatItemId(source, itemId));
        }

        public void LogDecreaseCoins(long amount, string source, string itemId = DEFAULT_ITEM_ID)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, COINS_RESOURCE, amount, DEFAULT_ITEM_ID, FormatItemId(source, itemId));
        }

        public void LogIncreaseCoins(long amount, string source, string itemId = DEFAULT_ITEM_ID)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, COINS_RESOURCE, amount, DEFAULT_ITEM_ID, FormatItemId(source, itemId));
        }

        /// <summary>
        /// Returns the source alone for the sentinel id, otherwise source and item id joined by a
        /// hyphen. Example: ("Shop", "Pack5") gives "Shop-Pack5", and ("Shop", "DEFAULT") gives
        /// "Shop".
        /// </summary>
        static private string FormatItemId(string source, string itemId)
        {
            return itemId == DEFAULT_ITEM_ID ? source : source + "-" + itemId;
        }

        //ANALYTICS
        public void SendEvent(Calleza.Enums.AnalyticEvent type)
        {
            GameAnalytics.NewDesignEvent(type.ToString());
        }

        public void SendClientAnalyticEvent(Calleza.Enums.ClientAnalyticEvent type)
        {
            GameAnalytics.NewDesignEvent(type.ToString());
        }

        /// <summary>
        /// The event id is the enum name and value joined with a colon, so a value of 3 gives
        /// "Name:3".
        /// </summary>
        public void SendClientAnalyticEvent(Calleza.Enums.ClientAnalyticEvent type, object value)
        {
            GameAnalytics.NewDesignEvent(type + ":" + value);
        }

        /// <summary>
        /// Same colon-joined id, with value sent as the event's numeric value.
        /// </summary>
        public void SendClientEventWithFloatValue(Calleza.Enums.ClientAnalyticEvent type, object subValue, float value)
        {
            GameAnalytics.NewDesignEvent(type + ":" + subValue, value);
        }

        public void SendClientEventWithFloatValue(Calleza.Enums.ClientAnalyticEvent type, float value)
        {
            GameAnalytics.NewDesignEvent(type.ToString(), value);
        }

        /// <summary>
        /// A null value becomes an empty string so that ToString and the event id can be built; the
        /// id then ends in a bare colon.
        /// </summary>
        public void SendEvent(Calleza.Enums.AnalyticEvent type, object value)
        {
            if (value == null)
            {
                value = string.Empty;
            }
            // Among the design-event methods, only this overload also reports to the game server.
            Server.INSTANCE.SendPacket(new CM_CLIENT_EVENT_WITH_VALUE { type = type, value = value.ToString() });

            GameAnalytics.NewDesignEvent(type + ":" + value);
        }

        /// <summary>
        /// amount goes straight to the GameAnalytics business event with currency "USD"; receipt
        /// and signature default to empty strings.
        /// </summary>
        public void SendPurchaseEvent(int amount, string itemId, string location, string receipt = "", string signature = "")
        {
            if (!GameDataContainer.IsTestUser && !UnityEngine.Debug.isDebugBuild)
            {
                Debug.Log("Sending successful analytic event for item id: " + itemId + " referral : " + location);
                GameAnalytics.NewBusinessEventGooglePlay("USD", amount, DEFAULT_ITEM_ID, itemId, location, receipt, signature);
            }
        }

        private static void LogGameAnalyticsEvent(Calleza.Enums.AnalyticEvent type, object value)
        {
            long valueAsLong;
            long.TryParse(value.ToString(), out valueAsLong);
        }

        /// <summary>
        /// Sends the attribution fields to the game server only; nothing goes to GameAnalytics.
        /// </summary>
        public void SendAttributionDetails(string network, string campaign, string adgroup, string creative)
        {
            Server.INSTANCE.SendPacket(new CM_CLIENT_CAMPAIGN_INFO { network = network, campaign = campaign, adgroup = adgroup, creative = creative });
        }

        /// <summary>
        /// Sets GameAnalytics custom dimension 01 for events sent after this call.
        /// </summary>
        public void UpdateDimension01(string value)
        {
            GameAnalytics.SetCustomDimension01(value);
        }

        public void UpdateDimension02(string value)
        {
            GameAnalytics.SetCustomDimension02(value);
        }

        //PROGRESSION
        public void SendProgressionEventWithScore(Calleza.Enums.ClientAnalyticEvent name, string subProgressionName, int score)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, name.ToString(), subProgressionName, score);
        }

        /// <summary>
        /// Starts a progression keyed by raw strings; the third level is optional and defaults to
        /// null.
        /// </summary>
        public void StartEvent(string subProgressionName, string subProgressionName2, string subProgressionName3 = null)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, subProgressionName, subProgressionName2, subProgressionName3);
        }

        /// <summary>
        /// success selects Complete or Fail; the enum name becomes the first progression level.
        /// </summary>
        public void SendProgressionEvent(Calleza.Enums.ClientAnalyticEvent name, string subProgressionName, string subProgressionName2, bool success)
        {
            GameAnalytics.NewProgressionEvent(success ? GAProgressionStatus.Complete : GAProgressionStatus.Fail, name.ToString(), subProgressionName, subProgressionName2);
        }
    }
}
