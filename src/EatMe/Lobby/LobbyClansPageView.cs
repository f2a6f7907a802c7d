/*
 * Plain clan page view that only exposes its transform for parenting.
 */
using EatMe.Util;
using UnityEngine;

namespace EatMe.Lobby
{
	public class LobbyClansPageView : BasicView
	{
		public Transform GetTransform()
		{
			return transform;
		}
	}
}
