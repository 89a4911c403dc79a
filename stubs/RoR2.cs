// Stand-in for the game's assemblies (namespace RoR2, and DynamicBone): not the project's own code, only the catalog, language, skin and model parts that the plug-in touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MonoMod.RuntimeDetour.HookGen;
using RoR2.ContentManagement;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Rendering;
using ApplyAsyncOrig = System.Func<RoR2.SkinDef, UnityEngine.GameObject, System.Collections.Generic.List<UnityEngine.AddressableAssets.AssetReferenceT<UnityEngine.Material>>, System.Collections.Generic.List<UnityEngine.AddressableAssets.AssetReferenceT<UnityEngine.Mesh>>, int, System.Collections.IEnumerator>;

namespace RoR2
{
    public class Language
    {
        private static readonly MethodBase loadStrings = typeof(Language).GetMethod(nameof(LoadStrings));
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        /// <summary>The game's own strings are not here, so its body loads none; hooks add theirs.</summary>
        public void LoadStrings() =>
            HookEndpointManager.Chain<Action<Language>>(loadStrings, self => { },
                (hook, orig) => self => ((Action<Action<Language>, Language>)hook)(orig, self))(this);

        public void SetStringByToken(string token, string localizedString) => strings[token] = localizedString;

        /// <summary>The string set for token, or the token itself where none is.</summary>
        public string GetLocalizedStringByToken(string token) => strings.TryGetValue(token, out var localized) ? localized : token;
    }

    public class ResourceAvailability
    {
        private Action onAvailable;
        private bool available;

        public void CallWhenAvailable(Action callback)
        {
            if (available)
                callback();
            else
                onAvailable += callback;
        }

        public void MakeAvailable()
        {
            available = true;
            var callbacks = onAvailable;
            onAvailable = null;
            callbacks?.Invoke();
        }
    }

    public static class BodyCatalog
    {
        private static readonly Dictionary<string, GameObject> bodyPrefabs = new Dictionary<string, GameObject>();

        public static readonly ResourceAvailability availability = new ResourceAvailability();

        public static GameObject FindBodyPrefab(string bodyName) => bodyPrefabs.TryGetValue(bodyName, out var bodyPrefab) ? bodyPrefab : null;

        /// <summary>Takes in the body prefabs that plug-ins registered, then makes the catalog available.</summary>
        public static void Init()
        {
            foreach (var bodyPrefab in ContentManager.bodyPrefabs)
                bodyPrefabs[bodyPrefab.name] = bodyPrefab;
            availability.MakeAvailable();
        }
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelTransform;
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins = Array.Empty<SkinDef>();

        /// <summary>Applies skins[skinIndex] to this model and runs its coroutine to the end.</summary>
        public void ApplySkin(int skinIndex)
        {
            var coroutine = skins[skinIndex].ApplyAsync(gameObject, new List<AssetReferenceT<Material>>(), new List<AssetReferenceT<Mesh>>(), 0);
            while (coroutine.MoveNext()) { }
        }
    }

    public class SkinDef : ScriptableObject
    {
        private static readonly MethodBase applyAsync = typeof(SkinDef).GetMethod(nameof(ApplyAsync));

        public Sprite icon;
        public string nameToken;
        public GameObject rootObject;
        public SkinDef[] baseSkins = Array.Empty<SkinDef>();
        public UnlockableDef unlockableDef;
        public SkinDefParams skinDefParams;

        public IEnumerator ApplyAsync(GameObject modelObject, List<AssetReferenceT<Material>> loadedMaterials, List<AssetReferenceT<Mesh>> loadedMeshes, int asyncReferences) =>
            HookEndpointManager.Chain<ApplyAsyncOrig>(applyAsync, (self, model, materials, meshes, references) => Applying(self),
                (hook, orig) => (self, model, materials, meshes, references) =>
                    ((Func<ApplyAsyncOrig, SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, IEnumerator>)hook)(orig, self, model, materials, meshes, references))
            (this, modelObject, loadedMaterials, loadedMeshes, asyncReferences);

        private static IEnumerator Applying(SkinDef skin)
        {
            // The game applies a skin to the model object it is handed and also applies the light,
            // minion and projectile-ghost replacements. This stub ignores every argument but the
            // skin, and it sets only the objects, materials and meshes held in its params.
            skin.Apply();
            yield break;
        }

        /// <summary>The base skins first, then this skin's own activations, materials and meshes.</summary>
        private void Apply()
        {
            foreach (var baseSkin in baseSkins)
                baseSkin.Apply();
            foreach (var activation in skinDefParams.gameObjectActivations)
                activation.gameObject.SetActive(activation.shouldActivate);
            foreach (var rendererInfo in skinDefParams.rendererInfos)
            {
                rendererInfo.renderer.sharedMaterial = rendererInfo.defaultMaterial;
                rendererInfo.renderer.shadowCastingMode = rendererInfo.defaultShadowCastingMode;
            }
            foreach (var replacement in skinDefParams.meshReplacements)
                if (replacement.renderer is SkinnedMeshRenderer skinnedMeshRenderer)
                    skinnedMeshRenderer.sharedMesh = replacement.mesh;
        }
    }

    public class SkinDefParams : ScriptableObject
    {
        public GameObjectActivation[] gameObjectActivations = Array.Empty<GameObjectActivation>();
        public MeshReplacement[] meshReplacements = Array.Empty<MeshReplacement>();
        public CharacterModel.RendererInfo[] rendererInfos = Array.Empty<CharacterModel.RendererInfo>();
        public CharacterModel.LightInfo[] lightReplacements = Array.Empty<CharacterModel.LightInfo>();
        public MinionSkinReplacement[] minionSkinReplacements = Array.Empty<MinionSkinReplacement>();
        public ProjectileGhostReplacement[] projectileGhostReplacements = Array.Empty<ProjectileGhostReplacement>();

        public struct GameObjectActivation
        {
            public GameObject gameObject;
            public bool shouldActivate;
            public bool spawnPrefabOnModelObject;
        }

        public struct MeshReplacement
        {
            public Renderer renderer;
            public Mesh mesh;
        }

        public struct MinionSkinReplacement { }

        public struct ProjectileGhostReplacement { }
    }

    public class CharacterModel : MonoBehaviour
    {
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }

        public struct LightInfo { }
    }

    public class UnlockableDef : ScriptableObject { }
}

namespace RoR2.ContentManagement
{
    /// <summary>Where plug-ins register content for the game's catalogs.</summary>
    public static class ContentManager
    {
        public static readonly List<GameObject> bodyPrefabs = new List<GameObject>();
    }
}

/// <summary>Holds the physics settings of a chain of bones; the stand-in simulates nothing.</summary>
public class DynamicBone : MonoBehaviour
{
    public Transform root;
    public float damping;
    public AnimationCurve dampingDistrib;
    public float elasticity;
    public AnimationCurve elasticityDistrib;
    public float stiffness;
    public AnimationCurve stiffnessDistrib;
    public float inert;
    public AnimationCurve inertDistrib;
    public float radius;
    public AnimationCurve radiusDistrib;
    public float endLength;
    public Vector3 endOffset;
    public Vector3 gravity;
    public Vector3 force;
    public List<Transform> exclusions;
    public FreezeAxis freezeAxis;

    public enum FreezeAxis
    {
        /// <summary>
        /// DynamicBone's FreezeAxis also has X, Y and Z; this stub defines only None.
        /// </summary>
        None
    }
}
