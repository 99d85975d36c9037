// Stands in for Newtonsoft.Json.Shims.PreserveAttribute of the Unity port of Json.NET (keeps code from being stripped; no effect here).
namespace Newtonsoft.Json.Shims
{
    using System;

    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class PreserveAttribute : Attribute
    {
    }
}
