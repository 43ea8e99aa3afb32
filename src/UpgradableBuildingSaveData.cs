/*
 * Serializable save record holding only the selected upgrade index.
 */
using System;

[Serializable]
public struct UpgradableBuildingSaveData
{
    public int SelectedUpgradeIndex;
}
