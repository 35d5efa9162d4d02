/*
 * Returns a new list in random order; the input is unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Utils
{
    public static List<T> Shuffle<T>(List<T> list)
    {
        return list.OrderBy(item => Random.value).ToList();
    }
}
