using UnityEngine;

/// <summary>
/// An agent moved by the steering forces of its Steering components, each by its weight.
/// </summary>
public class Vehicle : MonoBehaviour
{
    Steering[] steerings;

    public Vector3 velocity;
    public float maxSpeed = 10f;
    public float sqrMaxSpeed;
    public Vector3 acceleration;
    public bool isPlaner = true;
    public float damping = 0.9f;

    protected void Start()
    {
        sqrMaxSpeed = maxSpeed * maxSpeed;
        steerings = GetComponents<Steering>();
    }

    void Update()
    {
        acceleration = Vector3.zero;
        foreach (Steering steering in steerings)
        {
            acceleration += steering.Force() * steering.weight;
        }
    }
}
