/*
 * Adds a default skin and a mask-down skin to the RocketSurvivorBody character and hangs
 * dynamic-bone attachment pieces on both. Start does several things in order: it wires skin-added
 * handlers and a detour on SkinDef.ApplyAsync, loads an embedded asset bundle, and defers skin
 * building until the body catalog is ready. It then hooks Language.LoadStrings, moves two bundle
 * materials onto the game's HGStandard shader, and registers 26 modifications per skin with a
 * shared DynamicSkinManager. When the catalog is ready, each builder assembles a SkinDef from
 * bundle assets, appends it to the body's ModelSkinController and raises a static event. Build
 * errors are wrapped per section and element, then logged instead of thrown.
 */
using BepInEx;
using RoR2;
using RoR2.ContentManagement;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Rendering;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using MonoMod.RuntimeDetour;
using MonoMod.RuntimeDetour.HookGen;
using DynamicSkins;

namespace MisakiRocket
{
    /// <summary>
    /// BepInEx will not load this plugin when the plugin with this GUID is absent, and it loads
    /// that plugin first. The builders still check for RocketSurvivorBody and log a warning if it
    /// is missing.
    /// </summary>
    [BepInDependency("com.EnforcerGang.RocketSurvivor", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.DalmeRa.MisakiRocket", "MisakiRocket", "2.0.0")]
    public class MisakiRocketPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// The single extension instance, created when the type initializes. Its BeforeStart,
        /// AfterStart, BeforeBodyCatalogInit and AfterBodyCatalogInit methods are chained onto the
        /// static stage delegates below. Through it the manager receives its modifications and skin
        /// definitions.
        /// </summary>
        private static DynamicSkinExtension _DynamicSkinExtension = new DynamicSkinExtension();
        /// <summary>
        /// The shared manager that the extension configures. It receives the logger, serves as the
        /// ApplyAsync detour target, gets every Modification keyed by skin token and number, and
        /// gets each SkinDef once it is added. It is static so the nested extension and the static
        /// onSkinAdded handler reach the same instance.
        /// </summary>
        private static DynamicSkins.DynamicSkinManager _DynamicSkinManager = new DynamicSkins.DynamicSkinManager();
        /// <summary>
        /// Set at the top of Start. The static members that log or raise events read it, so
        /// anything running before Start sees null here.
        /// </summary>
        internal static MisakiRocketPlugin Instance { get; private set; }
        /// <summary>
        /// Null-conditional, so it yields null while Instance is unset instead of throwing at this
        /// point.
        /// </summary>
        internal static BepInEx.Logging.ManualLogSource InstanceLogger => Instance?.Logger;
        /// <summary>
        /// Two slots filled by the skin-added handlers attached in BeforeStart: index 0 gets the
        /// default skin and index 1 the mask-down skin. A slot stays null if its skin was never
        /// built.
        /// </summary>
        private static RoR2.SkinDef[] skins = new RoR2.SkinDef[2];

        /// <summary>
        /// Loaded once in Start from the embedded resource, then read by the shader replacement,
        /// both skin builders and every Modification. It must be loaded before ReplaceShaders and
        /// AfterStart run, because both read it.
        /// </summary>
        private static AssetBundle assetBundle;

        /// <summary>
        /// Parameterless callback type for the four stage delegates, so each stage can gain more
        /// methods on its chain.
        /// </summary>
        public delegate void VoidDelegate();

        /// <summary>
        /// Unity calls Start once on the plugin component, and the order inside it matters.
        /// Instance comes first because the extension's BeforeStart reads Instance.Logger. The
        /// bundle is loaded before ReplaceShaders and AfterStart, since both read assetBundle. The
        /// catalog callback and language detour are registered here so they exist before the
        /// catalog or language loading needs them.
        /// </summary>
        private void Start()
        {
            MisakiRocketPlugin.Instance = this;
            
            // Runs before the bundle exists, so nothing in this stage may touch assetBundle. It
            // only attaches the skin-added handlers and installs the ApplyAsync detour through the
            // extension.
            BeforeStart();
            // Reads the asset bundle embedded in this plugin's own assembly, under the given
            // manifest resource name.
            using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MisakiRocket.dalmeramisakirocket"))
            {
                assetBundle = AssetBundle.LoadFromStream(assetStream);
            }

            // Skin building calls FindBodyPrefab, which needs a ready body catalog.
            // BodyCatalogInit is therefore handed to the catalog's availability callback instead
            // of running here.
            BodyCatalog.availability.CallWhenAvailable(BodyCatalogInit);
            // Installs a MonoMod HookGen detour on Language.LoadStrings, found by reflection.
            // Later calls to that method go through LanguageLoadStrings, with the original passed
            // in as orig. The cast fixes the delegate type the detour is built from.
            HookEndpointManager.Add(typeof(Language).GetMethod("LoadStrings"), (Action<Action<Language>, Language>)LanguageLoadStrings);

            // Must follow the bundle load because it pulls materials out of the bundle. The skins
            // built later reference the same material paths.
            ReplaceShaders();
            // Reads both the skins array and assetBundle, so it has to come after BeforeStart and
            // the bundle load.
            AfterStart();
        }

        /// <summary>
        /// Handlers are attached before the body catalog callback can fire, so each skin-added
        /// event already has a subscriber when a builder raises it.
        /// </summary>
        private void BeforeStart()
        {
            // Stores the default skin in slot 0 of skins. The handler stores the value without
            // checking it.
            RocketSurvivorBodyDefMisakiRocketSkinAddedEvent += (object sender, MisakiRocketPlugin.SkinAddedArgs e) => {
                skins[0] = e.skinDef;
            };
            // The mask-down skin goes into slot 1.
            RocketSurvivorBodyDefMisakiRocketMaskDownSkinAddedEvent += (object sender, MisakiRocketPlugin.SkinAddedArgs e) => {
                skins[1] = e.skinDef;
            };
            // Appends the extension's stage method to the chain, then invokes the whole chain. In
            // the shown code Start calls this stage once; each further call would append the
            // method again and run it one more time.
            BeforeStartDelegate += _DynamicSkinExtension.BeforeStart;
            // Null-conditional invoke. The chain is not empty here, because the line above has
            // just added to it.
            BeforeStartDelegate?.Invoke();
        }

        private void AfterStart()
        {
            // Init is given the array object itself, so writes made later by the skin-added
            // handlers land in the same array it received.
            global::MisakiRocketPlugin.MwSkinEvents.Init(skins);
            // The extension's AfterStart builds all 52 Modification objects from assetBundle,
            // which Start has loaded by this point.
            AfterStartDelegate += _DynamicSkinExtension.AfterStart;
            AfterStartDelegate?.Invoke();
        }

        /// <summary>
        /// Runs from BodyCatalogInit before either skin is built. The extension's method attached
        /// here subscribes the manager's handler to both skin-added events, so every SkinDef a
        /// builder produces reaches the manager.
        /// </summary>
        private static void BeforeBodyCatalogInit()
        {
            BeforeBodyCatalogDelegate += _DynamicSkinExtension.BeforeBodyCatalogInit;
            BeforeBodyCatalogDelegate?.Invoke();
        }

        /// <summary>
        /// Runs after both builders, whether they succeeded or only logged a failure. The extension
        /// method attached here has an empty body.
        /// </summary>
        private static void AfterBodyCatalogInit()
        {
            AfterBodyCatalogDelegate += _DynamicSkinExtension.AfterBodyCatalogInit;
            AfterBodyCatalogDelegate?.Invoke();
        }

        /// <summary>
        /// Static chains for the four stages. Each starts null and gains one method when its stage
        /// method runs, and that same call invokes it.
        /// </summary>
        private static VoidDelegate BeforeStartDelegate;
        private static VoidDelegate AfterStartDelegate;
        private static VoidDelegate BeforeBodyCatalogDelegate;
        private static VoidDelegate AfterBodyCatalogDelegate;

        /// <summary>
        /// Collects each material whose shader was replaced, one entry per path passed to
        /// LoadMaterialsWithReplacedShader. Example: the single call in ReplaceShaders adds two
        /// entries.
        /// </summary>
        private static readonly List<Material> materialsWithRoRShader = new();

        /// <summary>
        /// Gives the two skin materials the game's HGStandard shader in place of the shader stored
        /// with them in the bundle.
        /// </summary>
        private static void ReplaceShaders()
        {
            // These two paths are the materials the renderer infos in both builders load for the
            // body, launcher and attached-frags renderers.
            LoadMaterialsWithReplacedShader("RoR2/Base/Shaders/HGStandard.shader", "Assets/Skins/MisakiRocket/Skin/matMisakiBody.mat", "Assets/Skins/MisakiRocket/Skin/matMisakiLauncher.mat");
        }

        /// <summary>
        /// Loads the shader once and assigns it to each named material in turn. A path missing from
        /// the bundle makes LoadAsset return null. The shader assignment then throws, and the
        /// exception leaves Start before AfterStart runs.
        /// </summary>
        private static void LoadMaterialsWithReplacedShader(string shaderPath, params string[] materialPaths)
        {
            // WaitForCompletion blocks until the Addressables load finishes, so the shader object
            // exists before any material is touched.
            var shader = Addressables.LoadAssetAsync<Shader>(shaderPath).WaitForCompletion();

            foreach (var materialPath in materialPaths)
            {
                var material = assetBundle.LoadAsset<Material>(materialPath);
                material.shader = shader;
                materialsWithRoRShader.Add(material);
            }
        }

        /// <summary>
        /// Detour target for Language.LoadStrings. Calling orig first lets the language load its
        /// own table, and the two skin name tokens are then written on top. Because there is no
        /// language check, every language gets the same English names.
        /// </summary>
        private static void LanguageLoadStrings(Action<Language> orig, Language self)
        {
            orig.Invoke(self);
            // These tokens match the nameToken on each SkinDef and the keys under which the
            // modifications are registered. A change here has to be mirrored in all three places.
            self.SetStringByToken("DALMERA_SKIN_DEFMISAKIROCKET_NAME", "Imashino Misaki");
            self.SetStringByToken("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", "Imashino Misaki (Mask Down)");
        }

        /// <summary>
        /// Entry point once the body catalog is ready. The order is: subscribe the manager to the
        /// skin events, build the default skin, build the mask-down skin, then run the after stage.
        /// Each builder catches its own exceptions, so a failed default skin does not stop the
        /// mask-down one.
        /// </summary>
        private static void BodyCatalogInit()
        {
            BeforeBodyCatalogInit();
            AddRocketSurvivorBodyDefMisakiRocketSkin();
            // The default builder appends at the end of the controller's skins array. Index 0,
            // which this builder uses as its base skin, therefore still refers to the same
            // original skin.
            AddRocketSurvivorBodyDefMisakiRocketMaskDownSkin();
            AfterBodyCatalogInit();
        }

        #region RocketSurvivorBodyDefMisakiRocket
        /// <summary>
        /// Raises the default skin's event with the plugin as sender. Handlers are attached in
        /// BeforeStart and BeforeBodyCatalogInit, so the event is non-null when this runs. Any
        /// exception from a handler propagates into the builder's general catch.
        /// </summary>
        private static void RocketSurvivorBodyDefMisakiRocketSkinAdded(RoR2.SkinDef skinDef, GameObject bodyPrefab)
        {
            RocketSurvivorBodyDefMisakiRocketSkinAddedEvent.Invoke(Instance, new SkinAddedArgs(skinDef, bodyPrefab));
        }
        /// <summary>
        /// Static event for the default skin. The shown code attaches two handlers: one stores the
        /// skin into skins[0], the other is the extension's onSkinAdded.
        /// </summary>
        private static event EventHandler<SkinAddedArgs> RocketSurvivorBodyDefMisakiRocketSkinAddedEvent;

        /// <summary>
        /// Skin "DefMisakiRocket", applies to "RocketSurvivorBody".
        /// </summary>
        private static void AddRocketSurvivorBodyDefMisakiRocketSkin()
        {
            // Builds the default skin in four steps: locate the body prefab, its model object and
            // ModelSkinController; fill a SkinDef and its SkinDefParams section by section; append
            // the skin to the controller; announce it. A missing body, locator or controller logs
            // a warning and returns. Every section runs inside TryCatchThrow, so a failure
            // anywhere abandons the skin before the controller changes.
            const string BodyName = "RocketSurvivorBody";
            const string SkinName = "DefMisakiRocket";

            try
            {
                // Looks the body up by its catalog name. The ! checks below use Unity's implicit
                // bool, which is false both for null and for destroyed objects.
                var bodyPrefab = BodyCatalog.FindBodyPrefab(BodyName);
                if (!bodyPrefab)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin because \"" + BodyName + "\" doesn't exist");
                    return;
                }

                // The ModelLocator on the body prefab points at the model's transform. The
                // ModelSkinController and renderers are read from that transform's GameObject.
                var modelLocator = bodyPrefab.GetComponent<ModelLocator>();
                if (!modelLocator)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\" because it doesn't have \"ModelLocator\" component");
                    return;
                }

