/*
 * Wraps a shared EducationUI button with an icon controller and a background image.
 * EducationUIBinder registers the class through its URL constant, and ConstructFromXML caches both
 * parts by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using EducationUI;

namespace EducationUI
{
	public class EduCommonBtn : GButton
	{
		public Controller iconStatus;
		public GImage bg;
		public const string URL = "ui://i5c3g3lsl6xwtadivc";

		public EduCommonBtn()
		{
		}

		public static EduCommonBtn CreateInstance()
		{
			return (EduCommonBtn)UIPackage.CreateObject("EducationUI", "EduCommonBtn");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			iconStatus = GetControllerAt(0);
			bg = (GImage)GetChildAt(0);
		}
	}
}
