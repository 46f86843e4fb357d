/*
 * Moves a Vehicle each physics step. It adds acceleration to velocity, caps the speed, optionally
 * keeps the motion flat, and applies the move through whichever mover is present:
 * CharacterController, a non-kinematic Rigidbody, or the transform itself. It then turns the
 * facing toward the velocity.
 */
using UnityEngine;

public class AILocomotion : Vehicle
{
    CharacterController controller;
    Rigidbody rig;
    Vector3 moveDis;


    /// <summary>
    /// Looks up the mover components before the base initialization runs; either may be null.
    /// </summary>
    void Start()
    {
        controller = GetComponent<CharacterController>();

        rig = GetComponent<Rigidbody>();

        moveDis = new Vector3(0.0f, 0.0f, 0.0f);

        base.Start();
    }

    void FixedUpdate()
    {
        velocity += acceleration * Time.fixedDeltaTime;
        // Squared magnitudes are compared so no square root is needed; over the cap, (6,8,0) with
        // maxSpeed 5 becomes (3,4,0).
        if (velocity.sqrMagnitude > sqrMaxSpeed)
        {
            velocity = velocity.normalized * maxSpeed;
        }

        moveDis = velocity * Time.fixedDeltaTime;

        if (isPlaner == true)
        {
            velocity.y = 0.0f;
            moveDis.y = 0.0f;
        }


        if (controller != null)
        {
            // SimpleMove takes a per-second velocity and applies gravity itself, so it gets
            // velocity rather than moveDis.
            controller.SimpleMove(velocity);
        }
        else if (rig == null || rig.isKinematic == true)
        {
            transform.position = transform.position + moveDis;
        }
        else
        {
            rig.MovePosition(rig.position + moveDis);
        }



        // Near-zero speed is skipped so the facing is never slerped toward a zero vector.
        if (velocity.sqrMagnitude > 0.00001f)
        {
            // Inside FixedUpdate Unity reports Time.deltaTime as the fixed step, so damping scales
            // the turn per physics tick.
            Vector3 newForward = Vector3.Slerp(transform.forward, velocity, damping * Time.deltaTime);

            if (isPlaner == true)
            {
                newForward.y = 0.0f;
            }

            transform.forward = newForward;
        }
    }
}
