/*
 * FairyGUI binding for a city list button with two controllers and three graphics, plus an
 * EventData reference set from outside. Dispose clears that reference before the base disposal.
 * The child at index 2 is not kept in a field, so the casts depend on the child order in the
 * layout.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EventUI
{
    public class CityListButton : GButton
    {
        public const string URL = "ui://4sig3o4pr0hcm";

        public EventData eventData;
        public Controller status;
        public Controller selectStatus;
        public GImage selectIcon;
        public GLoader bgIcon;
        public GLoader shadowIcon;

        public override void Dispose()
        {
            eventData = null;
            base.Dispose();
        }

        public static CityListButton CreateInstance()
        {
            return (CityListButton)UIPackage.CreateObject("EventUI", "CityListButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            selectStatus = GetControllerAt(1);
            selectIcon = (GImage)GetChildAt(0);
            bgIcon = (GLoader)GetChildAt(1);
            shadowIcon = (GLoader)GetChildAt(3);
        }
    }
}
