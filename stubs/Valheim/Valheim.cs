// Stand-in for the game's assembly_valheim and two BepInEx types: called members only.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BepInEx
{
    public class BaseUnityPlugin : MonoBehaviour { }

    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// The GUID, name and version are dropped here, whereas BepInEx keeps them as the plugin's
        /// metadata.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) { }
    }
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;
    // As in the game, registered before Awake.
    public List<GameObject> m_prefabs = new List<GameObject> { Sapling() };

    void Awake() { instance = this; }

    public GameObject GetPrefab(string name) { return m_prefabs.Find(p => p.name == name); }

    static GameObject Sapling()
    {
        GameObject g = new GameObject("sapling_onion");
        g.AddComponent<ZNetView>();
        g.AddComponent<Piece>();
        g.AddComponent<Plant>().m_growTime = 2400f;
        return g;
    }
}

public class ZNetView : MonoBehaviour
{
    bool m_valid;
    void Awake() { m_valid = ZNetScene.instance != null; }
    public bool IsValid() { return m_valid; }
}

public class Piece : MonoBehaviour { public Sprite m_icon; }

public class Plant : MonoBehaviour
{
    public float m_growTime;
    float m_plantedAt;
    void Awake() { m_plantedAt = Time.time; }
    double TimeSincePlanted() { return Time.time - m_plantedAt; }
    float GetGrowTime() { return m_growTime; }
}
