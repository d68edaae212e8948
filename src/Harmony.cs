/*
 * Two Harmony patches. A prefix on PlayableCard.TakeDamage adjusts incoming damage by this mod's
 * sigils. A postfix on icon loading shows the shield sigil with its stack count.
 */
using System.Linq;
using DiskCardGame;
using HarmonyLib;
using UnityEngine;
using InscryptionAPI.Helpers.Extensions;

namespace GenshinMod
{
    // 对卡牌受伤的补丁
    [HarmonyPatch(typeof(PlayableCard), "TakeDamage")]
    public class TakeDamagePatch
    {
        /// <summary>
        /// Steps run in order: Superconducting adds 2; Shield, or Ice_cling together with
        /// DeathShield, sets damage to 0; Rain Curtain on the card and on each neighbour subtracts
        /// 1. The result is then clamped.
        /// </summary>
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
            // Each adjacent card holding Rain Curtain lowers the damage by one more. For example,
            // 3 damage on a Superconducting card with two such neighbours gives 3 + 2 - 2 = 3.
            var cards = __instance.Slot.GetAdjacentCards().FindAll(x => x.HasAbility(RainCurtainSigil.ability));
            damage -= cards.Count;
            // The subtractions can push a zeroed or small value below zero, so it is floored at 0.
            if (damage < 0)
            {
                damage = 0;
            }
        }
    }

    // 护盾图标显示层数：Shield_1 到 Shield_9
    [HarmonyPatch(typeof(AbilityIconInteractable), "LoadIcon")]
    public class MultiStrikePatch
    {
        private static void Postfix(CardInfo info, AbilityInfo ability, ref Texture __result)
        {
            if (ability.ability == Shield.ability)
            {
                // Counts copies of the shield ability on the card, limited to 1..9. For example,
                // twelve copies still load Shield_9.
                int count = System.Math.Clamp(info.Abilities.Count(x => x == Shield.ability), 1, 9);
                __result = Asset.LoadIcon("Shield_" + count);
            }
        }
    }
}
