using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Lays the pavement and the street elements from this object's position down the buildings'
/// diagonal, one street unit per unit of building width. Everything it lays is its child.
/// </summary>
public class StreetConstructor : MonoBehaviour
{
    [SerializeField] private float _pavementPieceWidth = 1f;
    [SerializeField] private StreetPavementGroup[] _pavementGroups;

    [Header("Street Elements")]
    [SerializeField] private StreetElementRegular[] _regularElements;
    [SerializeField] private StreetElementRandom[] _randomElements;

    private readonly List<SpriteRenderer> _pavementPieces = new List<SpriteRenderer>();
    private StreetPavementGroup _pavementGroup;
    private SpriteRenderer _pavementEnd;
    private List<GameObject>[] _regularInstances;
    private List<GameObject>[] _randomInstances;

    /// <summary>
    /// Clears the street and takes the mission's pavement colour; the start and end pieces frame
    /// the pavement with the group's sprites.
    /// </summary>
    public void Initialize()
    {
        foreach (Transform child in transform)
            Destroy(child.gameObject);
        _pavementPieces.Clear();

        foreach (StreetPavementGroup group in _pavementGroups)
        {
            if (group.Color == MissionParameters.PavementColor)
                _pavementGroup = group;
        }

        SpawnPavementPiece(-_pavementPieceWidth).sprite = _pavementGroup.SpriteStart;
        _pavementEnd = SpawnPavementPiece(0);
        _pavementEnd.sprite = _pavementGroup.SpriteEnd;

        _regularInstances = new List<GameObject>[_regularElements.Length];
        for (int i = 0; i < _regularElements.Length; i++)
            _regularInstances[i] = new List<GameObject>();

        _randomInstances = new List<GameObject>[_randomElements.Length];
        for (int i = 0; i < _randomElements.Length; i++)
        {
            _randomInstances[i] = new List<GameObject>();
            _randomElements[i].NextPosition = Random.Range(_randomElements[i].MinFirstPosition, _randomElements[i].MaxFirstPosition + 1);
        }
    }

    /// <summary>
    /// Adds pieces until they cover the street, previewed building included, and removes the ones
    /// that start past it.
    /// </summary>
    public void ConstructNeededPavement()
    {
        float width = StreetManager.TotalBuildingWidth;

        while (_pavementPieces.Count * _pavementPieceWidth < width)
            _pavementPieces.Add(SpawnPavementPiece(_pavementPieces.Count * _pavementPieceWidth));

        while (_pavementPieces.Count > 0 && (_pavementPieces.Count - 1) * _pavementPieceWidth >= width)
        {
            Destroy(_pavementPieces[^1].gameObject);
            _pavementPieces.RemoveAt(_pavementPieces.Count - 1);
        }

        _pavementEnd.transform.position = GetStreetPosition(_pavementPieces.Count * _pavementPieceWidth);
    }

    /// <summary>
    /// Only trees of the mission's colour and decorations of its type are laid; elements that are
    /// neither are always laid. Placed elements stay where they are as the street grows.
    /// </summary>
    public void RefreshStreetElements()
    {
        float width = StreetManager.TotalBuildingWidth;

        for (int i = 0; i < _regularElements.Length; i++)
        {
            StreetElementRegular element = _regularElements[i];
            if ((element.IsTree && element.TreeColor != MissionParameters.TreeColor)
                || (element.IsDecoration && element.DecorationType != MissionParameters.DecorationType))
                continue;

            List<GameObject> instances = _regularInstances[i];
            while (element.FirstPosition + instances.Count * element.Frequency < width)
                instances.Add(SpawnElement(element.Prefabs, element.FirstPosition + instances.Count * element.Frequency));

            while (instances.Count > 0 && GetStreetProgress(instances[^1]) >= width)
            {
                Destroy(instances[^1]);
                instances.RemoveAt(instances.Count - 1);
            }
        }

        for (int i = 0; i < _randomElements.Length; i++)
        {
            ref StreetElementRandom element = ref _randomElements[i];
            List<GameObject> instances = _randomInstances[i];
            while (element.NextPosition < width)
            {
                instances.Add(SpawnElement(element.Prefabs, element.NextPosition));
                element.NextPosition += Random.Range(element.MinFrequency, element.MaxFrequency + 1);
            }

            // When the street shrinks, the first removed spot is where the next one goes again.
            while (instances.Count > 0 && GetStreetProgress(instances[^1]) >= width)
            {
                element.NextPosition = Mathf.RoundToInt(GetStreetProgress(instances[^1]));
                Destroy(instances[^1]);
                instances.RemoveAt(instances.Count - 1);
            }
        }
    }

    /// <summary>
    /// One entry per pavement piece, so cats come and go along the whole built street.
    /// </summary>
    public List<Transform> GetCatEntries()
    {
        List<Transform> entries = new List<Transform>();
        foreach (SpriteRenderer piece in _pavementPieces)
            entries.Add(piece.transform);
        return entries;
    }

    private SpriteRenderer SpawnPavementPiece(float position)
    {
        SpriteRenderer piece = Instantiate(_pavementGroup._possibleParts[Random.Range(0, _pavementGroup._possibleParts.Length)], transform);
        piece.transform.position = GetStreetPosition(position);
        return piece;
    }

    private GameObject SpawnElement(GameObject[] prefabs, float position)
    {
        GameObject element = Instantiate(prefabs[Random.Range(0, prefabs.Length)], transform);
        element.transform.position = GetStreetPosition(position);
        return element;
    }

    private Vector3 GetStreetPosition(float position) => transform.position + (position * new Vector3(-1, -0.57735026f, 0));

    /// <summary>
    /// The street runs one unit left per unit of width, so the x offset is the position.
    /// </summary>
    private float GetStreetProgress(GameObject element) => transform.position.x - element.transform.position.x;
}
