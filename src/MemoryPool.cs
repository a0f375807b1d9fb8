/*
 * Pools obstacle GameObjects so they are reused instead of instantiated during play. Create fills
 * an array with inactive clones of one prefab and caches each clone's Obstacle component. NewItem
 * hands out the first inactive slot, reparenting it and resetting its meshes, materials, light and
 * trace, while RemoveItem and ClearItem give slots back by deactivating them. Enumeration yields
 * only active objects, and the other methods find a slot by comparing GameObject references in a
 * linear scan. Dispose destroys the clones and nulls the array, after which each method returns
 * early and NewItem returns null.
 */
using System;
using System.Collections;
using UnityEngine;

public class MemoryPool : IDisposable, IEnumerable
{
    /// <summary>
    /// Holds 40 empty slots until Create replaces the array; methods that read item fields without
    /// a null check rely on Create having filled each slot.
    /// </summary>
    private Item[] Object_Sum = new Item[40];

    /// <summary>
    /// Pairs a pooled clone with its cached Obstacle; active tracks whether NewItem has handed the
    /// clone out.
    /// </summary>
    private class Item
    {
        public bool active;
        public GameObject gameObject;
        public Obstacle obstacle;
    }

    public IEnumerator GetEnumerator()
    {
        if (Object_Sum == null)
            yield break;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            if (item.active)
                yield return item.gameObject;
        }
    }

    public void Create(UnityEngine.Object original, int count)
    {
        // count sets the pool's capacity; once count slots are active, NewItem returns null.
        Object_Sum = new Item[count];
        for (int i = 0; i < count; i++)
        {
            Item item = new Item();
            item.active = false;
            item.gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
            item.gameObject.SetActive(false);
            // Stays null for prefabs without an Obstacle, and NewItem then skips all configuration
            // for that clone.
            item.obstacle = item.gameObject.GetComponent<Obstacle>();
            Object_Sum[i] = item;
        }
    }

    public GameObject NewItem(Transform Parent, Mesh mesh, int mesh_Number, Material[] material, Sprite Light_Sprite, bool Light_On)
    {
        if (Object_Sum == null)
            return null;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            if (!item.active)
            {
                item.gameObject.transform.parent = Parent;
                item.active = true;
                item.gameObject.SetActive(true);
                if (item.obstacle != null)
                {
                    // Triggers are switched off on each reuse; Trigger_On with true enables them
                    // again.
                    Trigger_On(item.gameObject, false);
                    if (item.obstacle.Block != null)
                    {
                        // Every ground filter gets the same mesh, and material entry k goes to
                        // renderer k, so material needs at least as many entries as Ground_Filter.
                        for (int k = 0; k < item.obstacle.Ground_Filter.Length; k++)
                        {
                            item.obstacle.Ground_Filter[k].mesh = mesh;
                            item.obstacle.Ground_Randerer[k].material = material[k];
                        }
                        // mesh_Number 0 gives the larger block (scale 5, shadow 0.1 below); any
                        // other value gives scale 2.5 with the shadow 0.25 below.
                        if (mesh_Number == 0)
                        {
                            item.obstacle.Block.localScale = Vector3.one * 5;
                            item.obstacle.Block_Shadow.localPosition = Vector3.down * 0.1f;
                        }
                        else
                        {
                            item.obstacle.Block.localScale = Vector3.one * 2.5f;
                            item.obstacle.Block_Shadow.localPosition = Vector3.down * 0.25f;
                        }
                        if (Light_On)
                        {
                            item.obstacle.Light_Object.SetActive(true);
                            item.obstacle.Light_Renderer.sprite = Light_Sprite;
                            // Rewinding and disabling the tweens holds the light at its starting
                            // look until Light_Object plays them.
                            item.obstacle.Light_Scale_Tween.ResetToBeginning();
                            item.obstacle.Light_Scale_Tween.enabled = false;
                            for (int k = 0; k < item.obstacle.Light_Alpha_Tween.Length; k++)
                            {
                                item.obstacle.Light_Alpha_Tween[k].ResetToBeginning();
                                item.obstacle.Light_Alpha_Tween[k].enabled = false;
                            }
                        }
                        else
                        {
                            item.obstacle.Light_Object.SetActive(false);
                        }
                        // The trace stays hidden on reuse until Trace_Object shows it.
                        item.obstacle.Trace_Object.SetActive(false);
                    }
                }
                return item.gameObject;
            }
        }
        // Every slot is in use; the pool does not grow.
        return null;
    }

    public void RemoveItem(GameObject gameObject)
    {
        if (Object_Sum == null)
            return;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            if (item.gameObject == gameObject)
            {
                // Only deactivates; the clone keeps the parent NewItem gave it.
                item.active = false;
                item.gameObject.SetActive(false);
                // Stops at the first match, since each clone occupies one slot.
                break;
            }
        }
    }

    public void ClearItem()
    {
        if (Object_Sum == null)
            return;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            // Skips null slots, so this works even before Create has run.
            if (item != null && item.active)
            {
                item.active = false;
                item.gameObject.SetActive(false);
            }
        }
    }

    public void Dispose()
    {
        if (Object_Sum == null)
            return;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            if (Object_Sum[i] != null)
            {
                Item item = Object_Sum[i];
                UnityEngine.Object.Destroy(item.gameObject);
            }
        }
        // With the array gone, later calls return at their null check.
        Object_Sum = null;
    }

    public void Trigger_On(GameObject gameObject, bool On)
    {
        if (Object_Sum == null)
            return;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            if (item.gameObject == gameObject)
            {
                if (item.obstacle != null)
                    item.obstacle.Trigger_On(On);
                break;
            }
        }
    }

    public void Material_Object(GameObject gameObject, Material[] material)
    {
        if (Object_Sum == null)
            return;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            if (gameObject == item.gameObject)
            {
                // Swaps materials by index without touching meshes; material needs one entry per
                // ground filter.
                for (int k = 0; k < item.obstacle.Ground_Filter.Length; k++)
                    item.obstacle.Ground_Randerer[k].material = material[k];
                break;
            }
        }
    }

    public void Light_Object(GameObject gameObject)
    {
        if (Object_Sum == null)
            return;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            if (gameObject == item.gameObject)
            {
                // Plays the scale and alpha tweens that NewItem rewound.
                item.obstacle.Light_Scale_Tween.Play();
                for (int k = 0; k < item.obstacle.Light_Alpha_Tween.Length; k++)
                    item.obstacle.Light_Alpha_Tween[k].Play();
                break;
            }
        }
    }

    public void Trace_Object(GameObject gameObject, Sprite Trace_Sprite)
    {
        if (Object_Sum == null)
            return;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            if (gameObject == item.gameObject)
            {
                // Shows the trace with the given sprite; NewItem hides it again on reuse.
                item.obstacle.Trace_Object.SetActive(true);
                item.obstacle.Trace_Renderer.sprite = Trace_Sprite;
                break;
            }
        }
    }
}
