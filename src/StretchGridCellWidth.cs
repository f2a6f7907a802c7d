/*
 * Makes each grid cell as wide as the given rect while keeping the cell height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StretchGridCellWidth : MonoBehaviour
{
    public GridLayoutGroup Grid;
    public RectTransform rectTransform;

    private void Start()
    {
        StartCoroutine(UpdateCellSize());
    }

    private IEnumerator UpdateCellSize()
    {
        // Waiting until the end of the first frame lets layout set rect.width before it is read.
        yield return new WaitForEndOfFrame();
        Grid.cellSize = new Vector2(rectTransform.rect.width, Grid.cellSize.y);
    }
}
