using System.Collections.Generic;

/// <summary>
/// A state of FSMSystem: the transitions it takes and the state each one leads to.
/// </summary>
public abstract class FSMState
{
    public StateID stateID;
    public FSMSystem fsm;
    Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

    public void AddTransition(Transition trans, StateID id)
    {
        map[trans] = id;
    }

    /// <summary>
    /// The state that trans leads to, or false when this state does not take it.
    /// </summary>
    public bool GetOutputState(Transition trans, out StateID id)
    {
        return map.TryGetValue(trans, out id);
    }

    public virtual void DoBeforeEntering()
    {
    }

    public abstract void CheckTransition();

    public abstract void DoUpdate();
}
