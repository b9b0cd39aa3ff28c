/*
 * Wakes the plugin and then the scene so that the onion sapling prefab comes back dressed, plants
 * one copy, and for each argument moves time on by that many seconds and prints the sprout's sizes
 * and heights.
 */
using System;
using LavenderOnions;
using UnityEngine;

// The hosts' part: the loader, the game, a player who plants, and time passing.
public static class Program
{
    public static GameObject Start()
    {
        // This must come before the scene, or ZNetScene.Awake would run before the patch is
        // installed.
        new GameObject("BepInEx_Manager").AddComponent<Plugin>();
        return new GameObject("_NetScene").AddComponent<ZNetScene>().GetPrefab("sapling_onion");
    }

    static void Main(string[] args)
    {
        Transform planted = UnityEngine.Object.Instantiate(Start()).transform;
        Transform leaves = planted.GetChild(0), crown = planted.GetChild(1);
        foreach (string seconds in args)
        {
            Time.Advance(float.Parse(seconds));
            Console.WriteLine("{0}s: leaves {1:F3} across, {2:F3} tall at {3:F3}; crown {4:F3} at {5:F3}",
                Time.time, leaves.localScale.x, leaves.localScale.y, leaves.localPosition.y, crown.localScale.x, crown.localPosition.y);
        }
    }
}
