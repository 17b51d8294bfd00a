/*
 * Manages the right-hand button column. When flagged dirty, lateUpdateRightButtonUI calls
 * mainData.getRightButtonUIData for each unlocked system with a non-zero id, using the non-rank
 * list during events. It then reloads the column from the model's list. Lookups by id are passed
 * on to rightBtnList.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				private void startRightBtnUI ()
				{
						rightBtnList.initView ();
				}
		
				public void lateUpdateRightButtonUI ()
				{
						string[] rightButtons = UnlockSystemDataHandler.CheckRightButton;
						if (mainData.currentEventData.isEvent) {
								rightButtons = UnlockSystemDataHandler.CheckNotRankRightButton;
						}
						foreach (string item in rightButtons) {
								bool status = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked (item, null, false);
								if (status) {
										int buttonId = UnlockSystemDataHandler.ChangeSystemId (item);
										if (buttonId != 0) {
												mainData.getRightButtonUIData (buttonId);
										}
								}
						}
			
						rightBtnList.reloadView (mainData.getRightButtonUIDataList ());
				}

				public RightButton GetRightButtonByGourmet ()
				{
						return rightBtnList.GetRightButtonByGourmet ();
				}

				public RightButton getRightButtonById (int buttonId)
				{
						return rightBtnList.getRightButtonById (buttonId);
				}

				public RightButton getRightButtonByRank ()
				{
						// Button id 1 is used as the rank button.
						return getRightButtonById (1);
				}
		}
}
