using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using AlarmItemResult = DraroDex.Plugins.OSS.Domain.Response.AlarmResponse.AlarmItemResult;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    /// <summary>
    /// Fallback display item for alarm types that no dedicated view model handles.
    /// </summary>
    public class CustomAlarmViewModel : AlarmItemViewModel
    {
        #region Fields

        private bool _IsOpenResearchPopup;
        private bool _IsAllowResearchCustomOption2;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is open research pop up.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is open research pop up; otherwise, <c>false</c>.
        /// </value>
        public bool IsOpenResearchPopup
        {
            get => _IsOpenResearchPopup;
            set
            {
                _IsOpenResearchPopup = value;
                OnPropertyChanged(nameof(IsOpenResearchPopup));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether research custom option 2 is allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if research custom option 2 is allowed; otherwise, <c>false</c>.
        /// </value>
        public bool IsAllowResearchCustomOption2
        {
            get => _IsAllowResearchCustomOption2;
            set
            {
                _IsAllowResearchCustomOption2 = value;
                OnPropertyChanged(nameof(IsAllowResearchCustomOption2));
            }
        }

        /// <summary>
        /// Custom attribute list.
        /// </summary>
        public List<HighScoreAttribute> CustomAttributes { get; set; }

        #endregion
        #region Constructors
        public CustomAlarmViewModel()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates the alarm item for past event tab.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="alarmItem">The alarm item.</param>
        /// <param name="alarmDefaultDate">The alarm date.</param>
        /// <returns></returns>
        public static object CreateAlarmPastEventTab(Constants.SystemType eventType, AlarmItemResult alarmItem, DateTime alarmDefaultDate)
        {
            // Created before the try block, but on failure null is returned, not this partial
            // item.
            var alarmResult = new CustomAlarmViewModel();
            try
            {
                alarmResult.DateItem = alarmDefaultDate;
                alarmResult.EventName = alarmItem.AlarmName;
                alarmResult.EventType = eventType;
                alarmResult.DetectedThumbnailKey = alarmItem.DetectedThumbnail;
                alarmResult.IsRegisteredImage = false;
                alarmResult.IsRegisteredFeature = false;
                alarmResult.IsRegisteredImageEmpty = true;
                var alarmDetail = new StringBuilder();
                var alarmResultCategory = alarmItem?.Category;
                // AlarmName is read without a null check; a null name with a category throws and
                // the method returns null.
                if (!string.IsNullOrEmpty(alarmResultCategory) && !alarmItem.AlarmName.ToLower().Equals(alarmResultCategory.ToLower()))
                {
                    // Display Category if EventName and Category is different.
                    alarmDetail.Append($"{Properties.Resources.Category}: {alarmResultCategory} {Environment.NewLine}");
                }
                var custom = alarmItem?.Custom;
                if (custom != null && !string.IsNullOrEmpty(custom.EventDetail))
                {
                    // Add Other information to the details
                    alarmDetail.Append($"{Properties.Resources.CustomAlarmOtherInfoTitle}: {custom.EventDetail} {Environment.NewLine}");
                }
                var similatiry = 0.0;
                if (custom != null && custom.Likelihood > 0)
                {
                    // Rounded before the check, so a likelihood below 0.005 rounds to 0 and shows
                    // as not available.
                    similatiry = Math.Round(custom.Likelihood * 100, 0);
                }
                // The score line is always last and always present, so Details is never empty.
                alarmDetail.Append($"{Properties.Resources.DetectedScore}: {(similatiry > 0 ? string.Format("{0}%", similatiry) : Properties.Resources.NotAvailable)}");
                alarmResult.Details = alarmDetail.ToString();
                return alarmResult;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return null;
        }
        #endregion

        #region IDisposable Support

        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this._DisposedValue)
            {
                if (disposing)
                {
                    // Frees the attribute list only on an explicit Dispose; a second call does
                    // nothing.
                    if (this.CustomAttributes != null)
                    {
                        this.CustomAttributes.Clear();
                        this.CustomAttributes = null;
                    }
                }
                this._DisposedValue = true;
            }
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion
    }
}
