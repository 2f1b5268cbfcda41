/*
 * Marker attribute, valid only on properties, with no data of its own.
 */
using System;

namespace PortalApp.Models
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UpdateableAttribute : Attribute
    {
    }
}
