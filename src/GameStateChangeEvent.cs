/*
 * Concrete UnityEvent types for a state change (from, to), an int and a string.
 */
using UnityEngine.Events;

public class GameStateChangeEvent : UnityEvent<GameState, GameState>
{

}

public class IntEvent : UnityEvent<int>
{
}

public class StringEvent : UnityEvent<string>
{
}
