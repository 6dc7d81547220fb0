using UnityEngine;
using System.Xml.Serialization;

//Generic base class for states
public abstract class State<T> : ScriptableObject
{
    //Called the first time the state is used on a state machine.
    public abstract void Init(T master);
    //Called right after the state is selected to become the new current state.
    public abstract void Enter(T master);
    //Called on Update Tick
    public abstract void Execute(T master); 
    //Called on FixedUpdate Tick
    public abstract void ExecuteFixed(T master); 
    //Called on LateUpdate Tick
    public abstract void ExecuteLate(T master);
    //Called whenever the state changes.
    public abstract void Exit(T master); 

}
