/*
 * A test screen holding a back button and a clipping list node, bound by child index, plus a
 * constant naming the notification for copying the user id.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TestUI
{
    public class TestMainNode : GComponent
    {
        public GButton backButton;
        public TestListClippingNode clippingNode;

        public const string URL = "ui://szy81fhdsq6i2";

        public static TestMainNode CreateInstance()
        {
            return (TestMainNode)UIPackage.CreateObject("TestUI", "TestMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            backButton = (GButton)GetChildAt(0);
            // The cast requires the second child in the layout to be a TestListClippingNode.
            clippingNode = (TestListClippingNode)GetChildAt(1);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

        }
    }
}
namespace TestUI
{
    public class TestNotification
    {
        public const string CopyUserId = "CopyUserId";
    }
}
