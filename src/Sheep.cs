/*
 * Builds one state machine per sheep, with wander, return-to-head and flee states. All three share
 * this transform, the head reference and the type. Update steps the current state unless a
 * collision is active. During a collision the sheep moves toward the touched object at 5 units per
 * second until two seconds after contact ends.
 */
using UnityEngine;

public class Sheep : MonoBehaviour
{
    private FSMSystem fsm;
    public SheepType type;
    public Transform head;
    bool isCollision;

    GameObject target;

    void Awake()
    {
        // The machine exists from Awake, while its states are built in Start from the inspector
        // fields.
        fsm = new FSMSystem();
    }

    private void Start()
    {
        isCollision = false;
        FollowWalkState followWalkState = new FollowWalkState(StateID.FollowWalk, transform, head, type);
        // The flee state is registered as LostWalk and the return state as IntoFollow, so these
        // transition targets use those IDs.
        followWalkState.AddTransition(Transition.SawPlayer, StateID.LostWalk);
        followWalkState.AddTransition(Transition.LostBoss, StateID.IntoFollow);

        LostBoss lostBoss = new LostBoss(StateID.IntoFollow, transform, head, type);
        lostBoss.AddTransition(Transition.SawBoss, StateID.FollowWalk);

        SawPlayer sawPlayer = new SawPlayer(StateID.LostWalk, transform, Dog.instance.transform, type);
        sawPlayer.AddTransition(Transition.LostPlayer, StateID.FollowWalk);

        // The order of registration does not matter here, because Start below names the first
        // state explicitly.
        fsm.AddState(sawPlayer);
        fsm.AddState(lostBoss);
        fsm.AddState(followWalkState);

        fsm.Start(StateID.FollowWalk);
    }


    void Update()
    {
        switch (type)
        {
            case SheepType.head:
                DrawTool.DrawCircle(transform, transform.position, 9f);
                break;
            case SheepType.Bighead:
                break;
            case SheepType.normal:
                break;
        }
        if (!isCollision)
        {
            fsm.CurrentState.DoUpdate();
        }
        // Movement through the state machine is suspended, so no state transition happens while
        // pushed.
        if (isCollision && target != null)
        {
            var dir = target.transform.position - transform.position;
            transform.position += dir.normalized * 5 * Time.deltaTime;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        isCollision = true;
        target = collision.gameObject;
        // Cancelling a pending CancelMove stops an earlier exit's timer from ending this new
        // contact early.
        CancelInvoke("CancelMove");
    }

    private void OnCollisionExit(Collision collision)
    {
        // Invoke by name calls CancelMove two seconds later unless another contact cancels it
        // first.
        Invoke("CancelMove", 2f);
    }

    void CancelMove()
    {
        isCollision = false;
        target = null;
    }
}
