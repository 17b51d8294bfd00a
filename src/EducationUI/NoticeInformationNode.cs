/*
 * Label wrapper that holds a nested NoticeInfoNode and this component's first transition, exposing
 * both as fields for callers to drive.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class NoticeInformationNode: GLabel
	{
		public NoticeInfoNode infoNode;
		public Transition playAni;
		public const string URL = "ui://i5c3g3lstj1utadivz";
	
		public static NoticeInformationNode CreateInstance()
		{
			return (NoticeInformationNode)UIPackage.CreateObject("EducationUI", "NoticeInformationNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// This cast yields a NoticeInfoNode only if that class was registered as the extension
			// for the child's package item before this component was created.
			infoNode = (NoticeInfoNode)GetChildAt(0);
			playAni = GetTransitionAt(0);
		}
	}
}
