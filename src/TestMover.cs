/*
 * Moves this object across a square test area from the horizontal and vertical input axes, clamped
 * to plus or minus max on both axes.
 */
using UnityEngine;

public class TestMover : MonoBehaviour
{
    public float worldSize = 300;
    public float speed = 100;

    private float max;
    private float min;

    private Vector3 position;
    private Vector3 moveDir;
    // Use this for initialization
    
    void Start ()
    {
        SetMaxCood(worldSize);
    }
	
	// Update is called once per frame
	void Update ()
    {
        moveDir.x = Input.GetAxis("Horizontal");
        moveDir.y = Input.GetAxis("Vertical");

        // For example, speed 100, axis 1 and a 0.02 s frame move 2 units; the tracked position
        // starts at the origin, not at the transform's scene position.
        position += moveDir * speed * Time.deltaTime;
        position.x = Mathf.Clamp(position.x, min, max);
        position.y = Mathf.Clamp(position.y, min, max);
        transform.position = position;
    }

    public void SetMaxCood(float max)
    {
        this.max = max;
        this.min = -max;
    }
}
