/*
 * Orders placement items so that each comes after the items it depends on, by repeatedly taking
 * out an item with no remaining dependencies. Items must be registered with AddObjects before
 * SetDependencies is called, and Sort empties the internal matrix, so each sort needs a fresh
 * set-up.
 */
using System;
using System.Collections.Generic;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.Control
{
    public class DependencySorter
    {
        public void AddObjects(params PlacementItem[] objects)
        {
            foreach (var obj in objects)
            {
                _matrix.Add(obj, new Dictionary<PlacementItem, object>());
            }
        }

        /// <summary>
        /// Replaces rather than extends the item's dependency set, and the item must already be
        /// added.
        /// </summary>
        public void SetDependencies(PlacementItem obj, params PlacementItem[] dependsOnObjects)
        {
            var row = _matrix[obj];
            row.Clear();
            foreach (var doobj in dependsOnObjects)
            {
                row.Add(doobj, null);
            }
        }

        public PlacementItem[] Sort()
        {
            var result = new List<PlacementItem>(_matrix.Count);

            // A dependency on an item that was never added is never removed, so it is reported as
            // a circular reference. When several items are independent, the one picked follows
            // dictionary order.
            while (_matrix.Count > 0)
            {
                PlacementItem next;
                if (!GetIndependentObject(out next))
                    throw new CircularReferenceException();

                result.Add(next);
                DeleteObject(next);
            }
            return result.ToArray();
        }

        private bool GetIndependentObject(out PlacementItem result)
        {
            foreach (var row in _matrix)
            {
                if (row.Value.Count <= 0)
                {
                    result = row.Key;
                    return true;
                }
            }
            result = null;
            return false;
        }

        private void DeleteObject(PlacementItem obj)
        {
            _matrix.Remove(obj);
            foreach (var row in _matrix)
                row.Value.Remove(obj);
        }

        /// <summary>
        /// The inner dictionaries act as sets, and their values are always null.
        /// </summary>
        private readonly Dictionary<PlacementItem, Dictionary<PlacementItem, object>> _matrix = new Dictionary<PlacementItem, Dictionary<PlacementItem, object>>();
    }

    public class CircularReferenceException : Exception
    {
        public CircularReferenceException() : base("Circular reference found.")
        {
        }
    }
}
