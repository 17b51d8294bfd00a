/*
 * Typed wrapper for the NextFoodNode package item. After FairyGUI builds the component from
 * package data, ConstructFromXML caches its three children in typed fields for callers to use.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace MergeFoodUI
{
    public class NextFoodNode : GComponent
    {
        public GTextField nextLabel;
        public GImage nextBg;
        public GTextField nextTipsLabel;


        public const string URL = "ui://i3j9afomk91g7";

        public static NextFoodNode CreateInstance()
        {
            // The cast succeeds only after MergeFoodUIBinder.BindAll has mapped this item to
            // NextFoodNode.
            return (NextFoodNode)UIPackage.CreateObject("MergeFoodUI", "NextFoodNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call creates the children, so the positional lookups below must run after
            // it.
            base.ConstructFromXML(xml);

            nextLabel = (GTextField)GetChildAt(0);
            nextBg = (GImage)GetChildAt(1);
            nextTipsLabel = (GTextField)GetChildAt(2);
        }
    }
}
