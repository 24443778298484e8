/*
 * Shows one map-link target as an icon and a title beside a button, and reports that resource's Id
 * as its value. Assigning EditValue resolves the id from the session cache or builds a
 * placeholder, then redraws. The button opens a picker that accepts map links and alarm-zone
 * action maps; a true result redraws and raises EditValueChanged.
 */
using CentralServer;
using GarvanexProperties = Garvanex.Controls.Helpers.ControlStyleKind;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.Common;
using System;
using System.ComponentModel;

using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.Map.Editors
{
    public class MapLinkEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
        private IResource _resource;

        public MapLinkEditor()
        {
            InitializeComponent();
            SimpleButton.Click += SimpleButton_Click;
        }


        public event EventHandler EditValueChanged;

        protected virtual void OnEditValueChanged()
        {
            // The local copy guards against a handler being removed after the null check.
            var handler = EditValueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The minimum size fixes the height at 30 while AutoSize sizes the width from content.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(IconTextEditProperties)).BeginInit();
            SuspendLayout();
            // 
            // MapLinkEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            GarvanexControlProperties.ControlStyle = GarvanexProperties.BigRounded;
            MinimumSize = new System.Drawing.Size(0, 30);
            Name = "MapLinkEditor";
            Size = new System.Drawing.Size(0, 30);
            ((ISupportInitialize)(IconTextEditProperties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {
            // Either of the two resource types passes the filter, so the value can hold an
            // alarm-zone action map as well as a map link.
            if (Utils.SelectAddableResource(ref _resource, Properties.Resources.MapLinkEditor_SelectAddableResource_Caption, Properties.Resources.MapLinkEditor_SelectAddableResource_TableCaption,
                x => x.Type == ResourceType.MapLink || x.Type == ResourceType.AlarmZoneActionMap ,
                new DefaultResource(CSObjectTypes.MapLink, ResourceType.MapLink, Properties.Resources.MapLinkEditor_DefaultTitle)))
            {
                UpdateControl();
                OnEditValueChanged();
            }
        }

        private void UpdateControl()
        {
            IconTextEdit.Properties.Image = ImageHelper.GetImage16(_resource);
            IconTextEdit.Text = CsObjectHelpers.GetDisplayTitle(_resource);
        }

        public object EditValue
        {
            get
            {
                // Is 0 only until EditValue is first assigned.
                return _resource == null ? 0 : _resource.Id;
            }
            set
            {
                // Null or 0 gives the map-link default placeholder. An uncached id, say 15, gives
                // a placeholder titled with 15 formatted for display and passed 15 as well. Any
                // boxed value other than an int throws on the cast.
                _resource = value == null || (int)value == 0 ?
                    new DefaultResource(CSObjectTypes.MapLink, ResourceType.MapLink, Properties.Resources.MapLinkEditor_DefaultTitle) :
                    (IResource)Globals.CurrentSession.DataReader.GetCachedItem<Resource>((int)value) ?? new DefaultResource(CSObjectTypes.MapLink, ResourceType.MapLink, ((int)value).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter), (int)value);
                UpdateControl();
            }
        }
    }
}
