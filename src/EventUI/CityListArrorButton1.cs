/*
 * Button wrapper with the same two image bindings as CityListArrorButton, but created from its own
 * package item and URL.
 */
namespace EventUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class CityListArrorButton1: GButton
	{
	public GImage bg1;
	public GImage arrorIcon;
	public const string URL = "ui://4sig3o4pozg7k";
	
	public static CityListArrorButton1 CreateInstance()
	{
		return (CityListArrorButton1)UIPackage.CreateObject("EventUI", "CityListArrorButton1");
	}
	
	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);
		
			bg1 = (GImage)GetChildAt(0);
			arrorIcon = (GImage)GetChildAt(1);
		}
	}
}
