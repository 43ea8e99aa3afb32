/*
 * Runs the building selection screen. On start it makes one card per building in the mission data,
 * shows only the card at the selected index, and previews that building with the camera locked on
 * it. Left and right clicks move the index with wraparound and refresh the preview. Choosing adds
 * the previewed building and moves to customization. Back drops the preview, unlocks the camera
 * and returns to management.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuildingSelectionManager : Singleton<BuildingSelectionManager>
{
    const int DEFAULT_SELECTED_INDEX = 0;
    [Header("UI")]
    [SerializeField] GameObject _UIScreen = null;

    [Header("Cards")]
    [SerializeField] Transform _cardsHolder = null;
    [SerializeField] BuildingCard _cardPrefab = null;

    [Header("Buttons")]
    [SerializeField] Button _okButton = null;

    readonly List<BuildingCard> _currentCards = new List<BuildingCard>();
    /// <summary>
    /// The index is static, so it outlives the instance; StartBuildingSelection resets it to the
    /// first card on every opening.
    /// </summary>
    static int _selectedBuildingIndex = 0;

    protected override void Awake()
    {
        base.Awake();
        _UIScreen.SetActive(false);
    }

    public static void StartBuildingSelection()
    {
        _instance._UIScreen.SetActive(true);

        _selectedBuildingIndex = DEFAULT_SELECTED_INDEX;

        _instance.SpawnCards();

        _instance.RefreshSelectedCard();
    }

    void EndBuildingSelection(EGameState nextState)
    {
        _UIScreen.SetActive(false);
        GameManager.ChangeState(nextState);
    }

    void SpawnCards()
    {
        // Cards from an earlier opening are destroyed and the list is emptied, so list indices
        // match the new cards.
        foreach (Transform card in _cardsHolder)
        {
            Destroy(card.gameObject);
        }
        _currentCards.Clear();

        foreach (BuildingData buildingData in MissionParameters.BuildingsData)
        {
            BuildingCard newCard = Instantiate(_cardPrefab, _cardsHolder);
            newCard.Initialize(buildingData);
            _currentCards.Add(newCard);
        }
    }

    void RefreshSelectedCard()
    {
        for (int i = 0; i < _currentCards.Count; i++)
        {
            // Only the selected card stays visible; the others are hidden, not destroyed.
            _currentCards[i].gameObject.SetActive(i == _selectedBuildingIndex);
            _currentCards[i].SetSelected(i == _selectedBuildingIndex);
        }

        // Guards the lookup when the building list is empty, where index 0 is out of range.
        if (_selectedBuildingIndex < MissionParameters.BuildingsData.Length)
        {
            BuildingData selectedBuildingToPreview = MissionParameters.BuildingsData[_selectedBuildingIndex];
            StreetManager.PreviewBuilding(selectedBuildingToPreview);
            CameraMover.MoveAndLock(StreetManager.PreviewedBuildingCenterPosition, true);
            // The OK button works only while the previewed building's requirements are met.
            _okButton.interactable = selectedBuildingToPreview.AreRequirementsMet;
        }
    }

    public void OnSelectCardRightClicked()
    {
        _selectedBuildingIndex++;
        // Moving past the last card wraps to the first: with 3 cards, index 2 plus one gives 3,
        // which becomes 0.
        if (_selectedBuildingIndex >= _currentCards.Count)
        {
            _selectedBuildingIndex = 0;
        }

        RefreshSelectedCard();
    }

    /// <summary>
    /// Wraps below 0 to the last card; with no cards it stays at 0, which the bounds check above
    /// stops.
    /// </summary>
    public void OnSelectCardLeftClicked()
    {
        _selectedBuildingIndex--;
        if (_selectedBuildingIndex < 0)
        {
            _selectedBuildingIndex = Mathf.Max(0, _currentCards.Count - 1);
        }

        RefreshSelectedCard();
    }

    public void OnChooseCardClicked()
    {
        StreetManager.AddPreviewedBuilding();
        GameManager.ConfirmBuildingSelection();
        EndBuildingSelection(EGameState.BuildingCustomization);
    }

    public static void OnBackButtonClicked()
    {
        StreetManager.StopBuildingPreview();
        CameraMover.Unlock();
        _instance.EndBuildingSelection(EGameState.Management);
    }
}
