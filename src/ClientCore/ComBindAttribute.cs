using System;

namespace ClientCore
{
    /// <summary>
    /// Marks a method as the handler a view's button is bound to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ComBindAttribute : Attribute
    {
    }
}
