/*
 * A shop asset for shops selling a set of articles, with a starting profit defaulting to 2.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Buildings/Shop Selection Data")]
public class ShopSelectionData : ShopData
{
    [Header("Articles")]
    [SerializeField] ArticleData[] _articles = null;
    [SerializeField] int _startingProfit = 2;

    public ArticleData[] Articles => _articles;
    public int StartingProfit => _startingProfit;

    public ArticleData GetArticleData(EArticleName articleName)
    {
        foreach (ArticleData article in _articles)
        {
            if (articleName == article.Name)
            {
                return article;
            }
        }
        // An unknown article name returns a new ArticleData instead of null.
        return new ArticleData();
    }
}
