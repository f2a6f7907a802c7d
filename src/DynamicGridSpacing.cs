/*
 * Picks the grid's spacing and cell size once, at Start, from the screen's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicGridSpacing : MonoBehaviour
{
    public GridLayoutGroup Grid;
    public Vector2 FourByThreeSpacing;
    public Vector2 SixteenByTenSpacing;
    public Vector2 SixteenByNineSpacing;

    public Vector2 FourByThreeCellSize;
    public Vector2 SixteenByTenCellSize;
    public Vector2 SixteenByNineCellSize;

    void Start()
    {
        float aspect = (float)Screen.width/(float)Screen.height;
        // For example, 1920x1080 (1.78) uses the 16:9 values, 1280x800 (1.6) uses 16:10, and
        // 1024x768 (1.33) or any portrait screen uses 4:3.
        if(aspect > 1.7f)
        {
            Grid.spacing = SixteenByNineSpacing;
            Grid.cellSize = SixteenByNineCellSize;
        }
        else if(aspect > 1.4f)
        {
            Grid.spacing = SixteenByTenSpacing;
            Grid.cellSize = SixteenByTenCellSize;
        }
        else
        {
            Grid.spacing = FourByThreeSpacing;
            Grid.cellSize = FourByThreeCellSize;
        }
    }
}
