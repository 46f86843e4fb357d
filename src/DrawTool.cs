using UnityEngine;

public static class DrawTool
{
    /// <summary>
    /// Lays a closed circle round center in the ground plane on the object's LineRenderer.
    /// </summary>
    public static void DrawCircle(Transform transform, Vector3 center, float radius)
    {
        LineRenderer line = transform.GetComponent<LineRenderer>();
        if (line == null)
        {
            line = transform.gameObject.AddComponent<LineRenderer>();
        }
        int segments = 36;
        line.positionCount = segments + 1;
        for (int i = 0; i <= segments; i++)
        {
            float angle = 2 * Mathf.PI * i / segments;
            line.SetPosition(i, center + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius);
        }
    }
}
