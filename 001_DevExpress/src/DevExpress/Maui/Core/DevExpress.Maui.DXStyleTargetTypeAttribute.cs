/*
 * Marks a property with the type its style targets, stored as given.
 */
using System;

namespace DevExpress.Maui.Core {
    [AttributeUsage(AttributeTargets.Property)]
    public class DXStyleTargetTypeAttribute : Attribute {
        public Type TargetType { get; }
        public DXStyleTargetTypeAttribute(Type targetType) {
            TargetType = targetType;
        }
    }
}
