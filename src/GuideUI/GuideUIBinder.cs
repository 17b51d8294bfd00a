/*
 * Registers eleven guide package items with their wrapper classes, so creating any of them yields
 * the typed object. Most entries use the class's URL constant; three pass the URL as an inline
 * string.
 */
using FairyGUI;

namespace GuideUI
{
    public class GuideUIBinder
    {
        public GuideUIBinder()
        {
        }

        /// <summary>
        /// Call this before creating these items or any component that contains them, because the
        /// library picks the class when the object is created.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(GesturesEffectNode.URL, typeof(GesturesEffectNode));
            UIObjectFactory.SetPackageItemExtension(GuideCircleMaskNode.URL, typeof(GuideCircleMaskNode));
            // The URL is written inline here rather than taken from a constant on the class.
            UIObjectFactory.SetPackageItemExtension("ui://8zd6mgzzjzdjw", typeof(NpcDialogNode));
            UIObjectFactory.SetPackageItemExtension(GuideBlockMaskNode.URL, typeof(GuideBlockMaskNode));
            UIObjectFactory.SetPackageItemExtension(GuideBgMaskNode.URL, typeof(GuideBgMaskNode));
            UIObjectFactory.SetPackageItemExtension("ui://8zd6mgzzqu4x0", typeof(GuideGesturesNode));
            UIObjectFactory.SetPackageItemExtension(GuideMaskNode.URL, typeof(GuideMaskNode));
            UIObjectFactory.SetPackageItemExtension(GesturesMainNode.URL, typeof(GesturesMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://8zd6mgzzqu4x5", typeof(GuideNodeLayer));
            UIObjectFactory.SetPackageItemExtension(GuideTouchNode.URL, typeof(GuideTouchNode));
            UIObjectFactory.SetPackageItemExtension(NPCTextNode.URL, typeof(NPCTextNode));
        }
    }
}
