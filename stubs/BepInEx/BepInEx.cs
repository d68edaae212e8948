// Plain stand-in for the BepInEx mod loader: the plug-in attributes, its logger and a loader that starts a plug-in DLL as BepInEx does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }

        /// <summary>
        /// Version is dropped here, whereas BepInEx keeps it as the plug-in's Version property.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        [Flags]
        public enum DependencyFlags { HardDependency = 1 }

        /// <summary>
        /// Both arguments are dropped here, whereas BepInEx keeps the GUID and flags so that its
        /// chainloader can order plug-ins and check hard dependencies.
        /// </summary>
        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency) { }
    }

    public class PluginInfo
    {
        public string Location;
    }

    public static class Paths
    {
        public static string PluginPath { get; internal set; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public PluginInfo Info { get; }
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            BepInPlugin metadata = GetType().GetCustomAttribute<BepInPlugin>();
            Info = Bootstrap.Chainloader.PluginInfos[metadata.GUID];
            Logger = new ManualLogSource(metadata.Name);
        }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();

        // finds the DLL's [BepInPlugin] classes and adds each to a new GameObject, so that its Awake runs
        public static List<BaseUnityPlugin> LoadPlugins(string dllPath)
        {
            dllPath = Path.GetFullPath(dllPath);
            Paths.PluginPath = Path.GetDirectoryName(dllPath);
            List<BaseUnityPlugin> plugins = new List<BaseUnityPlugin>();
            foreach (Type type in Assembly.LoadFrom(dllPath).GetTypes())
            {
                BepInPlugin metadata = type.GetCustomAttribute<BepInPlugin>();
                if (metadata == null || !typeof(BaseUnityPlugin).IsAssignableFrom(type)) continue;
                PluginInfos[metadata.GUID] = new PluginInfo { Location = dllPath };
                plugins.Add((BaseUnityPlugin)new GameObject(metadata.Name).AddComponent(type));
            }
            return plugins;
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public string SourceName { get; }

        public ManualLogSource(string sourceName) => SourceName = sourceName;

        public void LogInfo(object data) => Console.WriteLine($"[Info   :{SourceName}] {data}");
    }
}
