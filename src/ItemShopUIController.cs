/*
 * Lists the shop's items in a grid, shows the three purchase offers of the selected item, and
 * sells them for gold or silver. Each time the object is enabled, initItemList rebuilds the rows
 * and selects the first one. OnItemSelect calls SetCurrentItem, which stores the item in _vo. Buy
 * reads _vo, so a selection must exist before any purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemShopUIController : MonoBehaviour
{
	public GameObject itemRender;
	public UIGrid itemGrid;
	List<ItemShopRender> itemViews;

	public UILabel btnNum1;
	public UILabel btnNum2;
	public UILabel btnNum3;

	public UILabel btnNeedNum1;
	public UILabel btnNeedNum2;
	public UILabel btnNeedNum3;

	public UISprite btnSprite1;
	public UISprite btnSprite2;
	public UISprite btnSprite3;

	public UILabel haveNum;

	public UILabel intro;
	public UILabel itemName;

	public GameObject[] m_Items;
	public GameObject[] m_Intros;

	ItemShopRender selected;
	ItemProVo _vo;

	// Use this for initialization
	void Start ()
	{
		initItemList ();
	}

	void OnEnable ()
	{
		initItemList ();
	}

	void initItemList ()
	{
		// Child 0 is kept as the template row. The others are destroyed at once, so the new rows
		// and Reposition don't count them this frame.
		List<Transform> children = itemGrid.GetChildList ();
		for (int i = 1; i < children.Count; i++) {
			DestroyImmediate (children [i].gameObject);
		}

		Dictionary<int, List<ItemShopVo>> dic = Managers.Data.m_ItemShops;

		itemViews = new List<ItemShopRender> ();

		// Row order follows the dictionary's key order, and ids[i] ties row i to its item.
		List<int> ids = new List<int> ();
		foreach (KeyValuePair<int, List<ItemShopVo>> pair in dic) {
			ids.Add (pair.Key);
		}

		for (int i = 0; i < dic.Keys.Count; i++) {
			ItemShopRender tempItemRender;
			if (i == 0) {
				tempItemRender = itemRender.GetComponent<ItemShopRender> ();
			} else {
				GameObject itemShow = NGUITools.AddChild (itemGrid.gameObject, itemRender);
				tempItemRender = itemShow.GetComponent<ItemShopRender> ();
			}

			tempItemRender.SetVO (Managers.Data.GetProItem (ids [i]));
			itemViews.Add (tempItemRender);

			// Every highlight is cleared here; the OnItemSelect call below lights the first row
			// again.
			NGUITools.SetActive (tempItemRender.seleced, false);

		}
		itemGrid.Reposition ();

		OnItemSelect (itemRender.GetComponent<ItemShopRender> ());
	}

	public void OnItemSelect (ItemShopRender btn)
	{
		// Re-selecting the current row only re-lights its highlight, which the rebuild may have
		// cleared; the detail labels are not redrawn.
		if (selected != null && selected == btn) {
			NGUITools.SetActive (btn.seleced, true);
			return;
		}

		if (selected != null) {
			NGUITools.SetActive (selected.seleced, false);
		}

		NGUITools.SetActive (btn.seleced, true);

		SetCurrentItem (btn.vo);

		selected = btn;
	}

	void SetCurrentItem (ItemProVo vo)
	{
		_vo = vo;
		// The offer list needs at least three entries, one per buy button; all three buttons show
		// the cost icon of entry 0.
		List<ItemShopVo> shopList = Managers.Data.m_ItemShops [vo.id];

		btnNum1.text = "+" + shopList [0].num;
		btnNum2.text = "+" + shopList [1].num;
		btnNum3.text = "+" + shopList [2].num;

		btnNeedNum1.text = shopList [0].costNum.ToString ();
		btnNeedNum2.text = shopList [1].costNum.ToString ();
		btnNeedNum3.text = shopList [2].costNum.ToString ();

		ItemProVo itemVo = Managers.Data.GetProItem (vo.id);
		ItemProVo costItemVo = Managers.Data.GetProItem (shopList [0].costId);

		btnSprite3.spriteName = btnSprite2.spriteName = btnSprite1.spriteName = costItemVo.icon;

		haveNum.text = Managers.Player.GetOtherItem (vo.id).num.ToString ();

		itemName.text = itemVo.name;
		intro.text = itemVo.intro;

		SetItem (itemVo.prefab);
		
	}

	public void BuyOne ()
	{
		Buy (0);
	}

	public void BuyTwo ()
	{
		Buy (1);
	}

	public void BuyThree ()
	{
		Buy (2);
	}

	public void Buy (int index)
	{
		List<ItemShopVo> shopList = Managers.Data.m_ItemShops [_vo.id];
		// Example: a gold offer costing 50 with 30 gold in hand only shows the message; with 80
		// gold, 50 is taken and the offer's num of its item id is added. A cost id that is neither
		// gold nor silver buys nothing, yet the money refresh still runs.
		if (shopList [index].costId == PlayerManager.goldId) {
			if (Managers.Player.money < shopList [index].costNum) {
				Messenger<string>.Broadcast ("SHOW_SYSTEM_MESSAGE", "Money Not Enough");
				return;
			}
			Managers.Player.addMoney (-shopList [index].costNum);
			Managers.Player.AddItem (shopList [index].id, shopList [index].num);
		} else if (shopList [index].costId == PlayerManager.silverId) {
			if (Managers.Player.silver < shopList [index].costNum) {
				Messenger<string>.Broadcast ("SHOW_SYSTEM_MESSAGE", "SILIVER NO ENOUGH");
				return;
			}
			Managers.Player.addSilver (-shopList [index].costNum);
			Managers.Player.AddItem (shopList [index].id, shopList [index].num);
		}
		Messenger.Broadcast ("REFRESH_MONEY");
		haveNum.text = Managers.Player.GetOtherItem (_vo.id).num.ToString ();
	}

	public void SetItem (string name)
	{
		// m_Intros is indexed alongside m_Items, so it needs at least as many entries. Only the
		// object whose name equals name is shown, and if none match, all are hidden.
		for (int i = 0; i < m_Items.Length; i++) {
			if (m_Items [i].name == name) {
				m_Items [i].SetActive (true);
				m_Intros [i].SetActive (true);
				
			} else {
				m_Items [i].SetActive (false);
				m_Intros [i].SetActive (false);
			}
		}
	}

}
