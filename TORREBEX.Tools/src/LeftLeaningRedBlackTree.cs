/*
 * Inserts recursively, then repairs the tree on the way back up with rotations and color flips so
 * red links lean left and no path has two red links in a row, which keeps the tree balanced.
 * Lookup walks down from the root using the comparison alone, and keys that compare equal count as
 * the same key. There is no removal.
 */
using System;
using System.Collections.Generic;

namespace TORREBEX.Tools
{
    /// <summary>
    /// Sorted map kept as a left-leaning red-black tree, ordered by the comparison it is given.
    /// </summary>
    public class LeftLeaningRedBlackTree<TKey, TValue>
    {
        private class Node
        {
            public TKey Key;
            public TValue Value;
            public Node Left;
            public Node Right;
            /// <summary>
            /// New nodes start red so an insert never changes the number of black links on any
            /// path.
            /// </summary>
            public bool IsRed = true;
        }

        private readonly Comparison<TKey> keyComparison;
        private Node root;

        public LeftLeaningRedBlackTree(Comparison<TKey> keyComparison)
        {
            this.keyComparison = keyComparison;
        }

        /// <summary>
        /// Adds a key and its value; a key already in the tree throws ArgumentException.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            root = Add(root, key, value);
            // A color flip can leave the root red; setting it black again keeps the rule that the
            // root is black.
            root.IsRed = false;
        }

        /// <summary>
        /// Returns the value stored under key; a missing key throws KeyNotFoundException.
        /// </summary>
        public TValue GetValueForKey(TKey key)
        {
            Node node = root;
            while (node != null)
            {
                int c = keyComparison(key, node.Key);
                if (c == 0)
                {
                    return node.Value;
                }
                node = c < 0 ? node.Left : node.Right;
            }
            throw new KeyNotFoundException("Key not found: " + key);
        }

        private Node Add(Node node, TKey key, TValue value)
        {
            if (node == null)
            {
                return new Node { Key = key, Value = value };
            }
            int c = keyComparison(key, node.Key);
            if (c == 0)
            {
                // Nothing has changed when this throws, since no node was created and no
                // ancestor's link or color was touched, so the tree stays as it was.
                throw new ArgumentException("An item with the same key has already been added: " + key);
            }
            if (c < 0)
            {
                node.Left = Add(node.Left, key, value);
            }
            else
            {
                node.Right = Add(node.Right, key, value);
            }
            if (IsRed(node.Right) && !IsRed(node.Left))
            {
                node = Rotate(node, true);
            }
            if (IsRed(node.Left) && IsRed(node.Left.Left))
            {
                node = Rotate(node, false);
            }
            // Example with 1, 2, 3 added in order: 2 goes to the right of 1 and is rotated up,
            // with 1 as its red left child; 3 then becomes a red right child of 2, and this flip
            // makes 2 red with two black children before Add sets the root black.
            if (IsRed(node.Left) && IsRed(node.Right))
            {
                node.IsRed = true;
                node.Left.IsRed = false;
                node.Right.IsRed = false;
            }
            return node;
        }

        private static bool IsRed(Node node)
        {
            return node != null && node.IsRed;
        }

        private static Node Rotate(Node node, bool left)
        {
            Node top = left ? node.Right : node.Left;
            if (left)
            {
                node.Right = top.Left;
                top.Left = node;
            }
            else
            {
                node.Left = top.Right;
                top.Right = node;
            }
            top.IsRed = node.IsRed;
            node.IsRed = true;
            return top;
        }
    }
}
