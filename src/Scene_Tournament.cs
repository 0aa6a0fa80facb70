using UnityEngine;

/// <summary>
/// Tournament scene. The code here only uses the tournament slot of the player's school.
/// </summary>
public class Scene_Tournament : MonoBehaviour
{
	public static int TournamentPtNo;
}
