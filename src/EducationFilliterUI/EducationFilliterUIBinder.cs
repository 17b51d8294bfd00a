/*
 * BindAll registers no extension types for this package.
 */
using FairyGUI;
using EducationFilliterUI;

namespace EducationFilliterUI
{
	public class EducationFilliterUIBinder
	{
		public EducationFilliterUIBinder()
		{
		}

		public static void BindAll()
		{
		}
	}
}
