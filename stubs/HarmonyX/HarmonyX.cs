// Stand-in for HarmonyX's Harmony.PatchAll(Type), which BepInEx ships: it hands on to Lib.Harmony's class processor.
using System;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        public static void PatchAll(this Harmony harmony, Type type) => harmony.CreateClassProcessor(type).Patch();
    }
}
