/*
 * Tests the flock's state machine by building lone sheep and a dog with the GameManager disabled,
 * stepping frames and reading each sheep's current state through reflection. The first test takes
 * one follower through following its head, fleeing the dog, returning and being held against a
 * collider. The second drives an FSMSystem by hand to check how transitions are looked up.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class FlockTests : Scene
{
    /// <summary>
    /// Reads the private fsm field by reflection. If that field is renamed, GetField returns null
    /// and the call throws NullReferenceException instead of failing an assertion.
    /// </summary>
    static StateID State(Sheep sheep) => ((FSMSystem)typeof(Sheep).GetField("fsm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sheep)).CurrentState.stateID;

    static Sheep NewSheep(SheepType type, Vector3 position, Transform head)
    {
        Sheep sheep = new GameObject(type.ToString(), typeof(Sheep)).GetComponent<Sheep>();
        sheep.type = type;
        // A null head makes the sheep its own head, which is how the head sheep is built.
        sheep.head = head ?? sheep.transform;
        sheep.transform.position = position;
        return sheep;
    }

    /// <summary>
    /// The state is checked before each frame, so no frame is stepped if the sheep is already
    /// there. It gives up after 600 frames and returns false rather than throwing.
    /// </summary>
    static bool RunUntil(Sheep sheep, StateID state)
    {
        for (int i = 0; i < 600 && State(sheep) != state; i++)
        {
            Host.Frame();
        }
        return State(sheep) == state;
    }

    [Fact]
    public void TheFlockWandersFleesTheDogAndFollowsItsHead()
    {
        new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>().enabled = false;
        Transform dog = new GameObject("Dog", typeof(Dog)).transform;
        dog.position = new Vector3(50, 0, 0);
        Sheep head = NewSheep(SheepType.head, Vector3.up, null);
        Sheep normal = NewSheep(SheepType.normal, new Vector3(0, 0, 3), head.transform);
        Host.Run(1);
        Assert.Equal(1, head.transform.position.y, 3);
        Assert.Equal(StateID.FollowWalk, State(normal));
        Assert.NotEqual(new Vector3(0, 0, 3), normal.transform.position);
        LineRenderer circle = head.GetComponent<LineRenderer>();
        // The head's LineRenderer is expected to be a closed ring of radius about 9, with its
        // first and last points equal.
        Assert.InRange(Vector3.Distance(head.transform.position, circle.GetPosition(0)), 8.9f, 9.1f);
        Assert.True(circle.GetPosition(0) == circle.GetPosition(circle.positionCount - 1));

        // The dog is placed one unit behind the follower on z, so a single frame must switch it to
        // LostWalk.
        Vector3 dogWas = normal.transform.position + new Vector3(0, 0, -1);
        dog.position = dogWas;
        Host.Frame();
        Assert.Equal(StateID.LostWalk, State(normal));
        dog.position = new Vector3(50, 0, 0);
        // With the dog gone, the flight must outlast 1.9 s but end before 3.1 s, carrying the
        // sheep more than 6 units past where the dog stood.
        Host.Run(1.9f);
        Assert.Equal(StateID.LostWalk, State(normal));
        Assert.True(normal.transform.position.z - dogWas.z > 6);
        Host.Run(1.2f);
        Assert.NotEqual(StateID.LostWalk, State(normal));

        head.transform.position = normal.transform.position + new Vector3(15, 0, 0);
        Assert.True(RunUntil(normal, StateID.IntoFollow));
        Assert.True(RunUntil(normal, StateID.FollowWalk));
        Assert.True(Vector3.Distance(normal.transform.position, head.transform.position) < 9);

        // With colliders on both the follower and a post 0.8 units to its side, the dog on the
        // sheep must not cause LostWalk: it stays in FollowWalk within 0.2 of the post.
        normal.gameObject.AddComponent<BoxCollider>();
        GameObject post = new GameObject("post", typeof(BoxCollider));
        post.transform.position = normal.transform.position + new Vector3(0.8f, 0, 0);
        Host.Frame();
        dog.position = normal.transform.position;
        Host.Run(0.5f);
        Assert.Equal(StateID.FollowWalk, State(normal));
        Assert.True(Vector3.Distance(normal.transform.position, post.transform.position) < 0.2f);
        post.transform.position = new Vector3(-50, 0, 0);
        Host.Run(2.1f);
        dog.position = normal.transform.position;
        Host.Frame();
        Assert.Equal(StateID.LostWalk, State(normal));
    }

    [Fact]
    public void ATransitionLeadsToTheStateItWasAddedForAndEntersIt()
    {
        Transform sheep = new GameObject("sheep").transform;
        Transform dog = new GameObject("dog").transform;
        dog.position = new Vector3(-1, 0, 0);
        FSMSystem fsm = new FSMSystem();
        FollowWalkState walk = new FollowWalkState(StateID.FollowWalk, sheep, sheep, SheepType.normal);
        // Only SawPlayer is mapped from FollowWalk, so the LostPlayer request below has no entry
        // and must leave walk current.
        walk.AddTransition(Transition.SawPlayer, StateID.LostWalk);
        SawPlayer flee = new SawPlayer(StateID.LostWalk, sheep, dog, SheepType.normal);
        fsm.AddState(walk);
        fsm.AddState(flee);
        fsm.Start(StateID.FollowWalk);
        fsm.PerformTransition(Transition.LostPlayer);
        Assert.Same(walk, fsm.CurrentState);
        fsm.PerformTransition(Transition.SawPlayer);
        Assert.Same(flee, fsm.CurrentState);
        // With the dog at x = -1, updating the entered state must push the sheep toward positive
        // x.
        fsm.CurrentState.DoUpdate();
        Assert.True(sheep.position.x > 0);
    }
}
