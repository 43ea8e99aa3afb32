/*
 * Service purchase window. Toggles choose which service is displayed, and the panel shows its
 * name, description, image and cost, whether it is already hired, and a buy button. Each
 * ServiceToggle calls ChangeService when switched on. ChangeService syncs every toggle without
 * firing events, refreshes the panel and plays a sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ServiceManagementWindow : MonoBehaviour
{
    [Header("Toggles")]
    [SerializeField]
    private ServiceToggle[] _toggles;

    [Header("Content")]
    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private TMP_Text _descriptionText;
    [SerializeField]
    private Image _image;
    [SerializeField]
    private GameObject _notBought;
    [SerializeField]
    private GameObject _bought;
    [SerializeField]
    private TMP_Text _costText;
    [SerializeField]
    private Button _buyButton;

    private EServiceName _currentService;

    public void Initialize()
    {
        // Opening always starts on Recycling, which also refreshes and plays the menu sound. The
        // toggles then get their locked state.
        ChangeService(EServiceName.Recycling);
        foreach(ServiceToggle toggle in _toggles)
        {
            toggle.RefreshInteractable();
        }

        Refresh();
    }

    private void Refresh()
    {
        ServiceData data = GameData.GetServiceData(_currentService);

        _nameText.text = data.UIName;
        _descriptionText.text = data.UIDescription;
        _image.sprite = data.UISprite;
        _notBought.SetActive(!ServicesManager.IsServiceActive(_currentService));
        _bought.SetActive(ServicesManager.IsServiceActive(_currentService));
        _costText.text = string.Format("${0}", data.Cost);
        // Affordability uses >=, so money equal to the cost, for example 100 against 100, enables
        // the buy button.
        _costText.color = MoneyManager.Money >= data.Cost ? UIParameters.ColorPositive : UIParameters.ColorNegative;

        _buyButton.interactable = MoneyManager.Money >= data.Cost;
    }

    public void ChangeService(EServiceName service)
    {
        _currentService = service;

        foreach(ServiceToggle toggle in _toggles)
        {
            // Setting toggles without notify keeps OnToggleClicked from calling back into
            // ChangeService.
            toggle.SetToggleOnWithoutNotify(toggle.Service == service);
        }

        Refresh();
        SoundsManager.PlaySound(ESoundName.MenuOpen, 1f, 1f);
    }

    public void OnHireButtonClicked()
    {
        // The cost is deducted before the service is activated, and Refresh then switches the
        // panel to its bought state.
        MoneyManager.ChangeMoney(-GameData.GetServiceData(_currentService).Cost, false, false);
        ServicesManager.SetServiceStatus(_currentService, true);
        SoundsManager.PlaySound(ESoundName.ServiceHire, 1f, 1f);

        Refresh();
    }
}
