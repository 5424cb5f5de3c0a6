/*
 * List helpers that remove items by swapping the last element into the freed slot, and shuffle
 * lists in place using Unity's random generator. Removal does not keep element order but avoids
 * shifting the tail: removing b from [a, b, c, d] gives [a, d, c].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class CollectionHelper
{
    public static bool FastRemove<T>(this List<T> list, T item)
    {
        // The linear search finds only the first match, so only one copy of a duplicate is
        // removed.
        int index = list.IndexOf(item);
        if (index == -1) return false;
        
        var lastIndex = list.Count - 1;
        //Assuming collection is not sorted. 
        list[index] = list[lastIndex];
        // When the item is already last, index equals lastIndex and the self-assignment is
        // harmless before the removal.
        list.RemoveAt(lastIndex);
        return true;
    }

    public static bool FastRemove(this IList list, object item)
    {
        int index = list.IndexOf(item);
        if (index == -1) return false;
        
        var lastIndex = list.Count - 1;
        list[index] = list[lastIndex];
        list.RemoveAt(lastIndex);
        return true;
    }

    /// <summary>
    /// Note: does not work for Array, only works for List
    /// </summary>
    public static bool FastRemove(this IList list, int index)
    {
        var lastIndex = list.Count - 1;
        // Only indices past the end return false.
        if (index > lastIndex) return false;
        
        list[index] = list[lastIndex];
        list.RemoveAt(lastIndex);
        return true;
    }

    public static void Shuffle<T>(this List<T> list)
    {
        var count = list.Count;
        // Fisher-Yates shuffle: each pass picks a slot from 0 to count, including count itself,
        // because the int overload of Random.Range excludes its upper bound.
        while(count > 1)
        {
            count--;
            var i = Random.Range(0, count + 1);
            var temp = list[i];
            list[i] = list[count];
            list[count] = temp;
        }
    }

    public static void Shuffle(this IList list)
    {
        // This overload logs on every call.
        Debug.Log("SHUFFLE");
        var count = list.Count;
        while(count > 1)
        {
            count--;
            var i = Random.Range(0, count + 1);    
            var temp = list[i];
            list[i] = list[count];
            list[count] = temp;
        }
    }
}
