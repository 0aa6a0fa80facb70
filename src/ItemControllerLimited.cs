/*
 * Limits an InfiniteScroll to a fixed number of items. OnPostSetupItems subscribes OnUpdateItem to
 * the scroll's update event, makes the parent ScrollRect elastic and sizes the content to fit max
 * items. After that, OnUpdateItem hides each recycled object whose index falls outside the range.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// InfiniteScroll有限表示用
/// <seealso cref="InfiniteScroll"/>
///    <see cref="IInfiniteScrollSetup"/>
///        <seealso cref="OnPostSetupItems()"/>
///        <seealso cref="OnUpdateItem(int, GameObject)"/>
/// </summary>
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited : UIBehaviour, IInfiniteScrollSetup
{
	/// <summary>生成・更新するitemの数</summary>
	[SerializeField, Range(1, 999)]
	int max = 30;

	public void OnPostSetupItems()
	{
		var infScroll = GetComponent<InfiniteScroll>();
		infScroll.onUpdateItem.AddListener(OnUpdateItem);

		// スクロール動作を変更
		var scrollRect = GetComponentInParent<ScrollRect>();
		scrollRect.movementType = ScrollRect.MovementType.Elastic; // 伸びる

		// Content の表示範囲を動的に変更する
		var content = GetComponent<RectTransform>();
		Vector2 contentSize = content.sizeDelta;
		// The height is item size times item count; for example, ItemScale 100 and max 30 give
		// 3000.
		contentSize.y = infScroll.ItemScale * max;
		content.sizeDelta = contentSize;
	}

	public void OnUpdateItem(int itemCount, GameObject obj)
	{
		// Valid indices run from 0 to max − 1, so with max 30 both -1 and 30 are hidden.
		if (itemCount < 0 || max <= itemCount)
		{
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
			// When the index is in range, this expects an Item component on the object or one of
			// its children.
			var item = obj.GetComponentInChildren<Item>();
			item.UpdateItem(itemCount);
		}
	}
}
