using System.Collections;
using UnityEngine;

// A ribbon's list of store items: it scrolls to the item asked for.
[System.Serializable]
public class ScrollListController : MonoBehaviour
{
	public virtual IEnumerator ScrollToStoreItem(StoreItem item, float scrollTime, bool selectItem)
	{
		UIScrollList list = (UIScrollList)GetComponentInChildren(typeof(UIScrollList));
		if (!list) yield break;
		for (int i = 0; i < list.Count; i++)
		{
			IUIObject listItem = list.GetItem(i);
			if (listItem.Data == (object)item)
			{
				list.ScrollToItem(listItem, scrollTime);
				if (selectItem && listItem is UIControl) ((UIControl)listItem).Press();
				break;
			}
		}
		yield return new WaitForSeconds(scrollTime);
	}
}
