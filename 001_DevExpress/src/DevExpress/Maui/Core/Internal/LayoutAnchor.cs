/*
 * Immutable value pairing an item index with a double offset, compared by value on both fields.
 * Empty has index -1 and offset 0.
 */
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using System;

namespace DevExpress.Maui.Core.Internal
{
    internal struct LayoutAnchor : IEquatable<LayoutAnchor>
    {
        public static LayoutAnchor Empty { get; } = new LayoutAnchor(-1, 0);
        public int Index { get; }
        public double Offset { get; }
        public LayoutAnchor(int index, double offset)
        {
            Index = index;
            Offset = offset;
        }
        public override bool Equals(object obj)
        {
            if(obj is LayoutAnchor)
            {
                var p = (LayoutAnchor)obj;
                return Equals(p);
            }
            return false;
        }
        public bool Equals(LayoutAnchor p)
        {
            // Offsets compare exactly, so anchors that differ only by floating-point rounding are
            // unequal.
            return Index == p.Index && Offset == p.Offset;
        }
        public override int GetHashCode()
        {
            // Hashes the same pair Equals compares, so equal anchors share a hash code.
            return (Index, Offset).GetHashCode();
        }
        public static bool operator ==(LayoutAnchor lhs, LayoutAnchor rhs)
        {
            return lhs.Equals(rhs);
        }
        public static bool operator !=(LayoutAnchor lhs, LayoutAnchor rhs) => !(lhs == rhs);
    }
}
