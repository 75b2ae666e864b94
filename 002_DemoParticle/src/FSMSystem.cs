using System.Collections.Generic;
using UnityEngine;

//This class manages the states the FSM can be in as well as the current 
//state.
public class FSMSystem
{
    private List<FSMState> states;

    //Current state information
    private StateID currentStateID;
    public StateID CurrentStateID { get { return currentStateID; } }

    private FSMState currentState;
    public FSMState CurrentState { get { return currentState; } }

    public FSMSystem()
    {
        states = new List<FSMState>();
    }

    //Add a state to the FSMSystem, ensuring no repeats
    public void AddState(FSMState s)
    {
        if (s == null)
        {
            Debug.LogError("Null FSMState");
            return;
        }
        if (states.Count == 0)
        {
            states.Add(s);
            currentState = s;
            currentStateID = s.ID;
            return;
        }
        foreach (FSMState state in states)
        {
            if (state.ID == s.ID)
            {
                Debug.LogError("FSMState already exists");
                return;
            }
        }
        states.Add(s);
    }

    // Remove a state
    public void DeleteState(StateID id)
    {
        if (id == StateID.NullStateID)
        {
            Debug.LogError("Can't delete null state");
            return;
        }
        for (int i = 0; i < states.Count; i++)
        {
            if (states[i].ID == id)
            {
                states.Remove(states[i]);
                return;
            }
        }
        Debug.LogError("Non-existant FSMState");
    }

    //Transition the states and don't forget the callbacks (DoBeforeEntering an/or DoBeforeLeaving)
    //They're useful for situations such as if the Fleeing state was visited again and again
    //on multiple occasions per second.
    //We use the transition system to prevent that, so the fleeing state (in this example) retains
    //all of its past info from the last time it ran
    public void PerformTransition(Transition trans)
    {
        if (trans == Transition.NullTransition)
        {
            Debug.LogError("Attempt to use null transition");
            return;
        }
        StateID id = currentState.GetOutputState(trans);
        if (id == StateID.NullStateID)
        {
            Debug.LogError("Invalid state for transition");
            return;
        }
        currentStateID = id;
        foreach (FSMState state in states)
        {
            if (state.ID == currentStateID)
            {
                currentState.DoBeforeLeaving();

                //changing the current state
                currentState = state;
                currentState.DoBeforeEntering();
                break;
            }
        }
    }
}
