/*
 * Button wrapper that binds two images, at children 0 and 1, once the base has built the button
 * from the EventUI package.
 */
namespace EventUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class CityListArrorButton: GButton
	{
	public GImage bg1;
	public GImage arrorIcon;
	public const string URL = "ui://4sig3o4pozg7j";
	
	public static CityListArrorButton CreateInstance()
	{
		return (CityListArrorButton)UIPackage.CreateObject("EventUI", "CityListArrorButton");
	}
	
	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);
		
			bg1 = (GImage)GetChildAt(0);
			arrorIcon = (GImage)GetChildAt(1);
		}
	}
}
