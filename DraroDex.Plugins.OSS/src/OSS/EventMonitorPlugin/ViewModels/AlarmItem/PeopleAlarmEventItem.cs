/*
 * Extends AlarmEventItem with the data for a people-detection alarm. It holds a bindable
 * collection of DetailPeopleMatchingItem tooltip lines and a flag for showing them, the cameras
 * and matching list involved, a thumbnail key, and the described attributes of the person. Colour
 * attributes are kept as lists, each paired with a string whose name starts with Exclude. The
 * constructor creates the tooltip collection, and the colour lists start empty through their
 * initializers. Dispose() calls Dispose(true), which disposes every tooltip item and then clears
 * and nulls each list and string, only once.
 */
using DraroDex.Plugins.OSS.Domain.Request.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    public class PeopleAlarmEventItem : AlarmEventItem
    {
        private bool _DisposedValue;

        private ObservableCollection<DetailPeopleMatchingItem> _ItemContentTooltips;

        private bool _IsShowTooltip;

        public ObservableCollection<DetailPeopleMatchingItem> ItemContentTooltips
        {
            get
            {
                return _ItemContentTooltips;
            }
            set
            {
                _ItemContentTooltips = value;
                OnPropertyChanged("ItemContentTooltips");
            }
        }

        public bool IsShowTooltip
        {
            get
            {
                return _IsShowTooltip;
            }
            set
            {
                _IsShowTooltip = value;
                OnPropertyChanged("IsShowTooltip");
            }
        }

        public List<CameraSectionItem> Cameras { get; set; }

        public string MatchingListName { get; set; }

        /// <summary>
        /// The thumbnail
        /// </summary>
        public string Thumbnailkey { get; set; }

        public string Gender { get; set; }

        public string Age { get; set; }

        public string HairStyle { get; set; }
        /// <summary>
        /// Hair, upper, lower and shoe colours each hold several values, unlike BagColor, which is
        /// one string. These lists therefore start empty rather than null.
        /// </summary>
        public List<string> HairColors { get; set; } = new List<string>();
        public string ExcludeHairColorSelect { get; set; }

        public string HatType { get; set; }

        public string Uppergarment { get; set; }
        public List<string> UpperColors { get; set; } = new List<string>();
        public string ExcludeUpperColorSelect { get; set; }
        public string Lowergarment { get; set; }
        public List<string> LowerColors { get; set; } = new List<string>();
        public string ExcludeLowerColorSelect { get; set; }

        public string Bag { get; set; }
        public string BagColor { get; set; }
        public string ExcludeBagColorSelect { get; set; }

        public List<string> ShoesColors { get; set; } = new List<string>();
        public string ExcludeShoesColorSelect { get; set; }

        public string Sunglasses { get; set; }
        public string Facemask { get; set; }
        public string Beard { get; set; }
        public string Daynight { get; set; }

        public PeopleAlarmEventItem()
        {
            if (_ItemContentTooltips == null)
            {
                // The field has no initializer, so this check always passes and
                // ItemContentTooltips stays non-null until disposal.
                _ItemContentTooltips = new ObservableCollection<DetailPeopleMatchingItem>();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    // Dispose ItemContentTooltips
                    if (ItemContentTooltips != null)
                    {
                        // Each tooltip item's own Dispose clears its strings and attributes and
                        // disposes its colour items, so the cleanup cascades down two levels.
                        foreach (var item in ItemContentTooltips)
                        {
                            item.Dispose();
                        }
                        ItemContentTooltips.Clear();
                        // This is set through the property, so a change notice for
                        // ItemContentTooltips is raised and bound views drop the old collection.
                        ItemContentTooltips = null;
                    }

                    // Cameras has no initializer and may be null. Its CameraSectionItem entries
                    // are only removed from the list, not disposed.
                    if (Cameras != null)
                    {
                        Cameras.Clear();
                        Cameras = null;
                    }
                        
                    MatchingListName = null;
                    Thumbnailkey = null;
                    Gender = null;
                    Age = null;
                    HairStyle = null;
                    // These list properties are auto-properties, so nulling them raises no change
                    // notice, unlike the tooltip collection above.
                    if (HairColors != null)
                    {
                        HairColors.Clear();
                        HairColors = null;
                    }
                    ExcludeHairColorSelect = null;
                    Uppergarment = null;
                    if (UpperColors != null)
                    {
                        UpperColors.Clear();
                        UpperColors = null;
                    }
                    ExcludeUpperColorSelect = null;
                    Lowergarment = null;
                    if (LowerColors != null)
                    {
                        LowerColors.Clear();
                        LowerColors = null;
                    }    
                    ExcludeLowerColorSelect = null;
                    Bag = null;
                    BagColor = null;
                    ExcludeBagColorSelect = null;
                    if (ShoesColors != null)
                    {
                        ShoesColors.Clear();
                        ShoesColors = null;
                    }    
                    ExcludeShoesColorSelect = null;
                    Sunglasses = null;
                    Facemask = null;
                    Beard = null;
                    Daynight = null;
                }

                // This is set even when disposing is false, so a later call with true will not run
                // the cleanup.
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

}
