/*
 * Each frame this places a UI element on the edge of a box the size of the canvas. Its direction
 * is the top-down bearing from cube1 to cube2, with world x and z mapped to x and y.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public RectTransform canvas;
    public Transform cube1;
    public Transform cube2;

    Vector3 direction;
    Vector2 size;
    RectTransform tf;
    float time;
    void Start()
    {
        size = canvas.sizeDelta;
        tf = transform as RectTransform;
    }

    void Update()
    {
        direction = (cube2.position - cube1.position).normalized;
        // The result is not normalised again, so a direction with height shrinks before scaling.
        direction = new Vector3(direction.x, direction.z, 0);
        Move(direction);
    }

    float step = 1f;
    float dis;
    void Move(Vector3 dir)
    {

        dis = Mathf.Sqrt(Mathf.Pow(size.x / 2, 2) + Mathf.Pow(size.y / 2, 2));
        var pos = dir * dis;

        // Example: an 800×600 canvas gives a half-diagonal of 500. For dir (1,0) the loop steps
        // down to 400, the half-width, after 100 iterations.
        while (Mathf.Abs(pos.x) > size.x / 2 || Mathf.Abs(pos.y) > size.y / 2)
        {

            dis -= step;
            pos = dir * dis;
        }
        // The element is shifted by half its own size.
        transform.localPosition = new Vector3(pos.x - tf.sizeDelta.x / 2, pos.y - tf.sizeDelta.y / 2);

    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawLine(Vector3.zero, direction * 1334);
    }

}
