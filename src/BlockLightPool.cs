/*
 * Hands out coloured flash objects from a fixed set of inactive copies of one prefab, reusing them
 * instead of creating new ones. Create fills the set under a parent. A caller takes a free copy
 * with a colour, starts its fade, and runs the removal as a coroutine that waits for the fade to
 * end before freeing the copy. Each copy's active flag marks it as taken, and ClearItem or Dispose
 * end every flash at once.
 */
using System;
using System.Collections;
using UnityEngine;

public class BlockLightPool : IDisposable
{
    /// <summary>
    /// Null before Create and after Dispose; every method then returns early, and NewItem returns
    /// null.
    /// </summary>
    private Item[] Object_Sum;

    private class Item
    {
        public bool active;
        public GameObject gameObject;
        public SpriteRenderer renderer;
        public TweenAlpha alpha_Tween;
    }

    /// <summary>
    /// Each copy must carry a SpriteRenderer and a TweenAlpha, which NewItem and Light_Alpha use.
    /// </summary>
    public void Create(UnityEngine.Object original, int count, Transform Parent)
    {
        Object_Sum = new Item[count];
        for (int i = 0; i < count; i++)
        {
            Item item = new Item();
            item.active = false;
            item.gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
            item.gameObject.transform.parent = Parent;
            item.gameObject.SetActive(false);
            item.renderer = item.gameObject.GetComponent<SpriteRenderer>();
            item.alpha_Tween = item.gameObject.GetComponent<TweenAlpha>();
            Object_Sum[i] = item;
        }
    }

    public GameObject NewItem(Color color)
    {
        if (Object_Sum == null)
            return null;
        int count = Object_Sum.Length;
        // Takes the first free copy in array order; when every copy is taken it returns null, so a
        // set of 3 gives at most 3 flashes at a time.
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
            if (!item.active)
            {
                item.active = true;
                item.gameObject.SetActive(true);
                // Stops any fade left over from an earlier use, so the flash holds its new colour
                // until Light_Alpha is called.
                item.alpha_Tween.enabled = false;
                item.renderer.color = color;
                return item.gameObject;
            }
        }
        return null;
    }

    public void Light_Alpha(GameObject gameObject)
    {
        Item item = Find(gameObject);
        if (item == null)
            return;
        // Fades from the copy's present alpha, so a colour with alpha 0.6 goes from 0.6 to 0.
        item.alpha_Tween.from = item.renderer.color.a;
        item.alpha_Tween.to = 0;
        item.alpha_Tween.ResetToBeginning();
        item.alpha_Tween.Play();
    }

    public IEnumerator RemoveItem(GameObject gameObject)
    {
        Item item = Find(gameObject);
        if (item == null)
            yield break;
        // Waits while the copy is taken and still fading; a copy whose fade never started is freed
        // at once, and a copy freed by ClearItem in the meantime ends the wait.
        while (item.active && item.alpha_Tween.enabled)
            yield return null;
        item.active = false;
        item.gameObject.SetActive(false);
    }

    public void ClearItem()
    {
        if (Object_Sum == null)
            return;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            Item item = Object_Sum[i];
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
        Object_Sum = null;
    }

    private Item Find(GameObject gameObject)
    {
        if (Object_Sum == null)
            return null;
        int count = Object_Sum.Length;
        for (int i = 0; i < count; i++)
        {
            if (Object_Sum[i].gameObject == gameObject)
                return Object_Sum[i];
        }
        return null;
    }
}
