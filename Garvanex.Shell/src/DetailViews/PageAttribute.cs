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

        /// <summary>
        /// Puts the property on the page of that type, named after the type.
        /// </summary>
        public PageAttribute(PageViewType page)
            : this(page.ToString())
        {
        }

        public string Name { get; }
    }
}
