/*
 * Lets a user pick one webpage resource and exposes the choice as an integer id. Setting EditValue
 * resolves the id from the session cache, or builds a placeholder, and then redraws the icon and
 * text. The button opens a picker limited to webpages. EditValueChanged is raised only when the
 * picker reports a change, never when EditValue is assigned from code.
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
	/// <summary>
	/// Picks one webpage resource by id, 0 meaning none.
	/// </summary>
	public class WebpageEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
	{
        /// <summary>
        /// Null until EditValue is first set or a pick is made; the getter reports that state as 0.
        /// </summary>
        private IResource _resource;

        public WebpageEditor()
        {
            InitializeComponent();
            SimpleButton.Click += SimpleButton_Click;
        }

        public object EditValue
        {
            get
            {
	        // Returns 0 until a value or selection exists.
	        return _resource == null ? 0 : _resource.Id;
            }
            // The (int) casts mean any value other than null or a boxed int throws
            // InvalidCastException.
            set
            {
                // Null or 0 gives a webpage placeholder; an uncached id keeps its number behind a
                // formatted title instead of becoming 0.
                _resource = value == null || (int)value == 0 ?
                    new DefaultResource(CSObjectTypes.Webpage, ResourceType.Webpage, Properties.Resources.UserButtonEditor_DefaultTitle) :
                    (IResource)Globals.CurrentSession.DataReader.GetCachedItem<Resource>((int)value) ?? new DefaultResource(CSObjectTypes.Webpage, ResourceType.Webpage, ((int)value).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter));
                UpdateControl();
            }
        }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// Runs after each assignment and each accepted pick, so the shown icon and title follow
        /// _resource.
        /// </summary>
        private void UpdateControl()
        {
	        IconTextEdit.Properties.Image = ImageHelper.GetImage16(_resource);
	        IconTextEdit.Text = CsObjectHelpers.GetDisplayTitle(_resource);
        }

        /// <summary>
        /// Copying the delegate to a local keeps an unsubscribe on another thread from nulling it
        /// between the check and the call.
        /// </summary>
        protected virtual void OnEditValueChanged()
        {
	        var handler = EditValueChanged;
	        if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {
	        // The filter casts the resource type to the object type enum before comparing; other
	        // editors compare resource types directly.
	        if (Utils.SelectAddableResource(ref _resource, Properties.Resources.WebpageEditor_SelectAddableResource_Caption, Properties.Resources.WebpageEditor_SelectAddableResource_TableCaption,
		        x => (CSObjectTypes)x.Type == CSObjectTypes.Webpage ,
		        new DefaultResource(CSObjectTypes.Webpage, ResourceType.Webpage, Properties.Resources.None)))
	        {
		        // Redraws before raising the event so handlers that read the control see the new
		        // selection.
		        UpdateControl();
		        OnEditValueChanged();
	        }
        }

        private void InitializeComponent()
        {
	        SuspendLayout();
	        // 
	        // WebpageEditor
	        // 
	        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        AutoSize = true;
	        GarvanexControlProperties.ControlStyle = GarvanexProperties.BigRounded;
	        MinimumSize = new System.Drawing.Size(0, 30);
	        Name = "WebpageEditor";
	        Size = new System.Drawing.Size(0, 30);
	        ResumeLayout(false);
	        PerformLayout();
        }
    }
}
