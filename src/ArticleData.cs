/*
 * Serializable article definition pairing a name with a sprite, a cost and a flag for being
 * unlocked at start, plus a separate saved price for one article.
 */
using System;
using UnityEngine;

[Serializable]
public struct ArticleData
{
    public EArticleName Name;
    public Sprite Sprite;
    public int Cost;
    public bool UnlockedAtStart;
}

[Serializable]
public struct ArticlePriceSaveData
{
    public EArticleName Article;
    public int Price;
}
