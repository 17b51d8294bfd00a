/*
 * Fills the three chef strips from mainData.selectChefList. lateUpdateChefUI runs when the chef UI
 * is flagged dirty. It splits the list into the first four, the next five and the rest, then sets
 * each GList's item count so FairyGUI calls the matching renderer. It also queues the buy-chef
 * popup when one is pending. The first strip can reserve index 0 for a social-connect slot, and
 * clicks on any strip go to chefEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				/// <summary>
				/// Backing lists for the three renderers; they are refilled on each refresh.
				/// </summary>
				private List<ChefData> _unlockChefDatas = new List<ChefData> ();
				private List<ChefData> _unlockChefDatas1 = new List<ChefData> ();
				private List<ChefData> _unlockChefDatas2 = new List<ChefData> ();

				private void startChefUI ()
				{
						gastronomeList.itemRenderer = gastronomeItemRender;
						gastronomeList1.itemRenderer = gastronomeItemRender1;
						gastronomeList2.itemRenderer = gastronomeItemRender2;
						gastronomeList.onClickItem.Add (chefEvent);
						gastronomeList1.onClickItem.Add (chefEvent);
						gastronomeList2.onClickItem.Add (chefEvent);
				}

				public void lateUpdateChefUI ()
				{
						// During events all three strips are emptied.
						if (mainData.currentEventData.isEvent) {
								gastronomeList.numItems = 0;
								gastronomeList1.numItems = 0;
								gastronomeList2.numItems = 0;
								return;
						}

						_unlockChefDatas.Clear ();
						_unlockChefDatas1.Clear ();
						_unlockChefDatas2.Clear ();
						int i = 0;
						foreach (ChefData chefData in mainData.selectChefList) {
								// Example: nine chefs put 4 in the first strip, 5 in the second
								// and none in the third; a tenth chef goes to the third.
								if (i < 4) {
										_unlockChefDatas.Add (chefData);
								} else if (i >= 4 && i < 9) {
										_unlockChefDatas1.Add (chefData);
								} else {
										_unlockChefDatas2.Add (chefData);
								}
								i++;
						}
						// When a social connection is possible, slot 0 of the first strip is
						// extra, so that strip's count is one more than its data list.
						int facebookIndex = DataHandler<UserBaseDataHandler>.Instance.CanConnectSocial ? 1 : 0;
						this.gastronomeList.numItems = facebookIndex + this._unlockChefDatas.Count;
						this.gastronomeList1.numItems = _unlockChefDatas1.Count;
						this.gastronomeList2.numItems = _unlockChefDatas2.Count;
			
						if (SingletonData<PopupManager>.Instance.BuyChefId != 0) {
								SingletonData<PopupManager>.Instance.AddPopupOption (PopupNodeOption.BuyChefShowNode);
								SingletonData<PopupManager>.Instance.TriggerPopupOption (false);
						}
				}

				/// <summary>
				/// Searches the three strips in order for a node showing the chef id, skipping the
				/// social slot and nodes without data. Returns null when nothing matches.
				/// </summary>
				public GastronomeSmallNode GetGastronomeSmallNode (int chefId)
				{
						foreach (var child in this.gastronomeList.GetChildren ()) {
								var node = (GastronomeSmallNode)child;
								if (node.IsFacebook) {
										continue;
								}
								if (node.chefData == null) {
										continue;
								}
								if (node.chefData.id == chefId) {
										return node;
								}
						}
						foreach (var child in this.gastronomeList1.GetChildren ()) {
								var node = (GastronomeSmallNode)child;
								if (node.chefData == null) {
										continue;
								}
								if (node.chefData.id == chefId) {
										return node;
								}
						}
						foreach (var child in this.gastronomeList2.GetChildren ()) {
								var node = (GastronomeSmallNode)child;
								if (node.chefData == null) {
										continue;
								}
								if (node.chefData.id == chefId) {
										return node;
								}
						}
						return null;
				}

				/// <summary>
				/// Shifts the index down by one when slot 0 is the social slot, matching the count
				/// set in lateUpdateChefUI.
				/// </summary>
				private void gastronomeItemRender (int index, GObject item)
				{
						GastronomeSmallNode node = (GastronomeSmallNode)item;
						if (DataHandler<UserBaseDataHandler>.Instance.CanConnectSocial) {
								if (index == 0) {
										node.ReloadFacebookData ();
								} else {
										node.ReloadChefData (_unlockChefDatas [index - 1]);
								}
						} else {
								node.ReloadChefData (_unlockChefDatas [index]);
						}
				}

				private void gastronomeItemRender1 (int index, GObject item)
				{
						GastronomeSmallNode node = (GastronomeSmallNode)item;
						node.ReloadChefData (_unlockChefDatas1 [index]);
				}

				private void gastronomeItemRender2 (int index, GObject item)
				{
						GastronomeSmallNode node = (GastronomeSmallNode)item;
						node.ReloadChefData (_unlockChefDatas2 [index]);
				}

				/// <summary>
				/// The social slot opens one of two windows depending on
				/// FacebookAdditionDataHandler's flag. Nodes without chef data are ignored.
				/// </summary>
				private void chefEvent (EventContext context)
				{
						GastronomeSmallNode node = context.data as GastronomeSmallNode;
						if (node.IsFacebook) {
								if (!FacebookAdditionDataHandler.IsFacebookGetChef) {
										FacebookWindow window = new FacebookWindow (node.iconNode);
										SingletonData<PopupManager>.Instance.ShowWindow (window);
								} else {
										FacebookInvitationWindow window = new FacebookInvitationWindow (node.iconNode);
										SingletonData<PopupManager>.Instance.ShowWindow (window);
								}
								return;
						}
						if (node.chefData == null) {
								return;
						}
						GastronomeWindow gastronomeWindow = new GastronomeWindow (node.chefData, node.iconNode);
						SingletonData<PopupManager>.Instance.ShowWindow (gastronomeWindow);
				}
		}
}
