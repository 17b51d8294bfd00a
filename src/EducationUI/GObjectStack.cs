/*
 * Static integer slots: FoodNode 0, FoodCircleNode 1, Max 2.
 */
namespace EducationUI {
	internal class GObjectStack {
		public static int FoodNode;

		public static int FoodCircleNode = 1;

		public static int Max = 2;
	}
}
