/*
 * Holds the texts, caption, button and icon flags that a message dialog binds to, and each setter
 * raises a change notice so the bound view updates. The constructor fills every value once: the
 * warning flag picks the icon, the layout type picks the buttons, and a permission request swaps
 * the default layout for the watch list layout with its own caption. DialogResult starts false and
 * is the only property the constructor never touches.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Backing model for the plugin's message dialog. It sets which buttons and icon show, and
    /// replaces the text with a fixed notice when watch list permission is missing.
    /// </summary>
    public class MessageBoxViewModel : ViewModelBase
    {
        /// <summary>
        /// Always set to the plugin name in the constructor, so every dialog shares the same title.
        /// </summary>
        private string _MessageTitle;

        /// <summary>
        /// Stays false unless a permission notice is requested. It is then set true while
        /// _IsDefaultMessage goes false, so exactly one of the two flags is true.
        /// </summary>
        private bool _IsWatchlistMessage;

        /// <summary>
        /// Default layout is on until a watch list permission message switches it off.
        /// </summary>
        private bool _IsDefaultMessage = true;

        /// <summary>
        /// Only the watch list path sets the caption, so it stays null for ordinary messages.
        /// </summary>
        private string _MessageCaption;

        private string _Message1;

        /// <summary>
        /// Optional second line. It stays null when the caller omits it and no permission text
        /// replaces it.
        /// </summary>
        private string _Message2;

        private bool _IsShowButtonOK;

        private bool _IsShowButtonYes;

        private bool _IsShowButtonNo;

        private bool _IsShowInvalidIcon;

        /// <summary>
        /// Starts false, and nothing in this class sets it.
        /// </summary>
        private bool _DialogResult;

        public string MessageTitle
        {
            get
            {
                return _MessageTitle;
            }

            set
            {
                _MessageTitle = value;
                OnPropertyChanged("MessageTitle");
            }
        }

        public bool IsDefaultMessage
        {
            get { return _IsDefaultMessage; }
            set
            {
                _IsDefaultMessage = value;
                // This setter passes nameof, which follows a rename. The other setters pass
                // literal names, which must be edited by hand if their property is renamed.
                OnPropertyChanged(nameof(IsDefaultMessage));
            }
        }

        public bool IsWatchlistMessage
        {
            get { return _IsWatchlistMessage; }
            set
            {
                _IsWatchlistMessage = value;
                OnPropertyChanged(nameof(IsWatchlistMessage));
            }
        }

        public string MessageCaption
        {
            get
            {
                return _MessageCaption;
            }

            set
            {
                _MessageCaption = value;
                OnPropertyChanged("MessageCaption");
            }
        }

        public string Message1
        {
            get
            {
                return _Message1;
            }

            set
            {
                _Message1 = value;
                OnPropertyChanged("Message1");
            }
        }

        public string Message2
        {
            get
            {
                return _Message2;
            }

            set
            {
                _Message2 = value;
                OnPropertyChanged("Message2");
            }
        }

        public bool IsShowButtonOK
        {
            get { return _IsShowButtonOK; }
            set
            {
                _IsShowButtonOK = value;
                OnPropertyChanged("IsShowButtonOK");
            }
        }

        public bool IsShowButtonYes
        {
            get { return _IsShowButtonYes; }
            set
            {
                _IsShowButtonYes = value;
                OnPropertyChanged("IsShowButtonYes");
            }
        }

        public bool IsShowButtonNo
        {
            get { return _IsShowButtonNo; }
            set
            {
                _IsShowButtonNo = value;
                OnPropertyChanged("IsShowButtonNo");
            }
        }

        public bool IsShowInvalidIcon
        {
            get { return _IsShowInvalidIcon; }
            set
            {
                _IsShowInvalidIcon = value;
                OnPropertyChanged("IsShowInvalidIcon");
            }
        }

        public bool DialogResult
        {
            get { return _DialogResult; }
            set
            {
                _DialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }

        /// <summary>
        /// layoutType chooses OK only or Yes/No. A layout outside these two leaves all three
        /// buttons hidden.
        /// </summary>
        public MessageBoxViewModel(string message1, string message2 = null, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout, bool warning = true,
                                bool isWatchlistPermission = false, Constants.SystemType watchlistType = Constants.SystemType.Face)
        {
            // The default warning is true. A caller that passes only message1 therefore gets the
            // invalid icon with an OK button.
            IsShowInvalidIcon = (warning) ? true : false;
            MessageTitle = Resources.PluginName;
            Message1 = message1;
            Message2 = message2;
            // For example, YesNoLayout hides OK and shows Yes and No, while the default OKLayout
            // shows OK alone.
            switch (layoutType)
            {
                case Constants.MessageLayoutType.OKLayout:
                    IsShowButtonOK = true;
                    IsShowButtonYes = false;
                    IsShowButtonNo = false;
                    break;
                case Constants.MessageLayoutType.YesNoLayout:
                    IsShowButtonOK = false;
                    IsShowButtonYes = true;
                    IsShowButtonNo = true;
                    break;
            }
            // For a permission notice, the caller's messages are replaced by the texts for the
            // given watch list type. Any type other than Face, People or Vehicle keeps the
            // caller's messages but still uses the watch list layout and caption.
            if (isWatchlistPermission)
            {
                // The flag is known to be true here, so this always turns the watch list layout
                // on.
                IsWatchlistMessage = isWatchlistPermission;
                IsDefaultMessage = false;
                MessageCaption = Resources.WatchlistFunctionNotUseMessage;

                switch (watchlistType)
                {
                    // Face is the default watchlistType. A permission notice without an explicit
                    // type therefore shows the face camera and face permission texts.
                    case Constants.SystemType.Face:
                        Message1 = Resources.NoFaceCamera;
                        Message2 = Resources.DoNotHavePermissionUseFaceWatchlist;
                        break;
                    case Constants.SystemType.People:
                        Message1 = Resources.NoPeopleCamera;
                        Message2 = Resources.DoNotHavePermisionUsePeopleWatchlist;
                        break;
                    case Constants.SystemType.Vehicle:
                        Message1 = Resources.NoVehicleCamera;
                        Message2 = Resources.DoNotHavePermisionUseVehicleWatchlist;
                        break;
                }
            }
        }
    }
}
