/*
 * Shows one user button resource as an icon and a title beside a button, and reports its Id as the
 * editor's value. Setting EditValue resolves the id from the session cache or a placeholder and
 * redraws. The button opens a picker filtered to user buttons; a true result redraws and raises
 * EditValueChanged, which setting EditValue in code never does.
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
    public class UserButtonEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
        private IResource _resource;

        public UserButtonEditor()
        {
            InitializeComponent();
            SimpleButton.Click += SimpleButton_Click;
        }

        public object EditValue
        {
            get
            {
                // Returns 0 only while no resource has been assigned yet.
                return _resource == null ? 0 : _resource.Id;
            }
            set
            {
                // Null or 0 maps to the default user-button placeholder. An id the session cache
                // lacks maps to a placeholder titled by the display-name formatter; that
                // placeholder is not given the id.
                _resource = value == null || (int)value == 0 ?
                    new DefaultResource(CSObjectTypes.UserButton, ResourceType.UserButton, Properties.Resources.UserButtonEditor_DefaultTitle) :
                    (IResource)Globals.CurrentSession.DataReader.GetCachedItem<Resource>((int)value) ?? new DefaultResource(CSObjectTypes.UserButton, ResourceType.UserButton, ((int)value).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter));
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
            // Taking a local copy avoids a null call if a handler unsubscribes after the check.
            var handler = EditValueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {
            // The picker may swap the field through ref; the last argument is a user-button
            // placeholder with the default title.
            if (Utils.SelectAddableResource(ref _resource, Properties.Resources.UserButtonEditor_SelectAddableResource_Caption, Properties.Resources.UserButtonEditor_SelectAddableResource_TableCaption,
                x => x.Type == ResourceType.UserButton,
                new DefaultResource(CSObjectTypes.UserButton, ResourceType.UserButton, Properties.Resources.UserButtonEditor_DefaultTitle)))
            {
                UpdateControl();
                OnEditValueChanged();
            }
        }

        /// <summary>
        /// A minimum size of 30 holds the height while AutoSize lets content set the width.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // UserButtonEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            GarvanexControlProperties.ControlStyle = GarvanexProperties.BigRounded;
            MinimumSize = new System.Drawing.Size(0, 30);
            Name = "UserButtonEditor";
            Size = new System.Drawing.Size(0, 30);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
