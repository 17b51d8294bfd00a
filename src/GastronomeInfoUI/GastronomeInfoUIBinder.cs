/*
 * Registers three GastronomeInfoUI package items with UIObjectFactory so that created objects are
 * of the matching wrapper classes. Call it before creating them.
 */
using FairyGUI;

namespace GastronomeInfoUI
{
	public class GastronomeInfoUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension("ui://53tvk1qqene7i", typeof(GastronomeSkillDescNode));
			UIObjectFactory.SetPackageItemExtension(GastronomeMainNode.URL, typeof(GastronomeMainNode));
			UIObjectFactory.SetPackageItemExtension(GastronomeNode.URL, typeof(GastronomeNode));
		}
	}
}
