/*
 * Decides from a counter persisted in PlayerPrefs when something should be shown. It shows when
 * the counter is a multiple of interval and every extra flag passed to ShouldShow is true; with no
 * flags the flag check passes.
 */
using System.Linq;
using UnityEngine;

namespace BranoVex.Util
{
    public class ShowInterval
    {
        private readonly int interval;
        private readonly string playerPrefKey;

        public ShowInterval(string playerPrefKey, int interval)
        {
            this.interval = interval;
            this.playerPrefKey = playerPrefKey;
        }

        private int Count
        {
            get { return PlayerPrefs.GetInt(playerPrefKey, -1); }
            set { PlayerPrefs.SetInt(playerPrefKey, value); }
        }

        public void IncrementCount()
        {
            // With interval 3 the stored count runs -1, 0, 1, 2, 3, 4, 1, 2, 3, and ShouldShow is
            // true at 0 and 3. An interval of 0 makes ShouldShow throw DivideByZeroException.
            Count = Count > interval ? 1 : Count + 1;
        }

        public bool ShouldShow(params bool[] addArgs)
        {
            return Count%interval == 0 && CheckAdditionalArguments(addArgs);
        }

        private bool CheckAdditionalArguments(params bool[] args)
        {
            if (args.Length > 0)
            {
                return args.ToList().TrueForAll(arg =>
                {
                    const bool expected = true;
                    return arg == expected;
                });
            }
            return true;
        }
    }
}
