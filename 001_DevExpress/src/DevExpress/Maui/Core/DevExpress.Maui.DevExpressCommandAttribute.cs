/*
 * Marks a property with its command parameter type, plus an optional description set at
 * initialization.
 */
using System;

namespace DevExpress.Maui.Core {
    [AttributeUsage(AttributeTargets.Property)]
    public class DXCommandParameterTypeAttribute : Attribute {
        public Type ParameterType { get; }
        public string Description { get; init; }
        public DXCommandParameterTypeAttribute(Type parameterType) {
            ParameterType = parameterType;
        }
    }
}
