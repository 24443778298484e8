using System.ComponentModel.DataAnnotations;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Property-grid view of a marking page's icon item: its title; the subclasses add the links
    /// and options of their kind.
    /// </summary>
    public abstract class GarvanexUiMapIconItemProperties<T> : Garvanex.Infrastructure.Ui.UiProperties<T>
        where T : MapIconItem
    {
        protected GarvanexUiMapIconItemProperties(T owner)
            : base(owner)
        {
        }

        [System.ComponentModel.Category("Appearance")]
        [Display(Name = "GarvanexUiProperties_Title", ResourceType = typeof(Properties.Resources), Order = 100)]
        [UsedImplicitly]
        public string Title
        {
            get { return Owner.Title; }
            set
            {
                Owner.Title = value;
                OnUpdated();
            }
        }
    }

    /// <summary>
    /// Property-grid view of a marking page's shape item; the subclasses add its properties.
    /// </summary>
    public abstract class GarvanexUiMapShapeItemProperties<T> : Garvanex.Infrastructure.Ui.UiProperties<T>
        where T : MapShapeItem
    {
        protected GarvanexUiMapShapeItemProperties(T owner)
            : base(owner)
        {
        }
    }
}
