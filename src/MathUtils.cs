/*
 * Random helpers over arrays and lists, built on UnityEngine.Random.
 */
using UnityEngine;
using System.Collections.Generic;

public class MathUtils
{
    /// <summary>
    /// Returns a new shuffled array and leaves the input unchanged. Each slot takes a uniformly
    /// chosen index from those not yet used, so every order is equally likely.
    /// </summary>
    public static T[] Shuffle<T>(T[] array)
    {
        List<int> indexList = new List<int>();
        T[] shuffledArray = new T[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            indexList.Add(i);
        }

        for (int i = 0; i < array.Length; i++)
        {
            int j = UnityEngine.Random.Range(0, indexList.Count);
            shuffledArray[i] = array[indexList[j]];
            indexList.RemoveAt(j);
        }

        return shuffledArray;
    }

    public static T GetRandomItem<T>(List<T> list)
    {
        // The int overload excludes the maximum, so an empty list throws on the index.
        int index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    public static T GetRandomItem<T>(T[] array)
    {
        int index = UnityEngine.Random.Range(0, array.Length);
        return array[index];
    }


}