                // If modelTransform itself is null, this line throws and the general catch logs
                // the exception. The ternary below guards only against a missing GameObject.
                var gameObject = modelLocator.modelTransform.gameObject;
                // The ternary keeps a missing GameObject from throwing. The controller is then
                // null, and the check below logs and returns.
                var skinController = gameObject ? gameObject.GetComponent<ModelSkinController>() : null;
                if (!skinController)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\" because it doesn't have \"ModelSkinController\" component");
                    return;
                }

                // Passing true includes inactive children, so renderers on parts that are
                // currently hidden are still found by name. Every lookup below searches this one
                // array with FirstOrDefault, which returns the first exact name match or null.
                var renderers = gameObject.GetComponentsInChildren<Renderer>(true);
                // CreateInstance makes a fresh SkinDef and SkinDefParams in memory. The params
                // object is linked to the skin before any section fills it.
                var skin = ScriptableObject.CreateInstance<SkinDef>();
                var skinParams = ScriptableObject.CreateInstance<SkinDefParams>();
                skin.skinDefParams = skinParams;

                // Each TryCatchThrow label becomes the FieldException message, so the log names
                // the section that failed. LoadAsset returns null rather than throwing when a path
                // is missing, so a wrong icon path leaves the icon null and this section still
                // succeeds.
                TryCatchThrow("Icon", () => {
                    skin.icon = assetBundle.LoadAsset<Sprite>("Assets\\SkinMods\\MisakiRocket\\Icons\\DefMisakiRocketIcon.png");
                });
                // name is the object name. nameToken is the token set in LanguageLoadStrings and
                // the key under which the modifications are registered. rootObject is the model
                // object the skin applies to.
                skin.name = SkinName;
                skin.nameToken = "DALMERA_SKIN_DEFMISAKIROCKET_NAME";
                skin.rootObject = gameObject;
                // Uses the controller's first existing skin as the base, read before this skin is
                // appended. Example: an empty skins array fails the bounds check (0 <= 0), which
                // throws ElementException index 0. The log then reports field Base Skins, element
                // 0.
                TryCatchThrow("Base Skins", () => {
                    skin.baseSkins = new[]
                    {
                    ThrowIfOutOfBounds(0, "Index 0 is out of bounds of skins array", skinController.skins, 0)
                    };
                });
                // No unlockable is attached to the skin.
                TryCatchThrow("Unlockable Name", () => {
                    skin.unlockableDef = null;
                });
                // Three model objects are switched off while this skin is applied: those carrying
                // the backpack, rocket and frag renderers. Each lookup passes its position in this
                // array to ThrowIfNull, so a missing name reports element 0, 1 or 2.
                TryCatchThrow("Game Object Activations", () => {
                    skinParams.gameObjectActivations = new[]
                    {
                    new SkinDefParams.GameObjectActivation()
                    {
                        // ThrowIfNull runs before .gameObject is read. Otherwise a missing
                        // renderer would surface as a bare NullReferenceException with no element
                        // index.
                        gameObject = ThrowIfNull(0, "There is no renderer with the name \"MeshRocketDefault0Backpack\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault0Backpack")).gameObject,
                        shouldActivate = false,
                        spawnPrefabOnModelObject = false
                    },
                    new SkinDefParams.GameObjectActivation()
                    {
                        gameObject = ThrowIfNull(1, "There is no renderer with the name \"MeshRocketDefault6Rocket\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault6Rocket")).gameObject,
                        shouldActivate = false,
                        spawnPrefabOnModelObject = false
                    },
                    new SkinDefParams.GameObjectActivation()
                    {
                        gameObject = ThrowIfNull(2, "There is no renderer with the name \"MeshRocketDefault1Frag\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault1Frag")).gameObject,
                        shouldActivate = false,
                        spawnPrefabOnModelObject = false
                    }
                    };
                });
                // Assigns bundle materials, with shadows on and overlays allowed, to three
                // renderers. The body renderer gets the body material, the launcher renderer the
                // launcher material, and the attached-frags renderer the body material again.
                // Example: if MeshRocketDefault3Launcher is absent, ThrowIfNull(1, ...) throws and
                // the log reads Field causing issue: Renderer Infos, element: 1.
                TryCatchThrow("Renderer Infos", () => {
                    skinParams.rendererInfos = new[]
                    {
                    new CharacterModel.RendererInfo()
                    {
                        // The same path whose shader ReplaceShaders swapped during Start.
                        defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/MisakiRocket/Skin/matMisakiBody.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = ThrowIfNull(0, "There is no renderer with the name \"MeshRocketDefault4Body\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault4Body")),
                    },
                    new CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/MisakiRocket/Skin/matMisakiLauncher.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = ThrowIfNull(1, "There is no renderer with the name \"MeshRocketDefault3Launcher\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault3Launcher")),
                    },
                    new CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/MisakiRocket/Skin/matMisakiBody.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = ThrowIfNull(2, "There is no renderer with the name \"MeshRocketDefault2FragsAttached\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault2FragsAttached")),
                    }
                    };
                });
                // Swaps the meshes of the same three renderers for bundle meshes. The third
                // renderer, attached frags, gets the mask-up mesh; this is where the mask-down
                // builder's list differs.
                TryCatchThrow("Mesh Replacements", () => {
                    skinParams.meshReplacements = new[]
                    {
                    new SkinDefParams.MeshReplacement()
                    {
                        // Element order matches the renderer infos, so the same element index
                        // names the same renderer in both error reports.
                        mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\MisakiRocket\\Meshes\\MisakiBodyMesh.mesh"),
                        renderer = ThrowIfNull(0, "There is no renderer with the name \"MeshRocketDefault4Body\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault4Body")),
                    },
                    new SkinDefParams.MeshReplacement()
                    {
                        mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\MisakiRocket\\Meshes\\MisakiLauncherMesh.mesh"),
                        renderer = ThrowIfNull(1, "There is no renderer with the name \"MeshRocketDefault3Launcher\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault3Launcher")),
                    },
                    new SkinDefParams.MeshReplacement()
                    {
                        mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\MisakiRocket\\Meshes\\MisakiMaskUpMesh.mesh"),
                        renderer = ThrowIfNull(2, "There is no renderer with the name \"MeshRocketDefault2FragsAttached\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault2FragsAttached")),
                    }
                    };
                });
                // Lights, minion skins and projectile ghosts get explicit empty arrays, so this
                // skin adds no replacements of those kinds.
                TryCatchThrow("Light Infos", () => {
                    skinParams.lightReplacements = new CharacterModel.LightInfo[]
                    {

                    };
                });
                TryCatchThrow("Minion Skin Replacements", () => {
                    skinParams.minionSkinReplacements = new SkinDefParams.MinionSkinReplacement[]
                    {

                    };
                });
                TryCatchThrow("Projectile Ghost Replacements", () => {
                    skinParams.projectileGhostReplacements = new SkinDefParams.ProjectileGhostReplacement[]
                    {

                    };
                });

                // The skin is appended only after every section has succeeded, so a failed build
                // leaves the controller's skins unchanged. Array.Resize allocates a longer array,
                // copies the old entries and writes it back through ref. Example: 3 skins become
                // 4, and this skin lands at index 3.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Announced after the append, so handlers see a skin that is already on the
                // controller.
                RocketSurvivorBodyDefMisakiRocketSkinAdded(skin, bodyPrefab);
            }
            catch (FieldException ex)
            {
                // The FieldException message is the section label. When its inner exception is an
                // ElementException, the log also gives the element index and the helper's message,
                // then logs the inner exception as an error.
                if (ex.InnerException is ElementException ie)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\"");
                    InstanceLogger.LogWarning($"Field causing issue: {ex.Message}, element: {ie.Index}");
                    InstanceLogger.LogWarning(ie.Message);
                    InstanceLogger.LogError(ex.InnerException);
                }
                else
                {
                    // Any other failure inside a section, such as an exception thrown while
                    // loading or looking something up, logs the section label and the inner
                    // exception.
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\"");
                    InstanceLogger.LogWarning("Field causing issue: " + ex.Message);
                    InstanceLogger.LogError(ex.InnerException);
                }
            }
            catch (Exception ex)
            {
                // Failures outside the sections land here, for example a null modelTransform or an
                // exception thrown by a skin-added handler. The FieldException catch must come
                // first because FieldException derives from Exception.
                InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\"");
                InstanceLogger.LogError(ex);
            }
        }
        #endregion

        #region RocketSurvivorBodyDefMisakiRocketMaskDown
        /// <summary>
        /// Raises the mask-down event in the same way as the default one. Its handlers store the
        /// skin in skins[1] and pass it to the manager.
        /// </summary>
        private static void RocketSurvivorBodyDefMisakiRocketMaskDownSkinAdded(RoR2.SkinDef skinDef, GameObject bodyPrefab)
        {
            RocketSurvivorBodyDefMisakiRocketMaskDownSkinAddedEvent.Invoke(Instance, new SkinAddedArgs(skinDef, bodyPrefab));
        }
        /// <summary>
        /// Static event for the mask-down skin, with the same two kinds of subscriber as the
        /// default event.
        /// </summary>
        private static event EventHandler<SkinAddedArgs> RocketSurvivorBodyDefMisakiRocketMaskDownSkinAddedEvent;

        /// <summary>
        /// Skin "DefMisakiRocketMaskDown", applies to "RocketSurvivorBody".
        /// </summary>
        private static void AddRocketSurvivorBodyDefMisakiRocketMaskDownSkin()
        {
            // Same steps as the default builder. Only the skin name, name token, icon path and the
            // mesh for the attached-frags renderer differ. It runs after the default builder,
            // which has already appended its skin at the end of the controller's array.
            const string BodyName = "RocketSurvivorBody";
            const string SkinName = "DefMisakiRocketMaskDown";

            try
            {
                var bodyPrefab = BodyCatalog.FindBodyPrefab(BodyName);
                if (!bodyPrefab)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin because \"" + BodyName + "\" doesn't exist");
                    return;
                }

                var modelLocator = bodyPrefab.GetComponent<ModelLocator>();
                if (!modelLocator)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\" because it doesn't have \"ModelLocator\" component");
                    return;
                }

                var gameObject = modelLocator.modelTransform.gameObject;
                var skinController = gameObject ? gameObject.GetComponent<ModelSkinController>() : null;
                if (!skinController)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\" because it doesn't have \"ModelSkinController\" component");
                    return;
                }

                var renderers = gameObject.GetComponentsInChildren<Renderer>(true);
                var skin = ScriptableObject.CreateInstance<SkinDef>();
                var skinParams = ScriptableObject.CreateInstance<SkinDefParams>();
                skin.skinDefParams = skinParams;

                TryCatchThrow("Icon", () => {
                    skin.icon = assetBundle.LoadAsset<Sprite>("Assets\\SkinMods\\MisakiRocket\\Icons\\DefMisakiRocketMaskDownIcon.png");
                });
                skin.name = SkinName;
                skin.nameToken = "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME";
                skin.rootObject = gameObject;
                // Still picks index 0. The default skin built earlier was appended at the end, so
                // index 0 remains the controller's original first skin.
                TryCatchThrow("Base Skins", () => {
                    skin.baseSkins = new[]
                    {
                    ThrowIfOutOfBounds(0, "Index 0 is out of bounds of skins array", skinController.skins, 0)
                    };
                });
                TryCatchThrow("Unlockable Name", () => {
                    skin.unlockableDef = null;
                });
                TryCatchThrow("Game Object Activations", () => {
                    skinParams.gameObjectActivations = new[]
                    {
                    new SkinDefParams.GameObjectActivation()
                    {
                        gameObject = ThrowIfNull(0, "There is no renderer with the name \"MeshRocketDefault0Backpack\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault0Backpack")).gameObject,
                        shouldActivate = false,
                        spawnPrefabOnModelObject = false
                    },
                    new SkinDefParams.GameObjectActivation()
                    {
                        gameObject = ThrowIfNull(1, "There is no renderer with the name \"MeshRocketDefault6Rocket\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault6Rocket")).gameObject,
                        shouldActivate = false,
                        spawnPrefabOnModelObject = false
                    },
                    new SkinDefParams.GameObjectActivation()
                    {
                        gameObject = ThrowIfNull(2, "There is no renderer with the name \"MeshRocketDefault1Frag\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault1Frag")).gameObject,
                        shouldActivate = false,
                        spawnPrefabOnModelObject = false
                    }
                    };
                });
                TryCatchThrow("Renderer Infos", () => {
                    skinParams.rendererInfos = new[]
                    {
                    new CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/MisakiRocket/Skin/matMisakiBody.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = ThrowIfNull(0, "There is no renderer with the name \"MeshRocketDefault4Body\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault4Body")),
                    },
                    new CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/MisakiRocket/Skin/matMisakiLauncher.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = ThrowIfNull(1, "There is no renderer with the name \"MeshRocketDefault3Launcher\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault3Launcher")),
                    },
                    new CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/MisakiRocket/Skin/matMisakiBody.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = ThrowIfNull(2, "There is no renderer with the name \"MeshRocketDefault2FragsAttached\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault2FragsAttached")),
                    }
                    };
                });
                // Same three renderers as the default skin, except that the third gets the
                // mask-down mesh in place of the mask-up one.
                TryCatchThrow("Mesh Replacements", () => {
                    skinParams.meshReplacements = new[]
                    {
                    new SkinDefParams.MeshReplacement()
                    {
                        mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\MisakiRocket\\Meshes\\MisakiBodyMesh.mesh"),
                        renderer = ThrowIfNull(0, "There is no renderer with the name \"MeshRocketDefault4Body\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault4Body")),
                    },
                    new SkinDefParams.MeshReplacement()
                    {
                        mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\MisakiRocket\\Meshes\\MisakiLauncherMesh.mesh"),
                        renderer = ThrowIfNull(1, "There is no renderer with the name \"MeshRocketDefault3Launcher\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault3Launcher")),
                    },
                    new SkinDefParams.MeshReplacement()
                    {
                        mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\MisakiRocket\\Meshes\\MisakiMaskDownMesh.mesh"),
                        renderer = ThrowIfNull(2, "There is no renderer with the name \"MeshRocketDefault2FragsAttached\"", renderers.FirstOrDefault(r =>  r.name == "MeshRocketDefault2FragsAttached")),
                    }
                    };
                });
                TryCatchThrow("Light Infos", () => {
                    skinParams.lightReplacements = new CharacterModel.LightInfo[]
                    {

                    };
                });
                TryCatchThrow("Minion Skin Replacements", () => {
                    skinParams.minionSkinReplacements = new SkinDefParams.MinionSkinReplacement[]
                    {

                    };
                });
                TryCatchThrow("Projectile Ghost Replacements", () => {
                    skinParams.projectileGhostReplacements = new SkinDefParams.ProjectileGhostReplacement[]
                    {

                    };
                });

                // Example: if the controller holds 4 skins after the default build, the array
                // grows to 5 and this skin takes index 4.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                RocketSurvivorBodyDefMisakiRocketMaskDownSkinAdded(skin, bodyPrefab);
            }
            catch (FieldException ex)
            {
                if (ex.InnerException is ElementException ie)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\"");
                    InstanceLogger.LogWarning($"Field causing issue: {ex.Message}, element: {ie.Index}");
                    InstanceLogger.LogWarning(ie.Message);
                    InstanceLogger.LogError(ex.InnerException);
                }
                else
                {
                    InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\"");
                    InstanceLogger.LogWarning("Field causing issue: " + ex.Message);
                    InstanceLogger.LogError(ex.InnerException);
                }
            }
            catch (Exception ex)
            {
                InstanceLogger.LogWarning("Failed to add \"" + SkinName + "\" skin to \"" + BodyName + "\"");
                InstanceLogger.LogError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Reports which skin section failed. The message is the TryCatchThrow label, and the inner
        /// exception is whatever the section threw. It is private, so only the builders here catch
        /// it.
        /// </summary>
        private class FieldException : Exception
        {
            public FieldException(string message, Exception innerException) : base(message, innerException)
            {

            }
        }

        /// <summary>
        /// Raised by the ThrowIf helpers to say which element of a section's array literal could
        /// not be built.
        /// </summary>
        private class ElementException : Exception
        {
            /// <summary>
            /// The position within the section's array literal, not within the renderer array. The
            /// builders pass 0, 1 and 2 in order.
            /// </summary>
            public int Index { get; }
            public ElementException(int index, string message) : base(message)
            {
                Index = index;
            }
        }

        /// <summary>
        /// Returns value unless it equals expected, in which case it throws an ElementException
        /// with the given index and message. Equals on an enum compares type and underlying value.
        /// </summary>
        private static T ThrowIfEquals<T>(int index, string message, T value, T expected) where T : Enum => value.Equals(expected) ? throw new ElementException(index, message) : value;

        /// <summary>
        /// Returns array[elementIndex] after checking that the array exists and is long enough.
        /// Example: a one-element array with elementIndex 0 passes (1 &lt;= 0 is false) and returns
        /// that element. An empty or null array throws.
        /// </summary>
        private static T ThrowIfOutOfBounds<T>(int index, string message, T[] array, int elementIndex) where T : class => array is null || array.Length <= elementIndex ? throw new ElementException(index, message) : array[elementIndex];

        /// <summary>
        /// Returns value, or throws ElementException when it is null. The is null test is plain C#
        /// and bypasses Unity's overloaded equality, so it checks the reference only.
        /// </summary>
        private static T ThrowIfNull<T>(int index, string message, T value) where T : class => value is null ? throw new ElementException(index, message) : value;

        /// <summary>
        /// Runs the action and rethrows any exception inside a FieldException carrying message,
        /// which the builders' catch blocks unpack. A null action does nothing and throws nothing.
        /// </summary>
        private static void TryCatchThrow(string message, Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception ex)
            {
                // The original exception, including any ElementException, is kept as
                // InnerException for the builders' logs.
                throw new FieldException(message, ex);
            }
        }

        /// <summary>
        /// Adds a component of type T only when obj passes Unity's existence check and has no T
        /// yet, so repeated calls do not stack duplicates.
        /// </summary>
        private static void TryAddComponent<T>(GameObject obj) where T : Component
        {
            if (obj && !obj.GetComponent<T>())
                obj.AddComponent<T>();
        }

        /// <summary>
        /// Connects the dynamic attachment system to the plugin's four stages. It detours
        /// SkinDef.ApplyAsync, builds one Modification per attachment prefab per skin, gives each
        /// its dynamic bone settings, and registers them, plus each added SkinDef, with the shared
        /// manager.
        /// </summary>
        public class DynamicSkinExtension
        {
            /// <summary>
            /// 26 fields per skin, one per attachment prefab: nine coat pieces, the bag charm, two
            /// bag straps, two hoodie straps, two coat straps and ten hair pieces.
            /// </summary>
            private Modification DefMisakiRocketcoat11BModification;
            private Modification DefMisakiRocketcoat11LModification;
            private Modification DefMisakiRocketcoat11RModification;
            private Modification DefMisakiRocketcoat21LModification;
            private Modification DefMisakiRocketcoat21RModification;
            private Modification DefMisakiRocketcoat31LModification;
            private Modification DefMisakiRocketcoat31RModification;
            private Modification DefMisakiRocketcoat41LModification;
            private Modification DefMisakiRocketcoat41RModification;
            private Modification DefMisakiRocketbagcharm1Modification;
            private Modification DefMisakiRocketbagstrapL1Modification;
            private Modification DefMisakiRocketbagstrapR1Modification;
            private Modification DefMisakiRockethoodiestrapL1Modification;
            private Modification DefMisakiRockethoodiestrapR1Modification;
            private Modification DefMisakiRocketcoatstrapL1Modification;
            private Modification DefMisakiRocketcoatstrapR1Modification;
            private Modification DefMisakiRockethair1Modification;
            private Modification DefMisakiRockethair2Modification;
            private Modification DefMisakiRockethair3Modification;
            private Modification DefMisakiRockethair4Modification;
            private Modification DefMisakiRockethair5Modification;
            private Modification DefMisakiRockethair6Modification;
            private Modification DefMisakiRockethair7Modification;
            private Modification DefMisakiRockethair8Modification;
            private Modification DefMisakiRockethair9Modification;
            private Modification DefMisakiRockethair10Modification;
            /// <summary>
            /// Mask-down counterparts of the fields above. They use the same prefab names and
            /// numbers but are keyed to the mask-down name token.
            /// </summary>
            private Modification DefMisakiRocketMaskDowncoat11BModification;
            private Modification DefMisakiRocketMaskDowncoat11LModification;
            private Modification DefMisakiRocketMaskDowncoat11RModification;
            private Modification DefMisakiRocketMaskDowncoat21LModification;
            private Modification DefMisakiRocketMaskDowncoat21RModification;
            private Modification DefMisakiRocketMaskDowncoat31LModification;
            private Modification DefMisakiRocketMaskDowncoat31RModification;
            private Modification DefMisakiRocketMaskDowncoat41LModification;
            private Modification DefMisakiRocketMaskDowncoat41RModification;
            private Modification DefMisakiRocketMaskDownbagcharm1Modification;
            private Modification DefMisakiRocketMaskDownbagstrapL1Modification;
            private Modification DefMisakiRocketMaskDownbagstrapR1Modification;
            private Modification DefMisakiRocketMaskDownhoodiestrapL1Modification;
            private Modification DefMisakiRocketMaskDownhoodiestrapR1Modification;
            private Modification DefMisakiRocketMaskDowncoatstrapL1Modification;
            private Modification DefMisakiRocketMaskDowncoatstrapR1Modification;
            private Modification DefMisakiRocketMaskDownhair1Modification;
            private Modification DefMisakiRocketMaskDownhair2Modification;
            private Modification DefMisakiRocketMaskDownhair3Modification;
            private Modification DefMisakiRocketMaskDownhair4Modification;
            private Modification DefMisakiRocketMaskDownhair5Modification;
            private Modification DefMisakiRocketMaskDownhair6Modification;
            private Modification DefMisakiRocketMaskDownhair7Modification;
            private Modification DefMisakiRocketMaskDownhair8Modification;
            private Modification DefMisakiRocketMaskDownhair9Modification;
            private Modification DefMisakiRocketMaskDownhair10Modification;

            /// <summary>
            /// Called from the plugin's BeforeStart, which runs after Instance is set, so
            /// Instance.Logger is available here.
            /// </summary>
            internal void BeforeStart()
            {
                _DynamicSkinManager.InstanceLogger = Instance.Logger;
                // Detours SkinDef.ApplyAsync, found by name through reflection, to the manager's
                // SkinDefApply. The first type parameter of the Func is the original method's
                // signature with the SkinDef instance first. SkinDefApply receives that original
                // as its first argument.
                var hook = new Hook(
                    typeof(SkinDef).GetMethod("ApplyAsync"),
                    new Func<
                        Func<SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, IEnumerator>,
                        SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, IEnumerator
                        >(_DynamicSkinManager.SkinDefApply)
                    );
                hook.Apply();
            }

            /// <summary>
            /// Called from the plugin's AfterStart, once assetBundle is loaded, and the order
            /// matters. The Modification fields are null until InitializeModifications assigns
            /// them. InitializeDynamicBones then writes into those objects before
            /// AddModificationsToList registers them.
            /// </summary>
            internal void AfterStart()
            {
                InitializeModifications();
                InitializeDynamicBones();
                AddModificationsToList();
            }

            /// <summary>
            /// Subscribes one static handler to both skin events. It runs before either builder
            /// raises its event.
            /// </summary>
            internal void BeforeBodyCatalogInit()
            {
                RocketSurvivorBodyDefMisakiRocketSkinAddedEvent += onSkinAdded;
                RocketSurvivorBodyDefMisakiRocketMaskDownSkinAddedEvent += onSkinAdded;
            }

            /// <summary>
            /// Empty stage method. It still runs after both builders through the AfterBodyCatalog
            /// delegate.
            /// </summary>
            internal void AfterBodyCatalogInit()
            {

            }
            /// <summary>
            /// Creates each Modification from a prefab name in assetBundle, a second string, the
            /// body name, the skin's name token, a number and a flag. The second string groups the
            /// pieces: spine2 for coat panels, spine3 for the bag and hoodie pieces, upper_arm.L
            /// and upper_arm.R for the coat straps, head for hair.
            /// </summary>
            private void InitializeModifications()
            {
                // Each number passed here is repeated in the matching AddModification call, and
                // the mask-down set reuses the same numbers. When one is edited, the others have
                // to stay equal to it.
                DefMisakiRocketcoat11BModification = new DynamicSkins.Modification("coat11B.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 127, true, assetBundle);
                DefMisakiRocketcoat11LModification = new DynamicSkins.Modification("coat11L.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 104, true, assetBundle);
                DefMisakiRocketcoat11RModification = new DynamicSkins.Modification("coat11R.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 132, true, assetBundle);
                DefMisakiRocketcoat21LModification = new DynamicSkins.Modification("coat21L.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 109, true, assetBundle);
                DefMisakiRocketcoat21RModification = new DynamicSkins.Modification("coat21R.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 137, true, assetBundle);
                DefMisakiRocketcoat31LModification = new DynamicSkins.Modification("coat31L.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 117, true, assetBundle);
                DefMisakiRocketcoat31RModification = new DynamicSkins.Modification("coat31R.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 145, true, assetBundle);
                DefMisakiRocketcoat41LModification = new DynamicSkins.Modification("coat41L.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 122, true, assetBundle);
                DefMisakiRocketcoat41RModification = new DynamicSkins.Modification("coat41R.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 150, true, assetBundle);
                DefMisakiRocketbagcharm1Modification = new DynamicSkins.Modification("bagcharm1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 99, true, assetBundle);
                DefMisakiRocketbagstrapL1Modification = new DynamicSkins.Modification("bagstrapL1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 91, true, assetBundle);
                DefMisakiRocketbagstrapR1Modification = new DynamicSkins.Modification("bagstrapR1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 95, true, assetBundle);
                DefMisakiRockethoodiestrapL1Modification = new DynamicSkins.Modification("hoodiestrapL1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 87, true, assetBundle);
                DefMisakiRockethoodiestrapR1Modification = new DynamicSkins.Modification("hoodiestrapR1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 89, true, assetBundle);
                // The coat straps are the only pieces split by side in the second argument: the
                // left strap takes upper_arm.L and the right one upper_arm.R.
                DefMisakiRocketcoatstrapL1Modification = new DynamicSkins.Modification("coatstrapL1.prefab", "upper_arm.L", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 60, true, assetBundle);
                DefMisakiRocketcoatstrapR1Modification = new DynamicSkins.Modification("coatstrapR1.prefab", "upper_arm.R", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 85, true, assetBundle);
                // Prefabs hair1 to hair10 take consecutive odd numbers, from 19 for hair1 to 37
                // for hair10.
                DefMisakiRockethair1Modification = new DynamicSkins.Modification("hair1.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 19, true, assetBundle);
                DefMisakiRockethair2Modification = new DynamicSkins.Modification("hair2.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 21, true, assetBundle);
                DefMisakiRockethair3Modification = new DynamicSkins.Modification("hair3.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 23, true, assetBundle);
                DefMisakiRockethair4Modification = new DynamicSkins.Modification("hair4.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 25, true, assetBundle);
                DefMisakiRockethair5Modification = new DynamicSkins.Modification("hair5.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 27, true, assetBundle);
                DefMisakiRockethair6Modification = new DynamicSkins.Modification("hair6.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 29, true, assetBundle);
                DefMisakiRockethair7Modification = new DynamicSkins.Modification("hair7.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 31, true, assetBundle);
                DefMisakiRockethair8Modification = new DynamicSkins.Modification("hair8.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 33, true, assetBundle);
                DefMisakiRockethair9Modification = new DynamicSkins.Modification("hair9.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 35, true, assetBundle);
                DefMisakiRockethair10Modification = new DynamicSkins.Modification("hair10.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKET_NAME", 37, true, assetBundle);
                // Same list as above, keyed to the mask-down token.
                DefMisakiRocketMaskDowncoat11BModification = new DynamicSkins.Modification("coat11B.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 127, true, assetBundle);
                DefMisakiRocketMaskDowncoat11LModification = new DynamicSkins.Modification("coat11L.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 104, true, assetBundle);
                DefMisakiRocketMaskDowncoat11RModification = new DynamicSkins.Modification("coat11R.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 132, true, assetBundle);
                DefMisakiRocketMaskDowncoat21LModification = new DynamicSkins.Modification("coat21L.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 109, true, assetBundle);
                DefMisakiRocketMaskDowncoat21RModification = new DynamicSkins.Modification("coat21R.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 137, true, assetBundle);
                DefMisakiRocketMaskDowncoat31LModification = new DynamicSkins.Modification("coat31L.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 117, true, assetBundle);
                DefMisakiRocketMaskDowncoat31RModification = new DynamicSkins.Modification("coat31R.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 145, true, assetBundle);
                DefMisakiRocketMaskDowncoat41LModification = new DynamicSkins.Modification("coat41L.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 122, true, assetBundle);
                DefMisakiRocketMaskDowncoat41RModification = new DynamicSkins.Modification("coat41R.prefab", "spine2", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 150, true, assetBundle);
                DefMisakiRocketMaskDownbagcharm1Modification = new DynamicSkins.Modification("bagcharm1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 99, true, assetBundle);
                DefMisakiRocketMaskDownbagstrapL1Modification = new DynamicSkins.Modification("bagstrapL1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 91, true, assetBundle);
                DefMisakiRocketMaskDownbagstrapR1Modification = new DynamicSkins.Modification("bagstrapR1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 95, true, assetBundle);
                DefMisakiRocketMaskDownhoodiestrapL1Modification = new DynamicSkins.Modification("hoodiestrapL1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 87, true, assetBundle);
                DefMisakiRocketMaskDownhoodiestrapR1Modification = new DynamicSkins.Modification("hoodiestrapR1.prefab", "spine3", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 89, true, assetBundle);
                DefMisakiRocketMaskDowncoatstrapL1Modification = new DynamicSkins.Modification("coatstrapL1.prefab", "upper_arm.L", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 60, true, assetBundle);
                DefMisakiRocketMaskDowncoatstrapR1Modification = new DynamicSkins.Modification("coatstrapR1.prefab", "upper_arm.R", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 85, true, assetBundle);
                DefMisakiRocketMaskDownhair1Modification = new DynamicSkins.Modification("hair1.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 19, true, assetBundle);
                DefMisakiRocketMaskDownhair2Modification = new DynamicSkins.Modification("hair2.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 21, true, assetBundle);
                DefMisakiRocketMaskDownhair3Modification = new DynamicSkins.Modification("hair3.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 23, true, assetBundle);
                DefMisakiRocketMaskDownhair4Modification = new DynamicSkins.Modification("hair4.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 25, true, assetBundle);
                DefMisakiRocketMaskDownhair5Modification = new DynamicSkins.Modification("hair5.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 27, true, assetBundle);
                DefMisakiRocketMaskDownhair6Modification = new DynamicSkins.Modification("hair6.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 29, true, assetBundle);
                DefMisakiRocketMaskDownhair7Modification = new DynamicSkins.Modification("hair7.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 31, true, assetBundle);
                DefMisakiRocketMaskDownhair8Modification = new DynamicSkins.Modification("hair8.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 33, true, assetBundle);
                DefMisakiRocketMaskDownhair9Modification = new DynamicSkins.Modification("hair9.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 35, true, assetBundle);
                DefMisakiRocketMaskDownhair10Modification = new DynamicSkins.Modification("hair10.prefab", "head", "RocketSurvivorBody", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 37, true, assetBundle);
            }

            /// <summary>
            /// Gives each Modification a DynamicBoneData whose first argument repeats the prefab
            /// name without .prefab. Pieces of one kind share identical values: all coat panels,
            /// both bag straps, both hoodie straps, both coat straps, and all hair pieces. Every
            /// entry passes empty collider and name lists and FreezeAxis.None.
            /// </summary>
            private void InitializeDynamicBones()
            {
                // The coat curve is 1.0 at time 0 and about 0.98 at 0.67. It falls to about 0.63
                // at 0.86 and ends near 0.29 just past 1.0. ClampForever on both sides holds the
                // end values, so evaluating at 2.0 still gives about 0.29.
                DefMisakiRocketcoat11BModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat11B", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoat11LModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat11L", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoat11RModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat11R", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoat21LModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat21L", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoat21RModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat21R", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoat31LModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat31L", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoat31RModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat31R", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoat41LModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat41L", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoat41RModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat41R", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                // The bag charm has no curve, and its values .231, .1 and .8 differ from every
                // other group.
                DefMisakiRocketbagcharm1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("bagcharm1", .231f, null, .1f, null, .8f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                // The bag straps use a curve ending at exactly 0.0 at time 1.0, unlike the coat
                // curve. With ClampForever, any time past 1.0 evaluates to 0.
                DefMisakiRocketbagstrapL1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("bagstrapL1", .4f, null, .1f, null, .94f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.7162037f, 0.9843891f), new Keyframe(0.8615153f, 0.6581913f), new Keyframe(1.00f, 0.0f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketbagstrapR1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("bagstrapR1", .4f, null, .1f, null, .94f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.7162037f, 0.9843891f), new Keyframe(0.8615153f, 0.6581913f), new Keyframe(1.00f, 0.0f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                // The hoodie straps are the only group with .037 in place of .1 as the second
                // number.
                DefMisakiRockethoodiestrapL1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hoodiestrapL1", .667f, null, .037f, null, .96f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethoodiestrapR1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hoodiestrapR1", .667f, null, .037f, null, .96f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                // The coat straps are the only pieces with a nonzero eighth argument (.5); every
                // other entry passes 0 there.
                DefMisakiRocketcoatstrapL1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coatstrapL1", .4f, null, .1f, null, .866f, null, .5f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketcoatstrapR1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coatstrapR1", .4f, null, .1f, null, .866f, null, .5f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                // All ten hair pieces share .5, .1 and .9 and have no curves.
                DefMisakiRockethair1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair1", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair2Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair2", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair3Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair3", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair4Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair4", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair5Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair5", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair6Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair6", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair7Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair7", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair8Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair8", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair9Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair9", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRockethair10Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair10", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                // Mask-down copies, identical to their default counterparts except for the
                // Modification they write to, so both skins' attachments get the same settings.
                DefMisakiRocketMaskDowncoat11BModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat11B", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoat11LModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat11L", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoat11RModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat11R", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoat21LModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat21L", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoat21RModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat21R", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoat31LModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat31L", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoat31RModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat31R", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoat41LModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat41L", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoat41RModification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coat41R", .5f, null, .1f, null, .95f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.6719477f, 0.9783452f), new Keyframe(0.8604318f, 0.6342047f), new Keyframe(1.000244f, 0.2929535f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownbagcharm1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("bagcharm1", .231f, null, .1f, null, .8f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownbagstrapL1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("bagstrapL1", .4f, null, .1f, null, .94f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.7162037f, 0.9843891f), new Keyframe(0.8615153f, 0.6581913f), new Keyframe(1.00f, 0.0f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownbagstrapR1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("bagstrapR1", .4f, null, .1f, null, .94f, new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.7162037f, 0.9843891f), new Keyframe(0.8615153f, 0.6581913f), new Keyframe(1.00f, 0.0f)) { postWrapMode = WrapMode.ClampForever, preWrapMode = WrapMode.ClampForever }, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhoodiestrapL1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hoodiestrapL1", .667f, null, .037f, null, .96f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhoodiestrapR1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hoodiestrapR1", .667f, null, .037f, null, .96f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoatstrapL1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coatstrapL1", .4f, null, .1f, null, .866f, null, .5f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDowncoatstrapR1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("coatstrapR1", .4f, null, .1f, null, .866f, null, .5f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair1Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair1", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair2Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair2", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair3Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair3", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair4Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair4", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair5Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair5", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair6Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair6", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair7Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair7", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair8Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair8", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair9Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair9", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
                DefMisakiRocketMaskDownhair10Modification.dynamicBoneData = new DynamicSkins.DynamicBoneData("hair10", .5f, null, .1f, null, .9f, null, 0f, null, 0f, null, 0f, Vector3.zero, Vector3.zero, Vector3.zero, new List<DynamicSkins.DynamicBoneColliderData>(), new List<string>(), DynamicBone.FreezeAxis.None);
            }

            /// <summary>
            /// Registers each Modification with the manager under its skin's name token and the
            /// number used in its constructor. There are 26 calls per token, 52 in all.
            /// </summary>
            private void AddModificationsToList()
            {
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 127, DefMisakiRocketcoat11BModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 104, DefMisakiRocketcoat11LModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 132, DefMisakiRocketcoat11RModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 109, DefMisakiRocketcoat21LModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 137, DefMisakiRocketcoat21RModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 117, DefMisakiRocketcoat31LModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 145, DefMisakiRocketcoat31RModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 122, DefMisakiRocketcoat41LModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 150, DefMisakiRocketcoat41RModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 99, DefMisakiRocketbagcharm1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 91, DefMisakiRocketbagstrapL1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 95, DefMisakiRocketbagstrapR1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 87, DefMisakiRockethoodiestrapL1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 89, DefMisakiRockethoodiestrapR1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 60, DefMisakiRocketcoatstrapL1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 85, DefMisakiRocketcoatstrapR1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 19, DefMisakiRockethair1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 21, DefMisakiRockethair2Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 23, DefMisakiRockethair3Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 25, DefMisakiRockethair4Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 27, DefMisakiRockethair5Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 29, DefMisakiRockethair6Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 31, DefMisakiRockethair7Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 33, DefMisakiRockethair8Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 35, DefMisakiRockethair9Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKET_NAME", 37, DefMisakiRockethair10Modification);
                // Mask-down registrations: same numbers, different token and different
                // Modification objects.
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 127, DefMisakiRocketMaskDowncoat11BModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 104, DefMisakiRocketMaskDowncoat11LModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 132, DefMisakiRocketMaskDowncoat11RModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 109, DefMisakiRocketMaskDowncoat21LModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 137, DefMisakiRocketMaskDowncoat21RModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 117, DefMisakiRocketMaskDowncoat31LModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 145, DefMisakiRocketMaskDowncoat31RModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 122, DefMisakiRocketMaskDowncoat41LModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 150, DefMisakiRocketMaskDowncoat41RModification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 99, DefMisakiRocketMaskDownbagcharm1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 91, DefMisakiRocketMaskDownbagstrapL1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 95, DefMisakiRocketMaskDownbagstrapR1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 87, DefMisakiRocketMaskDownhoodiestrapL1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 89, DefMisakiRocketMaskDownhoodiestrapR1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 60, DefMisakiRocketMaskDowncoatstrapL1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 85, DefMisakiRocketMaskDowncoatstrapR1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 19, DefMisakiRocketMaskDownhair1Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 21, DefMisakiRocketMaskDownhair2Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 23, DefMisakiRocketMaskDownhair3Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 25, DefMisakiRocketMaskDownhair4Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 27, DefMisakiRocketMaskDownhair5Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 29, DefMisakiRocketMaskDownhair6Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 31, DefMisakiRocketMaskDownhair7Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 33, DefMisakiRocketMaskDownhair8Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 35, DefMisakiRocketMaskDownhair9Modification);
                _DynamicSkinManager.AddModification("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME", 37, DefMisakiRocketMaskDownhair10Modification);
            }


            /// <summary>
            /// Handler for both skin-added events. It forwards only the SkinDef to the manager and
            /// ignores the sender and bodyPrefab.
            /// </summary>
            private static void onSkinAdded(object sender, SkinAddedArgs e)
            {
                _DynamicSkinManager.AddSkinDef(e.skinDef);
            }
        }

        /// <summary>
        /// Event payload pairing a new SkinDef with the body prefab it was added to. Both values
        /// are set once in the constructor and are read-only afterwards.
        /// </summary>
        public class SkinAddedArgs : EventArgs
        {
            public RoR2.SkinDef skinDef { get; }
            public GameObject bodyPrefab { get; }
            public SkinAddedArgs(RoR2.SkinDef newSkinDef, GameObject newGameObject)
            {
                skinDef = newSkinDef;
                bodyPrefab = newGameObject;
            }
        }
    }
}
