/*
 * Scene singleton holding UI colors, highlight hex strings, checkmark and shop level sprites,
 * customization button colors and thought preview icons. It exposes them through static properties
 * and lookup helpers that read _instance.
 */
using UnityEngine;

public class UIParameters : Singleton<UIParameters>
{
  [Header("Text Colors")]
  [SerializeField] private Color _colorPositive;
  [SerializeField] private Color _colorNegative;
  [SerializeField] private Color _colorMoney;

  [Header("Thought Highlights Hexa Colors")]
  [SerializeField] private string _hexaEmphasis = "FF0000";
  [SerializeField] private string _hexaPositive = "FF0000";
  [SerializeField] private string _hexaNegative = "FF0000";

  [Header("BackgroundColors")]
  [SerializeField] private Color _colorBackgroundPositive;
  [SerializeField] private Color _colorBackgroundNeutral;
  [SerializeField] private Color _colorBackgroundNegative;
  /// <summary>
  /// Lower bounds used by GetBackgroundColor, which compares against the positive threshold first
  /// and then the neutral one.
  /// </summary>
  [SerializeField] private float _positiveBackgroundThreshold = .7f;
  [SerializeField] private float _neutralBackgroundThreshold = .3f;

  [Header("ObjectiveBarsColors")]
  [SerializeField] private Color _colorObjectivePositive;
  [SerializeField] private Color _colorObjectiveNeutral;
  [SerializeField] private Color _colorObjectiveNegative;

  [Header("Buttons")]
  [SerializeField] private CustomizationButtonColor[] _buttonColors;

  [Header("Shop Levels")]
  [SerializeField] private Sprite[] _shopLevelSprites;

  [Header("Checkmarks")]
  [SerializeField] private Sprite _checkNo;
  [SerializeField] private Sprite _checkYes;
  [SerializeField] private Sprite _checkMissionNo;
  [SerializeField] private Sprite _checkMissionYes;
  [SerializeField] private Sprite _checkMissionOptionalNo;
  [SerializeField] private Sprite _checkMissionOptionalYes;

  [Header("Thought Previews Icons")]
  [SerializeField] private ThoughtPreviewIcon[] _thoughtPreviewIcons;

  /// <summary>
  /// Each accessor reads _instance, so it throws if no instance has been assigned.
  /// </summary>
  public static Color ColorPositive => _instance._colorPositive;
  public static Color ColorNegative => _instance._colorNegative;
  public static Color ColorMoney => _instance._colorMoney;
  public static Color ColorObjectivePositive => _instance._colorObjectivePositive;
  public static Color ColorObjectiveNeutral => _instance._colorObjectiveNeutral;
  public static Color ColorObjectiveNegative => _instance._colorObjectiveNegative;
  public static string HexaEmphasis => _instance._hexaEmphasis;
  public static string HexaPositive => _instance._hexaPositive;
  public static string HexaNegative => _instance._hexaNegative;
  public static Sprite CheckNo => _instance._checkNo;
  public static Sprite CheckYes => _instance._checkYes;
  public static Sprite CheckMissionNo => _instance._checkMissionNo;
  public static Sprite CheckMissionYes => _instance._checkMissionYes;
  public static Sprite CheckMissionOptionalNo => _instance._checkMissionOptionalNo;
  public static Sprite CheckMissionOptionalYes => _instance._checkMissionOptionalYes;

  /// <summary>
  /// Linear scan that returns the first entry with the requested color; with none, it returns a new
  /// default-constructed value instead of null.
  /// </summary>
  public static CustomizationButtonColor GetCustomizationButtonColor(ECustomizationColor color)
  {
    foreach (CustomizationButtonColor buttonColor in _instance._buttonColors)
    {
      if (color == buttonColor.Color)
      {
        return buttonColor;
      }
    }

    return new CustomizationButtonColor();
  }

  public static Sprite GetShopLevelSprite(int level)
  {
    // Levels are 1-based: with 3 sprites, level 1 gives the first sprite and level 3 the last,
    // while 0, negatives and 4 give null.
    if (level <= 0
      || level > _instance._shopLevelSprites.Length)
    {
      return null;
    }

    return _instance._shopLevelSprites[level - 1];
  }

  public static Color GetBackgroundColor(float value)
  {
    // Checked from the highest bound down, and each bound is inclusive: with the defaults, 0.7 and
    // 0.9 give positive, 0.3 and 0.5 give neutral, and 0.29 gives negative.
    if (value >= _instance._positiveBackgroundThreshold)
    {
      return _instance._colorBackgroundPositive;
    }

    if (value >= _instance._neutralBackgroundThreshold)
    {
      return _instance._colorBackgroundNeutral;
    }

    return _instance._colorBackgroundNegative;
  }

  public static Sprite GetThoughtPreviewIcon(
    EThoughtPreviewTheme theme)
  {
    // The first icon with a matching theme is returned; an unknown theme gives null.
    foreach (ThoughtPreviewIcon data in _instance._thoughtPreviewIcons)
    {
      if (theme == data.Theme)
      {
        return data.Icon;
      }
    }

    return null;
  }
}
