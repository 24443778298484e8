/*
 * Shows one channel resource as an icon and a title beside a button, and reports that resource's
 * Id as the editor's value. Setting EditValue resolves an id into a resource or a placeholder and
 * redraws the control. Clicking the button opens a picker limited to channel resources; only when
 * the picker returns true is the control redrawn and EditValueChanged raised.
 */
using CentralServer;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.Common;
using System;
using GarvanexProperties = Garvanex.Controls.Helpers.ControlStyleKind;

using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.Map.Editors
{
    public class DataChannelEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
        private IResource _resource;

        public DataChannelEditor()
        {
            InitializeComponent();
            SimpleButton.Click += SimpleButton_Click;
        }

        public object EditValue
        {
            get
            {
                // Yields 0 only before EditValue is first set, because the setter always stores
                // some resource.
                return _resource == null ? 0 : _resource.Id;
            }
            set
            {
                // Null or 0 gives a placeholder with the default title. Any other id is looked up
                // in the session cache, and a miss, say 42, gets a placeholder titled with 42 run
                // through the display-name formatter and also handed 42. A value that is not a
                // boxed int throws on the cast.
                _resource = value == null || (int)value == 0 ?
                    new DefaultResource(CSObjectTypes.ChannelResource, ResourceType.ChannelResource, Properties.Resources.ChannelEditor_DefaultTitle) :
                    (IResource)Globals.CurrentSession.DataReader.GetCachedItem<Resource>((int)value) ?? new DefaultResource(CSObjectTypes.ChannelResource, ResourceType.ChannelResource, ((int)value).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter), (int)value);
                UpdateControl();
            }
        }

        public event EventHandler EditValueChanged;

        private void UpdateControl()
        {
            IconTextEdit.Properties.Image = ImageHelper.GetImage16(_resource);
            IconTextEdit.Text = CsObjectHelpers.GetDisplayTitle(_resource);
        }

        protected virtual void OnEditValueChanged()
        {
            // Copying the delegate first means a handler removed after the null check is still
            // safe to call; assigning EditValue never reaches here.
            var handler = EditValueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {

            if (Utils.SelectAddableResource(ref _resource, Properties.Resources.DataChannelEditor_SelectAddableResource_Caption, Properties.Resources.DataChannelEditor_SelectAddableResource_TableCaption,
                x => x.Type == ResourceType.ChannelResource,
                new DefaultResource(CSObjectTypes.ChannelResource, ResourceType.ChannelResource, Properties.Resources.None)))
            {
                UpdateControl();
                OnEditValueChanged();
            }
        }

        /// <summary>
        /// Width 0 with AutoSize lets content set the width, and the minimum size holds the height
        /// at 30.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // DataChannelEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            GarvanexControlProperties.ControlStyle = GarvanexProperties.BigRounded;
            MinimumSize = new System.Drawing.Size(0, 30);
            Name = "DataChannelEditor";
            Size = new System.Drawing.Size(0, 30);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
