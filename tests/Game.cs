using System.Reflection;
using System.Runtime.Loader;
using BepInEx.Bootstrap;
using RocketSurvivor;
using RoR2;
using RoR2.ContentManagement;
using UnityEngine;
using Xunit;

// The plug-in and the stand-ins keep their state in static fields, and the tests share one start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MisakiRocket.Tests
{
    /// <summary>
    /// The normal start, made once for the process as the loader and the game make it.
    /// </summary>
    public static class Game
    {
        public static readonly string StartLog = Output.Capture(() =>
        {
            Chainloader.LoadPlugins(typeof(RocketSurvivorPlugin), typeof(MisakiRocketPlugin));
            BodyCatalog.Init();
        });

        public static readonly GameObject Model = BodyCatalog.FindBodyPrefab("RocketSurvivorBody").GetComponent<ModelLocator>().modelTransform.gameObject;
        public static readonly ModelSkinController Controller = Model.GetComponent<ModelSkinController>();

        public static Transform Bone(string name) => Model.GetComponentsInChildren<Transform>(true).First(bone => bone.name == name);
    }

    public static class Output
    {
        /// <summary>What action printed, the plug-ins' log lines among it.</summary>
        public static string Capture(Action action)
        {
            var output = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(output);
            }
            return log.ToString();
        }
    }

    /// <summary>
    /// A start of its own, in a fresh load context so that the static state starts empty: the
    /// RocketSurvivor body is spoiled by defect before the catalog's init.
    /// </summary>
    public sealed class SpoiledStart : AssemblyLoadContext
    {
        private static readonly string[] ownAssemblies = { "Stubs", "MisakiRocket", "MisakiRocket.Tests" };

        private SpoiledStart() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName assemblyName) =>
            ownAssemblies.Contains(assemblyName.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, assemblyName.Name + ".dll")) : null;

        /// <summary>What the start logged, then a line with the number of skins the model holds.</summary>
        public static string Run(string defect)
        {
            var context = new SpoiledStart();
            try
            {
                var tests = context.LoadFromAssemblyName(typeof(SpoiledStart).Assembly.GetName());
                return (string)tests.GetType(typeof(SpoiledStart).FullName).GetMethod(nameof(StartInside), BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { defect });
            }
            finally
            {
                context.Unload();
            }
        }

        private static string StartInside(string defect) => Output.Capture(() =>
        {
            Chainloader.LoadPlugins(typeof(RocketSurvivorPlugin), typeof(MisakiRocketPlugin));
            var body = ContentManager.bodyPrefabs.Single();
            var model = body.GetComponent<ModelLocator>().modelTransform.gameObject;
            var controller = model.GetComponent<ModelSkinController>();
            switch (defect)
            {
                case "body":
                    UnityEngine.Object.Destroy(body);
                    break;
                case "ModelLocator":
                    UnityEngine.Object.Destroy(body.GetComponent<ModelLocator>());
                    break;
                case "ModelSkinController":
                    UnityEngine.Object.Destroy(controller);
                    break;
                case "renderer":
                    UnityEngine.Object.Destroy(model.transform.Find("MeshRocketDefault3Launcher").gameObject);
                    break;
                case "skins":
                    controller.skins = new SkinDef[0];
                    break;
            }
            BodyCatalog.Init();
            Console.WriteLine("skins: " + controller.skins.Length);
        });
    }
}
