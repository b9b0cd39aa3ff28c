/*
 * Dresses the game's onion sapling prefab once the scene has woken: the prefab gains textured
 * leaves and crown child objects, a GrowingSprout that holds them, and a new build icon. Awake
 * installs every Harmony patch in the assembly, and this class's own Postfix on ZNetScene.Awake is
 * one of them.
 */
using System.Linq;
using BepInEx;
using HarmonyLib;
using UnityEngine;

namespace LavenderOnions
{
    // Patches ZNetScene.Awake: once it has run, the game's prefabs are there to dress.
    [BepInPlugin("lavenderonions", "LavenderOnions", "1.0.0")]
    [HarmonyPatch(typeof(ZNetScene), "Awake")]
    public class Plugin : BaseUnityPlugin
    {
        void Awake() { new Harmony("lavenderonions").PatchAll(typeof(Plugin).Assembly); }

        static void Postfix(ZNetScene __instance)
        {
            GameObject sapling = __instance.GetPrefab("sapling_onion");
            Material material = new Material(Shader.Find("Standard"));
            material.mainTexture = AssetLoader.Texture("lavenderonion.png");
            Mesh crown = AssetLoader.Mesh("crown.obj", 0.2f, new Vector3());
            GrowingSprout sprout = sapling.AddComponent<GrowingSprout>();
            // The leaves are parented before the crown, so they are child 0 and the crown is child
            // 1, the order in which Program reads them.
            sprout.Leaves = new[] { Part(sapling, AssetLoader.Mesh("leaves.obj", 0.3f, new Vector3()), material) };
            sprout.Crown = Part(sapling, crown, material);
            // Enumerable.Max throws if the crown mesh has no vertices.
            sprout.CrownTop = crown.vertices.Max(v => v.y);
            sapling.GetComponent<Piece>().m_icon = AssetLoader.Icon("icon.png");
        }

        static Transform Part(GameObject sapling, Mesh mesh, Material material)
        {
            GameObject part = new GameObject(mesh.name);
            part.transform.SetParent(sapling.transform);
            part.AddComponent<MeshFilter>().sharedMesh = mesh;
            part.AddComponent<MeshRenderer>().sharedMaterial = material;
            return part.transform;
        }
    }
}
