/*
 * Detects the ball entering road pieces and remembers the last three it entered, so touching one
 * of them again does nothing.
 */
using UnityEngine;

public class Road_Trigger : MonoBehaviour
{
    private GameObject[] Target = new GameObject[3];
    public GameManger GM;

    private void OnEnable()
    {
        // The history is kept when the object is re-enabled while GM.Stop is set.
        if (!GM.Stop)
        {
            for (int i = 0; i < Target.Length; i++) Target[i] = null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (GM.GS == GameState.Main && !other.CompareTag("Untagged") && Target[0] != other.gameObject && Target[1] != other.gameObject && Target[2] != other.gameObject)
        {
            if (other.CompareTag("Over"))
            {
                // An "Over" hit starts GM's Over coroutine only while the ball position tween is
                // not running.
                if (!GM.Ball_Position_Tween.enabled) GM.StartCoroutine("Over");
            }
            else
            {
                GM.Ground_Object = other.gameObject;
                GM.My_Road_Up();
                // Shifts the history: [A,B,C] becomes [D,A,B] after D is entered.
                Target[2] = Target[1];
                Target[1] = Target[0];
                Target[0] = other.gameObject;
            }
        }
    }
}
