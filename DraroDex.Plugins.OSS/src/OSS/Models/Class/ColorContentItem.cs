/*
 * Bindable color option with a name and two flags, one to exclude the color and one to include
 * similar colors. Each setter raises PropertyChanged with its property's name on every assignment.
 */
using System;
using System.ComponentModel;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class ColorContentItem : INotifyPropertyChanged, IDisposable
    {
        private string _ColorName;
        private bool _IsExcludeColor;
        private bool _IsInCludedSimilarColor;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is public and has no CallerMemberName, so every caller must pass the property name
        /// explicitly.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// There is no equality check, so assigning the same name still notifies bindings.
        /// </summary>
        public string ColorName
        {
            get
            {
                return this._ColorName;
            }
            set
            {
                this._ColorName = value;
                this.OnPropertyChanged("ColorName");
            }
        }

        public bool IsExcludeColor
        {
            get
            {
                return this._IsExcludeColor;
            }
            set
            {
                this._IsExcludeColor = value;
                this.OnPropertyChanged("IsExcludeColor");
            }
        }

        public bool IsInCludedSimilarColor
        {
            get
            {
                return this._IsInCludedSimilarColor;
            }
            set
            {
                this._IsInCludedSimilarColor = value;
                this.OnPropertyChanged("IsInCludedSimilarColor");
            }
        }

        #region IDisposable Support

        private bool _DisposedValue = false;

        /// <summary>
        /// Only ColorName is cleared, and through its setter, so listeners receive a notification.
        /// Both flags keep their current values.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._DisposedValue)
            {
                if (disposing)
                {
                    this.ColorName = null;
                }
            }

            // The flag is set outside the check, so later Dispose calls leave the item untouched.
            this._DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
