/*
 * Runs the wandering state of a sheep. Each frame it either picks a random point up to 3 units
 * away or walks toward the current one, and it fires SawPlayer when the dog comes within a
 * distance set by the sheep's type. Normal sheep run the LostBoss distance check only when a walk
 * reaches its target. The isWalk flag and the target vector are what Move and RandomPos share.
 */
using UnityEngine;

public class FollowWalkState : FSMState
{
    bool isWalk;
    Vector3 target;
    Transform tf;
    Transform head;
    SheepType type;
    float delyTime;

    public FollowWalkState()
    {
    }

    public FollowWalkState(StateID id, Transform tf, Transform head, SheepType type)
    {
        stateID = id;
        this.tf = tf;
        this.head = head;
        this.type = type;
    }

    public override void DoBeforeEntering()
    {
        // Clearing the flag makes the first update after entry pick a new target rather than
        // resume a point chosen earlier.
        isWalk = false;
    }
    public override void CheckTransition()
    {
        // Only normal sheep can leave through LostBoss, and only when more than 9 units separate
        // them from their head.
        if (type == SheepType.normal)
        {
            if (Vector3.Distance(tf.position, head.position) > 9f)
            {
                fsm.PerformTransition(Transition.LostBoss);
            }
        }
    }

    public override void DoUpdate()
    {
        switch (type)
        {
            case SheepType.Bighead:
                break;
            case SheepType.head:
                break;
            case SheepType.normal:
                break;
        }
        if (isWalk)
        {
            Move();
        }
        else
        {
            RandomPos();
        }
        // Bighead keeps dis at 0, so Distance < 0 never holds and it never flees from here.
        var dis = 0f;
        if (type == SheepType.normal)
        {
            dis = 3f;
        }
        else if (type == SheepType.head)
        {
            dis = 5;
        }
        if (Vector3.Distance(tf.position, Dog.instance.transform.position) < dis)
        {
            fsm.PerformTransition(Transition.SawPlayer);
        }
    }

    void Move()
    {
        tf.LookAt(target);
        var dir = target - tf.position;
        // The speed is redrawn every frame, from 0 to 3 units per second.
        tf.position += dir.normalized * Random.Range(0f, 3f) * Time.deltaTime;
        // Snapping onto the target stops the walk from overshooting it and oscillating around it.
        if (Vector3.Distance(tf.position, target) < 0.05f)
        {
            tf.position = target;
            CheckTransition();
            isWalk = false;
        }
    }

    void RandomPos()
    {
        var pos = Random.insideUnitCircle;
        var dir = new Vector3(pos.x, 0f, pos.y);
        target = tf.position + dir.normalized * Random.Range(0f, 3f);
        isWalk = true;
    }
}
