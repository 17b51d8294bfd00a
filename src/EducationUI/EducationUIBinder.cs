/*
 * Maps EducationUI package items to their C# classes by URL through UIObjectFactory. When the
 * package later creates one of these items, on its own or as a child of another component,
 * FairyGUI builds the registered class and runs its ConstructFromXML. BindAll must therefore run
 * before any of these objects is created. If it does not, CreateInstance and casts such as the
 * PlateNode children in CuttingBoardNode fail, because the objects come out as base FairyGUI
 * types.
 */
using FairyGUI;
using EducationUI;

namespace EducationUI
{
	public class EducationUIBinder
	{
		public EducationUIBinder()
		{
		}

		public static void BindAll()
		{
			// Each call ties one item URL to one type; the order of the calls does not matter as
			// long as all of them run before creation.
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls7xqrtadiwy", typeof(EducationAdapterNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsdsuqtadiwu", typeof(FoodLidNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsdsuqtadiww", typeof(FoodLidChefNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsflbxtadiwp", typeof(UserChefLevelNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsflbxtadiwr", typeof(UserSignboardNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsfolttadiw9", typeof(GourmetNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsfsg3a67", typeof(QuickBuyBtn));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsfsg3a68", typeof(QuickBuyMaskIconNode));
			// For classes shown here, the URL comes from their own constant, so the class and its
			// registration share one string.
			UIObjectFactory.SetPackageItemExtension(EducationBgNode.URL, typeof(EducationBgNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsfsg3tadiut", typeof(StartNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsfsg3tadiuu", typeof(EndNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsfsg3tadiv0", typeof(SpeedBtn));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsfsg3tadiv3", typeof(ShopBtn));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsfsg3tadiv5", typeof(UserLevelNode));
			// CuttingBoardNode's casts of children 1 to 15 also rely on the PlateNode registration
			// below.
			UIObjectFactory.SetPackageItemExtension(CuttingBoardNode.URL, typeof(CuttingBoardNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsgt91tadiu9", typeof(EducationMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsgwnt0", typeof(EducationNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lshauttadivo", typeof(RightButton));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsixbatadivq", typeof(KitchenTableNode));
			UIObjectFactory.SetPackageItemExtension(FoodLevelNode.URL, typeof(FoodLevelNode));
			UIObjectFactory.SetPackageItemExtension(EduCommonBtn.URL, typeof(EduCommonBtn));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsl6xwtadivd", typeof(HandbookBtn));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsl6xwtadive", typeof(WorldMapBtn));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsl6xwtadivm", typeof(GastronomeSmallNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsnpymtadix1", typeof(RightBtnNodes));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsoa8btadiwt", typeof(UserLevelPlateNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspccstadiwb", typeof(RunwaymainNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspccstadiwc", typeof(Runwayevent1Node));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspccstadiwd", typeof(Runwayevent2Node));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspccstadiwf", typeof(Runwayevent3Node));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspccstadiwg", typeof(Runwayevent4Node));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspekttadiua", typeof(FoodNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspekttadiub", typeof(TableNode));
			// The type that CuttingBoardNode casts its fifteen plate children to.
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspekttadiuc", typeof(PlateNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsplnctadiwh", typeof(FoodCircleNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsq4w6tadiwx", typeof(RightCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsraq9tadiws", typeof(StartFoodCircleNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lstj1utadivz", typeof(NoticeInformationNode));
			UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lstj1utadiw0", typeof(NoticeInfoNode));
		}
	}
}
