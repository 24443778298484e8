/*
 * Lists four view categories, each paired through attributes with a localized display name key in
 * the resources and an icon of its image type.
 */
using System.ComponentModel.DataAnnotations;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Shell.Data;

namespace Garvanex.Shell.Views;

public enum CategoryType
{
    [Display(ResourceType = typeof(Properties.Resources), Name = "CategoryType_Configuration")]
    [ImageType(ImageType.Category_Configuration)]
    Configuration,

    /// <summary>
    /// Only this member carries a RequiredFeature attribute, naming the RightBar_EventsActions
    /// feature; the others carry none.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "CategoryType_EventsActions")]
    [ImageType(ImageType.Category_EventsActions)]
    [RequiredFeature(Feature.RightBar_EventsActions)]
    EventsActions,

    [Display(ResourceType = typeof(Properties.Resources), Name = "CategoryType_Monitoring")]
    [ImageType(ImageType.Category_Monitoring)]
    Monitoring,

    [Display(ResourceType = typeof(Properties.Resources), Name = "CategoryType_Audit")]
    [ImageType(ImageType.Category_Audit)]
    Audit
}
