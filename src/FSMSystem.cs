using System.Collections.Generic;
using UnityEngine;

public class FSMSystem
{
    Dictionary<StateID, FSMState> states = new Dictionary<StateID, FSMState>();

    public FSMState CurrentState { get; private set; }

    public void AddState(FSMState state)
    {
        state.fsm = this;
        states[state.stateID] = state;
    }

    public void Start(StateID id)
    {
        CurrentState = states[id];
        CurrentState.DoBeforeEntering();
    }

    /// <summary>
    /// Moves to the state that the current one maps trans to; a transition it does not take is logged.
    /// </summary>
    public void PerformTransition(Transition trans)
    {
        StateID id;
        if (!CurrentState.GetOutputState(trans, out id))
        {
            Debug.LogError(CurrentState.stateID + " has no transition " + trans);
            return;
        }
        CurrentState = states[id];
        CurrentState.DoBeforeEntering();
    }
}
