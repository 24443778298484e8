/*
 * A button-style icon text editor for choosing a portal-linked resource. Its button opens a picker
 * limited to PortalLinked resources with a default entry; on confirmation it refreshes the icon
 * and text and raises EditValueChanged. EditValue reports the chosen resource's id, or 0 before
 * anything is picked.
 */
using System;
using Garvanex.Controls;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Data;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    public partial class PortalLinkedResourceEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
        /// <summary>
        /// Null until the first confirmed pick.
        /// </summary>
        private IResource _resource;
        
        public PortalLinkedResourceEditor()
        {
            this.InitializeComponent();

            this.SimpleButton.Click += this.SimpleButton_Click;
        }

        public object EditValue
        {
            // 0 stands for no selection, matching the id-0 case in UpdateControl.
            get { return _resource != null ? _resource.Id : 0; }
        }

        public event EventHandler EditValueChanged;

        protected virtual void OnEditValueChanged()
        {
            var handler = this.EditValueChanged;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        
        private void SimpleButton_Click(object sender, EventArgs e)
        {
            // Passed by ref so the picker can replace the current resource; the control and
            // listeners are updated only when it returns true.
            if (Utils.SelectAddableResource(ref _resource,
                Shell.Properties.Resources.PortalLinkedResourceEditor_SelectAddableResource_Caption,
                Shell.Properties.Resources.PortalLinkedResourceEditor_SelectAddableResource_TableCaption,
                x => (x.Type == ResourceType.PortalLinked), 
                new DefaultResource(CSObjectTypes.PortalLinked, ResourceType.PortalLinked,
                    Shell.Properties.Resources.PortalLinkedResourceEditor_DefaultTitle)))
            {
                this.UpdateControl();
                this.OnEditValueChanged();
            }
        }

        private void UpdateControl()
        {
            // A null resource or id 0 gets the generic normal icon; any other gets the resource's
            // own icon.
            IconTextEdit.Properties.Image = _resource == null || _resource.Id == 0
                ? ImageHelper.GetImage16(ImageType.Normal)
                : ImageHelper.GetImage16(_resource, ImageType.Normal);
            IconTextEdit.Text = _resource.GetDisplayTitle();
        }
    }
}
