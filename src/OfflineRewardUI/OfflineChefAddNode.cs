/*
 * Exposes the single child of OfflineChefAddNode as a GButton.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace OfflineRewardUI
{
    public class OfflineChefAddNode : GComponent
    {
        public GButton chefNode;


        public const string URL = "ui://4ujne8btq7ca9";

        public static OfflineChefAddNode CreateInstance()
        {
            // The cast depends on OfflineRewardUIBinder.BindAll having run.
            return (OfflineChefAddNode)UIPackage.CreateObject("OfflineRewardUI", "OfflineChefAddNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The child at index 0 must be a button-type object for this cast to succeed.
            chefNode = (GButton)GetChildAt(0);
        }
    }
}
