/*
 * True whenever Unity reports any reachability other than NotReachable.
 */
using UnityEngine;

namespace BranoVex.Network {
	public class NetworkHelper {

		public static bool HasInternetReachability { get { return Application.internetReachability != NetworkReachability.NotReachable; } }
	}
}
