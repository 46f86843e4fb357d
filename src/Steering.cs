using UnityEngine;

/// <summary>
/// Base for steering behaviours: a weight and a force defaulting to zero.
/// </summary>
public abstract class Steering : MonoBehaviour
{
    public float weight = 1.0f;

    void Start()
    {

    }

    void Update()
    {

    }

    public virtual Vector3 Force()
    {
        return new Vector3(0.0f, 0.0f, 0.0f);
    }
}
