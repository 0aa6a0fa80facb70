/*
 * Wires the InfiniteScroll on this object to row refreshes. After setup it subscribes
 * OnUpdateItem, which passes the event's integer to the Item under the row object, and it sets the
 * parent ScrollRect to unrestricted movement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite : UIBehaviour, IInfiniteScrollSetup
{
    public void OnPostSetupItems()
    {
        var container = GetComponent<InfiniteScroll>();
        container.onUpdateItem.AddListener(OnUpdateItem);

        var scrollRect = GetComponentInParent<ScrollRect>();
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
    }

    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        var item = obj.GetComponentInChildren<Item>();
        item.UpdateItem(itemCount);
    }
}
