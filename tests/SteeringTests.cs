/*
 * Checks that an evader capped at speed 4 gets more than 4 units clear of a target driving
 * straight at it at speed 2, and ends up facing the same way as the target, within 10 degrees of
 * +x.
 */
using UnityEngine;
using Xunit;

public class SteeringTests : Scene
{
    [Fact]
    public void AnEvaderGetsAwayFromATargetComingAtItWithinItsSpeed()
    {
        AILocomotion target = new GameObject("target", typeof(AILocomotion)).GetComponent<AILocomotion>();
        target.maxSpeed = 2;
        target.velocity = new Vector3(2, 0, 0);
        GameObject agent = new GameObject("agent", typeof(AILocomotion), typeof(SteeringForEvade));
        agent.transform.position = new Vector3(3, 0, 0);
        AILocomotion evader = agent.GetComponent<AILocomotion>();
        evader.maxSpeed = 4;
        agent.GetComponent<SteeringForEvade>().target = target.gameObject;
        for (int i = 0; i < 180; i++)
        {
            Host.Frame();
            // The 0.001 margin allows for float rounding in the speed cap, which is checked every
            // frame.
            Assert.True(evader.velocity.magnitude <= 4.001f);
        }
        Assert.True(target.transform.position == new Vector3(6, 0, 0));
        Assert.True(Vector3.Distance(agent.transform.position, target.transform.position) > 4);
        Assert.True(Vector3.Angle(agent.transform.forward, Vector3.right) < 10);
    }
}
