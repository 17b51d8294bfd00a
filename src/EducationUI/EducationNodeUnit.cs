/*
 * Builds the unit manager with this node as owner, preloads its units, and then has the model
 * check plate unlock status; that check needs both mainData and the units to exist. stopUnit stops
 * the manager.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using FairyGUI.Utils;
using Spine.Unity;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				public UnitManager unitMgr { get; private set; }
		
				private void startUnit ()
				{
						unitMgr = new UnitManager ();
						unitMgr.mainNode = this;
			
						unitMgr.preloadUnit ();

						mainData.checkUnlockPlateStatus (true);
				}

				private void stopUnit ()
				{
						unitMgr.stop ();
				}
		}
}
