/*
 * Contract for a prize that has a rarity and can be awarded, displayed, animated and copied.
 */
using UnityEngine;

public interface IPrize
{
    PrizeRarity PrizeRarity { get; }
    IPrize GivePlayerPrize();
    void DoMessageActions();
    void AddToUi(GameObject obj);
    bool HasAlreadyGotPrize();
    float StartWheelIconAnimation();
    IPrize Copy();
}
