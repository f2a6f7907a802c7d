/*
 * Feeds the clan hat inventory panel with hat lists and turns hat clicks into equip requests. The
 * list comes either from the clans service's HatsReceived event or from a default list built
 * locally by Reset, and both paths go through OnHatsReceived into the view. Initialize must run
 * first, because it wires the view's click callback and the service event and fills the view with
 * the default list.
 */
using Calleza.Packets;
using System;
using EatMe.Scripts.GameData;
using UnityEngine;
using Debug = UnityEngine.Debug;
using BranoVex.Util;
using EatMe.Tutorial;

namespace EatMe.Clans
{

	public class ClanHatInventoryController : Controller<ClanHatInventoryView>, IGetLobbyTutorialAction
	{



		public void SetParent(Transform transform)
		{
			View.transform.SetParent( transform );
		}

		public void SetActive(bool value)
		{
            // Showing highlights the current hat at once. Players in a clan then wait for the
            // service's reply through HatsReceived, while players without a clan get the default
            // list.
            if (value)
            {
                View.Show();
                View.Highlight( GameDataContainer.PlayerData.HatId );

                if (GameDataContainer.PlayerData.HasClan)
                    Singleton<ClansService>.Instance.RequestHats();
                else
                    Reset();
            }
            else
            {
                View.Hide();
                // Hiding also collapses the strip, so the next Show starts from the collapsed
                // state.
                View.Collaspe();
            }

        }

		public ClanHatInventoryController() { }

		public override void Initialize()
		{
			base.Initialize();

			View.HatClicked += SelectHat;
			Singleton<ClansService>.Instance.HatsReceived += OnHatsReceived;

			Reset();

		}

		protected virtual void SelectHat(short id)
		{
			Debug.LogFormat("[Hat Inventory] Hat Selected. (Hat - ID: {0})", id);

			// GetHat returns null for an id the view never received, so this relies on the id
			// having been inserted first.
			if( View.GetHat(id).IsObtained )
			{
				View.Highlight( id );
				Singleton<ClansService>.Instance.EquipHat( id );
			}
			else
			{
				Debug.Log( "==TODO== Tooptip: Locked Hat" );
			}
		}

		public void Reset()
		{
			SM_UNLOCKED_HATS packet = new SM_UNLOCKED_HATS();

			// 14 + 3 gives 17 hats, with ids 0 to 16 assigned from the loop index.
			int totalHatsNumber = 14 + 3;
			packet.hatIds = new short[totalHatsNumber];

			for( int i = 0; i < totalHatsNumber; ++i )
			{
				packet.hatIds[i] = (short)i;
			}

			// A new short array holds default zeros, so this one-entry list marks only hat 0 as
			// obtained.
			packet.unlockedHatIds = new short[1];

			OnHatsReceived( packet );
		}

		protected virtual void OnHatsReceived(SM_UNLOCKED_HATS packet)
		{
			Debug.LogFormat( "[Hat Inventory] Hats Received. (Total: {0}, Unlocked: {1})", packet.hatIds.Length, packet.unlockedHatIds.Length );

			foreach (var id in packet.hatIds)
			{
				// Each hat id is checked by a linear scan of the unlocked list, and a hat counts
				// as obtained only if its id appears there.
				bool obtained = Array.Exists( packet.unlockedHatIds,i => i == id );

				// Insert matches existing entries by id, so a later packet updates entries in
				// place rather than adding duplicates.
				View.Insert( id, obtained );

			}

		}

		public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
		{
			return View.GetLobbyTutorialAction( state );
		}

	}

}
