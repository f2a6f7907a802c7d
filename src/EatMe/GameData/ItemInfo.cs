/*
 * Holds one inventory entry built from an item packet. The template id packs two values: its last
 * decimal digit becomes the rarity and the digits before it become the item id. After construction
 * only the amount can change, through UpdateAmount.
 */
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;

namespace EatMe.GameData {
	public class ItemInfo {
		public readonly short TemplateId;
		public readonly short RankPoints;
		public readonly Rarity ItemRarity;
		public readonly short ItemId;

		public ItemInfo(SM_ITEM_INFO packet) {
			TemplateId = packet.templateId;
			RankPoints = packet.rankPoints;
			Amount = packet.amount;
			// TemplateId / 10 is already integer division, so a template id of 1234 gives an
			// ItemId of 123 and a rarity value of 4.
			ItemId = (short) Mathf.FloorToInt(TemplateId / 10);
			ItemRarity = (Rarity) (TemplateId % 10);
		}

		public short Amount { get; private set; }

		public void UpdateAmount(short amount) {
			Amount = amount;
		}

		public override string ToString()
		{
			return string.Format("[ItemInfo: TemplateId={0} | ItemId={1} | ItemRarity={2} | RankPoints={3} | Amount={4}]", TemplateId, ItemId, ItemRarity, RankPoints, Amount);
		}
	}
}
