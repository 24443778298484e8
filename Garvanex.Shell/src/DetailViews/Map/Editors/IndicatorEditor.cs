/*
 * Shows one indicator resource as an icon and a title beside a button, and reports its Id as the
 * editor's value. Setting EditValue resolves the id through the session cache, falling back to a
 * placeholder, then redraws. The button runs a picker filtered to indicators; a true result
 * redraws the control and raises EditValueChanged.
 */
using CentralServer;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.Common;
using System;
using System.ComponentModel;
using GarvanexProperties = Garvanex.Controls.Helpers.ControlStyleKind;

using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.Map.Editors
{
    public class IndicatorEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
        private IResource _resource;

        public IndicatorEditor()
        {
            InitializeComponent();
            SimpleButton.Click += SimpleButton_Click;
        }

        public object EditValue
        {
            get
            {
                // Before the first EditValue assignment no resource is held, so 0 is returned.
                return _resource == null ? 0 : _resource.Id;
            }
            set
            {
                // A value of 0 and a null value both produce the same default placeholder. A cache
                // miss for id 7 yields a placeholder whose title is 7 formatted for display and
                // which also receives 7. A value that is not a boxed int throws an
                // InvalidCastException.
                _resource = value == null || (int)value == 0 ?
                    new DefaultResource(CSObjectTypes.Indicator, ResourceType.Indicator, Properties.Resources.ResourceDisplayNameFormatter_Default) :
                    (IResource)Globals.CurrentSession.DataReader.GetCachedItem<Resource>((int)value) ?? new DefaultResource(CSObjectTypes.Indicator, ResourceType.Indicator, ((int)value).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter), (int)value);
                UpdateControl();
            }
        }

        public event EventHandler EditValueChanged;

        protected virtual void OnEditValueChanged()
        {
            // Reading the event into a local first avoids a null call if a handler is removed
            // between the check and the call.
            var handler = EditValueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Height is held at 30 by the minimum size while AutoSize sets the width.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(IconTextEditProperties)).BeginInit();
            SuspendLayout();
            // 
            // IndicatorEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            GarvanexControlProperties.ControlStyle = GarvanexProperties.BigRounded;
            MinimumSize = new System.Drawing.Size(0, 30);
            Name = "IndicatorEditor";
            Size = new System.Drawing.Size(0, 30);
            ((ISupportInitialize)(IconTextEditProperties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {
            // Runs only on a button click, so assigning EditValue in code never raises
            // EditValueChanged.
            if (Utils.SelectAddableResource(ref _resource, Properties.Resources.IndicatorEditor_SelectAddableResource_Caption, Properties.Resources.Utils_TableCaption_AvailableResources,
                x => x.Type == ResourceType.Indicator,
                new DefaultResource(CSObjectTypes.Indicator, ResourceType.Indicator, Properties.Resources.MapLinkEditor_DefaultTitle)))
            {
                UpdateControl();
                OnEditValueChanged();
            }
        }

        /// <summary>
        /// Called after both a value assignment and a successful pick.
        /// </summary>
        private void UpdateControl()
        {
           IconTextEdit.Properties.Image = ImageHelper.GetImage16(_resource);
           IconTextEdit.Text = CsObjectHelpers.GetDisplayTitle(_resource);
        }
    }
    
}
