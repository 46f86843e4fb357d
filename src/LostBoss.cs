/*
 * Brings a normal sheep back toward its head. Each frame it turns toward the head, moves 3 to 4
 * units per second, and fires SawBoss once it is close enough.
 */
using UnityEngine;

public class LostBoss : FSMState
{
    Transform tf;
    Transform head;
    SheepType type;

    public LostBoss()
    {
    }

    public LostBoss(StateID id, Transform tf, Transform head, SheepType type)
    {
        stateID = id;
        this.tf = tf;
        this.head = head;
        this.type = type;
    }

    public override void CheckTransition()
    {
        // The threshold is redrawn on every call from 0 to 9. At a gap of 2 units the switch
        // happens on about 7 frames in 9.
        if (Vector3.Distance(tf.position, head.position) < UnityEngine.Random.Range(0f, 9f))
        {
            fsm.PerformTransition(Transition.SawBoss);
        }
    }
    public override void DoUpdate()
    {
        switch (type)
        {
            case SheepType.Bighead:
            case SheepType.head:
                break;
            case SheepType.normal:
                IntoBoss();
                CheckTransition();
                break;
        }
    }

    void IntoBoss()
    {
        tf.LookAt(head);
        var dir = head.position - tf.position;
        tf.position += dir.normalized * Random.Range(3f, 4f) * Time.deltaTime;
    }
}
