/*
 * Adds a modification to a clone of the card's info, applies the clone to the card, then invokes
 * the optional callback.
 */
using DiskCardGame;

namespace GenshinMod
{
    public static class CardRelatedExtension
    {
		// 直接赋予并移除能力
        public static void RemoveAbilityFromThisCard(this PlayableCard playableCard, CardModificationInfo modInfo, System.Action callback = null)
        {
            CardInfo cardInfo = playableCard.Info.Clone() as CardInfo;
            cardInfo.Mods.Add(modInfo);
            playableCard.SetInfo(cardInfo);
            callback?.Invoke();
        }
    }
}
