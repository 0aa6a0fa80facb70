using UnityEngine;
using TMPro;

/// <summary>
/// One player's marker in the formation view of SchoolDetailsDialog.
/// </summary>
public class PositionCheckPlayerData : MonoBehaviour
{
	public TextMeshPro nameText;
	public TextMeshPro uniformNumberText;
	public tk2dSprite playerTex;
}
