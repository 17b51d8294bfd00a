/*
 * Runs the shop popup with a food tab and a chef tab that share one virtual list. The selected
 * ShopMenuType decides the item count, the item resource and the renderer for each row. Switching
 * tabs through the status controller sets ShopType, and its setter rebuilds the list only when the
 * type actually changes. The food scroll position is stored per event key in Global while
 * scrolling, so reopening the food tab restores it. The chef position is kept only in this window.
 * Unlocking a chef refreshes the chef list without moving its scroll position.
 */
using FairyGUI;
using CommonUI;
using UnityEngine;

public class ShopWindow : PopupWindow<ShopUI.ShopMainNode> {
	const string FoodTabName = "food";

	BaseUISource _uiSource;
	GList _foodListNode;
	ShopMenuType _type;

	ChefData[] _chefList;
	/// <summary>
	/// Scroll offsets kept for each tab; reloadFoodList replaces _foodPosy with the value stored in
	/// Global.
	/// </summary>
	float _foodPosy;
	float _chefPosy;

	public int PlayAdFoodId = 0;

	/// <summary>
	/// False while guide 8 runs, set in OnInit.
	/// </summary>
	public bool canUpgradeFood = false;

	public ShopWindow(ShopMenuType type = ShopMenuType.Food) {
		_uiSource = new BaseUISource(true, new string[] {"ShopUI"});
		AddUISource(_uiSource);
		PackageName = "ShopUI";
		ResourceName = "ShopMainNode";
		windowAniType = WindowAniType.Normal;
		_type = type;
	}

	ShopMenuType ShopType {
		get {
			return _type;
		} set {
			// Assigning the current type returns at once without reloading.
			if (_type == value) {
				return;
			}
			_type = value;
			reloadList();
		}
	}

