/*
 * Typed FairyGUI label wrapper that binds its background image and title text field by child
 * index, once the base has built the layout.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class NoticeInfoNode: GLabel
	{
		public GImage bg;
		public GTextField titleLabel;
		public const string URL = "ui://i5c3g3lstj1utadiw0";
	
		public static NoticeInfoNode CreateInstance()
		{
			return (NoticeInfoNode)UIPackage.CreateObject("EducationUI", "NoticeInfoNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Index 0 must be a GImage and index 1 a GTextField, or the explicit casts throw
			// InvalidCastException.
			bg = (GImage)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
		}
	}
}
