// Does the loader's and the game's part with the stand-ins: loads the plug-ins, fills the body
// catalog, loads the strings, then equips the skins given as arguments (by default each in turn,
// then skin 0 again) and prints what each one shows.
using System.Globalization;
using BepInEx.Bootstrap;
using RocketSurvivor;
using RoR2;
using UnityEngine;

// Each step needs the one before it. LoadPlugins runs the plug-ins' Start methods, which put their
// body prefabs in ContentManager, and BodyCatalog.Init copies only what is there at that moment.
// The invariant culture makes the floats printed below use a dot on any machine. Every skin acts
// on the same model object, so anything a skin leaves unset carries over into the next printout.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

Chainloader.LoadPlugins(typeof(RocketSurvivorPlugin), typeof(MisakiRocket.MisakiRocketPlugin));
BodyCatalog.Init();
var language = new Language();
language.LoadStrings();

// FindBodyPrefab gives null when no plug-in registered RocketSurvivorBody, and this line then
// throws a NullReferenceException.
var model = BodyCatalog.FindBodyPrefab("RocketSurvivorBody").GetComponent<ModelLocator>().modelTransform;
var controller = model.gameObject.GetComponent<ModelSkinController>();
// Without arguments and with three skins this gives 0, 1, 2, 0, so the run ends by checking that
// the default skin undoes what the others added. Select is lazy, so an argument that is not an
// integer makes int.Parse throw only when the loop reaches it.
var indexes = args.Length > 0 ? args.Select(int.Parse) : Enumerable.Range(0, controller.skins.Length).Append(0);

// The bones that MwSkinEvents reshapes.
string[] bonePaths =
{
    "Armature/Root",
    "Armature/Root/Base/spine1/spine2",
    "Armature/Root/Base/spine1/spine2/spine3/shoulder.L/upper_arm.L",
    "Armature/Root/Base/spine1/spine2/spine3/shoulder.L/upper_arm.L/forearm.L/hand.L",
    "Armature/Root/Base/spine1/spine2/spine3/shoulder.R/upper_arm.R",
    "Armature/Root/Base/spine1/spine2/spine3/shoulder.R/upper_arm.R/forearm.R/hand.R",
    "Armature/Root/Base/Pelvis/thigh.L",
    "Armature/Root/Base/Pelvis/thigh.R",
};

foreach (var index in indexes)
{
    Console.WriteLine();
    if (index < 0 || index >= controller.skins.Length)
    {
        Console.WriteLine($"== Skin {index}: there is no skin at this index");
        continue;
    }
    controller.ApplySkin(index);
    var skin = controller.skins[index];
    Console.WriteLine($"== Skin {index}: {skin.name}, \"{language.GetLocalizedStringByToken(skin.nameToken)}\"");

    Console.WriteLine("Renderers:");
    // Passing true also lists renderers under inactive objects, so a renderer that a skin turned
    // off is still printed, marked inactive.
    foreach (var renderer in model.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true))
    {
        var material = renderer.sharedMaterial;
        Console.WriteLine($"  {renderer.name}: {(renderer.gameObject.activeSelf ? "active" : "inactive")}, mesh {renderer.sharedMesh?.name}, material {material?.name}, shader {material?.shader?.name ?? "none"}");
    }

    Console.WriteLine("Parts under the bones:");
    var parts = model.gameObject.GetComponentsInChildren<DynamicBone>(true);
    if (parts.Length == 0)
        Console.WriteLine("  none");
    foreach (var part in parts)
    {
        // Curve returns an empty string for a null curve, so a value is followed by its curve only
        // where the part has one.
        Console.WriteLine($"  {part.transform.parent.name}/{part.name}: root {part.root?.name}, damping {part.damping}{Curve(part.dampingDistrib)}, elasticity {part.elasticity}{Curve(part.elasticityDistrib)}, "
            + $"stiffness {part.stiffness}{Curve(part.stiffnessDistrib)}, inert {part.inert}{Curve(part.inertDistrib)}, radius {part.radius}{Curve(part.radiusDistrib)}, "
            + $"end length {part.endLength}, end offset {part.endOffset}, gravity {part.gravity}, force {part.force}, exclusions {part.exclusions.Count}, freeze {part.freezeAxis}");
    }

    Console.WriteLine("Bones:");
    foreach (var path in bonePaths)
    {
        // Find gives null for a path the model lacks, and bone.name would then throw.
        var bone = model.Find(path);
        Console.WriteLine($"  {bone.name}: scale {bone.localScale}, position {bone.localPosition}");
    }
}

// Keys (0, 1) and (0.6719477, 0.9783452), with ClampForever at both ends, print as " (curve: 0>1
// 0.672>0.978, ClampForever/ClampForever)".
static string Curve(AnimationCurve curve) =>
    curve is null ? "" : $" (curve: {string.Join(" ", curve.keys.Select(key => $"{key.time:0.###}>{key.value:0.###}"))}, {curve.preWrapMode}/{curve.postWrapMode})";
