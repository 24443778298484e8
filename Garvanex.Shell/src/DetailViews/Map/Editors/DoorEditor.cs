/*
 * Shows one door resource as an icon and a title beside a button, and reports that resource's Id
 * as its value. The EditValue setter turns an id into a cached resource or a placeholder and
 * redraws. The button opens a picker filtered to doors, and a true result from the picker redraws
 * the control and raises EditValueChanged.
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
    public class DoorEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
        private IResource _resource;

        public DoorEditor()
        {
            InitializeComponent();
            SimpleButton.Click += SimpleButton_Click;
        }

        public object EditValue
        {
            get
            {
                // Returns 0 while no resource has been assigned yet.
                return _resource == null ? 0 : _resource.Id;
            }
            set
            {
                // Null or 0 maps to a placeholder with the door default title; an id missing from
                // the session cache maps to a placeholder titled by the display-name formatter.
                // Unlike some sibling editors, that placeholder is not given the id.
                _resource = value == null || (int)value == 0 ?
                    new DefaultResource(CSObjectTypes.Door, ResourceType.Door, Properties.Resources.DoorEditor_DefaultTitle) :
                    (IResource)Globals.CurrentSession.DataReader.GetCachedItem<Resource>((int)value) ?? new DefaultResource(CSObjectTypes.Door, ResourceType.Door, ((int)value).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter));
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
            // The local copy keeps the call safe if the last handler unsubscribes after the null
            // check.
            var handler = EditValueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {
            // The picker gets the field by ref and may replace the current resource; the last
            // argument is a door placeholder.
            if (Utils.SelectAddableResource(ref _resource, Properties.Resources.DoorEditor_SelectAddableResource_Caption, Properties.Resources.DoorEditor_SelectAddableResource_Caption,
                x => x.Type == ResourceType.Door,
                new DefaultResource(CSObjectTypes.Door, ResourceType.Door, Properties.Resources.DoorEditor_DefaultTitle)))
            {
                UpdateControl();
                OnEditValueChanged();
            }
        }

	    /// <summary>
	    /// BeginInit and EndInit bracket the layout settings made here.
	    /// </summary>
	    private void InitializeComponent()
	    {
		    ((System.ComponentModel.ISupportInitialize)(this.IconTextEditProperties)).BeginInit();
		    this.SuspendLayout();
		    // 
		    // DoorEditor
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.AutoSize = true;
		    this.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.BigRounded;
		    this.MinimumSize = new System.Drawing.Size(0, 30);
		    this.Name = "DoorEditor";
		    this.Size = new System.Drawing.Size(0, 30);
		    ((System.ComponentModel.ISupportInitialize)(this.IconTextEditProperties)).EndInit();
		    this.ResumeLayout(false);
		    this.PerformLayout();

	    }
    }
}
