/*
 * An asset describing a service with its enum name, UI sprite, UI name, description and cost;
 * GameData keys these assets by name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Service Data")]
public class ServiceData : ScriptableObject
{
	[SerializeField] EServiceName _name;
	[SerializeField] Sprite _uISprite = null;
	[SerializeField] string _uIName;
    [SerializeField][TextArea(2, 5)] string _uIDescription;
    [SerializeField] int _cost;

	public EServiceName Name => _name;
	public Sprite UISprite => _uISprite;
	public string UIName => _uIName;
	public string UIDescription => _uIDescription;
	public int Cost => _cost;
}
