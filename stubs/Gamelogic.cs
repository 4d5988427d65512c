// Stand-in for Gamelogic Extensions and Gamelogic Grids (the asset-store grid library): a small
// working replacement written from the game's callers. Flat-topped hexes in axial coordinates, a
// rectangular-looking flat-hex grid, A*, range search and a few list helpers. Only the members the
// game calls exist.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gamelogic
{
    public class GLMonoBehaviour : MonoBehaviour { }

    public static class TransformExtensions
    {
        /// <summary>Sets the y Euler angle of the local rotation, keeping x and z.</summary>
        public static void SetLocalRotationY(this Transform transform, float angle)
        {
            Vector3 e = transform.localEulerAngles;
            transform.localRotation = Quaternion.Euler(e.x, angle, e.z);
        }
    }

    /// <summary>List helpers using UnityEngine.Random, so runs are reproducible from its seed.</summary>
    public static class ListExtensions
    {
        /// <summary>A uniformly chosen element; throws on an empty list.</summary>
        public static T RandomItem<T>(this IList<T> list)
        {
            if (list.Count == 0) throw new InvalidOperationException("RandomItem of an empty list");
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>Shuffles the list in place (Fisher-Yates). Binds before System.Linq's Enumerable.Shuffle.</summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }
    }
}

namespace Gamelogic.Grids
{
    /// <summary>A flat-topped hex in axial coordinates.</summary>
    public readonly struct FlatHexPoint : IEquatable<FlatHexPoint>
    {
        public static readonly FlatHexPoint North = new FlatHexPoint(0, 1);
        public static readonly FlatHexPoint NorthEast = new FlatHexPoint(1, 0);
        public static readonly FlatHexPoint SouthEast = new FlatHexPoint(1, -1);
        public static readonly FlatHexPoint South = new FlatHexPoint(0, -1);
        public static readonly FlatHexPoint SouthWest = new FlatHexPoint(-1, 0);
        public static readonly FlatHexPoint NorthWest = new FlatHexPoint(-1, 1);

        internal static readonly FlatHexPoint[] Directions = { North, NorthEast, SouthEast, South, SouthWest, NorthWest };

        public int X { get; }
        public int Y { get; }

        public FlatHexPoint(int x, int y) { X = x; Y = y; }

        /// <summary>The number of hex steps between the two points.</summary>
        public int DistanceFrom(FlatHexPoint other)
        {
            int dx = X - other.X, dy = Y - other.Y;
            return (Math.Abs(dx) + Math.Abs(dy) + Math.Abs(dx + dy)) / 2;
        }

        public static FlatHexPoint operator +(FlatHexPoint a, FlatHexPoint b) => new FlatHexPoint(a.X + b.X, a.Y + b.Y);
        public static FlatHexPoint operator -(FlatHexPoint a, FlatHexPoint b) => new FlatHexPoint(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(FlatHexPoint a, FlatHexPoint b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(FlatHexPoint a, FlatHexPoint b) => !(a == b);
        public bool Equals(FlatHexPoint other) => this == other;
        public override bool Equals(object obj) => obj is FlatHexPoint p && this == p;
        public override int GetHashCode() => HashCode.Combine(X, Y);
        public override string ToString() => "(" + X + ", " + Y + ")";
    }

    /// <summary>A grid of cells indexed by point; enumerating it yields its points.</summary>
    public interface IGrid<TCell, TPoint> : IEnumerable<TPoint>
    {
        TCell this[TPoint point] { get; set; }
        bool Contains(TPoint point);
        /// <summary>The neighbours that lie in the grid.</summary>
        IEnumerable<TPoint> GetNeighbors(TPoint point);
        /// <summary>All neighbours, some possibly off the grid.</summary>
        IEnumerable<TPoint> GetAllNeighbors(TPoint point);
    }

    public class FlatHexGrid<TCell> : IGrid<TCell, FlatHexPoint>
    {
        readonly int width, height;
        readonly TCell[] cells;

        FlatHexGrid(int width, int height)
        {
            this.width = width;
            this.height = height;
            cells = new TCell[width * height];
        }

        /// <summary>
        /// A board that looks rectangular: column c (0..width-1), row r (0..height-1) is the point
        /// (c, r - c/2). Points are enumerated row by row, so the i-th point is row i / width, column i % width.
        /// </summary>
        public static FlatHexGrid<TCell> Rectangle(int width, int height) => new FlatHexGrid<TCell>(width, height);

        int Index(FlatHexPoint p)
        {
            int column = p.X;
            if (column < 0 || column >= width) return -1;
            int row = p.Y + column / 2;
            if (row < 0 || row >= height) return -1;
            return row * width + column;
        }

        public bool Contains(FlatHexPoint point) => Index(point) >= 0;

        public TCell this[FlatHexPoint point]
        {
            get => cells[Checked(point)];
            set => cells[Checked(point)] = value;
        }

        int Checked(FlatHexPoint point)
        {
            int i = Index(point);
            if (i < 0) throw new IndexOutOfRangeException("Point " + point + " is not in the grid");
            return i;
        }

        public IEnumerable<FlatHexPoint> GetAllNeighbors(FlatHexPoint point)
        {
            foreach (FlatHexPoint d in FlatHexPoint.Directions) yield return point + d;
        }

        public IEnumerable<FlatHexPoint> GetNeighbors(FlatHexPoint point)
        {
            foreach (FlatHexPoint d in FlatHexPoint.Directions)
                if (Contains(point + d)) yield return point + d;
        }

        public IEnumerator<FlatHexPoint> GetEnumerator()
        {
            for (int r = 0; r < height; r++)
                for (int c = 0; c < width; c++)
                    yield return new FlatHexPoint(c, r - c / 2);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Algorithms
    {
        /// <summary>
        /// Shortest path from start to goal as a list beginning with start and ending with goal, or
        /// null when there is none. A point may be entered only if isAccessible(its cell) holds;
        /// that includes the goal, not the start. heuristicCostEstimate(point, goal) guides the
        /// search, neighborToNeighborCost(from, to) is the price of one step.
        /// </summary>
        public static IEnumerable<TPoint> AStar<TCell, TPoint>(this IGrid<TCell, TPoint> grid, TPoint start, TPoint goal,
            Func<TPoint, TPoint, float> heuristicCostEstimate, Func<TCell, bool> isAccessible,
            Func<TPoint, TPoint, float> neighborToNeighborCost)
        {
            if (!grid.Contains(start) || !grid.Contains(goal)) return null;
            var eq = EqualityComparer<TPoint>.Default;
            var cost = new Dictionary<TPoint, float> { [start] = 0f };
            var cameFrom = new Dictionary<TPoint, TPoint>();
            var closed = new HashSet<TPoint>();
            var open = new PriorityQueue<TPoint, (float f, long order)>();
            long order = 0;
            open.Enqueue(start, (heuristicCostEstimate(start, goal), order++));
            while (open.TryDequeue(out TPoint current, out _))
            {
                if (!closed.Add(current)) continue;
                if (eq.Equals(current, goal))
                {
                    var path = new List<TPoint> { current };
                    while (cameFrom.TryGetValue(current, out current)) path.Add(current);
                    path.Reverse();
                    return path;
                }
                foreach (TPoint next in grid.GetNeighbors(current))
                {
                    if (closed.Contains(next) || !isAccessible(grid[next])) continue;
                    float g = cost[current] + neighborToNeighborCost(current, next);
                    if (cost.TryGetValue(next, out float old) && old <= g) continue;
                    cost[next] = g;
                    cameFrom[next] = current;
                    open.Enqueue(next, (g + heuristicCostEstimate(next, goal), order++));
                }
            }
            return null;
        }

        /// <summary>
        /// The points whose cheapest path from start costs at most moveRange, moving only onto
        /// accessible cells: start first, then by increasing cost.
        /// </summary>
        public static IEnumerable<TPoint> GetPointsInRange<TCell, TPoint>(this IGrid<TCell, TPoint> grid, TPoint start,
            Func<TCell, bool> isAccessible, Func<TPoint, TPoint, float> getCellMoveCost, float moveRange)
        {
            var result = new List<TPoint>();
            var cost = new Dictionary<TPoint, float> { [start] = 0f };
            var done = new HashSet<TPoint>();
            var open = new PriorityQueue<TPoint, (float g, long order)>();
            long order = 0;
            open.Enqueue(start, (0f, order++));
            while (open.TryDequeue(out TPoint current, out var key))
            {
                if (!done.Add(current)) continue;
                result.Add(current);
                foreach (TPoint next in grid.GetNeighbors(current))
                {
                    if (done.Contains(next) || !isAccessible(grid[next])) continue;
                    float g = key.g + getCellMoveCost(current, next);
                    if (g > moveRange || (cost.TryGetValue(next, out float old) && old <= g)) continue;
                    cost[next] = g;
                    open.Enqueue(next, (g, order++));
                }
            }
            return result;
        }
    }

    public static class PointListExtensions
    {
        public static List<TPoint> ToPointList<TPoint>(this IEnumerable<TPoint> points)
        {
            if (points == null) throw new ArgumentNullException(nameof(points), "no path (null) to turn into a list");
            return new List<TPoint>(points);
        }
    }

    /// <summary>Base of a behaviour that owns a grid; the game builds its grid itself.</summary>
    public class GridBehaviour<TPoint> : Gamelogic.GLMonoBehaviour { }

    public class TileCell : Gamelogic.GLMonoBehaviour { }

    /// <summary>A board cell component.</summary>
    public class SpriteCell : TileCell { }
}
