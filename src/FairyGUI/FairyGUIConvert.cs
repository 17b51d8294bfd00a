using UnityEngine;

namespace FairyGUI
{
    public static class FairyGUIConvert
    {
        /// <summary>
        /// Destroys the GameObject a graph shows through its GoWrapper; the graph stays.
        /// </summary>
        public static void NativeObjectDispose(this GObject obj)
        {
            GoWrapper wrapper = obj.displayObject as GoWrapper;
            if (wrapper != null && wrapper.wrapTarget != null)
            {
                Object.Destroy(wrapper.wrapTarget);
                wrapper.SetWrapTarget(null, false);
            }
        }

        /// <summary>
        /// A stage point in the coordinates obj.xy is given in.
        /// </summary>
        public static Vector3 convertToNodeSpace(GObject obj, Vector3 position)
        {
            return obj.parent.GlobalToLocal(position);
        }
    }
}
