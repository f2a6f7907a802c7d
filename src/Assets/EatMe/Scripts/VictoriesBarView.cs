/*
 * Shows one battle box per battle and ticks the boxes off in order. Initialize builds the grid
 * from the indices 0 to battles-1 and shrinks it for six to ten battles. UpdateBattlesBarView then
 * checks the first boxes one every 0.2 seconds and restarts any sequence that is already running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.EatMe.Scripts
{
  public class VictoriesBarView : GridView<BattleBoxIcon, int>
  {
    private const float CUT_ANIMATION_SPEED = 0.2f;

    /// <summary>
    /// Total battles from Initialize; UpdateItem uses it to find the last two boxes, so it is
    /// assigned before UpdateGrid.
    /// </summary>
    private int battlesCount;

    public void UpdateBattlesBarView( int battles )
    {
      StopAllCoroutines();
      StartCoroutine( UpdateBattlesBarViewRoutine( battles ) );
    }

    protected override void UpdateItem( BattleBoxIcon item, int data )
    {
      item.CheckmarkImage(false);
      // With 5 battles, box 3 gets a pointer image and box 4 gets NoPointerOrPoinerImages; every
      // box starts without a checkmark.
      if ( data == battlesCount - 2 )
      {
        item.PointerImage( true );
      }

      if ( data == battlesCount - 1 )
      {
        item.NoPointerOrPoinerImages();
      }
    }

    public void Initialize( int battles )
    {
      battlesCount = battles;
      int[] battleItemCount = new int[battles];

      for ( int i = 0; i < battles; i++ )
      {
        battleItemCount[i] = i;
      }
      UpdateGrid( battleItemCount );
      // Six to ten boxes scale the grid down, from 0.8 at six to 0.475 at ten; any other count,
      // including more than ten, keeps scale 1.
      switch ( battles )
      {
        case 6:
          grid.transform.localScale = new Vector3(0.8f, 0.8f);
          break;
        case 7:
          grid.transform.localScale = new Vector3(0.675f, 0.675f);
          break;
        case 8:
          grid.transform.localScale = new Vector3(0.6f, 0.6f);
          break;
        case 9:
          grid.transform.localScale = new Vector3(0.525f, 0.525f);
          break;
        case 10:
          grid.transform.localScale = new Vector3(0.475f,0.475f);
          break;
        default:
          grid.transform.localScale = new Vector3(1f, 1f);
          break;
      }
    }

    private IEnumerator UpdateBattlesBarViewRoutine( int battles )
    {
      for ( int i = 0; i < battles; i++ )
      {
        list[i].CheckmarkImage( true );
        yield return new WaitForSeconds( CUT_ANIMATION_SPEED );
      }
    }
  }
}
