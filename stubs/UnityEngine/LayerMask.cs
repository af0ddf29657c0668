// Stand-in for the engine: a layer mask value and the named layers the scripts use.
namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int value) { LayerMask m = new LayerMask(); m.m_Mask = value; return m; }

        /// <summary>The layer index of a named layer, -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "UI": return 5;
                case "Triggers": return 8;
                default: return -1;
            }
        }
    }
}
