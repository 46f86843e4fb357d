using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's way in: its checkpoint children in order, the last the gate tagged Done, and the pen.
/// </summary>
public class Finish : MonoBehaviour
{
    public Transform[] points;
    public Transform FinishPoint;

    public void Init()
    {
        FinishPoint = transform.Find("FinishPoint");
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i) != FinishPoint)
            {
                list.Add(transform.GetChild(i));
            }
        }
        points = list.ToArray();
    }
}
