// Stand-in for the NaughtyAttributes inspector package: ShowIf only steers the editor's inspector, so it does nothing at run time.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition) { }
    }
}
