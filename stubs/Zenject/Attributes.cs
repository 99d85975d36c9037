// Stand-in for Zenject's injection attributes (written from the game's calls).
using System;

namespace Zenject
{
    /// <summary>Marks a field (or a method, called after field injection) for injection.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }

        public bool Optional { get; set; }
    }

    /// <summary>Same as [Inject(Optional = true)]: a missing binding leaves the field as it is.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectOptionalAttribute : Attribute
    {
    }
}
