using System;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Puts a property of a dialog view model on the named page, so that page shows the property's
    /// validation errors and changes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class PageAttribute : Attribute
    {
        public PageAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
