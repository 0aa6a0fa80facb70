using System;
using UnityEngine;

/// <summary>
/// One formation slot. For the infield, pos.x runs 0 to 1 across the court and pos.y 0 to 0.5 from
/// the front line back; an outfielder only uses pos.x to pick the left (under 0.5) or right side.
/// </summary>
[Serializable]
public class PlayerData {
	public Vector2 pos;
	public GameDataParams.PositionType posType;
}
