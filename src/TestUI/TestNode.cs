/*
 * Builds a debug panel whose virtual list shows one button per entry in a table of title/action
 * pairs, and runs the matching method of this class when a button is tapped. After FairyGUI builds
 * the component, awake appends one reward-food row per food id, binds the renderer and fills the
 * list. The renderer sets each cell's title and click handler. The click handler maps the tapped
 * cell back to its table entry and passes that entry's action name, with this instance, to
 * ObjectConvert.invokeMethod. Most actions call game singletons, open a popup window or change
 * values on the main game node.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace TestUI
{
	public class TestNode : GComponent
	{
		public EducationUI.EducationNode eduNode;
		#region Variable Statement

		/// <summary>
		/// Each entry pairs the button text under "title" with the name of a method declared in
		/// this class under "action". The 30 entries written here fill rows 0–29, and awake appends
		/// the reward-food rows after them. Because this is an instance field initializer, each
		/// panel builds and extends its own copy of the table.
		/// </summary>
		private List<Dictionary<string, object>> _actions = new List<Dictionary<string, object>> {
			new Dictionary<string, object> {
				{"title", "添加金币100000000"},{"action", "testAddGold"}
			},
			new Dictionary<string, object> {
				{"title", "添加宝石100000000"},{"action", "testAddGem"}
			},
			new Dictionary<string, object> {
				{"title", "隐藏测试按钮"},{"action", "testTestButton"}
			},
			new Dictionary<string, object> {
				{"title", "重启游戏"},{"action", "testReloadGame"}
			},
			new Dictionary<string, object> {
				{"title", "testRequest"},{"action", "testRequest"}
			},
			new Dictionary<string, object> {
				{"title", "测试飘金币"},{"action", "runGoldAnimation"}
			},
			new Dictionary<string, object> {
				{"title", "LevelUpWindow"},{"action", "popupLevelUpWindow"}
			},
			new Dictionary<string, object> {
				{"title", "FoodInfoWindow"},{"action", "popupFoodInfoWindow"}
			},
			new Dictionary<string, object> {
				{"title", "MergeFoodWindow"},{"action", "popupMergeFoodWindow"}
			},
			new Dictionary<string, object> {
				{"title", "BoostWindow"},{"action", "popupBoostWindow"}
			},
			new Dictionary<string, object> {
				{"title", "OfflineRewardWindow"},{"action", "popupOfflineRewardWindow"}
			},
			new Dictionary<string, object> {
				{"title", "测试绑定Facebook"},{"action", "testFacebookBind"}
			},
			new Dictionary<string, object> {
				{"title", "设置facebook邀请好友"},{"action", "testFacebookInvitation"}
			},
			new Dictionary<string, object> {
				{"title", "GetResoureWindow"},{"action", "testGetResoureWindow"}
			},
			new Dictionary<string, object> {
				{"title", "RemoveAdsWindow"},{"action", "testRemoveAdsWindow"}
			},
			new Dictionary<string, object> {
				{"title", "广告UI测试"},{"action", "testUIAds"}
			},
			new Dictionary<string, object> {
				{"title", "修改网红时间到4秒"},{"action", "changeGourmetTime"}
			},
			new Dictionary<string, object> {
				{"title", "设置加速"},{"action", "testAddSpeedup"}
			},
			new Dictionary<string, object> {
				{"title", "测试数字转化"},{"action", "testNumberChange"}
			},
			new Dictionary<string, object> {
				{"title", "获取3天的订阅"},{"action", "testSubscription"}
			},
			new Dictionary<string, object> {
				{"title", "获取5分钟的订阅"},{"action", "testSubscription1"}
			},
			new Dictionary<string, object> {
				{"title", "报纸"},{"action", "testNewspaperUI"}
			},
			new Dictionary<string, object> {
				{"title", "测试rank数据添加"},{"action", "testWriteRank"}
			},
			new Dictionary<string, object> {
				{"title", "弹出排行榜"},{"action", "testPopupRankWindow"}
			},
			new Dictionary<string, object> {
				{"title", "弹出TimeProp"},{"action", "testPopupTimePropWindow"}
			},
			new Dictionary<string, object> {
				{"title", "道具插屏"},{"action", "testInterstitialPropWindow"}
			},
			new Dictionary<string, object> {
				{"title", "转盘"},{"action", "testPopupTurntableWindow"}
			},
			new Dictionary<string, object> {
				{"title", "评价提醒"},{"action", "testPopupRateWindow"}
			},
			new Dictionary<string, object> {
				{"title", "注册本地通知"},{"action", "testLocalNotification"}
			},
			new Dictionary<string, object> {
				{"title", "测试iap重新请求"},{"action", "testIAPInit"}
			}
		};
		/// <summary>
		/// Level passed to the next level-up window; it starts at 2 and grows by one on every tap.
		/// </summary>
		private int _level = 2;
		/// <summary>
		/// Count sent on the next invite update; it starts at 1 and grows by one on every tap.
		/// </summary>
		private int _inviteCount = 1;
		/// <summary>
		/// Static, so every panel shares the show/hide state used by testUIAds, and the state is
		/// kept after this panel is disposed.
		/// </summary>
		private static bool _hasShow = false;

		#endregion
		#region Parent Override Methods

		public TestNode() : base() { }

		/// <summary>
		/// base.ConstructFromResource must run first. It creates the children and calls
		/// ConstructFromXML, which assigns list and versionLabel; awake reads both.
		/// </summary>
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// Awake
			awake();
		}

		/// <summary>
		/// The hook runs before base.Dispose, while the children still exist.
		/// </summary>
		public override void Dispose()
		{
			// OnDestroy
			onGObjectDestroy();
			base.Dispose();
		}

		#endregion
		#region Private Methods

		private void awake()
		{
            // Adds one row per food id using 1-based numbers. For example, maxId 3 adds the rows
            // TestAddRewardFood1, TestAddRewardFood2 and TestAddRewardFood3 at indices 30–32.
            for (int i = 0; i < EducationUI.EducationNode.Instance.mainData.maxId; i++)
            {
                var dic = new Dictionary<string, object>()
                {
                    {
                        "title", string.Format("添加reward food{0}", i + 1)
                    },
                    {
                        "action", string.Format("TestAddRewardFood{0}", i + 1)
                    }
                };
                this._actions.Add(dic);
            }

            // FairyGUI requires itemRenderer to be set before SetVirtual. All rows must also be in
            // _actions before reload sets numItems.
            this.list.itemRenderer = this.listItemRenderer;
			this.list.SetVirtual();

			this.reload();
		}

		private void onGObjectDestroy()
		{
		}

		private void reload()
		{
			this.versionLabel.text = string.Format("Application version {0}", Application.version);
			// On a virtual list, numItems fixes the row count, and listItemRenderer is called only
			// for the rows currently visible. A later change to _actions shows up only after
			// numItems is set again.
			this.list.numItems = this._actions.Count;
		}

		private void listItemRenderer(int index, GObject obj)
		{
			var dic = ListConvert.objectValue<Dictionary<string, object>>(this._actions, index);
			// The list's item resource must be a TestCellNode; otherwise node is null and the next
			// line throws.
			var node = obj as TestCellNode;
			node.title = DictionaryConvert.stringValue<string, object>(dic, "title");
			// A virtual list reuses the same cell objects for different rows. Removing the handler
			// before adding it keeps exactly one handler per cell. The handler captures no row; it
			// finds the row when the click happens.
			node.onClick.Remove(DispatchTouchEvent);
			node.onClick.Add(DispatchTouchEvent);
		}

		private void DispatchTouchEvent(EventContext context)
		{
			GButton button = context.sender as GButton;
			// In a virtual list, the child index is the cell's slot among the created cells, not
			// the row number. ChildIndexToItemIndex converts between them: after scrolling, child
			// 0 might be showing row 12.
			var itemPos = this.list.ChildIndexToItemIndex(this.list.GetChildIndex(button));
			var dic = _actions[itemPos];
			var action = DictionaryConvert.stringValue<string, object>(dic, "action");
			// The action string names a parameterless method of this class, such as testAddGold or
			// TestAddRewardFood3.
			ObjectConvert.invokeMethod(this, action);
		}

		private void testAddGold()
		{
			EducationUI.EducationNode.Instance.mainData.addGold(100000000);
		}

		private void testAddGem()
		{
			EducationUI.EducationNode.Instance.mainData.addGem(100000000);
		}

		private void popupBoostWindow()
		{
			PopupManager.Instance.ShowWindow<BoostWindow>();
		}

		private void testRequest()
		{
			// Builds a request with "Pay" and "googleIapValidating" as its first two arguments and
			// fixed parameter values. IAPValidatingHandler is the callback given for the response.
			var request = new GameHTTP.HTTPRequest("Pay", "googleIapValidating", this.IAPValidatingHandler);
			request.SetParams("userId", 111);
			request.SetParams("device", "android");
			request.SetParams("transactionId", 1234);
			request.SetParams("storeProductId", 12345);
			request.SetParams("price", "123");
			request.SetParams("currency", "currency");
			request.SetParams("receiptData", "receiptData");
			// The error popup type is set to None before the request starts.
			request.PopupType = GameHTTP.ErrorPopupType.None;
			request.RequestStart();
		}

		private void IAPValidatingHandler(GameHTTP.HTTPRequest request, GameHTTP.HTTPMessage response)
		{

		}

		/// <summary>
		/// Each numbered wrapper lets a parameterless action name reach TestAddRewardFood with its
		/// own number. awake lists only as many of these rows as maxId.
		/// </summary>
		private void TestAddRewardFood1()
		{
			this.TestAddRewardFood(1);
		}

		private void TestAddRewardFood2()
		{
			this.TestAddRewardFood(2);
		}

		private void TestAddRewardFood3()
		{
			this.TestAddRewardFood(3);
		}

		private void TestAddRewardFood4()
		{
			this.TestAddRewardFood(4);
		}

		private void TestAddRewardFood5()
		{
			this.TestAddRewardFood(5);
		}

		private void TestAddRewardFood6()
		{
			this.TestAddRewardFood(6);
		}

		private void TestAddRewardFood7()
		{
			this.TestAddRewardFood(7);
		}

		private void TestAddRewardFood8()
		{
			this.TestAddRewardFood(8);
		}

		private void TestAddRewardFood9()
		{
			this.TestAddRewardFood(9);
		}

		private void TestAddRewardFood10()
		{
			this.TestAddRewardFood(10);
		}

		private void TestAddRewardFood11()
		{
            this.TestAddRewardFood(11);
        }

        private void TestAddRewardFood12()
        {
            this.TestAddRewardFood(12);
        }

        private void TestAddRewardFood13()
        {
            this.TestAddRewardFood(13);
        }

        private void TestAddRewardFood14()
        {
            this.TestAddRewardFood(14);
        }

        private void TestAddRewardFood15()
        {
            this.TestAddRewardFood(15);
        }

        private void TestAddRewardFood16()
        {
            this.TestAddRewardFood(16);
        }

        private void TestAddRewardFood17()
        {
            this.TestAddRewardFood(17);
        }

        private void TestAddRewardFood18()
        {
            this.TestAddRewardFood(18);
        }

        private void TestAddRewardFood19()
        {
            this.TestAddRewardFood(19);
        }

        private void TestAddRewardFood20()
        {
            this.TestAddRewardFood(20);
        }

        private void TestAddRewardFood21()
        {
            this.TestAddRewardFood(21);
        }

        private void TestAddRewardFood22()
        {
            this.TestAddRewardFood(22);
        }

        private void TestAddRewardFood23()
        {
            this.TestAddRewardFood(23);
        }

        private void TestAddRewardFood24()
        {
            this.TestAddRewardFood(24);
        }

        private void TestAddRewardFood25()
        {
            this.TestAddRewardFood(25);
        }

        private void TestAddRewardFood26()
        {
            this.TestAddRewardFood(26);
        }

        private void TestAddRewardFood27()
        {
            this.TestAddRewardFood(27);
        }

        private void TestAddRewardFood28()
        {
            this.TestAddRewardFood(28);
        }

        private void TestAddRewardFood29()
        {
            this.TestAddRewardFood(29);
        }

        private void TestAddRewardFood30()
        {
            this.TestAddRewardFood(30);
        }


        private void TestAddRewardFood31()
        {
            this.TestAddRewardFood(31);
        }

        private void TestAddRewardFood32()
        {
            this.TestAddRewardFood(32);
        }

        private void TestAddRewardFood33()
        {
            this.TestAddRewardFood(33);
        }

        private void TestAddRewardFood34()
        {
            this.TestAddRewardFood(34);
        }

        private void TestAddRewardFood35()
        {
            this.TestAddRewardFood(35);
        }

        private void TestAddRewardFood36()
        {
            this.TestAddRewardFood(36);
        }

        private void TestAddRewardFood37()
        {
            this.TestAddRewardFood(37);
        }

        private void TestAddRewardFood38()
        {
            this.TestAddRewardFood(38);
        }

        private void TestAddRewardFood39()
        {
            this.TestAddRewardFood(39);
        }

        private void TestAddRewardFood40()
        {
            this.TestAddRewardFood(40);
        }


        private void TestAddRewardFood41()
        {
            this.TestAddRewardFood(41);
        }

        private void TestAddRewardFood42()
        {
            this.TestAddRewardFood(42);
        }

        private void TestAddRewardFood43()
        {
            this.TestAddRewardFood(43);
        }

        private void TestAddRewardFood44()
        {
            this.TestAddRewardFood(44);
        }

        private void TestAddRewardFood45()
        {
            this.TestAddRewardFood(45);
        }

        private void TestAddRewardFood46()
        {
            this.TestAddRewardFood(46);
        }

        private void TestAddRewardFood47()
        {
            this.TestAddRewardFood(47);
        }

        private void TestAddRewardFood48()
        {
            this.TestAddRewardFood(48);
        }

        private void TestAddRewardFood49()
        {
            this.TestAddRewardFood(49);
        }

        private void TestAddRewardFood50()
        {
            this.TestAddRewardFood(50);
        }

        private void TestAddRewardFood(int i)
        {
			// Keeps the type id below maxId. With maxId 10, i = 3 gives 3 and i = 10 gives 9.
			// Since awake creates rows only up to maxId, only the last row is clamped.
			int typeId = EducationUI.EducationNode.Instance.mainData.maxId > i? i : EducationUI.EducationNode.Instance.mainData.maxId - 1;
            // Creates a food of the chosen type id, passing 4 as the second argument.
            EducationUI.EducationNode.Instance.unitMgr.createFoodByOperate(typeId, 4);
        }

		private void runGoldAnimation()
		{
			EducationUI.EducationNode.Instance.runGoldAnimation();
		}

		private void popupLevelUpWindow()
		{
			// The first tap shows level 2, then 3, 4 and so on, because _level is incremented only
			// after the window is shown.
			var window = new LevelUpWindow(this._level, true);
			PopupManager.Instance.ShowWindow(window);
			_level++;
		}

		private void popupFoodInfoWindow()
		{
			var window = new FoodInfoWindow(30);
			PopupManager.Instance.ShowWindow(window);
		}

		private void popupMergeFoodWindow()
		{
            // Opens the merge window with 30 and true; popupFoodInfoWindow passes the same 30 to
            // its window.
            var window = new MergeFoodWindow(30, true);
            PopupManager.Instance.ShowWindow(window);
        }

		private void testFacebookBind()
		{
			FacebookManager.Instance.TestLogin();
		}

		private void testGetResoureWindow()
		{
            // Opens the resource window with 2501 and true.
            var window = new ResourceGetWindow(2501, true);
            PopupManager.Instance.ShowWindow(window);
        }

		private void testFacebookInvitation()
		{
			// Successive taps send 1, 2, 3 and so on.
			FacebookAdditionDataHandler.Instance.UpdateInviteCount(this._inviteCount);
			_inviteCount++;
		}

		private void testUIAds()
		{
			float a = 1;
			// Toggles between hiding and restoring. With _hasShow false, every listed element gets
			// alpha 0 and the flag becomes true; the next tap sets alpha 1 and clears the flag.
			if (_hasShow)
			{
				a = 1;
				_hasShow = false;
			}
			else
			{
				a = 0;
				_hasShow = true;
			}
			EducationUI.EducationNode.Instance.backButton.alpha = a;
			EducationUI.EducationNode.Instance.gastronomeList.alpha = a;
            EducationUI.EducationNode.Instance.gastronomeList1.alpha = a;
            EducationUI.EducationNode.Instance.gastronomeList2.alpha = a;
            EducationUI.EducationNode.Instance.rightBtnList.alpha = a;
            // These two buttons take the value through SetAlpha rather than through an alpha
            // property.
            EducationUI.EducationNode.Instance.handbookBtn.SetAlpha(a);
            EducationUI.EducationNode.Instance.worldMapBtn.SetAlpha(a);
            EducationUI.EducationNode.Instance.testButton.alpha = a;
            EducationUI.EducationNode.Instance.settingBtn.alpha = a;
            EducationUI.EducationNode.Instance.trashBtn.alpha = a;
		}

		private void triggerWarning()
		{
			TapticEngine.TriggerWarning();
		}

		private void triggerError()
		{
			TapticEngine.TriggerError();
		}

		private void triggerSuccess()
		{
			TapticEngine.TriggerSuccess();
		}

		private void triggerLight()
		{
			TapticEngine.TriggerLight();
		}

		private void triggerMedium()
		{
			TapticEngine.TriggerMedium();
		}

		private void triggerHeavy()
		{
			TapticEngine.TriggerHeavy();
		}

		private void triggerSelectionChange()
		{
			TapticEngine.TriggerSelectionChange();
		}

		private void changeGourmetTime()
		{
			EducationUI.EducationNode.Instance.mainData.testGourmet();
		}

		private void testTestButton()
		{
			// Only sets visibility to false; none of the actions in this panel set it back.
			EducationUI.EducationNode.Instance.testButton.visible = false;
		}

		private void testRemoveAdsWindow()
		{
			var window = new RemoveAdsWindow();
			PopupManager.Instance.ShowWindow(window);
		}

		private void testReloadGame()
		{
			// Drops the database, reloads game data and clears cached settings. The loading scene
			// is reloaded last, after all three resets.
			ModuleManager.Instance.DropDB();
			ModuleManager.Instance.ReloadGameData();
			SettingManager.Instance.CleanCacheData();
			PopupManager.Instance.ReloadLoadingScene();
		}

		private void testAddSpeedup()
		{
			// Passes -10000 to the main data's testAddSpeedup.
			EducationUI.EducationNode.Instance.mainData.testAddSpeedup(-10000);
		}

		private void testNumberChange()
		{
			// Covers the smallest and largest value of each length from 4 to 13 digits, plus two
			// much longer strings. Together they show how toMPString formats each size, including
			// values beyond 64-bit integer range.
			List<string> numbers = new List<string>{
				"1000",															// 四位数
                "9999",															// 四位数
                "10000",														// 五位数
                "99999",														// 五位数
                "100000",														// 六位数
                "999999",														// 六位数
                "1000000",														// 七位数
                "9999999",														// 七位数
                "10000000",														// 八位数
                "99999999",														// 八位数
                "100000000",													// 九位数
                "999999999",													// 九位数
                "1000000000",													// 十位数
                "9999999999",													// 十位数
                "10000000000",													// 11位数
                "99999999999",													// 11位数
                "100000000000",													// 12位数
                "999999999999",													// 12位数
                "1000000000000",												// 13位数
                "9999999999999",												// 13位数
                "12345678901234567890123456890",
                "1234567890123456789012345689012345678901234567890123456890123456789012345678901234568901234567890123456789012345689012345678901234567890123456890123456789012345678901234568901234567890123456789012345689012345678901234567890123456890",
			};

			foreach (var number in numbers)
			{
				// Each log line shows the input and the converted text, e.g. "number 1000=>"
				// followed by toMPString's output for "1000".
				Debug.Log(string.Format("number {0}=>{1}", number, ObjectConvert.toMPString(number)));
			}
		}

		private void testSubscription()
		{
			// Posts an expiry of NTPManger.Instance.doubleTime plus 3*24*60*60 = 259200, which is
			// three days if that time counts seconds.
			GameLib.NotificationCenter.NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, NTPManger.Instance.doubleTime + 3 * 24 * 60 * 60);
		}

		private void testSubscription1()
		{
			// Posts the same notification, but adds 60 to the current time.
			GameLib.NotificationCenter.NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, NTPManger.Instance.doubleTime + 60);
		}

		private void testNewspaperUI()
		{
			var configs = NewspaperDataHandler.Instance.newspaperLevelDatas;
			// Uses the last level config. An empty newspaperLevelDatas would make the index -1 and
			// throw.
			var window = new NewspaperWindow(configs[configs.Length - 1]);
			PopupManager.Instance.ShowWindow(window);
		}

		private void testWriteRank()
		{
			Global.Instance.testWriteRank();
		}

		private void testPopupRankWindow()
		{
			var window = new RankWindow();
			PopupManager.Instance.ShowWindow(window);
        }

        private void testPopupTimePropWindow()
        {
            var window = new TimePropWindow();
            PopupManager.Instance.ShowWindow(window);
        }

		private void popupOfflineRewardWindow()
		{
			// Shows the offline reward window with 100000 for both amounts and the gold resource
			// key.
			var window = new OfflineRewardWindow(100000, 100000, OfflineDataHandler.Instance.resourceGoldKey);
			PopupManager.Instance.ShowWindow(window);
		}

        private void testInterstitialPropWindow()
        {
			var window = new InterstitialWindow(InterstitialType.GoldPlate);
            PopupManager.Instance.ShowWindow(window);
        }

		private void testPopupTurntableWindow()
		{
			var window = new TurntableWindow();
			PopupManager.Instance.ShowWindow(window);
		}

        private void testPopupRateWindow()
        {
            var window = new RateWindow();
            PopupManager.Instance.ShowWindow(window);
        }

		private void testLocalNotification()
		{
			// The same id 100000 is cancelled first and then used for the new schedule. The new
			// schedule passes 30 and "mergefood test" as both text arguments.
			NotificationManager.Instance.CancelNotification(100000);
			NotificationManager.Instance.CreateScheduledNotifications(30, "mergefood test", "mergefood test", 100000);
		}

		private void testIAPInit()
		{
			GamePurchasing.IAPManager.InitIap();
		}
		#endregion
		#region Methods

		public static TestNode CreateInstance()
		{
			// The cast holds only when TestNode is registered as the extension class for this
			// package item, so that CreateObject builds a TestNode.
			return (TestNode)UIPackage.CreateObject("TestUI", "TestNode");
		}

		public const string URL = "ui://szy81fhdojsc0";
		public GGraph background;
		public GButton closeButton;
		public GList list;
		public GTextField versionLabel;
		/// <summary>
		/// Children are taken by position 0–3, so their order in the published component must match
		/// these casts.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			background = (GGraph)(GetChildAt(0));
			closeButton = (GButton)(GetChildAt(1));
			list = (GList)(GetChildAt(2));
			versionLabel = (GTextField)(GetChildAt(3));
		}

		#endregion
	}
}
