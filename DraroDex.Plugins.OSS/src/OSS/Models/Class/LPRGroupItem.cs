/*
 * Serializable, bindable row for a plate group with an id, name and app type, plus a
 * Constants.ModifiedType marker and a visibility flag. Every setter raises PropertyChanged.
 * Renaming a group that already had a name also switches ModifiedTextType to Edit, so the marker
 * records renames but not the first assignment from null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Models.Class
{
    [Serializable()]
    public partial class LPRGroupItem : IDisposable, INotifyPropertyChanged
    {
        private string _LPRGroupID;

        private string _LPRGroupName;

        private string _LPRGroupAppType;

        private Constants.ModifiedType _ModifiedTextType;

        /// <summary>
        /// Starts true, so a new group is shown until IsVisibled is set to false.
        /// </summary>
        private bool _IsVisibled = true;
        public event PropertyChangedEventHandler PropertyChanged;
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

        public string LPRGroupID
        {
            get
            {
                return this._LPRGroupID;
            }
            set
            {
                this._LPRGroupID = value;
                this.OnPropertyChanged("LPRGroupID");
            }
        }

        public string LPRGroupName
        {
            get
            {
                return this._LPRGroupName;
            }
            set
            {
                // The & operator does not short-circuit, so both comparisons run against the
                // current name before it is replaced. For example, null to "A" leaves the marker
                // unchanged, "A" to "B" sets Edit, and "A" to "A" does nothing. The marker is
                // never reset here.
                if (this.LPRGroupName != value & this.LPRGroupName != null)
                {
                    this.ModifiedTextType = Constants.ModifiedType.Edit;
                }
                this._LPRGroupName = value;
                this.OnPropertyChanged("LPRGroupName");
            }
        }

        public string LPRGroupAppType
        {
            get
            {
                return this._LPRGroupAppType;
            }
            set
            {
                this._LPRGroupAppType = value;
                this.OnPropertyChanged("LPRGroupAppType");
            }
        }

        /// <summary>
        /// Inside this class, only the LPRGroupName setter assigns Edit; any other value has to be
        /// set from outside.
        /// </summary>
        public Constants.ModifiedType ModifiedTextType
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

        #region IDisposable Support

        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // Nothing is cleared here; the method only records the disposed flag.
            this._DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }

}
