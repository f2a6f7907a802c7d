/*
 * Pairs a sticker type with its sprite, for lookup by the shop popup.
 */
using System;
using UnityEngine;

[Serializable]
public class IAPStickerConfig
{
    public IAPStickerType Sticker;
    public Sprite Icon;
}
