// Stand-in for the QuadTree spatial-index library (namespace QuadTree): QuadTree<T> storing items with
// their bounding Quad, split into four children when a leaf holds more than its capacity, and an area
// search returning every item whose quad overlaps the searched one.
using System.Collections.Generic;

namespace QuadTree
{
    /// <summary>An axis-aligned box from (MinX, MinY) to (MaxX, MaxY).</summary>
    public struct Quad
    {
        public float MinX, MinY, MaxX, MaxY;

        public Quad(float minX, float minY, float maxX, float maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        internal bool Intersects(ref Quad other)
        {
            return MinX <= other.MaxX && other.MinX <= MaxX && MinY <= other.MaxY && other.MinY <= MaxY;
        }

        internal bool Contains(ref Quad other)
        {
            return MinX <= other.MinX && other.MaxX <= MaxX && MinY <= other.MinY && other.MaxY <= MaxY;
        }
    }

    public class QuadTree<T>
    {
        const int MaxDepth = 8;

        class Node
        {
            public Quad Bounds;
            public int Depth;
            public readonly List<KeyValuePair<T, Quad>> Items = new List<KeyValuePair<T, Quad>>();
            public Node[] Children;
        }

        readonly int leafCapacity;
        readonly Node root;

        /// <summary>A tree over the rectangle (x, y)-(x + width, y + height); a leaf splits past leafCapacity items.</summary>
        public QuadTree(int leafCapacity, float x, float y, float width, float height)
        {
            this.leafCapacity = leafCapacity < 1 ? 1 : leafCapacity;
            root = new Node { Bounds = new Quad(x, y, x + width, y + height) };
        }

        public void Clear()
        {
            root.Items.Clear();
            root.Children = null;
        }

        public void Insert(T item, Quad quad)
        {
            Insert(root, new KeyValuePair<T, Quad>(item, quad));
        }

        void Insert(Node node, KeyValuePair<T, Quad> entry)
        {
            while (true)
            {
                if (node.Children != null)
                {
                    var child = ChildContaining(node, entry.Value);
                    if (child != null)
                    {
                        node = child;
                        continue;
                    }
                }
                node.Items.Add(entry);
                if (node.Children == null && node.Items.Count > leafCapacity && node.Depth < MaxDepth)
                    Split(node);
                return;
            }
        }

        static Node ChildContaining(Node node, Quad quad)
        {
            foreach (var c in node.Children)
                if (c.Bounds.Contains(ref quad)) return c;
            return null;
        }

        void Split(Node node)
        {
            var b = node.Bounds;
            float mx = (b.MinX + b.MaxX) * 0.5f, my = (b.MinY + b.MaxY) * 0.5f;
            int d = node.Depth + 1;
            node.Children = new[]
            {
                new Node { Bounds = new Quad(b.MinX, b.MinY, mx, my), Depth = d },
                new Node { Bounds = new Quad(mx, b.MinY, b.MaxX, my), Depth = d },
                new Node { Bounds = new Quad(b.MinX, my, mx, b.MaxY), Depth = d },
                new Node { Bounds = new Quad(mx, my, b.MaxX, b.MaxY), Depth = d },
            };
            var items = node.Items.ToArray();
            node.Items.Clear();
            foreach (var e in items)
            {
                var child = ChildContaining(node, e.Value);
                if (child != null) Insert(child, e);
                else node.Items.Add(e);
            }
        }

        /// <summary>Appends to results every item whose quad overlaps the given quad.</summary>
        public void SearchArea(ref Quad quad, ref List<T> results)
        {
            Search(root, ref quad, results);
        }

        static void Search(Node node, ref Quad quad, List<T> results)
        {
            foreach (var e in node.Items)
            {
                var q = e.Value;
                if (q.Intersects(ref quad)) results.Add(e.Key);
            }
            if (node.Children == null) return;
            foreach (var c in node.Children)
                if (c.Bounds.Intersects(ref quad)) Search(c, ref quad, results);
        }
    }
}
