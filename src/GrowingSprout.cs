using System;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace LavenderOnions
{
    // Scales and raises the leaves and crown of a planted sprout as it grows.
    // Progress is read from the game's own plant timer, checked once a second.
    internal class GrowingSprout : MonoBehaviour
    {
        public Transform[] Leaves;
        public Transform Crown;
        public float CrownTop;
        Plant _plant;
        ZNetView _nview;
        MethodInfo _timeSincePlanted;
        MethodInfo _growTime;
        float _next;

        void Awake()
        {
            _plant = GetComponent<Plant>();
            _nview = GetComponent<ZNetView>();
            _timeSincePlanted = AccessTools.Method(typeof(Plant), "TimeSincePlanted");
            _growTime = AccessTools.Method(typeof(Plant), "GetGrowTime");
        }

        void Start() { Apply(Progress()); }

        void Update()
        {
            // _next starts at 0, so the first Update applies at once; later ones wait a second.
            if (Time.time < _next) return;
            _next = Time.time + 1f;
            Apply(Progress());
        }

        // 0 sprout ... 1 full crown: time since planting over the grow time.
        // Any fault holds a mid value rather than reverting to the sprout.
        float Progress()
        {
            try
            {
                if (_plant == null || _nview == null || !_nview.IsValid()) return 0.4f;
                // These casts assume the game returns double and float; a missing method or
                // another return type throws and falls back to 0.4.
                double d = (double)_timeSincePlanted.Invoke(_plant, null);
                float g = (float)_growTime.Invoke(_plant, null);
                // 600 s since planting with a 2400 s grow time gives 0.25; a non-positive grow
                // time counts as a sprout.
                return g > 0f ? Mathf.Clamp01((float)(d / g)) : 0f;
            }
            catch (Exception) { return 0.4f; }
        }

        void Apply(float p)
        {
            // smoothstep eases the swell in and out
            float e = p * p * (3f - 2f * p);
            // 35% across and 25% tall at sprout, 100% once grown
            Vector3 s = new Vector3(Mathf.Lerp(0.35f, 1f, e), Mathf.Lerp(0.25f, 1f, e), Mathf.Lerp(0.35f, 1f, e));
            if (Leaves != null)
            {
                // Leaves and crown rise on p squared, so height lags size: at p = 0.5 they have
                // risen only a quarter of the way.
                float ly = Mathf.Lerp(-0.02f, CrownTop - 0.07f, p * p);
                foreach (Transform t in Leaves)
                {
                    if (t != null) { t.localScale = s; t.localPosition = new Vector3(0f, ly, 0f); }
                }
            }
            if (Crown != null)
            {
                float c = Mathf.Lerp(0.25f, 1f, p);
                Crown.localScale = new Vector3(c, c, c);
                Crown.localPosition = new Vector3(0f, Mathf.Lerp(-0.14f, CrownTop, p * p), 0f);
            }
        }
    }
}
