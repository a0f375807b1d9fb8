/*
 * Game phases; Road_Trigger reacts to hits only while the state is Main.
 */
using UnityEngine;

public enum GameState {
    Start,
    Stop,
    Aid,
    Main,
    Over,
}
