using UnityEngine;

namespace HexagonStacks
{
    /// <summary>
    /// Sits on the hexagon prefab: the colour materials (indexed by the Color indices) and the
    /// other materials, of which index 2 is the outline.
    /// </summary>
    public class AssetLibrary : MonoBehaviour
    {
        public Material[] Colors;
        public Material[] Materials;
    }
}
