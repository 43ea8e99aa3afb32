/*
 * Serializable save record of current money and total money earned.
 */
using System;

[Serializable]
public struct MoneyManagerSaveData
{
    public int Money;
    public int TotalEarnedMoney;
}
