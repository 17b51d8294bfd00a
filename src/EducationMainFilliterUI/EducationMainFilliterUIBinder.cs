/*
 * BindAll registers no extension types for this package.
 */
using FairyGUI;
using EducationMainFilliterUI;

namespace EducationMainFilliterUI
{
	public class EducationMainFilliterUIBinder
	{
		public EducationMainFilliterUIBinder()
		{
		}

		public static void BindAll()
		{
		}
	}
}
