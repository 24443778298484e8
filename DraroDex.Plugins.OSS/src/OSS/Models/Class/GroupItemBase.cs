/*
 * A bindable group entry whose setters store their field and then call OnPropertyChanged with the
 * property name. Renaming a group that already has a name also marks it as edited through
 * ModifiedTextType.
 */
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class GroupItemBase : ViewModelBase
    {
        private string _GroupId;
        private string _GroupName;
        private string _GroupAppType;
        /// <summary>
        /// Starts at the enum's default value until GroupName's setter switches it to Edit.
        /// </summary>
        private Constants.ModifiedType _ModifiedTextType;
        /// <summary>
        /// Visible by default.
        /// </summary>
        private bool _IsVisibled = true;
        private bool _DisposedValue;
        public string GroupId
        {
            get { return _GroupId; }
            set
            {
                _GroupId = value;
                this.OnPropertyChanged("GroupId");
            }
        }
        public string GroupName
        {
            get { return _GroupName; }
            set
            {
                // Marks the item as edited only when an existing non-null name changes. The first
                // assignment, e.g. null to "A", leaves the type alone, while "A" to "B" sets Edit,
                // whose notice comes before GroupName's own.
                if (this.GroupName != value & this.GroupName != null) { ModifiedTextType = Constants.ModifiedType.Edit; }
                _GroupName = value;
                this.OnPropertyChanged("GroupName");
            }
        }

        public string GroupAppType
        {
            get { return _GroupAppType; }
            set
            {
                _GroupAppType = value;
                this.OnPropertyChanged("GroupAppType");
            }
        }

        public Constants.ModifiedType ModifiedTextType
        {
            get { return _ModifiedTextType; }
            set
            {
                _ModifiedTextType = value;
                this.OnPropertyChanged("ModifiedTextType");
            }
        }

        public bool IsVisibled
        {
            get { return _IsVisibled; }
            set
            {
                _IsVisibled = value;
                this.OnPropertyChanged("IsVisibled");
            }
        }

        /// <summary>
        /// Only records disposal: the first-time branch is empty, so nothing is released here, and
        /// overriding classes can add their own cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._DisposedValue)
            {
            }
            _DisposedValue = true;
        }
        /// <summary>
        /// Forwards to Dispose(true); calling it again just sets the flag again.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}
