/*
 * Widens the horizontal spacing of a grid layout on wide screens so columns spread evenly. It runs
 * once in Start and only when the aspect ratio exceeds 1.4. It counts how many cells (with the
 * default offset) fit, then splits the leftover width over the gaps between columns plus the two
 * edges.
 */
using UnityEngine;
using UnityEngine.UI;


public class FishCardGridDynamicSpacing : MonoBehaviour 
{
    public GridLayoutGroup Grid;
    public RectTransform rectTransform;

    // only horizontal is needed for now
    public float defaultWidthOffset = -25f;

	void Start () 
    {
        var ratio = (float)Screen.width / (float)Screen.height;

        if( ratio > 1.4f )
        {
            // For example, width 1000 and cell width 200 give 175 per item, so floor(1000 / 175) =
            // 5 columns and 6 spaces. The extra is floor((1000 - 875) / 6) = 20, so the spacing
            // becomes -25 + 20 = -5.
            var cellSizeWithNormalSpacing = Grid.cellSize + new Vector2(defaultWidthOffset, 0);
            // this functions assumes spacing has at least one space between two items
            var numCols = Mathf.Floor(GetNumOfRow(rectTransform.rect.width, cellSizeWithNormalSpacing.x));
            var possibleSpaces = numCols - 1 + 2;
            var dynamicWidthSpacing = Mathf.Floor((rectTransform.rect.width - (cellSizeWithNormalSpacing.x * numCols)) / possibleSpaces);
            var dynamicSpaces = new Vector2(defaultWidthOffset + dynamicWidthSpacing, 0);
            Grid.spacing = dynamicSpaces;
        }
        
	}
	
    /// <summary>
    /// Divides the width by the per-item width. The caller floors the result.
    /// </summary>
    private float GetNumOfRow(float totalWidth, float itemWidthWithSpacing)
    {
        return totalWidth / itemWidthWithSpacing;
    }
}
