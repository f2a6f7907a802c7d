/*
 * Sizes a horizontal GridLayoutGroup's RectTransform to fit all its cells and gaps, optionally
 * adding extra width when EnableEdgeItemInCenter is set. Start measures the available width, from
 * the parent rect or from the canvas reference height times the screen aspect, marks the component
 * ready and sizes it once. Later UpdateWidth calls resize it after children change; calls before
 * Start only log a warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridAutoWidth : MonoBehaviour
{
    public bool EnableEdgeItemInCenter;

    private CanvasScaler canvasScaler;
    private float canvasWidth;
    private float canvasHeight;
    private float screenRatio;
    private float gridWidth;

    private GridLayoutGroup myGrid;
    private RectTransform myRectTransform;
    private RectTransform parentRectTransform;
    private bool isInited;

    public float rectWidth { get { return gridWidth; } }
    public float gridSpacing { get { return myGrid.cellSize.x + myGrid.spacing.x; } }
    public RectTransform rectTransform { get { return myRectTransform; } }

    /// <summary>
    /// Counts only children active in the hierarchy, whereas UpdateWidth sizes for every child,
    /// inactive ones included.
    /// </summary>
    public int Length
    {
        get
        {
            int length = 0;
            for(int i=0; i<transform.childCount; ++i)
            {
                if (transform.GetChild(i).gameObject.activeInHierarchy)
                    ++length;
            }
            return length;
        }
    }

    void Start()
    {
        screenRatio = (float)Screen.width/Screen.height;
        canvasScaler = GetComponentInParent<CanvasScaler>();
        parentRectTransform = transform.parent != null ? transform.parent as RectTransform : null;
        if (parentRectTransform == null)
        {
            canvasHeight = canvasScaler.referenceResolution.y;
            // Without a parent rect, the width is derived from the reference height, e.g. 720 ×
            // 16/9 = 1280.
            canvasWidth = canvasScaler.referenceResolution.y*screenRatio;
        }
        else
        {
            canvasHeight = parentRectTransform.rect.height;
            canvasWidth = parentRectTransform.rect.width;
        }
        
        myGrid = GetComponent<GridLayoutGroup>();
        myRectTransform = transform as RectTransform;
        isInited = true;
        UpdateWidth();
    }

    public void UpdateWidth()
    {
        if (!isInited)
        {
            Debug.LogWarning("Trying to UpdateWidth but it is not inited yet");
            return;
        }

        var length = transform.childCount;
        float itemWidth = myGrid.cellSize.x*length;
        // Counts one gap per child plus one more, e.g. 4 cells of 200 with spacing 20 give 800 +
        // 100 = 900.
        float spacingWidth = myGrid.spacing.x*(length + 1);
        float edgeItemInCenterWidth = EnableEdgeItemInCenter ? GetExtraEmptySpace() : 0;

        float totalWidth = itemWidth + spacingWidth + edgeItemInCenterWidth;
        gridWidth = totalWidth;
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, gridWidth);

        // Disabling and re-enabling the grid makes it lay out its cells again at the new width.
        myGrid.enabled = false;
        myGrid.enabled = true;
    }

    private float GetExtraEmptySpace()
    {
        var cellWidth = myGrid.cellSize.x + myGrid.spacing.x;
        // Pads by twice the whole cells that fit across the canvas, e.g. 1280 / 220 floors to 5,
        // giving 5 × 2 × 220 = 2200.
        int itemCountPerScreen = Mathf.FloorToInt(canvasWidth/cellWidth);
        return itemCountPerScreen*2*cellWidth;
    }
}
