using System.Collections.Generic;
using UnityEngine;

namespace HexagonStacks
{
    /// <summary>
    /// A stack of hexagons on one cell of the board.
    /// </summary>
    public class Hexsagon
    {
        public int row;
        public int column;
        public Stack<Hexagon> stack = new Stack<Hexagon>();

        // Height of one hexagon in the stack
        private float heightStep = 0.5f;

        public void SetRow(int row)
        {
            this.row = row;
        }

        public void SetColumn(int column)
        {
            this.column = column;
        }

        public void AddHexagon(GameObject hexagon)
        {
            stack.Push(new Hexagon(hexagon));
        }

        /// <summary>
        /// Puts the stack on the board at position, each hexagon one heightStep above the one below.
        /// </summary>
        public void PositionStack(Vector3 position)
        {
            var level = stack.Count - 1;
            foreach (var hexagon in stack)
            {
                hexagon.gameObject.transform.position = position + new Vector3(0, level * heightStep, 0);
                level--;
            }
        }

        /// <summary>
        /// Gives every hexagon of the stack the colour at that index of its asset library.
        /// </summary>
        public void PositionColor(int color)
        {
            foreach (var hexagon in stack)
            {
                var meshRenderer = hexagon.gameObject.GetComponent<MeshRenderer>();
                var assets = hexagon.gameObject.GetComponent<AssetLibrary>();
                meshRenderer.materials = new[] { assets.Colors[color], meshRenderer.materials[1] };
            }
        }
    }
}
