/*
 * Sets up an InfiniteScroll for endless looping. OnPostSetupItems makes the parent ScrollRect
 * unrestricted, so content scrolls past any bound without springing back. It also sets isSetuped,
 * which OnUpdateItem checks before passing the index to the object's Item.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// InfiniteScroll無限ループ用
/// <seealso cref="InfiniteScroll"/>
///    <see cref="IInfiniteScrollSetup"/>
///        <seealso cref="OnPostSetupItems()"/>
///        <seealso cref="OnUpdateItem(int, GameObject)"/>
/// </summary>
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLoop : UIBehaviour, IInfiniteScrollSetup
{
	bool isSetuped;
	public void OnPostSetupItems()
	{
		// スクロール動作を変更
		var scrollRect = GetComponentInParent<ScrollRect>();
		scrollRect.movementType = ScrollRect.MovementType.Unrestricted; // 固定量

		isSetuped = true;
	}

	public void OnUpdateItem(int itemCount, GameObject obj)
	{
		if (isSetuped) return;
		var item = obj.GetComponentInChildren<Item>();
		item.UpdateItem(itemCount);
	}
}
