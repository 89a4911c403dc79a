using MonoMod.RuntimeDetour;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using System;
using System.Collections;
using System.Collections.Generic;

namespace MwSkinAdditions
{
    /// <summary>
    /// One bone to reshape, found by its path from the model's transform. Scale replaces the
    /// bone's local scale and offset is added to its local position; rotation, when given, sets
    /// its local Euler angles.
    /// </summary>
    public class BoneTransformation
    {
        public readonly string path;
        public readonly Vector3 scale;
        public readonly Vector3 offset;
        public readonly Vector3? rotation;

        public BoneTransformation(string path, Vector3 scale, Vector3 offset, Vector3? rotation)
        {
            this.path = path;
            this.scale = scale;
            this.offset = offset;
            this.rotation = rotation;
        }
    }

    public class EventSubOptions
    {
        public BoneTransformation[] boneTransformations;
    }

    /// <summary>
    /// Reshapes the bones of the options whenever one of the skins is equipped, and puts them back
    /// when any other skin is.
    /// </summary>
    public class EventSub
    {
        private readonly SkinDef[] skins;
        private readonly EventSubOptions options;

        /// <summary>
        /// Each reshaped bone's local scale, position and Euler angles from before the change.
        /// </summary>
        private readonly Dictionary<Transform, (Vector3 scale, Vector3 position, Vector3 angles)> originals = new Dictionary<Transform, (Vector3, Vector3, Vector3)>();

        /// <summary>
        /// The array is kept, not copied, and read at each equip, so slots filled after this still
        /// count.
        /// </summary>
        public EventSub(SkinDef[] skins, EventSubOptions options)
        {
            this.skins = skins;
            this.options = options;
        }

        public void Init()
        {
            var hook = new Hook(
                typeof(SkinDef).GetMethod("ApplyAsync"),
                new Func<
                    Func<SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, IEnumerator>,
                    SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, IEnumerator
                    >(SkinDefApply)
                );
            hook.Apply();
        }

        private IEnumerator SkinDefApply(Func<SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, IEnumerator> orig, SkinDef self, GameObject modelObject, List<AssetReferenceT<Material>> loadedMaterials, List<AssetReferenceT<Mesh>> loadedMeshes, int asyncReferences)
        {
            var coroutine = orig(self, modelObject, loadedMaterials, loadedMeshes, asyncReferences);
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }

            var equipped = Array.IndexOf(skins, self) >= 0;
            foreach (var boneTransformation in options.boneTransformations)
            {
                var bone = modelObject.transform.Find(boneTransformation.path);
                if (!bone)
                {
                    continue;
                }
                if (!originals.TryGetValue(bone, out var original))
                {
                    if (!equipped)
                    {
                        continue;
                    }
                    original = (bone.localScale, bone.localPosition, bone.localEulerAngles);
                    originals[bone] = original;
                }
                if (equipped)
                {
                    bone.localScale = boneTransformation.scale;
                    bone.localPosition = original.position + boneTransformation.offset;
                    bone.localEulerAngles = boneTransformation.rotation ?? original.angles;
                }
                else
                {
                    bone.localScale = original.scale;
                    bone.localPosition = original.position;
                    bone.localEulerAngles = original.angles;
                    originals.Remove(bone);
                }
            }
        }
    }
}
