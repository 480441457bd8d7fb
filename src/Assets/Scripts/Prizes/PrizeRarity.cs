/*
 * Serializable prize rarities, valued 1 for Common up to 3 for Rare.
 */
using UnityEngine;
using System;

[Serializable]
public enum PrizeRarity
{
    Common = 1,
    Moderate = 2,
    Rare = 3
}
