/*
 * Binds a FairyGUI rating panel to typed fields. Once the package builds the component,
 * ConstructFromXML takes its first controller and eight children by display-list index, so these
 * fields are set only after construction from the package.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace RateUI
{
public class RateUINode : GComponent
{
    public Controller status;
    public GLabel bg;
    public GTextField titleLabel;
    public GButton rateBtn;
    public GButton star1;
    public GButton star2;
    public GButton star3;
    public GButton star4;
    public GButton star5;

    public const string URL = "ui://tohc33x4lk685";

    public static RateUINode CreateInstance()
    {
        return (RateUINode)UIPackage.CreateObject("RateUI", "RateUINode");
    }

    public override void ConstructFromXML(XML xml)
    {
        // Runs first so the children and controllers exist before they are fetched by index. Each
        // cast throws InvalidCastException if the package layout changes the child order.
        base.ConstructFromXML(xml);

        status = GetControllerAt(0);
        bg = (GLabel)GetChildAt(0);
        titleLabel = (GTextField)GetChildAt(1);
        rateBtn = (GButton)GetChildAt(2);
        star1 = (GButton)GetChildAt(3);
        star2 = (GButton)GetChildAt(4);
        star3 = (GButton)GetChildAt(5);
        star4 = (GButton)GetChildAt(6);
        star5 = (GButton)GetChildAt(7);
    }
}
}
