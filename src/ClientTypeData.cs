/*
 * Holds the per-client-type tuning used by shops and villagers: icon, prefab, spawn weight,
 * thought strings with their profit thresholds, and a random name picker. Five animation curves
 * map a shop's profit or grade to a satisfaction value or a client-count multiplier. Each
 * Get…Multiplier or Get…Satisfaction method simply evaluates one curve, with the given number used
 * as the curve's x position. Recipe shops and article shops have separate curves and thresholds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Client Types/Client Type Data")]
public class ClientTypeData : ScriptableObject
{
    public EClientType Name => _name;
    public Sprite Icon => _icon;
    public string IconTooltip => _iconTooltip;
    public Villager Prefab => _prefab;
    public float RandomNewPeopleWeight => _randomNewPeopleWeight;

    public int RecipeProfitCheapMax => _recipeProfitCheapMax;
    public int RecipeProfitExpensiveMin => _recipeProfitExpensiveMin;
    public int ArticleProfitCheapMax => _articleProfitCheapMax;
    public int ArticleProfitExpensiveMin => _articleProfitExpensiveMin;
    public string ExpensiveThought => _expensiveThought;
    public string FairThought => _fairThought;
    public string CheapThought => _cheapThought;

    public string GetRandomName()
    {
        // Split on both line endings, with empty lines dropped, so no name keeps a '\r' or is empty.
        string[] names = _namesFile.text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Random.Range with ints excludes the upper bound, so each index from 0 to Length-1 is
        // equally likely.
        return names[Random.Range(0, names.Length)];
    }

    public float GetRecipeProfitSatisfaction(float profit)
    {
        return _recipeProfitSatisfactionCurve.Evaluate(profit);
    }

    public float GetRecipeProfitClientsMultiplier(float profit)
    {
        return _recipeProfitClientsMultiplierCurve.Evaluate(profit);
    }

    public float GetArticleProfitSatisfaction(float profit)
    {
        return _articleProfitSatisfactionCurve.Evaluate(profit);
    }

    public float GetArticleProfitClientsMultiplier(float profit)
    {
        return _articleProfitClientsMultiplierCurve.Evaluate(profit);
    }

    /// <summary>
    /// The int grade is passed to the curve as its x position, so the curve's keys are expected to
    /// lie on whole grade values.
    /// </summary>
    public float GetGradeClientsMultiplier(int grade)
    {
        return _gradeClientsMultiplierCurve.Evaluate(grade);
    }

    [SerializeField] private EClientType _name;
    [SerializeField] private Sprite _icon;
    [SerializeField] private string _iconTooltip;
    [SerializeField] private Villager _prefab;

    [Header("Shops Curves")]
    [SerializeField] private AnimationCurve _gradeClientsMultiplierCurve;
    [SerializeField] private AnimationCurve _recipeProfitSatisfactionCurve;
    [SerializeField] private AnimationCurve _articleProfitSatisfactionCurve;
    [SerializeField] private AnimationCurve _recipeProfitClientsMultiplierCurve;
    [SerializeField] private AnimationCurve _articleProfitClientsMultiplierCurve;

    [Header("Profit Thoughts")]
    [SerializeField] private int _recipeProfitCheapMax = 5;
    [SerializeField] private int _recipeProfitExpensiveMin = 10;
    [SerializeField] private int _articleProfitCheapMax = 2;
    [SerializeField] private int _articleProfitExpensiveMin = 5;
    [SerializeField] private string _expensiveThought = "I would go there more often if the price was a bit lower.";
    [SerializeField] private string _fairThought = "I wish it was cheaper";
    [SerializeField] private string _cheapThought = "I like it!";

    [Header("Names")]
    [SerializeField] private TextAsset _namesFile;

    [Header("Other")]
    [SerializeField] private float _randomNewPeopleWeight = 1;
}
