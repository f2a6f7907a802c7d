/*
 * Pairs a product type with an icon sprite and derives its store id from that type.
 */
using System;
using UnityEngine;

[Serializable]
public class IAPItemConfig
{
    public AppProductType ProductType;
    public Sprite Icon;

    public string ProductId
    {
        get
        {
            return string.Format("com.melrorix.eatme.{0}", this.ProductType.ToString().ToLower());
        }
    }
}
