using System;

namespace Garvanex.Shell.Views;

/// <summary>
///     Defines the view category of a field.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ViewCategoryAttribute : Attribute
{
    /// <summary>
    ///     Intializes an instance of the <see cref="ViewCategoryAttribute"/>.
    /// </summary>
    public ViewCategoryAttribute(CategoryType categoryType)
    {
        // The private setter keeps the category fixed once the attribute is constructed.
        CategoryType = categoryType;
    }


    /// <summary>
    ///     Category type of the field to which the attribute is applied.
    /// </summary>
    public CategoryType CategoryType { get; private set; }
}
