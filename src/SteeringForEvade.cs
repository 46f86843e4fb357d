using UnityEngine;

/// <summary>
/// Produces a steering force away from where the target Vehicle will be, predicting its position
/// from the current gap and both speeds.
/// </summary>
public class SteeringForEvade : Steering
{
    public GameObject target;

    Vector3 desiredVelocity;
    Vehicle m_vehicle;
    /// <summary>
    /// Copied once in Start, so later changes to the vehicle's maxSpeed are not seen here.
    /// </summary>
    float maxSpeed;

    void Start()
    {
        m_vehicle = GetComponent<Vehicle>();
        maxSpeed = m_vehicle.maxSpeed;
    }

    public override Vector3 Force()
    {
        Vector3 toTarget = target.transform.position - transform.position;
        // Time to close the gap at combined speed, e.g. distance 10, maxSpeed 3, target speed 2
        // gives 2 seconds.
        float lookAheadTime = toTarget.magnitude / (maxSpeed + target.GetComponent<Vehicle>().velocity.magnitude);

        // Points away from the predicted target position at full speed; the returned force is the
        // change from the current velocity.
        desiredVelocity = (transform.position - (target.transform.position + target.GetComponent<Vehicle>().velocity * lookAheadTime)).normalized * maxSpeed;
        return (desiredVelocity - m_vehicle.velocity);
    }
}
