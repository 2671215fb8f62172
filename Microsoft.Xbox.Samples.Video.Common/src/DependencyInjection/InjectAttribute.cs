using System;

namespace Microsoft.Xbox.Samples.Video.Common.DependencyInjection
{
    /// <summary>
    /// Marks a property the container fills when it builds or populates an object. The property may
    /// be public or not, and may be declared on a base class; it needs a setter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
