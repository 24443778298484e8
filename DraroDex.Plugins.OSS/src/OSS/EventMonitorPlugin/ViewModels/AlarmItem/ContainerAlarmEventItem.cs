/*
 * Defines view-model pieces for container alarm events. Two types are identical notifying
 * title/content/color rows with an attribute list, and one is a plain record of a thumbnail's
 * image id, key and vehicle box. ContainerAlarmEventItem extends AlarmEventItem with a tooltip
 * collection of those rows, a size code, cameras and a vehicle thumbnail. Only some properties
 * raise PropertyChanged on set; the rest are plain auto-properties. Each type's Dispose does its
 * work at most once, guarded by its own flag.
 */
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    /// <summary>
    /// A notifying title/content row used by ContainerAlarmEventItem's tooltip collection, with a
    /// plain Attributes list; its cleanup matches DetailLPRMatchingItem.
    /// </summary>
    public class DetailContainerMatchingItem : ViewModelBase
    {
        private string _Title;

        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _Content;

        public string Content
        {
            get => _Content;
            set
            {
                _Content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        private string _ColorContent;

        public string ColorContent
        {
            get => _ColorContent;
            set
            {
                _ColorContent = value;
                OnPropertyChanged(nameof(ColorContent));
            }
        }
        public List<string> Attributes { get; set; }

        #region IDisposable Support
        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Clears Attributes before dropping the reference, so any other holder of the same list
        /// instance also sees it emptied. The string fields are reset through their setters, so
        /// bindings are notified.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    Title = null;
                    Content = null;
                    ColorContent = null;
                    if (Attributes != null)
                    {
                        Attributes.Clear();
                        Attributes = null;
                    }
                }

                _DisposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }


    /// <summary>
    /// Has the same shape as DetailContainerMatchingItem but is declared IDisposable, so it can be
    /// disposed through that interface or in a using block.
    /// </summary>
    public class DetailLPRMatchingItem : ViewModelBase, IDisposable
    {
        private string _Title;

        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _Content;

        public string Content
        {
            get => _Content;
            set
            {
                _Content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        private string _ColorContent;

        public string ColorContent
        {
            get => _ColorContent;
            set
            {
                _ColorContent = value;
                OnPropertyChanged(nameof(ColorContent));
            }
        }
        public List<string> Attributes { get; set; }

        #region IDisposable Support
        private bool _DisposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    Title = null;
                    Content = null;
                    ColorContent = null;
                    if (Attributes != null)
                    {
                        Attributes.Clear();
                        Attributes = null;
                    }
                }

                _DisposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// The detected vehicle's position and size are kept as strings, so consumers must parse them
    /// before using them as numbers.
    /// </summary>
    public class ContainerDetectThumbnail : IDisposable
    {
        public string ImageId { get; set; }

        public string ThumbnailKey { get; set; }

        public string VehicleCoordinateX { get; set; }

        public string VehicleCoordinateY { get; set; }

        public string VehicleWidth { get; set; }

        public string VehicleHeight { get; set; }

        #region IDisposable Support
        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Only records that disposal happened; no property is cleared.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// Adds container-specific tooltip rows, a camera list and a vehicle thumbnail to the base
    /// alarm item. Only the tooltip collection, IsShowTooltip and SizeCode raise PropertyChanged.
    /// </summary>
    public class ContainerAlarmEventItem : AlarmEventItem
    {
        private ObservableCollection<DetailContainerMatchingItem> _ItemContentTooltips;

        public ObservableCollection<DetailContainerMatchingItem> ItemContentTooltips
        {
            get => _ItemContentTooltips;
            set
            {
                // Replacing the collection notifies bindings; adds and removes inside it rely on
                // the ObservableCollection's own change events.
                _ItemContentTooltips = value;
                OnPropertyChanged(nameof(ItemContentTooltips));
            }
        }

        private bool _IsShowTooltip;

        public bool IsShowTooltip
        {
            get => _IsShowTooltip;
            set
            {
                _IsShowTooltip = value;
                OnPropertyChanged(nameof(IsShowTooltip));
            }
        }

        private string _SizeCode;

        public string SizeCode
        {
            get => _SizeCode;
            set
            {
                _SizeCode = value;
                OnPropertyChanged(nameof(SizeCode));
            }
        }

        public List<CameraSectionItem> Cameras { get; set; }

        public string MatchingListName { get; set; }

        public string Thumbnailkey { get; set; }

        public string Diretion { get; set; }

        public string Other { get; set; }

        public ContainerDetectThumbnail VehicleImage { get; set; }

        #region IDisposable Support
        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Has the same signature as the base Dispose(bool) but is not an override, so the base
        /// Dispose() still calls the base version; this one only sets its own flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        /// <summary>
        /// Hides AlarmEventItem.Dispose instead of overriding it. A call through a
        /// ContainerAlarmEventItem reference runs this method and clears nothing. A call through an
        /// AlarmEventItem or IDisposable reference runs the base method and clears the base fields.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
