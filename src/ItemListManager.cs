using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Power-up items. Item 0 is "no item", the one every player starts with. With no list set in the
/// scene, the built-in list is used: 9 normal (0 to 8), 5 rare and 4 super rare items, each with the
/// prefab that Resources loads as "Item_" + number.
/// </summary>
public class ItemListManager : SingletonCustom<ItemListManager> {
	[Serializable]
	public class ItemListData {
		public GameDataParams.Rarity rarity;
		public ItemData obj;
	}

	[SerializeField] private List<ItemListData> itemList = new List<ItemListData>();

	//既定のレアリティ別個数
	private static readonly int[] DEFAULT_RARITY_NUM = { 9, 5, 4 };

	public int GetNum() {
		return GetList().Count;
	}

	public ItemListData GetData(int _no) {
		return GetList()[_no];
	}

	public ItemData InstantiateObj(int _no, Vector3 _pos, Quaternion _rot) {
		return Instantiate(GetData(_no).obj, _pos, _rot, null);
	}

	private List<ItemListData> GetList() {
		if (itemList.Count == 0) {
			for (int r = 0; r < DEFAULT_RARITY_NUM.Length; r++) {
				for (int i = 0; i < DEFAULT_RARITY_NUM[r]; i++) {
					itemList.Add(new ItemListData() { rarity = (GameDataParams.Rarity)r, obj = Resources.Load<ItemData>("Item_" + itemList.Count) });
				}
			}
		}
		return itemList;
	}
}
