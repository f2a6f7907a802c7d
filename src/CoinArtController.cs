/*
 * Shows or hides, as one unit, every SpriteRenderer found under this object when it wakes, so a
 * single coin variant's art can be toggled together.
 */
using UnityEngine;

public class CoinArtController : MonoBehaviour
{
    public byte CoinType;
    private SpriteRenderer[] spritesRenderer;

    private void Awake()
    {
        spritesRenderer = GetComponentsInChildren<SpriteRenderer>();
    }

    public void SetCoinSpritesEnable(bool enabled)
    {
        foreach (SpriteRenderer spriteRenderer in spritesRenderer)
        {
            spriteRenderer.enabled = enabled;
        }
    }
}
