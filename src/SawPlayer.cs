/*
 * Runs the flee state. On entry it fixes the direction from the dog to the sheep, and each frame
 * it moves along it at 3 to 4 units per second. It counts time spent beyond a distance that
 * depends on type, and fires LostPlayer once that time passes a random 2 to 3 second limit.
 */
using UnityEngine;

public class SawPlayer : FSMState
{
    Transform tf;
    Transform player;
    SheepType type;
    Vector3 away;

    float runTime;

    public SawPlayer()
    {
    }

    public SawPlayer(StateID id, Transform tf, Transform player, SheepType type)
    {
        stateID = id;
        this.tf = tf;
        this.player = player;
        this.type = type;
    }

    public override void DoBeforeEntering()
    {
        // The direction is taken once, so the sheep keeps a straight line even if the dog moves.
        away = tf.position - player.position;
        runTime = 0f;
    }

    public override void CheckTransition()
    {
        // Bighead keeps dis at 0, so any separation adds to runTime.
        var dis = 0f;
        if (type == SheepType.normal)
        {
            dis = 5f;
        }
        else if (type == SheepType.head)
        {
            dis = 3f;
        }
        // Frames within dis leave runTime untouched rather than resetting it.
        if (Vector3.Distance(player.position, tf.position) > dis)
        {
            // A new limit is drawn on every check, so the exit time varies even for the same
            // runTime.
            if (runTime > Random.Range(2f, 3f))
            {
                fsm.PerformTransition(Transition.LostPlayer);
                runTime = 0;
            }
            else
            {
                runTime += Time.deltaTime;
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
        Run();
        CheckTransition();
    }

    void Run()
    {
        tf.position += away.normalized * Random.Range(3f, 4f) * Time.deltaTime;
        tf.forward = away.normalized;
    }
}
