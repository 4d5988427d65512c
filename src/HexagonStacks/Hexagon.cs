using UnityEngine;

namespace HexagonStacks
{
    /// <summary>
    /// One hexagon of a stack: the object made from the asset library prefab.
    /// </summary>
    public class Hexagon
    {
        public GameObject gameObject;

        public Hexagon(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }
}
