/*
 * Registers a class for each of nine EventUI package items with UIObjectFactory, so objects
 * created for those URLs are instances of the matching class.
 */
using FairyGUI;

namespace EventUI
{
	public class EventUIBinder
	{
		/// <summary>
		/// Run this before any of these components is created. Otherwise CreateInstance and nested
		/// casts receive a plain FairyGUI object and throw. Entries take either a class's URL
		/// constant or a literal URL string.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(WorldmapNode.URL, typeof(WorldmapNode));
			UIObjectFactory.SetPackageItemExtension("ui://4sig3o4pozg7a", typeof(CityMapNode));
			UIObjectFactory.SetPackageItemExtension("ui://4sig3o4pozg7c", typeof(CityNode));
			UIObjectFactory.SetPackageItemExtension("ui://4sig3o4pozg7e", typeof(WorldmapMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://4sig3o4pozg7g", typeof(CityListCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://4sig3o4pozg7i", typeof(CityListNode));
			UIObjectFactory.SetPackageItemExtension(CityListArrorButton.URL, typeof(CityListArrorButton));
			UIObjectFactory.SetPackageItemExtension(CityListArrorButton1.URL, typeof(CityListArrorButton1));
			UIObjectFactory.SetPackageItemExtension("ui://4sig3o4pr0hcm", typeof(CityListButton));
		}
	}
}