	public override void Dispose() {
		educationData.unlockChefEvent -= onUnlockChefEvent;

		// This handler must be removed here because it was added to the scroll pane in OnInit.
		_foodListNode.scrollPane.onScroll.Remove(onScrollEvent);
		_uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit() {
		base.OnInit();

		PlayAdFoodId = 0;
		canUpgradeFood = !DataHandler<GuideDataHandler>.Instance.IsGuide8;

        educationData.unlockChefEvent += onUnlockChefEvent;

		_mainNode.mainNode.status.onChanged.Add(onChangeStatus);
		_foodListNode = _mainNode.mainNode.list;
		_foodListNode.itemRenderer = itemListRenderer;
		_foodListNode.itemProvider = itemProvider;
		_foodListNode.scrollItemToViewOnClick = false;
		_foodListNode.scrollPane.onScroll.Add(onScrollEvent);
		_foodListNode.SetVirtual();
		
		// _type already equals the value assigned here, so the setter returns early and the
		// following reloadList is what fills the list.
		ShopType = _type;
		reloadList();

		if (educationData.currentEventData.isEvent) {
			_mainNode.mainNode.eventType.selectedPage = "event";
			_mainNode.mainNode.eventTitleLabel.text = educationData.currentEventData.uiData.name;
		} else {
			_mainNode.mainNode.eventType.selectedPage = "main";
		}
	}

	void onScrollEvent() {
		if (_type == ShopMenuType.Food) {
			// Only the food tab's offset is saved, under the current event's config key, so each
			// event keeps its own food scroll position.
			Global.Instance.UpdateShopPosY(educationData.currentEventData.config.Key, _foodListNode.scrollPane.posY);
		}
	}

	void reloadList() {
		if (_type == ShopMenuType.Food) {
			reloadFoodList();
		} else {
			reloadChefList();
		}
	}

	void reloadFoodList() {
		// Row indexes start at 0 and food ids start at 1, so maxId rows cover ids 1 through maxId.
		_foodListNode.numItems = educationData.maxId;
		// A key with no stored position starts at offset 0.
		_foodPosy = DictionaryConvert.floatValue(Global.Instance.ShopWindowFoodPosYDic, educationData.currentEventData.config.Key, 0);
		_foodListNode.scrollPane.SetPosY(_foodPosy, false);
		if (DataHandler<GuideDataHandler>.Instance.IsGuide8) {
			var cheapestFoodId = educationData.getCheapestFood();
			// The food id minus 1 gives its row index, so id 3 scrolls to row 2.
			_foodListNode.ScrollToView(cheapestFoodId - 1);
			Guide8GuideStep2.targetFoodId = cheapestFoodId;
		}
	}

	void reloadChefList(bool needReload = true) {
		_chefList = educationData.chefDataList;
        // Besides the chefs, the list holds a tips row at index 0 and, when social connect is
        // possible, one more row at the end.
        var extend = DataHandler<UserBaseDataHandler>.Instance.CanConnectSocial ? 2 : 1;
        // With 5 chefs and social connect, this gives 7 rows: tips at 0, chefs at 1 to 5, and the
        // social cell at 6.
        _foodListNode.numItems = _chefList.Length + extend;
		// With needReload false the count is updated but the current scroll offset is kept.
		if (needReload) {
			_foodListNode.scrollPane.SetPosY(_chefPosy, false);
		}
	}


	void onChangeStatus() {
		if (_mainNode.mainNode.status.selectedPage == FoodTabName) {
			// The offset of the tab being left is saved before the type change reloads the list.
			_chefPosy = _foodListNode.scrollPane.posY;
			ShopType = ShopMenuType.Food;
		} else {
			_foodPosy = _foodListNode.scrollPane.posY;
			ShopType = ShopMenuType.Chef;
		}
	}


	protected override void MiddleShowAnimationHook () {
		base.MiddleShowAnimationHook ();
		_mainNode.mainNode.showAni.Play();
	}



	string itemProvider(int index) {
		if (_type == ShopMenuType.Food) {
			return "ui://5l51tv0dl6xw6";
		} 
		// In the chef tab only row 0 uses the tips resource, and every other row uses the chef
		// cell resource.
		if (index == 0) {
			return "ui://5l51tv0ddm91k";
		}
		return "ui://5l51tv0dqs2wa";
	}

	void itemListRenderer(int index, GObject obj) {
		if (_type == ShopMenuType.Food) {
			var cell = obj as ShopUI.FoodCellNode;
			cell.reload(index + 1, educationData);
			cell.Window = this;
		} else {
			if (index == 0) {
				var tips = obj as ShopUI.ChefTipsNode;
				tips.reloadView(educationData);

			} else {
                // The last row is the social cell only when social connect is possible, which
                // matches the extra row counted in reloadChefList.
                if (DataHandler<UserBaseDataHandler>.Instance.CanConnectSocial && index == _foodListNode.numItems - 1) {
                    var cell = obj as ShopUI.ChefCellNode;
                    cell.ReloadFacebookData();
                } else {
                    // Index 0 is the tips row, so chef rows are shifted by one: row 1 shows
                    // _chefList[0].
                    var data = _chefList[index - 1];
                    var cell = obj as ShopUI.ChefCellNode;
                    cell.ReloadData(data);
                }
			}
		}
	}

    void onUnlockChefEvent() {
        // Nothing is refreshed while the food tab is showing, and the chef list is rebuilt when
        // that tab is next selected.
        if (_type != ShopMenuType.Food) {
            reloadChefList(false);
        }
    }

	public override void CloseBtnEvent ()
	{
		base.CloseBtnEvent ();
	}
}

/// <summary>
/// Pairs a row type ("giftPack" or "resourceGem") with its config; the gem row is built with a null
/// config, and its renderer does not read one.
/// </summary>
public class ShopProductObject {
	public ShopProductObject(string type, ShopProductConfig shopProductConfig) {
		this.type = type;
		this.shopProductConfig = shopProductConfig;
	}

	public string type { get; private set; }
	public ShopProductConfig shopProductConfig { get; private set; }
}
