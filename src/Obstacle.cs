/*
 * Holds an obstacle's colliders, ground meshes, light, trace and block parts for MemoryPool to
 * configure; Ground_Filter and Ground_Randerer are paired by index.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public BoxCollider[] Trigger;
    public MeshFilter[] Ground_Filter;
    public MeshRenderer[] Ground_Randerer;
    public SpriteRenderer Light_Renderer;
    public SpriteRenderer Trace_Renderer;
    public GameObject Light_Object;
    public GameObject Trace_Object;
    public Transform Block;
    public Transform Block_Shadow;
    public TweenScale Light_Scale_Tween;
    public TweenAlpha[] Light_Alpha_Tween;

    public void Trigger_On(bool On)
    {
        // Sets the enabled flag of every trigger collider at once.
        for (int i = 0; i < Trigger.Length; i++) Trigger[i].enabled = On;
    }
}
