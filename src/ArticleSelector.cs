/*
 * Shows one article that a selection shop can offer, with a plus button to add it to the shop's
 * selection and a minus button to remove it. Initialize stores the article, the shop and the
 * owning window. Each click changes the shop and then asks the window to refresh, and the window
 * calls Refresh on every row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArticleSelector : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private Button _buttonMinus;
    [SerializeField]
    private Button _buttonPlus;

    private ArticleData _data;
    private ShopSelection _shop;
    private ShopSelectionManagementWindow _window;

    public void Initialize(ArticleData data, ShopSelection shop, ShopSelectionManagementWindow window)
    {
        _data = data;
        _shop = shop;
        _window = window;

        _nameText.text = GameData.GetArticleDisplayName(data.Name);

        // Listeners are cleared before being added, so reinitializing a reused row does not
        // register the handler twice.
        _buttonPlus.onClick.RemoveAllListeners();
        _buttonPlus.onClick.AddListener(OnPlusButtonClicked);
        _buttonMinus.onClick.RemoveAllListeners();
        _buttonMinus.onClick.AddListener(OnMinusButtonClicked);

        Refresh();
    }

    public void Refresh()
    {
        bool selected = _shop.IsArticleSelected(_data.Name);
        // Plus shows while the article is unselected and minus shows while it is selected. Plus is
        // greyed out once the shop reports it cannot take more articles.
        _buttonPlus.gameObject.SetActive(!selected);
        _buttonMinus.gameObject.SetActive(selected);

        _buttonPlus.interactable = _shop.CanSelectMoreArticles;
    }

    public void OnPlusButtonClicked()
    {
        _shop.SelectArticle(_data.Name);
        _window.Refresh();
    }
    public void OnMinusButtonClicked()
    {
        _shop.UnselectArticle(_data.Name);
        _window.Refresh();
    }
}
