/*
 * Splits a string into a list, and searches a transform's descendants by name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    public static List<string> parseString(string text, string separator) => new List<string>(text.Split(separator));

    public static GameObject findChildObj(Transform parent, string name)
    {
        for (int ii = 0; ii < parent.childCount; ii++)
        {
            Transform child = parent.GetChild(ii);
            // Each child's own name is checked before its subtree, so the first match in child
            // order wins, depth first; the parent itself is never checked.
            GameObject obj = child.gameObject.name == name ? child.gameObject : findChildObj(child, name);
            if (obj != null)
                return obj;
        }
        return null;
    }
}
