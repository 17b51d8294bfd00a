/*
 * BindAll registers no extension types for this package.
 */
using FairyGUI;
using EducationmainUI;

namespace EducationmainUI
{
	public class EducationmainUIBinder
	{
		public EducationmainUIBinder()
		{
		}

		public static void BindAll()
		{
		}
	}
}
