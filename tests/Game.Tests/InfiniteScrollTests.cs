using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The three sample controllers drive an InfiniteScroll of 5 rows, 100 high.
public class InfiniteScrollTests
{
	static RectTransform ScrollList<T>(out ScrollRect view) where T : Component
	{
		view = new GameObject("Scroll View").AddComponent<ScrollRect>();
		var content = new GameObject("Content").AddComponent<RectTransform>();
		content.SetParent(view.transform);
		var row = new GameObject("Item").AddComponent<RectTransform>();
		row.sizeDelta = new Vector2(300f, 100f);
		row.SetParent(content);
		row.gameObject.AddComponent<Item>();
		new GameObject("Label").AddComponent<Text>().transform.SetParent(row);
		var scroll = content.gameObject.AddComponent<InfiniteScroll>();
		scroll.itemBase = row;
		scroll.instantiateItemCount = 5;
		content.gameObject.AddComponent<T>();
		return content;
	}

	// Row index (from its place in the list) -> what its label shows, or null for a hidden row.
	static SortedDictionary<int, string> Rows(RectTransform content)
	{
		var rows = new SortedDictionary<int, string>();
		for (int i = 0; i < content.childCount; i++)
		{
			var r = (RectTransform)content.GetChild(i);
			if (r.name == "Item") continue;
			rows[Mathf.RoundToInt(-r.anchoredPosition.y / 100f)] = r.gameObject.activeSelf ? r.GetComponentInChildren<Text>().text : null;
		}
		return rows;
	}

	static void Scroll(RectTransform content, float y)
	{
		content.anchoredPosition = new Vector2(0f, y);
		EngineLoop.Frame();
	}

	[Fact]
	public void Infinite_EveryRowShowsItsIndexAsTheListScrolls()
	{
		EngineLoop.Reset();
		var content = ScrollList<ItemControllerInfinite>(out var view);
		EngineLoop.Frame();
		Assert.Equal(ScrollRect.MovementType.Unrestricted, view.movementType);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Rows(content).Keys);
		foreach (var r in Rows(content)) Assert.Equal(r.Key.ToString(), r.Value);

		Scroll(content, 250f);
		Assert.Equal(new[] { 2, 3, 4, 5, 6 }, Rows(content).Keys);
		foreach (var r in Rows(content)) Assert.Equal(r.Key.ToString(), r.Value);

		Scroll(content, -120f);
		Assert.Equal(new[] { -2, -1, 0, 1, 2 }, Rows(content).Keys);
		foreach (var r in Rows(content)) Assert.Equal(r.Key.ToString(), r.Value);
	}

	[Fact]
	public void Limited_ContentFitsThirtyItemsAndRowsPastTheEndHide()
	{
		EngineLoop.Reset();
		var content = ScrollList<ItemControllerLimited>(out var view);
		EngineLoop.Frame();
		Assert.Equal(ScrollRect.MovementType.Elastic, view.movementType);
		Assert.Equal(3000f, content.sizeDelta.y);

		Scroll(content, 2750f);
		var rows = Rows(content);
		Assert.Equal(new[] { 27, 28, 29, 30, 31 }, rows.Keys);
		Assert.Equal(new[] { "27", "28", "29", null, null }, rows.Values);
	}

	[Fact]
	public void Loop_RowsKeepTheirFirstIndexSoTheFiveItemsRepeat()
	{
		EngineLoop.Reset();
		var content = ScrollList<ItemControllerLoop>(out var view);
		EngineLoop.Frame();
		Assert.Equal(ScrollRect.MovementType.Unrestricted, view.movementType);
		foreach (var r in Rows(content)) Assert.Equal(r.Key.ToString(), r.Value);

		Scroll(content, 730f);
		var rows = Rows(content);
		Assert.Equal(new[] { 7, 8, 9, 10, 11 }, rows.Keys);
		Assert.Equal(new[] { "2", "3", "4", "0", "1" }, rows.Values);
	}
}
