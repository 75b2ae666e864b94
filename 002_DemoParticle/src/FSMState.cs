using System.Collections.Generic;
using UnityEngine;

//Transitions describe inputs to the FSM, while StateID describes the
//states of the FSM. Both are provided as enums but can be customized 
//if needed.

public enum Transition
{
    NullTransition = 0, // Use this transition to represent a non-existing transition in your system
}

public enum StateID
{
    NullStateID = 0, // Use this ID to represent a non-existing State in your system
    SeekState,
}

public abstract class FSMState
{
    protected StateID stateID;
    public StateID ID { get { return stateID; } }

    protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

    // Add a transition & state the FSM should go to if that transition is detected
    // Ex: Current.AddTransition(Transitions.Foo, IDs.Bar);
    public void AddTransition(Transition trans, StateID id)
    {
        if (trans == Transition.NullTransition || id == StateID.NullStateID)
        {
            Debug.LogError("Null FSM transition or state");
            return;
        }
        if (map.ContainsKey(trans))
        {
            Debug.LogError("FSM state already has" + trans.ToString() + "as a transition");
            return;
        }

        map.Add(trans, id);
    }

    // Remove a transition from this state
    public void DeleteTransition(Transition trans)
    {
        if (trans == Transition.NullTransition)
        {
            Debug.LogError("Attempt to remove null transition");
            return;
        }
        if (map.ContainsKey(trans))
        {
            map.Remove(trans);
            return;
        }
        Debug.LogError("Non-existant transition");
    }

    //Get the state based on the transition provided.
    //Anything other than a transition within the state returns NullStateID
    public StateID GetOutputState(Transition trans)
    {
        if (map.ContainsKey(trans))
        {
            return map[trans];
        }
        return StateID.NullStateID;
    }

    //Do before entering new state
    public virtual void DoBeforeEntering() { }

    //Do before leaving the current state (and going to a new state)
    public virtual void DoBeforeLeaving() { }
}
