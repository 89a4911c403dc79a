// Stand-in for the BepInEx plug-in loader: not the project's own code, only the plug-in attributes, logging and the chainloader's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1
        }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
        {
            this.DependencyGUID = DependencyGUID;
            this.Flags = Flags;
        }

        public string DependencyGUID { get; }
        public DependencyFlags Flags { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin() => Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);

        protected ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName) => SourceName = sourceName;

        public string SourceName { get; }

        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);

        /// <summary>
        /// Real BepInEx hands each entry to its log listeners; this stub only writes it to standard
        /// output.
        /// </summary>
        private void Log(string level, object data) => Console.WriteLine($"[{level}:{SourceName}] {data}");
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        private static readonly ManualLogSource logger = new ManualLogSource("BepInEx");

        /// <summary>
        /// Loads the plug-in types in dependency order, each on its own GameObject, skipping one
        /// whose hard dependency is not loaded; then calls each one's Start, as Unity does.
        /// </summary>
        public static void LoadPlugins(params Type[] pluginTypes)
        {
            var pending = pluginTypes.ToList();
            var loaded = new HashSet<string>();
            var plugins = new List<BaseUnityPlugin>();
            while (pending.Count > 0)
            {
                var next = pending.FirstOrDefault(type => Dependencies(type).All(dependency => !pending.Any(other => Info(other).GUID == dependency.DependencyGUID)))
                    ?? pending[0];
                pending.Remove(next);
                var info = Info(next);
                var missing = Dependencies(next)
                    .Where(dependency => dependency.Flags == BepInDependency.DependencyFlags.HardDependency && !loaded.Contains(dependency.DependencyGUID))
                    .Select(dependency => dependency.DependencyGUID)
                    .ToList();
                if (missing.Count > 0)
                {
                    logger.LogError($"Could not load [{info.Name} {info.Version}] because it has missing dependencies: {string.Join(", ", missing)}");
                    continue;
                }
                logger.LogInfo($"Loading [{info.Name} {info.Version}]");
                plugins.Add((BaseUnityPlugin)new GameObject(info.GUID).AddComponent(next));
                loaded.Add(info.GUID);
            }
            // Unity would call each plug-in's Awake as AddComponent runs and its Start on a later
            // frame. This stub never calls Awake and calls every loaded plug-in's Start here, in
            // load order.
            foreach (var plugin in plugins)
                plugin.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(plugin, null);
        }

        private static BepInPlugin Info(Type pluginType) => pluginType.GetCustomAttribute<BepInPlugin>();

        private static IEnumerable<BepInDependency> Dependencies(Type pluginType) => pluginType.GetCustomAttributes<BepInDependency>();
    }
}
