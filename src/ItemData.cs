using UnityEngine;

/// <summary>
/// Marks an item prefab (ItemListManager); the character plate holds the shown copy through it.
/// </summary>
public class ItemData : MonoBehaviour {
}
