/*
 * Shows a channel as an icon and title with a picker button, and exposes the channel's integer id
 * through EditValue. Setting EditValue turns the id into a resource and redraws the control. The
 * button opens a selection dialog limited to channel resources. Only a confirmed choice there
 * redraws the control and raises EditValueChanged.
 */
using System;
using CentralServer;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Data;

 

 

using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.Map.Editors
{
    public partial class ChannelEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
        #region Fields

        /// <summary>
        /// Holds the channel that is shown. It stays null until EditValue is set or a choice is
        /// confirmed, and UpdateControl reads it without a null check.
        /// </summary>
        private IResource _resource;

        #endregion
        public ChannelEditor()
        {
            InitializeComponent();
            SimpleButton.Click += SimpleButton_Click;
            
        }

        #region IEditValue Members

        public object EditValue
        {
            get
            {
                // An unset editor reads as 0, the same id the placeholder resource carries.
                return _resource != null ? _resource.Id : 0;
            }
            set
            {
                // The value must be null or a boxed int, because the cast throws on any other
                // type. Null and 0 both give the placeholder with the default title.
                if (value == null || (int)value == 0)
                {
                    _resource = new DefaultResource(CSObjectTypes.Channel, ResourceType.Channel, Resources.ChannelEditor_DefaultTitle, 0);
                }
                else
                {
                    // An id missing from the cache still gets a placeholder, titled with the id
                    // formatted as a display name. For example, 42 shows as the formatter's text
                    // for 42.
                    _resource = Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Resource>((int)value)
                        ?? new DefaultResource(CSObjectTypes.Channel, ResourceType.Channel, ((int)value).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter), (int)value);
                }

                // Setting the value here does not raise EditValueChanged. Only a choice made with
                // the button does.
                UpdateControl();
            }
        }

        public event EventHandler EditValueChanged;

        #endregion

        private void UpdateControl()
        {
            IconTextEdit.Properties.Image = _resource.GetImage16(ImageType.Default);
            IconTextEdit.Text = CsObjectHelpers.GetDisplayTitle(_resource);
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {
            // The dialog can replace _resource through ref and offers the default placeholder as a
            // choice. It returns true only when the selection is accepted.
            if (Utils.SelectAddableResource(
                    ref _resource,
                    Resources.ChannelEditor_SelectAddableResource_Caption,
                    Resources.ChannelEditor_SelectAddableResource_TableCaption,
                    x => x.Type == ResourceType.Channel,
                    new DefaultResource(CSObjectTypes.Channel, ResourceType.Channel, Resources.ChannelEditor_DefaultTitle, 0)))
            {
                UpdateControl();
                OnEditValueChanged();
            }
        }
    }
}
