/*
 * Keeps a linked object behind an integer id and shows it as an icon and a title, with a button
 * that opens a picker. Setting EditValue turns the id into an object and redraws the control. For
 * 0 it makes a none object. Otherwise it takes the cached object, or, failing that, a default
 * object titled by the formatted id. Only a change made through the picker raises
 * EditValueChanged. Subclasses fix the kind of object. The security editors replace the cache
 * lookup and the picker list with configuration objects of their generic type, wrapped as
 * resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.Common;
using Garvanex.Controls.CustomRepositoryItem;

using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.Map.Editors.ResourceIdEditor
{
    /// <summary>
    /// Property-grid editor of a linked object id (0 meaning none): shows the object's icon and
    /// title and lets the user pick another one. The subclasses name the kind of object.
    /// </summary>
    public abstract class ResourceIdEditorBase : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
    {
        /// <summary>
        /// The current object. It is null only before EditValue is first set, and in that case
        /// EditValue reads 0.
        /// </summary>
        private IResource _resource;

        protected ResourceIdEditorBase()
        {
            InitializeComponent();
            // The button is the only way the user changes the value; see SimpleButton_Click.
            SimpleButton.Click += SimpleButton_Click;
        }

        protected abstract CSObjectTypes ObjectType { get; }

        protected abstract ResourceType ResourceType { get; }

        /// <summary>
        /// The objects offered in the picker.
        /// </summary>
        protected virtual IEnumerable<IResource> GetSelectable()
        {
            // Filters the whole Resource cache by ResourceType, so a channel editor offers only
            // channel resources. A new list is built on each call.
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values.Where(x => x.Type == ResourceType).Cast<IResource>().ToList();
        }

        public object EditValue
        {
            get { return _resource == null ? 0 : _resource.Id; }
            set
            {
                // Null counts as 0. The unboxing cast needs a boxed int: a boxed long or a string
                // here throws InvalidCastException.
                var id = value == null ? 0 : (int)value;
                // Example: id 42 with no cached resource 42 still gives an object with id 42,
                // titled by the display-name formatter. So an id missing from the cache is kept
                // and reads back unchanged.
                _resource = id == 0 ? CreateNone() : FindResource(id) ?? new DefaultResource(ObjectType, ResourceType, id.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter), id);
                // No EditValueChanged is raised here, so a value set from outside is not reported
                // as an edit.
                UpdateControl();
            }
        }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// The cached object with this id, or null.
        /// </summary>
        protected virtual IResource FindResource(int id)
        {
            return Globals.CurrentSession.DataReader.GetCachedItem<Resource>(id);
        }

        private IResource CreateNone()
        {
            // The none object takes its title from the resources and is given no id argument.
            return new DefaultResource(ObjectType, ResourceType, Properties.Resources.None);
        }

        private void UpdateControl()
        {
            IconTextEdit.Properties.Image = ImageHelper.GetImage16(_resource);
            IconTextEdit.Text = CsObjectHelpers.GetDisplayTitle(_resource);
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SimpleButton_Click(object sender, EventArgs e)
        {
            // _resource is passed by ref, so the picker writes its choice straight into the field.
            // The list getter is passed as a delegate, and a new none object is offered as the
            // empty choice. Only when the call returns true is the control redrawn and the change
            // reported.
            if (Utils.SelectAddableResource(ref _resource, Properties.Resources.Utils_SelectResource_Caption, Properties.Resources.Utils_TableCaption_AvailableResources,
                GetSelectable, CreateNone()))
            {
                UpdateControl();
                OnEditValueChanged();
            }
        }

        /// <summary>
        /// Sets the grid-cell style and a 30-pixel minimum height. It names the control after the
        /// concrete subclass, so each editor type gets its own name.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(IconTextEditProperties)).BeginInit();
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GridCell;
            MinimumSize = new System.Drawing.Size(0, 30);
            Name = GetType().Name;
            Size = new System.Drawing.Size(0, 30);
            ((ISupportInitialize)(IconTextEditProperties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Picks a channel.
    /// </summary>
    public class ChannelIdEditor : ResourceIdEditorBase
    {
        protected override CSObjectTypes ObjectType => CSObjectTypes.Channel;

        protected override ResourceType ResourceType => ResourceType.Channel;

    }

    /// <summary>
    /// Picks an indicator.
    /// </summary>
    public class IndicatorIdEditor : ResourceIdEditorBase
    {
        protected override CSObjectTypes ObjectType => CSObjectTypes.Indicator;

        protected override ResourceType ResourceType => ResourceType.Indicator;

    }

    /// <summary>
    /// Picks a security object of an access control system (zone, output or partition). These are
    /// no resources: the picker lists the cached configuration objects of the kind, titled by id.
    /// </summary>
    public abstract class SecurityObjectIdEditor<T> : ResourceIdEditorBase
        where T : CsObject
    {
        /// <summary>
        /// Unknown, because the listed objects are not resources. The base filter on ResourceType
        /// is never reached here, since GetSelectable is overridden.
        /// </summary>
        protected override ResourceType ResourceType => ResourceType.Unknown;

        /// <summary>
        /// The object kind comes from the generic type through CsObjectTypeMap.
        /// </summary>
        protected override CSObjectTypes ObjectType => CsObjectTypeMap.GetCsObjectType(typeof(T));

        protected override IResource FindResource(int id)
        {
            var item = Globals.CurrentSession.DataReader.GetCachedItem<T>(id);
            // A cached item is wrapped the same way as every picker entry. A missing one gives
            // null, so EditValue falls back to its own default object, which has the same
            // formatted-id title; both cases look alike.
            return item == null ? null : ToResource(item);
        }

        protected override IEnumerable<IResource> GetSelectable()
        {
            return Globals.CurrentSession.DataReader.GetCache<T>().Values.Select(ToResource).ToList();
        }

        private IResource ToResource(T item)
        {
            // Titles the entry by its formatted id, the same way EditValue titles an id it cannot
            // find.
            return new DefaultResource(ObjectType, ResourceType, item.Id.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter), item.Id);
        }
    }

    public class SecurityZoneIdEditor : SecurityObjectIdEditor<SecurityZoneConfig>
    {
    }

    public class SecurityOutputIdEditor : SecurityObjectIdEditor<SecurityOutputConfig>
    {
    }

    public class SecurityPartitionIdEditor : SecurityObjectIdEditor<SecurityPartitionConfig>
    {
    }
}
