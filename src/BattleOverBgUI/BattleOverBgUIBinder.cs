/*
 * Offers a BindAll entry point for this package that registers no extension types.
 */
namespace BattleOverBgUI
{
    using FairyGUI;
    
    public class BattleOverBgUIBinder
    {
        public BattleOverBgUIBinder()
        {
        }
        
        public static void BindAll()
        {
        }
    }
}
