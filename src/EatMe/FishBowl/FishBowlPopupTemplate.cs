/*
 * Wraps one fish bowl as a read-only model for the popup view: each property reads the bowl or a
 * service when accessed instead of storing a value, so the view sees current state on every read.
 * IsAbleToForceOpenByWatchVideo combines the other checks into the rule for the ad speed-up.
 */
using Calleza.Packets;
using Calleza.Enums;
using EatMe.Config;
using EatMe.Scripts.Util;
using BranoVex.Util;
using EatMe.GameData;

namespace EatMe.FishBowl
{
    public struct FishBowlPopupTemplate
    {
        /// <summary>
        /// Every property dereferences this bowl, so instances must come from the constructor; a
        /// default instance holds no bowl.
        /// </summary>
        private readonly FishBowl fishBowl;

        public FishBowlPopupTemplate(FishBowl bowl)
        {
            fishBowl = bowl;
        }

        public FishBowlSlotState fishBowlSlotState
        {
            get { return fishBowl.State; }
        }

        public FishBowlTemplate template
        {
            get { return fishBowl.Template; }
        }

        public bool tooManyUnlocksInProgress
        {
            get { return BranoVex.Util.Singleton<FishBowlService>.Instance.TooManyUnlocksInProgress(); }
        }

        public bool doubleUnlockActive
        {
            get
            {
                return BranoVex.Util.Singleton<FishBowlService>.Instance.DoubleUnlockActive;
            }
        }

        public int costToForceOpen
        {
            get
            {
                return BranoVex.Util.Singleton<FishBowlService>.Instance.GetCostToForceOpen(fishBowl);
            }
        }

        /// <summary>
        /// Recomputes the cost through costToForceOpen on each read.
        /// </summary>
        public bool hasEnoughToForceOpen
        {
            get
            {
                return BranoVex.Util.Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency(costToForceOpen);
            }
        }

        /// <summary>
        /// Requires both an unlocking bowl and the bowl's own speed-up flag.
        /// </summary>
        public bool IsWatchVideoAvailable
        {
            get
            {
                if (fishBowlSlotState != FishBowlSlotState.UNLOCKING ||
                fishBowl.IsWatchVideoSpeedupAvailable == false)
                {
                    return false;
                }

                return true;
            }
        }

        public bool IsFreeToOpen
        {
            get
            {
                return fishBowl.IsFreeToOpen;
            }
        }

        public int TimeLeftUntilUnlockSec
        {
            get
            {
                return fishBowl.TimeLeftUntilUnlockInSec;
            }
        }

        private int TimeLeftUntilUnlockMins
        {
            // Integer division truncates, so 119 seconds count as 1 minute.
            get { return (TimeLeftUntilUnlockSec / 60); }
        }

        /// <summary>
        /// Allowed only when an unlocking bowl offers the video, is not free to open, and its
        /// remaining whole minutes do not exceed the configured speed-up amount; with a configured
        /// 30, 1850 seconds gives 30 minutes and passes, while 1860 gives 31 and fails.
        /// </summary>
        public bool IsAbleToForceOpenByWatchVideo
        {
            get
            {
                if (IsWatchVideoAvailable == false)
                {
                    return false;
                }

                if (IsFreeToOpen)
                {
                    return false;
                }

                if (TimeLeftUntilUnlockMins > MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.BOWL_SPEED_UP_AMOUNT_MINS))
                {
                    return false;
                }

                return true;
            }
        }
    } // end of (struct) FishBowlPopupTemplate
}
