/*
 * Holds one serializable shop product and its derived pricing and purchase checks. The final price
 * is NewPrice when positive, and ItemPrice otherwise. Game-currency prices are shown with a sprite
 * tag and real-money prices in dollars. Affordability is checked against PlayerGameDataService,
 * ticket capacity against config, and skin ownership against FishCollectionService. Many of these
 * members are virtual.
 */
using System;
using UnityEngine;
using Calleza.Enums;
using BranoVex.Util;
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.FishBowl;
using EatMe.Config;
using EatMe.Util;
using EatMe.Scripts.Util;

using EatMe.Tutorial;
using BranoVex;
using EatMe.Popup;

[System.Serializable]
public class ShopItem
{
	const string GAME_CURRENCY_FORMAT = "{0}<sprite={1}>";
	const string REAL_MONEY_FORMAT = "${0:F2}";

	public string ProductId;

	public Calleza.Enums.ProductType itemType;
	public int ItemId;
	public int ItemExtraValue;
	public Calleza.Enums.Rarity ItemRarity;
	public string ItemName;
	public float ItemPrice;
	public CurrencyType PriceCurrency;
	public float NewPrice;
	public float CountMod;
	public short ExtraVal1;
	public short ExtraVal2;
	public short ImageId;
	public bool BestValue;
    public bool IsOnlyAvailOnSale;
    public long SaleId;

	public int FishId {
		get {
			return ExtraVal1;
		}
	}

	public int SkinId {
		get {
			return ExtraVal2;
		}
	}

	public int SkinTypeId {
		get {
			// Eight skin slots per fish, e.g. FishId 3 and SkinId 2 give 26.
			return (FishId * 8) + SkinId;
		}
	}

    public string FishName
	{
		get { return Singleton<FishCollectionService>.Instance.GetCollectedFish(FishId).Name; }
	}

    public bool IsProductAvailable
    {
        // Sale-only items become available only once a nonzero SaleId is set.
        get { return !IsOnlyAvailOnSale || IsOnlyAvailOnSale && SaleId != 0; }
    }

    float FinalPrice{
		get{
			// A NewPrice of 0 or below means no override.
			return NewPrice > 0 ? NewPrice : ItemPrice;
		}
	}

    float PriceDiff
    {
        get{
            return FinalPrice - ItemPrice;
        }
    }

    public virtual float PriceDiscountRatio { 
		get{
			// ItemPrice 10 and NewPrice 7.5 give a diff of -2.5 and a ratio of 0.25. A zero diff
			// returns 0 before the division runs.
			return PriceDiff != 0 ? Mathf.Abs(PriceDiff/ ItemPrice) : 0;
		}
	}

    public virtual string ItemDisplayName{
        get{
            return ItemName;
        }
    }

	public string PriceString{
		get{
            return GetPriceString(FinalPrice);
		}
	}

	public string OriginPriceString{
		get{
            return GetPriceString(ItemPrice);
		}
	}

	public virtual bool IsEnoughPrice{
		get{
			return HasEnoughPrice(FinalPrice);
		}
	}

	public virtual bool CanBuy(){
		// Real money is always buyable; any other currency needs the balance at the final price.
		return PriceCurrency == CurrencyType.REAL_MONEY || IsEnoughPrice;
	}

	public virtual bool IsExceedMaximumCapacity{
		get{
			switch(itemType){
			case ProductType.ITEM:
				if(IsTournamentTicket){
                    int playerTicket = Singleton<PlayerGameDataService>.Instance.GetItemCount(EatMe.Scripts.GameData.PlayerData.TICKET_ITEM_ID);
					int maxTicket = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.MAX_TICKET_COUNT);
					// The extra value is the ticket count the item adds, e.g. 8 owned + 5 > 10 max
					// is over capacity.
					if(playerTicket + ItemExtraValue > maxTicket){
						return true;
					}
				}
				break;
			}
			return false;
		}
	}

	public virtual bool IsPurchasable
	{
		get { return CanBuy() && !IsExceedMaximumCapacity; }
	
	}

	public bool IsTournamentTicket{
		get{
			// Only ITEM products with ItemId 3000 count.
			return itemType == ProductType.ITEM && ItemId == 3000;
		}
	}

	public virtual bool HasEnoughPrice(float price){
		switch(PriceCurrency){
		case CurrencyType.COIN:
			// The casts truncate, so a price of 99.9 checks 99 coins.
			return Singleton<PlayerGameDataService>.Instance.EnoughCoin ((int)price);
		case CurrencyType.DIAMOND:
			return Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency ((long)price);
		case CurrencyType.REAL_MONEY:
			return true;
		}
		// Any other currency is never affordable.
		return false;
	}

    string GetPriceString(float price){
		if(PriceCurrency != CurrencyType.REAL_MONEY) {			
			// The price is floored and the sprite index is the currency enum's int value, e.g.
			// 150.7 shows as 150. Real money prints two decimals, e.g. 4.5 becomes "$4.50".
			return string.Format(GAME_CURRENCY_FORMAT, Mathf.FloorToInt(price), (int)PriceCurrency);
		}
		return string.Format(REAL_MONEY_FORMAT, price); 
	}

	bool CanBuySkin()
	{
		// Non-skin items always pass; a skin needs its fish owned and the skin not yet owned.
		return itemType != ProductType.SKIN || IsFishUnlocked() && !IsSkinAlreadyPurchased();
	}

	public bool IsFishUnlocked()
	{
        UnityEngine.Debug.LogFormat("IsFishUnlocked : {0}", FishId);
		return itemType != ProductType.SKIN || Singleton<FishCollectionService>.Instance.GetCollectedFish(FishId).OwnsFish;
	}

	public bool IsSkinAlreadyPurchased()
	{
		return itemType == ProductType.SKIN && Singleton<FishCollectionService>.Instance.GetCollectedFish(FishId).IsOwnedSkin((sbyte)SkinId);
	}
}//class ShopItem
