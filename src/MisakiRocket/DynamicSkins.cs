using BepInEx.Logging;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DynamicSkins
{
    /// <summary>
    /// Attaches each skin's physics parts to the model when that skin is equipped, and removes
    /// them when any skin is equipped next.
    /// </summary>
    public class DynamicSkinManager
    {
        public ManualLogSource InstanceLogger;

        private readonly HashSet<SkinDef> skinDefs = new HashSet<SkinDef>();
        private readonly Dictionary<string, SortedDictionary<int, Modification>> modifications = new Dictionary<string, SortedDictionary<int, Modification>>();
        private readonly Dictionary<GameObject, List<GameObject>> attachedParts = new Dictionary<GameObject, List<GameObject>>();

        public void AddSkinDef(SkinDef skinDef)
        {
            skinDefs.Add(skinDef);
        }

        public void AddModification(string token, int number, Modification modification)
        {
            if (!modifications.TryGetValue(token, out var numbered))
            {
                modifications[token] = numbered = new SortedDictionary<int, Modification>();
            }
            numbered[number] = modification;
        }

        /// <summary>
        /// The hook on SkinDef.ApplyAsync. The parts attached before are removed first, the game's
        /// own skin work runs to its end, and then the equipped skin's parts are attached in
        /// ascending number.
        /// </summary>
        public IEnumerator SkinDefApply(Func<SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, IEnumerator> orig, SkinDef self, GameObject modelObject, List<AssetReferenceT<Material>> loadedMaterials, List<AssetReferenceT<Mesh>> loadedMeshes, int asyncReferences)
        {
            if (attachedParts.TryGetValue(modelObject, out var oldParts))
            {
                attachedParts.Remove(modelObject);
                foreach (var part in oldParts)
                {
                    UnityEngine.Object.Destroy(part);
                }
            }

            var coroutine = orig(self, modelObject, loadedMaterials, loadedMeshes, asyncReferences);
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }

            if (!skinDefs.Contains(self) || !modifications.TryGetValue(self.nameToken, out var numbered))
            {
                yield break;
            }
            var bones = modelObject.GetComponentsInChildren<Transform>(true);
            var parts = new List<GameObject>();
            foreach (var modification in numbered.Values)
            {
                var bone = bones.FirstOrDefault(t => t.name == modification.parentName);
                var prefab = modification.assetBundle.LoadAsset<GameObject>(modification.prefabName);
                if (!bone || !prefab)
                {
                    InstanceLogger.LogWarning("Could not attach \"" + modification.prefabName + "\" to bone \"" + modification.parentName + "\": " + (!prefab ? "the prefab is not in the bundle" : "the model has no such bone"));
                    continue;
                }
                var part = UnityEngine.Object.Instantiate(prefab, bone);
                // The copy is named "<prefab>(Clone)"; its DynamicBone root is found by the prefab's name.
                part.name = prefab.name;
                AddDynamicBone(part, modification.dynamicBoneData);
                parts.Add(part);
            }
            attachedParts[modelObject] = parts;
        }

        private static void AddDynamicBone(GameObject part, DynamicBoneData data)
        {
            var transforms = part.GetComponentsInChildren<Transform>(true);
            var dynamicBone = part.AddComponent<DynamicBone>();
            dynamicBone.root = transforms.FirstOrDefault(t => t.name == data.rootName);
            dynamicBone.damping = data.damping;
            dynamicBone.dampingDistrib = data.dampingDistrib;
            dynamicBone.elasticity = data.elasticity;
            dynamicBone.elasticityDistrib = data.elasticityDistrib;
            dynamicBone.stiffness = data.stiffness;
            dynamicBone.stiffnessDistrib = data.stiffnessDistrib;
            dynamicBone.inert = data.inert;
            dynamicBone.inertDistrib = data.inertDistrib;
            dynamicBone.radius = data.radius;
            dynamicBone.radiusDistrib = data.radiusDistrib;
            dynamicBone.endLength = data.endLength;
            dynamicBone.endOffset = data.endOffset;
            dynamicBone.gravity = data.gravity;
            dynamicBone.force = data.force;
            dynamicBone.exclusions = transforms.Where(t => data.exclusions.Contains(t.name)).ToList();
            dynamicBone.freezeAxis = data.freezeAxis;
        }
    }

    /// <summary>
    /// One physics part of a skin: the prefab placed under the bone named parentName when the skin
    /// with this token is equipped.
    /// </summary>
    public class Modification
    {
        public readonly string prefabName;
        public readonly string parentName;
        public readonly string bodyName;
        public readonly string token;
        public readonly int number;
        /// <summary>
        /// Kept as given; every call passes true and nothing here reads it.
        /// </summary>
        public readonly bool flag;
        public readonly AssetBundle assetBundle;
        public DynamicBoneData dynamicBoneData;

        public Modification(string prefabName, string parentName, string bodyName, string token, int number, bool flag, AssetBundle assetBundle)
        {
            this.prefabName = prefabName;
            this.parentName = parentName;
            this.bodyName = bodyName;
            this.token = token;
            this.number = number;
            this.flag = flag;
            this.assetBundle = assetBundle;
        }
    }

    /// <summary>
    /// The settings given to a part's DynamicBone. Each value may be followed by a curve that
    /// spreads it along the chain; null means no curve.
    /// </summary>
    public class DynamicBoneData
    {
        public readonly string rootName;
        public readonly float damping;
        public readonly AnimationCurve dampingDistrib;
        public readonly float elasticity;
        public readonly AnimationCurve elasticityDistrib;
        public readonly float stiffness;
        public readonly AnimationCurve stiffnessDistrib;
        public readonly float inert;
        public readonly AnimationCurve inertDistrib;
        public readonly float radius;
        public readonly AnimationCurve radiusDistrib;
        public readonly float endLength;
        public readonly Vector3 endOffset;
        public readonly Vector3 gravity;
        public readonly Vector3 force;
        public readonly List<DynamicBoneColliderData> colliders;
        public readonly List<string> exclusions;
        public readonly DynamicBone.FreezeAxis freezeAxis;

        public DynamicBoneData(string rootName, float damping, AnimationCurve dampingDistrib, float elasticity, AnimationCurve elasticityDistrib, float stiffness, AnimationCurve stiffnessDistrib, float inert, AnimationCurve inertDistrib, float radius, AnimationCurve radiusDistrib, float endLength, Vector3 endOffset, Vector3 gravity, Vector3 force, List<DynamicBoneColliderData> colliders, List<string> exclusions, DynamicBone.FreezeAxis freezeAxis)
        {
            this.rootName = rootName;
            this.damping = damping;
            this.dampingDistrib = dampingDistrib;
            this.elasticity = elasticity;
            this.elasticityDistrib = elasticityDistrib;
            this.stiffness = stiffness;
            this.stiffnessDistrib = stiffnessDistrib;
            this.inert = inert;
            this.inertDistrib = inertDistrib;
            this.radius = radius;
            this.radiusDistrib = radiusDistrib;
            this.endLength = endLength;
            this.endOffset = endOffset;
            this.gravity = gravity;
            this.force = force;
            this.colliders = colliders;
            this.exclusions = exclusions;
            this.freezeAxis = freezeAxis;
        }
    }

    /// <summary>
    /// A collider for a part's DynamicBone to keep clear of. Every part in this plug-in has none.
    /// </summary>
    public class DynamicBoneColliderData
    {
    }
}
