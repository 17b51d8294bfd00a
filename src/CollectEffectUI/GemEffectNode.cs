/*
 * Typed component for the CollectEffectUI GemEffectNode item. After the base build, it keeps its
 * first transition in ani for callers to play.
 */
using FairyGUI;

namespace CollectEffectUI
{
    public class GemEffectNode : GComponent
    {
        public Transition ani;
        public const string URL = "ui://hv7nq2ycwj3vj";

        public GemEffectNode()
        {
        }
        
        public static GemEffectNode CreateInstance()
        {
            // The cast holds only if GemEffectNode is registered for this item before creation.
            return (GemEffectNode)UIPackage.CreateObject("CollectEffectUI", "GemEffectNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            ani = GetTransitionAt(0);
        }
    }
}
