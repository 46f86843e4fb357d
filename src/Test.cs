using UnityEngine;

public class Test : MonoBehaviour
{
    public RectTransform canvas;
    public Transform cube1;
    public Transform cube2;

    Vector3 amount;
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
        amount = (cube2.position - cube1.position).normalized;
        // World x/z map to canvas x/y.
        amount = new Vector3(amount.x, amount.z, 0);
        Move(amount);
    }

    float temp = 1f;
    float dis;
    void Move(Vector3 dir)
    {

        // The search starts at the half-diagonal and shrinks by 1 until inside the half-size box.
        // For size 1334x750 and dir (1,0), it goes from about 765 to 667.
        dis = Mathf.Sqrt(Mathf.Pow(size.x / 2, 2) + Mathf.Pow(size.y / 2, 2));
        var dir1 = dir * dis;

        while (Mathf.Abs(dir1.x) > size.x / 2 || Mathf.Abs(dir1.y) > size.y / 2)
        {

            dis -= temp;
            dir1 = dir * dis;
        }
        // Subtracting half of the pointer's own size offsets it.
        transform.localPosition = new Vector3(dir1.x - tf.sizeDelta.x / 2, dir1.y - tf.sizeDelta.y / 2);

    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawLine(Vector3.zero, amount * 1334);
    }

}
