// Stand-in for the plug-in com.EnforcerGang.RocketSurvivor, the hard dependency: not the project's own code. It builds a plain RocketSurvivorBody, with a model, six renderers, an armature and a default skin, and registers it for the body catalog.
using BepInEx;
using RoR2;
using RoR2.ContentManagement;
using UnityEngine;
using UnityEngine.Rendering;

namespace RocketSurvivor
{
    [BepInPlugin("com.EnforcerGang.RocketSurvivor", "RocketSurvivor", "1.0.0")]
    public class RocketSurvivorPlugin : BaseUnityPlugin
    {
        private static readonly string[] rendererNames =
        {
            "MeshRocketDefault0Backpack", "MeshRocketDefault1Frag", "MeshRocketDefault2FragsAttached",
            "MeshRocketDefault3Launcher", "MeshRocketDefault4Body", "MeshRocketDefault6Rocket"
        };

        /// <summary>Each bone path under the model; every bone sits a little above its parent.</summary>
        private static readonly string[] bonePaths =
        {
            "Armature/Root/Base/spine1/spine2/spine3/head",
            "Armature/Root/Base/spine1/spine2/spine3/shoulder.L/upper_arm.L/forearm.L/hand.L",
            "Armature/Root/Base/spine1/spine2/spine3/shoulder.R/upper_arm.R/forearm.R/hand.R",
            "Armature/Root/Base/Pelvis/thigh.L",
            "Armature/Root/Base/Pelvis/thigh.R"
        };

        private void Start()
        {
            // The body, model, bones, meshes and materials here are all built as empty objects in
            // code, with a single default skin, while the real RocketSurvivor plug-in loads its
            // body and model from an asset bundle.
            var body = new GameObject("RocketSurvivorBody");
            var model = new GameObject("mdlRocket");
            model.transform.parent = body.transform;
            body.AddComponent<ModelLocator>().modelTransform = model.transform;

            foreach (var path in bonePaths)
            {
                var parent = model.transform;
                foreach (var boneName in path.Split('/'))
                {
                    var bone = parent.Find(boneName);
                    if (!bone)
                    {
                        bone = new GameObject(boneName).transform;
                        bone.localPosition = new Vector3(0f, 0.2f, 0f);
                        bone.parent = parent;
                    }
                    parent = bone;
                }
            }

            var defaultParams = ScriptableObject.CreateInstance<SkinDefParams>();
            defaultParams.rendererInfos = new CharacterModel.RendererInfo[rendererNames.Length];
            defaultParams.meshReplacements = new SkinDefParams.MeshReplacement[rendererNames.Length];
            for (var i = 0; i < rendererNames.Length; i++)
            {
                var renderer = new GameObject(rendererNames[i]).AddComponent<SkinnedMeshRenderer>();
                renderer.transform.parent = model.transform;
                defaultParams.rendererInfos[i] = new CharacterModel.RendererInfo
                {
                    renderer = renderer,
                    defaultMaterial = new Material { name = "mat" + rendererNames[i] },
                    defaultShadowCastingMode = ShadowCastingMode.On
                };
                defaultParams.meshReplacements[i] = new SkinDefParams.MeshReplacement { renderer = renderer, mesh = new Mesh { name = rendererNames[i] } };
            }
            defaultParams.gameObjectActivations = new[]
            {
                new SkinDefParams.GameObjectActivation { gameObject = model.transform.Find("MeshRocketDefault0Backpack").gameObject, shouldActivate = true },
                new SkinDefParams.GameObjectActivation { gameObject = model.transform.Find("MeshRocketDefault6Rocket").gameObject, shouldActivate = true },
                new SkinDefParams.GameObjectActivation { gameObject = model.transform.Find("MeshRocketDefault1Frag").gameObject, shouldActivate = true }
            };

            var defaultSkin = ScriptableObject.CreateInstance<SkinDef>();
            defaultSkin.name = "skinRocketDefault";
            defaultSkin.nameToken = "ROCKET_SKIN_DEFAULT_NAME";
            defaultSkin.rootObject = model;
            defaultSkin.skinDefParams = defaultParams;
            model.AddComponent<ModelSkinController>().skins = new[] { defaultSkin };
            model.GetComponent<ModelSkinController>().ApplySkin(0);

            ContentManager.bodyPrefabs.Add(body);
            Logger.LogInfo("Registered " + body.name);
        }
    }
}
