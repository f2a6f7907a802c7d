/*
 * Keeps one pooled row per item id in the clan upgrade inventory list, and builds rows from a
 * template only when no reusable row is free. Insert looks for a row by id, then for a reusable
 * row, and only then instantiates a new one. A positive quantity shows the row; zero or less
 * recycles it. Each row's click is passed on through ItemClicked, with the row's transform as
 * sender. Awake must run before Clear or Insert, since it creates the row list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using EatMe.Util;

namespace EatMe.Clans {
	public class ClanUpgradeInventoryView : BasicView {
		[SerializeField]
		private Text
			subjectValue;

		[SerializeField]
		private Text
			dontHaveAnyItemsLabel;

		[SerializeField]
		private Transform
			simpleItemsParent;

		[SerializeField]
		private GameObject
			simpleItemViewTemplate;

		List<ClanSimpleItemView>
			simpleItemViews;

		public event Action<object, Int16>
			ItemClicked;

		void Awake () {
			simpleItemViews = new List<ClanSimpleItemView>();
		}

		public void Clear () {
			// Rows are recycled, not destroyed, and stay in the list for later inserts to reuse.
			simpleItemViews.ForEach(v => v.Recycle());
			dontHaveAnyItemsLabel.enabled = true;
		}

		[ContextMenu("Fake Update Item")]
		public void Fake_UpdateItem () {
			Insert(-1, -1);
		}

		public void Insert (Int16 itemId, Int16 quantity) {
			var simpleItemView = simpleItemViews.Find(v => v.id == itemId);
			
			// An id not yet in the list takes over a reusable row, or a new one, and is given that
			// id.
			if (simpleItemView == default(ClanSimpleItemView)) {
				Debug.LogFormat("[Upgrade Inventory] Insert Simple Item. (Item - ID: {0}, Quantity: {1})", itemId, quantity);
				
				simpleItemView = simpleItemViews.Find(v => v.IsReusable);
				
				if (simpleItemView == default(ClanSimpleItemView)) {
					var obj = Instantiate(simpleItemViewTemplate) as GameObject;
					obj.transform.SetParent(simpleItemsParent, false);
					simpleItemView = obj.GetComponent<ClanSimpleItemView>();
					simpleItemViews.Add(simpleItemView);
				}

				simpleItemView.id = itemId; 
			} else  {
				Debug.LogFormat("[Upgrade Inventory] Update Simple Item. (Item - ID: {0}, Quantity: {1})", itemId, quantity);
			}

			simpleItemView.quantity = quantity;
			
			if (quantity > 0)
				simpleItemView.Reuse();
			else
				simpleItemView.Recycle();

			// TrueForAll is true on an empty list, so the label also shows before any row exists.
			dontHaveAnyItemsLabel.enabled = simpleItemViews.TrueForAll(v => v.IsReusable);

			// The handler is replaced on every call, so a reused row no longer reports its
			// previous item.
			simpleItemView.OnClickedEvent = () => { 
				OnItemClicked(simpleItemView.transform, itemId);
			};
		}

		protected void OnItemClicked (object sender, Int16 itemId) {
			if (ItemClicked != null) {
				ItemClicked.Invoke (sender, itemId);
			}
		}
	}
}
