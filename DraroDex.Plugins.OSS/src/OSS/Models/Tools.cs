/*
 * Defines storage-side camera records (Camera and CameraMap) and FilterDataItem, a GUI filter
 * entry that raises change notifications through ViewModelBase. Only its selection, display text
 * and two colour options notify; its other members are plain auto-properties. Dispose on the two
 * camera classes only sets a flag, while FilterDataItem's also clears its display text and two
 * identifiers. Each Dispose checks its flag, so a second call has no effect.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Models


{
    #region Common

    #region ForDB

    public class Camera : IDisposable
    {
        private bool _DisposedValue = false;
        public string CameraID { get; set; }
        public string ChannelID { get; set; }
        public string CameraName { get; set; }
        public string IPAdress { get; set; }
        public string URI { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// Sets the flag only when disposing is true; a call with false leaves the object marked as
        /// not disposed. No resources are held, so nothing else is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue && disposing)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    public class CameraMap : IDisposable
    {
        private bool _DisposedValue = false;
        public string CameraID { get; set; }
        /// <summary>
        /// Direction is nullable, so a mapped camera can lack a direction. The coordinates are ints
        /// and default to 0 when unset.
        /// </summary>
        public int? Direction { get; set; }
        public int CoordinateX { get; set; }
        public int CoordinateY { get; set; }
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue && disposing)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    #endregion

    #region For GUI


    /// <summary>
    /// A selectable filter option whose OnPropertyChanged comes from ViewModelBase.
    /// </summary>
    public class FilterDataItem : ViewModels.ViewModelBase, IDisposable
    {
        private bool _Selected;
        public string CameraModel { get; set; }

        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }

        private string _DisplayText;
        public string DisplayText
        {
            get
            {
                return _DisplayText;
            }
            set
            {
                _DisplayText = value;
                OnPropertyChanged(nameof(DisplayText));
            }
        }

        public string MatchingListId { get; set; }
        public string EventItemValue { get; set; }
        public string EventItemName { get; set; }
        public string ValueText { get; set; }
        public bool IsDirectionItem { get; set; }

        private bool _ExcludeColorItem;
        public bool ExcludeColorItem
        {
            get
            {
                return _ExcludeColorItem;
            }
            set
            {
                _ExcludeColorItem = value;
                OnPropertyChanged(nameof(ExcludeColorItem));
            }
        }

        private bool _IncludeSimilarColor;
        public bool IncludeSimilarColor
        {
            get
            {
                return _IncludeSimilarColor;
            }
            set
            {
                _IncludeSimilarColor = value;
                OnPropertyChanged(nameof(IncludeSimilarColor));
            }
        }

        public Constants.FeatureCategory Category { get; set; }
        /// <summary>
        /// IsColorItem is a plain flag with no notification, unlike ExcludeColorItem and
        /// IncludeSimilarColor above.
        /// </summary>
        public bool IsColorItem { get; set; }
        private bool _DisposedValue;

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                // Only the Dispose() path clears DisplayText, MatchingListId and EventItemValue.
                // Clearing DisplayText raises PropertyChanged, so a bound label empties.
                // EventItemName and ValueText keep their values.
                if (disposing)
                {
                    DisplayText = null;
                    MatchingListId = null;
                    EventItemValue = null;
                }
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    #endregion

    #endregion
}
