/*
 * Bindable attribute entry for WPF. The title, the text and a ContentControl used for color raise
 * PropertyChanged on every set, while the type and the two request strings are plain
 * auto-properties. Dispose nulls all six properties through their setters, and a disposed flag
 * limits that clearing to the first call.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class AttributeItem : IDisposable, INotifyPropertyChanged
    {
        private string _FeatureItemTitle;
        private string _FeatureItemText;
        private ContentControl _FeatureItemColor;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setters below pass literal names, so CallerMemberName only matters for a call made
        /// without an argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// There is no equality check, so bound controls are notified on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public string FeatureItemTitle
        {
            get
            {
                return this._FeatureItemTitle;
            }
            set
            {
                this._FeatureItemTitle = value;
                this.OnPropertyChanged("FeatureItemTitle");
            }
        }

        public string FeatureItemText
        {
            get
            {
                return this._FeatureItemText;
            }
            set
            {
                this._FeatureItemText = value;
                this.OnPropertyChanged("FeatureItemText");
            }
        }

        /// <summary>
        /// This holds a WPF ContentControl, not a color value. As a UI element it belongs to the
        /// thread that created it.
        /// </summary>
        public ContentControl FeatureItemColor
        {
            get
            {
                return this._FeatureItemColor;
            }
            set
            {
                this._FeatureItemColor = value;
                this.OnPropertyChanged("FeatureItemColor");
            }
        }

        /// <summary>
        /// Unlike the properties above, these three raise no change notification, so a binding does
        /// not see later assignments to them.
        /// </summary>
        public string FeatureItemType
        {
            get;
            set;
        }
        public string FeatureItemTypeValueRequest
        {
            get;set;
        }
        public string FeatureItemColorValueRequest
        {
            get; set;
        }


        #region IDisposable Support
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this._DisposedValue)
            {
                if (disposing)
                {
                    this.FeatureItemTitle = null;
                    this.FeatureItemText = null;
                    this.FeatureItemColor = null;
                    this.FeatureItemType = null;
                    this.FeatureItemTypeValueRequest = null;
                    this.FeatureItemColorValueRequest = null;
                }
            }
            // The flag is set outside the check, so after any call a second Dispose skips the
            // clearing.
            this._DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
