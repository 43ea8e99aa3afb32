/*
 * Per-client-type shop result: the recipe and price grades fed in, the client count and profits
 * computed from them, and the ingredients and articles flagged perfect, which two linear-scan
 * helpers query.
 */
using System.Collections.Generic;

[System.Serializable]
public struct ClientTypeShopStats
{
  // Inputs
  public EClientType ClientType;
  public int RecipeGrade;
  public int PriceGrade;

  // Outputs
  public int ClientsCount;
  public int ProfitPerClient;
  public int ProfitTotal;
  public List<EIngredientName> PerfectIngredients;
  public List<EArticleName> PerfectArticles;

  /// <summary>
  /// A null PerfectIngredients list counts as empty, so the answer is false rather than an
  /// exception.
  /// </summary>
  public bool IsIngredientMarkedPerfect(EIngredientName ingredientName)
  {
    if (PerfectIngredients != null)
    {
      foreach (EIngredientName name in PerfectIngredients)
      {
        if (name == ingredientName)
        {
          return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Same rule as the ingredient check: a null list or no equal entry gives false.
  /// </summary>
  public bool IsArticleMarkedPerfect(EArticleName articleName)
  {
    if (PerfectArticles != null)
    {
      foreach (EArticleName name in PerfectArticles)
      {
        if (name == articleName)
        {
          return true;
        }
      }
    }

    return false;
  }
}
