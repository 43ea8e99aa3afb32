/*
 * Serializable pair mapping an article enum value to its display string.
 */
using System;

[Serializable]
public struct ArticleDisplayName
{
    public EArticleName Article;
    public string DisplayName;
}
