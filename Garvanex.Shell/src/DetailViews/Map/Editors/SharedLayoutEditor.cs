/*
 * Shows one shared layout as an icon and a title beside a button, and reports that resource's Id
 * as the editor's value. The EditValue setter maps an id to a cached resource or a placeholder and
 * redraws. The button opens a picker filtered to shared layouts, and a true result redraws the
 * control and raises EditValueChanged.
 */
using System;
using CentralServer;
using GarvanexProperties = Garvanex.Controls.Helpers.ControlStyleKind;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.Common;

using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.Map.Editors
{
    public class SharedLayoutEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
	    private IResource _resource;

	    public SharedLayoutEditor()
	    {
		    InitializeComponent();
		    SimpleButton.Click += SimpleButton_Click;
	    }

	    public object EditValue
        {
            get
            {
                // Returns 0 before the first value assignment, since the setter always leaves a
                // resource behind.
                return _resource == null ? 0 : _resource.Id;
            }
            set
            {
                // Null or 0 produces the default shared-layout placeholder. An id not in the
                // session cache, say 3, produces a placeholder titled with 3 through the
                // display-name formatter and also given 3. A non-int value throws on the cast.
                _resource = value == null || (int)value == 0 ?
                    new DefaultResource(CSObjectTypes.SharedLayout, ResourceType.SharedLayout, Properties.Resources.SharedLayoutEditor_DefaultTitle) :
                    (IResource)Globals.CurrentSession.DataReader.GetCachedItem<Resource>((int)value) ?? new DefaultResource(CSObjectTypes.SharedLayout, ResourceType.SharedLayout, ((int)value).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter), (int)value);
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
	        // Copying the delegate makes the null check and the call see the same handler list.
	        var handler = EditValueChanged;
	        if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {
            // The picker receives the field by ref and may replace the resource; only a true
            // result redraws the control and notifies listeners.
            if (Utils.SelectAddableResource(ref _resource, Properties.Resources.SharedLayoutEditor_SelectAddableResource_Caption, Properties.Resources.SharedLayoutEditor_SelectAddableResource_Caption,
                x => x.Type == ResourceType.SharedLayout,
                new DefaultResource(CSObjectTypes.SharedLayout, ResourceType.SharedLayout, Properties.Resources.SharedLayoutEditor_DefaultTitle)))
            {
                UpdateControl();
                OnEditValueChanged();
            }
        }
        /// <summary>
        /// AutoSize with width 0 and a minimum height of 30 lets content set the width while the
        /// height stays fixed.
        /// </summary>
        private void InitializeComponent()
	    {
		    this.SuspendLayout();
		    // 
		    // SharedLayoutEditor
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.AutoSize = true;
		    this.GarvanexControlProperties.ControlStyle = GarvanexProperties.BigRounded;
		    this.MinimumSize = new System.Drawing.Size(0, 30);
		    this.Name = "SharedLayoutEditor";
		    this.Size = new System.Drawing.Size(0, 30);
		    this.ResumeLayout(false);
		    this.PerformLayout();

	    }
	}
}
