/*
 * Typed wrapper for OfflineAniLabelNode that exposes its first child as a text field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace OfflineRewardUI
{
    public class OfflineAniLabelNode : GComponent
    {
        public GTextField titleLabel;


        public const string URL = "ui://4ujne8btq7cab";

        public static OfflineAniLabelNode CreateInstance()
        {
            // The result is an OfflineAniLabelNode only if OfflineRewardUIBinder registered this
            // item first.
            return (OfflineAniLabelNode)UIPackage.CreateObject("OfflineRewardUI", "OfflineAniLabelNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Index 0 must be a text field or the cast throws.
            titleLabel = (GTextField)GetChildAt(0);
        }
    }
}
