using System.Collections;
using UnityEngine;

/// <summary>
/// One coin of the HUD's coin animation: flies on a curve from where the coin was eaten to the
/// coin counter, then removes itself.
/// </summary>
public class ControllerCoinFly : MonoBehaviour
{
    private const float FLY_TIME = 0.75f;
    /// <summary>
    /// How far the curve bows out to one side, as a fraction of the flight's length.
    /// </summary>
    private const float CURVE_RATIO = 0.3f;

    /// <summary>
    /// Positions are local to the parent. pathDirection picks the side the curve bows to, so
    /// alternating it keeps successive coins apart.
    /// </summary>
    public void StartFlying(Vector3 from, Vector3 to, bool pathDirection)
    {
        Vector3 line = to - from;
        Vector3 side = new Vector3(-line.y, line.x, 0) * CURVE_RATIO * (pathDirection ? 1 : -1);
        Vector3 control = (from + to) / 2 + side;
        StartCoroutine(Fly(from, control, to));
    }

    private IEnumerator Fly(Vector3 from, Vector3 control, Vector3 to)
    {
        float time = 0;
        while (time < FLY_TIME)
        {
            // Quadratic Bezier curve through the control point.
            float t = time / FLY_TIME;
            transform.localPosition = (1 - t) * (1 - t) * from + 2 * (1 - t) * t * control + t * t * to;
            yield return null;
            time += Time.deltaTime;
        }

        transform.localPosition = to;
        Destroy(gameObject);
    }
}
