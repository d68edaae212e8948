using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Helpers.Extensions;

namespace GenshinMod
{
    // 对卡牌受伤的补丁
    [HarmonyPatch(typeof(PlayableCard), "TakeDamage")]
    public class TakeDamagePatch : PlayableCard
    {
        private static void Prefix(ref PlayableCard __instance, ref int damage)
        {
            if (__instance.HasAbility(Superconducting.ability))
            {
                damage += 2;
            }
            if (__instance.HasAbility(Ice_cling.ability) && __instance.HasAbility(Ability.DeathShield))
            {
                damage = 0;
            }
            if (__instance.HasAbility(Shield.ability))
            {
                damage = 0;
            }
            if (__instance.HasAbility(RainCurtainSigil.ability))
            {
                damage -= 1;
            }
            var cards = __instance.Slot.GetAdjacentCards().FindAll(x => x.HasAbility(RainCurtainSigil.ability));
            damage -= cards.Count;
            if (damage < 0)
            {
                damage = 0;
            }
        }
    }
}
