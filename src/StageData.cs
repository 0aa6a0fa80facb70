using UnityEngine;

/// <summary>
/// A stage prefab's materials for the court, the floor and the desk.
/// </summary>
public class StageData : MonoBehaviour {
	public Material fieldMaterial;
	public Material floorMaterial;
	[SerializeField] private Material deskMaterial;

	public Material GetDeskMaterial() {
		return deskMaterial;
	}
}
