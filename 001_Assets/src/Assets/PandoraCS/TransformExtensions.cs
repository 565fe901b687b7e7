/*
 * Extension methods that collect GameObjects under a transform and return them sorted by name.
 * Both public methods gather Transforms, then share one helper that maps them to GameObjects and
 * orders them with LINQ's stable OrderBy.
 */
using UnityEngine;
using System.Linq;

public static class TransformExtensions
{


    public static GameObject[] GetOrderChildren(this Transform transform)
    {
        var children = new System.Collections.Generic.List<Transform>();
        // Enumerating a Transform yields only its direct children.
        foreach (Transform child in transform)
        {
            children.Add(child);
        }
        return SortGameObjectsByName(children.ToArray());
    }

    public static GameObject[] GetOrderDescendants(this Transform transform)
    {
        // GetComponentsInChildren includes the transform itself and, with no includeInactive
        // argument, only active descendants.
        Transform[] components = transform.GetComponentsInChildren<Transform>();
        return SortGameObjectsByName(components);
    }


    private static GameObject[] SortGameObjectsByName(Transform[] transforms)
    {
        GameObject[] gameObjects = transforms.Select(ct => ct.gameObject).ToArray();
        return gameObjects.OrderBy(go => go.name).ToArray();
    }

   
}
