/*
 * Editable WPF row model for one watchlist plate entry, covering owner, country, group, expiry and
 * deletion settings. Almost every data setter raises PropertyChanged and sets IsEdited, so any
 * edit marks the row dirty; view flags such as IsChecked, IsVisibled and BitmapOwnerPhoto do not.
 * Several setters derive related values: Country fills CountryName, ExpireDate parses into
 * ExpireDateValue, DeleteType drives the two matching flags, and IsExpiredDateItem seeds a default
 * expiry. Dispose clears the fields through those setters and then resets the flags they raised.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace DraroDex.Plugins.OSS.Models.Class
{
    [Serializable()]
    public class LicensePlateItem : IDisposable, INotifyPropertyChanged
    {
        private string _PlateListID;

        private string _Image;

        private string _LicensePlateNumber;

        private string _Country;

        private string _CountryName;

        private string _IssuingEntity;

        private string _OwnerFirstName;

        private string _OwnerLastName;

        private string _GroupName;

        private string _ExpireDate;

        /// <summary>
        /// Parsed form of _ExpireDate. The ExpireDate setter writes this field directly, so it can
        /// change without an ExpireDateValue notification.
        /// </summary>
        private DateTime? _ExpireDateValue;

        private string _DeleteType;

        private string _Remarks;

        private string _SizeCode;

        private string _OwnerCity;

        private string _OwnerCompany;

        private string _OwnerCountry;

        private string _OwnerCompanyName;

        private string _OwnerCityName;

        private string _AppType;

        private bool _IsEdited;

        private string _ModifiedTextType;

        private bool _IsChecked;

        /// <summary>
        /// Rows start visible, and matching starts disabled until DeleteType sets the flags.
        /// </summary>
        private bool _IsVisibled = true;

        private bool _IsDisableMatching = true;

        private ImageSource _BitmapOwnerPhoto;

        private bool _IsExpiredDateItem;

        private bool _IsDeleteRegistration;

        private bool _IsEnableLinkDelete;

        /// <summary>
        /// Plain property with no notification and no IsEdited; Dispose clears it.
        /// </summary>
        public string MultiAIServerName { get; set; }

        /// <summary>
        /// Excluded from serialization, so a deserialized copy starts with no PropertyChanged
        /// subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is public, so outside code can raise notifications for this item. The setters pass
        /// literal names.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised from the IsChecked setter with the new checked state, after the PropertyChanged
        /// notification for IsChecked.
        /// </summary>
        public event NotifyLicensePlateChecked LicensePlateItemChecked;

        public delegate void NotifyLicensePlateChecked(bool isChecked);

        public string PlateListID
        {
            get
            {
                return this._PlateListID;
            }
            set
            {
                this._PlateListID = value;
                this.OnPropertyChanged("PlateListID");
            }
        }

        /// <summary>
        /// Like most data properties here, the setter notifies and then marks the row edited, even
        /// when it is assigned the same value.
        /// </summary>
        public string Image
        {
            get
            {
                return this._Image;
            }
            set
            {
                this._Image = value;
                this.OnPropertyChanged("Image");
                this.IsEdited = true;
            }
        }

        /// <summary>
        /// Computed text chosen by the current watchlist tab index. Indexes 3, 4 and 5 each map to
        /// their own resource; 4 is formatted with the user's OCR code display name, or with the
        /// default OCR title when that name is empty. Any other index gets the generic
        /// invalid-plate message. The empty setter discards assignments.
        /// </summary>
        public string LicensePlateInvalidMessage
        {
            get
            {
                string message = Resources.LicensePlateInvalidMessage;
                // These are independent ifs, but the indexes are distinct, so at most one override
                // applies.
                if (Utilities.CurrentWatchlistTabIndex == 5)
                {
                    message = Resources.ContainerCodeExceedMessage;
                }
                if (Utilities.CurrentWatchlistTabIndex == 4)
                {
                    string ocrCodeTitle = string.IsNullOrEmpty(DraroDexFactory.CurrentUser.OCRCodeDisplayName) ? Resources.OCRCodeTitle : DraroDexFactory.CurrentUser.OCRCodeDisplayName;
                    message = string.Format(Resources.OCRCodeNumberExceedMessage, ocrCodeTitle);
                }
                if (Utilities.CurrentWatchlistTabIndex == 3)
                {
                    message = Resources.LicensePlateNumberExceedMessage;
                }
                return message;
            }
            set { }
        }

        public string LicensePlateNumber
        {
            get
            {
                return this._LicensePlateNumber;
            }
            set
            {
                this._LicensePlateNumber = value;
                this.OnPropertyChanged("LicensePlateNumber");
                this.IsEdited = true;
            }
        }

        /// <summary>
        /// Besides storing the code, this looks it up in AIPluginViewModel.Countries by ValueText,
        /// ignoring case. On a match it sets CountryName to the entry's DisplayText, so a value
        /// differing from an entry's ValueText only in case still resolves. Null, empty, a null
        /// country list or no match all leave CountryName as it was.
        /// </summary>
        public string Country
        {
            get
            {
                return this._Country;
            }
            set
            {
                this._Country = value;
                if (!string.IsNullOrEmpty(value) && AIPluginViewModel.Countries != null)
                {
                    // ToLower on both sides uses the current culture for this case-insensitive
                    // comparison.
                    Country objCountry = AIPluginViewModel.Countries.FirstOrDefault(x =>
                        value.ToLower().Equals(x.ValueText.ToLower()));
                    if (objCountry != null)
                        this.CountryName = objCountry.DisplayText;
                }
                // The notification and IsEdited come after CountryName is updated, so listeners of
                // Country already see the display name in place.
                this.OnPropertyChanged("Country");
                this.IsEdited = true;
            }
        }

        public string CountryName
        {
            get
            {
                return this._CountryName;
            }
            set
            {
                this._CountryName = value;
                this.OnPropertyChanged("CountryName");
                this.IsEdited = true;
            }
        }

        public string IssuingEntity
        {
            get
            {
                return this._IssuingEntity;
            }
            set
            {
                this._IssuingEntity = value;
                this.OnPropertyChanged("IssuingEntity");
                this.IsEdited = true;
            }
        }

        public string OwnerFirstName
        {
            get
            {
                return this._OwnerFirstName;
            }
            set
            {
                this._OwnerFirstName = value;
                this.OnPropertyChanged("OwnerFirstName");
                this.IsEdited = true;
            }
        }

        public string OwnerLastName
        {
            get
            {
                return this._OwnerLastName;
            }
            set
            {
                this._OwnerLastName = value;
                this.OnPropertyChanged("OwnerLastName");
                this.IsEdited = true;
            }
        }

        public string GroupName
        {
            get
            {
                return this._GroupName;
            }
            set
            {
                this._GroupName = value;
                this.OnPropertyChanged("GroupName");
                this.IsEdited = true;
            }
        }

        /// <summary>
        /// Holds the expiry as text. Each set re-parses it into ExpireDateValue using the format
        /// from Utilities.GetDefaultDateFormat, with invariant culture and an exact match.
        /// </summary>
        public string ExpireDate
        {
            get
            {
                return this._ExpireDate;
            }
            set
            {
                this._ExpireDate = value;
                DateTime outDateTime = DateTime.MinValue;
                string dateFormat = Utilities.GetDefaultDateFormat();

                // A string that is empty or does not exactly match the format clears
                // ExpireDateValue to null; the previous date is not kept.
                if (!string.IsNullOrEmpty(this._ExpireDate) &&
                    DateTime.TryParseExact(this._ExpireDate, dateFormat, CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out outDateTime))
                {
                    this._ExpireDateValue = outDateTime;
                }
                else
                {
                    this._ExpireDateValue = null;
                }

                // IsEdited is raised before ExpireDate's own notification, so IsEdited listeners
                // run first.
                this.IsEdited = true;

                this.OnPropertyChanged("ExpireDate");
            }
        }

        /// <summary>
        /// Setting the date directly does not rewrite the ExpireDate text; the two are kept in step
        /// only when the text is set.
        /// </summary>
        public DateTime? ExpireDateValue
        {
            get
            {
                return this._ExpireDateValue;
            }
            set
            {
                this._ExpireDateValue = value;
                this.IsEdited = true;
                this.OnPropertyChanged("ExpireDateValue");
            }
        }

        /// <summary>
        /// Maps the delete mode onto the two flags. Exactly "stop-matching" (case-sensitive) gives
        /// IsDisableMatching true and IsDeleteRegistration false; any other value, including null,
        /// gives the reverse. No PropertyChanged is raised for DeleteType itself, only for the
        /// flags.
        /// </summary>
        public string DeleteType
        {
            get
            {
                return this._DeleteType;
            }
            set
            {
                this._DeleteType = value;
                if (this._DeleteType == "stop-matching")
                {
                    this.IsDeleteRegistration = false;
                    this.IsDisableMatching = true;
                }
                else
                {
                    this.IsDeleteRegistration = true;
                    this.IsDisableMatching = false;
                }

                this.IsEdited = true;
            }
        }

        public string Remarks
        {
            get
            {
                return this._Remarks;
            }
            set
            {
                this._Remarks = value;
                this.OnPropertyChanged("Remarks");
                this.IsEdited = true;
            }
        }

        public string SizeCode
        {
            get
            {
                return this._SizeCode;
            }
            set
            {
                this._SizeCode = value;
                this.OnPropertyChanged("SizeCode");
                this.IsEdited = true;
            }
        }

        /// <summary>
        /// A non-null city is copied into OwnerCityName, whose setter raises its own notification
        /// and IsEdited. Null leaves OwnerCityName unchanged.
        /// </summary>
        public string OwnerCity
        {
            get
            {
                return this._OwnerCity;
            }
            set
            {
                this._OwnerCity = value;
                if (value != null)
                {
                    OwnerCityName = OwnerCity;
                }
                this.OnPropertyChanged("OwnerCity");
                this.IsEdited = true;
            }
        }

        public string OwnerCompany
        {
            get
            {
                return this._OwnerCompany;
            }
            set
            {
                this._OwnerCompany = value;
                this.OnPropertyChanged("OwnerCompany");
                this.IsEdited = true;
            }
        }

        public string OwnerCountry
        {
            get
            {
                return this._OwnerCountry;
            }
            set
            {
                this._OwnerCountry = value;
                this.OnPropertyChanged("OwnerCountry");
                this.IsEdited = true;
            }
        }

        public string OwnerCompanyName
        {
            get
            {
                return this._OwnerCompanyName;
            }
            set
            {
                this._OwnerCompanyName = value;
                this.OnPropertyChanged("OwnerCompanyName");
                this.IsEdited = true;
            }
        }

        public string OwnerCityName
        {
            get
            {
                return this._OwnerCityName;
            }
            set
            {
                this._OwnerCityName = value;
                this.OnPropertyChanged("OwnerCityName");
                this.IsEdited = true;
            }
        }

        public string AppType
        {
            get
            {
                return this._AppType;
            }
            set
            {
                this._AppType = value;
                this.OnPropertyChanged("AppType");
                this.IsEdited = true;
            }
        }

        /// <summary>
        /// Dirty flag set by most data setters. Only code outside those setters, such as Dispose
        /// below, sets it back to false.
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return this._IsEdited;
            }
            set
            {
                this._IsEdited = value;
                this.OnPropertyChanged("IsEdited");
            }
        }

        /// <summary>
        /// Does not touch IsEdited, so changing the marker leaves the row's dirty state as it was.
        /// </summary>
        public string ModifiedTextType
        {
            get
            {
                return this._ModifiedTextType;
            }
            set
            {
                this._ModifiedTextType = value;
                this.OnPropertyChanged("ModifiedTextType");
            }
        }

        public bool IsVisibled
        {
            get
            {
                return this._IsVisibled;
            }
            set
            {
                this._IsVisibled = value;
                this.OnPropertyChanged("IsVisibled");
            }
        }

        /// <summary>
        /// The setter stores the value, notifies bindings, then raises LicensePlateItemChecked with
        /// the new state, so handlers already read the updated IsChecked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this._IsChecked;
            }
            set
            {
                this._IsChecked = value;
                this.OnPropertyChanged("IsChecked");
                if (this.LicensePlateItemChecked != null)
                    this.LicensePlateItemChecked(this.IsChecked);
            }
        }

        /// <summary>
        /// Photo for display only; changing it does not mark the row edited.
        /// </summary>
        public ImageSource BitmapOwnerPhoto
        {
            get
            {
                return this._BitmapOwnerPhoto;
            }
            set
            {
                this._BitmapOwnerPhoto = value;
                this.OnPropertyChanged("BitmapOwnerPhoto");
            }
        }

        /// <summary>
        /// Turning this on when no expiry date exists seeds ExpireDateValue with one month from
        /// now, converted by Utilities.ConvertLocalTimeToServerTime. An existing date is kept, and
        /// turning the flag off leaves the date in place.
        /// </summary>
        public bool IsExpiredDateItem
        {
            get
            {
                return this._IsExpiredDateItem;
            }
            set
            {
                this._IsExpiredDateItem = value;
                if (this._IsExpiredDateItem)
                {
                    if (!this.ExpireDateValue.HasValue)
                    {
                        // AddMonths keeps the day of month when it exists and otherwise clamps to
                        // the last day, so day 31 becomes 30 in a 30-day month. Going through the
                        // ExpireDateValue setter also marks the row edited.
                        this.ExpireDateValue = Utilities.ConvertLocalTimeToServerTime(DateTime.Now.AddMonths(1));
                    }
                }

                this.IsEdited = true;

                this.OnPropertyChanged("IsExpiredDateItem");
            }
        }

        /// <summary>
        /// Unlike IsDeleteRegistration, this setter does not mark the row edited.
        /// </summary>
        public bool IsDisableMatching
        {
            get
            {
                return this._IsDisableMatching;
            }
            set
            {
                this._IsDisableMatching = value;
                this.OnPropertyChanged("IsDisableMatching");
            }
        }

        public bool IsDeleteRegistration
        {
            get
            {
                return this._IsDeleteRegistration;
            }
            set
            {
                this._IsDeleteRegistration = value;
                this.IsEdited = true;
                this.OnPropertyChanged("IsDeleteRegistration");
            }
        }

        /// <summary>
        /// View flag without IsEdited, like IsChecked and IsVisibled.
        /// </summary>
        public bool IsEnableLinkDelete
        {
            get
            {
                return this._IsEnableLinkDelete;
            }
            set
            {
                this._IsEnableLinkDelete = value;
                this.OnPropertyChanged("IsEnableLinkDelete");
            }
        }

        #region IDisposable Support

        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this._DisposedValue)
            {
                if (disposing)
                {
                   
                    // Each assignment below goes through its setter, so bound views are notified
                    // and most setters set IsEdited back to true.
                    this.PlateListID = null;

                    this.Image = null;

                    this.LicensePlateNumber = null;

                    // Null skips the country lookup, so CountryName keeps its value.
                    this.Country = null;

                    this.IssuingEntity = null;

                    this.OwnerFirstName = null;

                    this.OwnerLastName = null;

                    this.GroupName = null;

                    this.Remarks = null;

                    // Null also clears ExpireDateValue through the parse branch.
                    this.ExpireDate = null;

                    // Null is not "stop-matching", so this sets IsDeleteRegistration true and
                    // IsDisableMatching false. The assignments further down reset both to false.
                    this.DeleteType = null;

                    this.ModifiedTextType = null;

                    // This must follow the setters above, which each set IsEdited to true; moved
                    // earlier, the disposed row would end up marked edited.
                    this.IsEdited = false;

                    this.IsVisibled = false;

                    this.MultiAIServerName = null;

                    this.IsDisableMatching = false;

                    this.IsDeleteRegistration = false;

                    this.BitmapOwnerPhoto = null;
                }
            }

            // The flag is set outside the check, so a second Dispose finds it true and skips the
            // clearing.
            this._DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
