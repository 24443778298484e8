/*
 * View-model state for a parent filter control: whether filtering is on, whether the
 * selected-items display and advanced mode are shown, the border style, the hover state, and a
 * threshold that can be pushed to every filter. Changes reach the view through property-change
 * notification and reach listeners through three events: filter-item changed, border-brush
 * refresh, and apply-threshold-to-all. The constructor calls ResetDefaultConfig, so the object
 * starts in the same state that a later reset restores.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models;
using static DraroDex.Plugins.OSS.Common.Constants;
using static DraroDex.Plugins.OSS.Common.Utitlity.CallBack;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class ParentFilterControlViewModel : ViewModelBase, IDisposable
    {


        /// <summary>
        /// Starts at 1, the same value ResetDefaultConfig restores.
        /// </summary>
        private double _ThreasholdAllValue = 1;

        public delegate void OnHandleRefreshBorderBrushEventHandler();
        public event OnHandleRefreshBorderBrushEventHandler OnHandleRefreshBorderBrush;

        public delegate void OnHandleFilterItemChangedEventHandler();
        public event OnHandleFilterItemChangedEventHandler OnHandleFilterItemChanged;

        /// <summary>
        /// Carries the threshold together with this control's FilterType.
        /// </summary>
        public delegate void OnHandleApplyToAllThresholdEventHandler(double value, SystemType filterType);
        public event OnHandleApplyToAllThresholdEventHandler OnHandleApplyToAllThreshold;

        private bool _IsOnFilterItem;
        public bool IsOnFilterItem
        {
            get { return _IsOnFilterItem; }
            set
            {
                // Acts only on a real change: it notifies, raises OnHandleFilterItemChanged, then
                // runs ChangeButtonSearchBackgroundCB.
                if (!Equals(_IsOnFilterItem, value))
                {
                    _IsOnFilterItem = value;
                    OnPropertyChanged(nameof(IsOnFilterItem));
                    OnHandleFilterItemChanged?.Invoke();
                    ChangeButtonSearchBackgroundCB();
                }
            }
        }

        private bool _IsDisplayFilterItemSelected;

        public bool IsDisplayFilterItemSelected
        {
            get { return _IsDisplayFilterItemSelected; }
            set
            {
                if (!Equals(_IsDisplayFilterItemSelected, value))
                {
                    _IsDisplayFilterItemSelected = value;
                    OnPropertyChanged(nameof(IsDisplayFilterItemSelected));
                }

                // Raised on every set, even when the value is unchanged, so a reset to false still
                // refreshes the border.
                OnHandleRefreshBorderBrush?.Invoke();
            }
        }

        public SystemType FilterType
        {
            get;
            set;
        }

        private bool _IsDisplayAdvanceMode;
        public bool IsDisplayAdvanceMode
        {
            get { return _IsDisplayAdvanceMode; }
            set
            {
                // Has no equality check, so every set notifies.
                _IsDisplayAdvanceMode = value;
                OnPropertyChanged(nameof(IsDisplayAdvanceMode));
            }
        }


        public double ThresholdAllValue
        {
            get => _ThreasholdAllValue;

            set
            {
                _ThreasholdAllValue = value;
                OnPropertyChanged(nameof(ThresholdAllValue));

                // Pushes the value only while apply-all is checked; for example, while checked,
                // setting 0.5 raises the event with 0.5 and FilterType.
                if (IsCheckedThreasholdAll)
                {
                    OnHandleApplyToAllThreshold?.Invoke(_ThreasholdAllValue, FilterType);
                }
            }
        }


        private bool _IsCheckedThresholdAll;
        public bool IsCheckedThreasholdAll
        {
            get => _IsCheckedThresholdAll;

            set
            {
                _IsCheckedThresholdAll = value;

                OnPropertyChanged(nameof(IsCheckedThreasholdAll));

                // Checking pushes the current threshold at once; unchecking raises nothing.
                if (value)
                {
                    OnHandleApplyToAllThreshold?.Invoke(ThresholdAllValue, FilterType);
                }
            }
        }


        private FilterBorderThicknessStyle _FilterBorderThickness = FilterBorderThicknessStyle.Bottom;

        public FilterBorderThicknessStyle FilterBorderThickness
        {
            get => _FilterBorderThickness;

            set
            {
                _FilterBorderThickness = value;

                OnPropertyChanged(nameof(FilterBorderThickness));
            }
        }

        private bool _IsMouseEnter;
        public bool IsMouseEnter
        {
            get => _IsMouseEnter;
            set
            {
                _IsMouseEnter = value;
                OnPropertyChanged(nameof(IsMouseEnter));
            }
        }

        public ParentFilterControlViewModel()
        {
            ResetDefaultConfig();
        }


        /// <summary>
        /// When isDeselectAll is true, IsOnFilterItem and advanced mode are kept. The threshold is
        /// set before apply-all is unchecked, so if apply-all was checked, the reset first raises
        /// the apply-all event with 1.
        /// </summary>
        public virtual void ResetDefaultConfig(bool isDeselectAll = false)
        {
            if (!isDeselectAll)
            {
                IsOnFilterItem = false;
                IsDisplayAdvanceMode = false;
            }

            ThresholdAllValue = 1;
            IsCheckedThreasholdAll = false;
            IsDisplayFilterItemSelected = false;
        }


        /// <summary>
        /// Raises the change event only when the given count differs from the number of items
        /// currently Selected; for example, 3 against 2 selected raises it, 2 against 2 does not.
        /// </summary>
        public virtual void IsCheckChangeStatusButton(int selectedCurrentCount,
            ObservableCollection<FilterDataItem> filterItemList)
        {
            if (selectedCurrentCount != filterItemList.Count(a => a.Selected))
            {
                OnHandleFilterItemChanged?.Invoke();
            }
        }

        /// <summary>
        /// Raises the change event every time, with no comparison.
        /// </summary>
        public void OnHandleFilterItemSelectionChanged()
        {
            OnHandleFilterItemChanged?.Invoke();
        }

        #region IDisposable Support

        private bool _DisposedValue;


        /// <summary>
        /// Only sets the disposed flag; calls after the first do nothing.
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


}
