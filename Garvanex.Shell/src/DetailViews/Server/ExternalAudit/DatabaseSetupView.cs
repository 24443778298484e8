/*
 * Dialog view where the user picks a database type and then edits that type's connection settings.
 * Binding a DatabaseSetupViewModel wires the type lookup, the OK and Cancel buttons and the
 * validation display to it, and binds the placeholder's ViewModel one way to the model's
 * Connection. When the placeholder gets a connection view model, a handler builds the view named
 * by that model's ViewAttribute, caches it by view type and hosts it. On unbinding, the handler
 * detaches the hosted view and clears its model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    public partial class DatabaseSetupView : GarvanexXtraView, IDialogView
    {
        /// <summary>
        /// Maps each inner view type to the single control created for it, so switching database
        /// types back and forth reuses the same control instead of building a new one each time.
        /// </summary>
        private readonly IDictionary<Type, Control> _cache = new Dictionary<Type, Control>();

        public DatabaseSetupView()
        {
            InitializeComponent();

            // Handlers are attached here, before any view model is set, so the first binding
            // already reaches them.
            _placeHolderView.ViewModelBinding += PlaceHolderViewPlaceHolderViewModelBinding;
            _placeHolderView.ViewModelUnbinding += PlaceHolderViewPlaceHolderViewModelUnbinding;

            ViewModelBinding += DatabaseSetupView_ViewModelBinding;
            ViewModelUnbinding += DatabaseSetupView_ViewModelUnbinding;

            LookupHelpers.DefaultUi(_databaseType.LookUpEdit.Properties);
            LookupHelpers.FormatForLookupEntry(_databaseType.LookUpEdit.Properties);

            _databaseType.LookUpEdit.HandleEmptyText = true;
            _databaseType.LookUpEdit.HandleNotInList = true;
        }

        public IDialogViewModel DialogViewModel
        {
            // Null when the bound view model does not implement IDialogViewModel.
            get { return ViewModel as IDialogViewModel; }
        }

        public IButtonControl AcceptButton
        {
            get { return _footer.OkButton; }
        }

        public IButtonControl CancelButton
        {
            get { return _footer.CancelButton; }
        }

        private void DatabaseSetupView_ViewModelBinding(object sender, EventArgs e)
        {
            var model = (DatabaseSetupViewModel) ViewModel;

            // Each lookup entry keeps the enum value itself as its edit value and shows the
            // display name produced by the enum display formatter.
            _databaseType.LookUpEdit.Properties.DataSource = model.DatabaseTypes.ToLookupEntryList(x => x, x => Conversion.FormatWith(x, Globals.Formatters.EnumDisplayNameFormatter, null));

            // OnPropertyChanged pushes each new selection to the model at once, so the Connection
            // swap and the change of hosted view follow the selection immediately.
            ControlBindings.AddBinding(_databaseType.LookUpEdit,
                x => x.EditValue,
                model,
                x => x.DatabaseType,
                DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddOneWayNotifyPropertyChangedBinding(_placeHolderView,
                x => x.ViewModel,
                model,
                x => x.Connection);

            ControlBindings.AddCommandBinding(_footer.OkButton,
                model,
                x => x.OkCommand);

            ControlBindings.AddCommandBinding(_footer.CancelButton,
                model,
                x => x.CancelCommand);

            ControlBindings.Register(new ValidationErrorUiInformer(this)
            {
                DataSource = ViewModel
            });
        }

        private void DatabaseSetupView_ViewModelUnbinding(object sender, EventArgs e)
        {
            // Removes every binding registered in ViewModelBinding, the validation informer
            // included, so binding another model starts clean.
            ControlBindings.Clear();

            _databaseType.LookUpEdit.Properties.DataSource = null;
        }

        private void PlaceHolderViewPlaceHolderViewModelBinding(object sender, EventArgs e)
        {
            var placeHolderView = sender as PlaceHolderView;
            if (placeHolderView == null)
            {
                return;
            }           

            var attr = placeHolderView.ViewModel
                .GetClassAttributes<ViewAttribute>()
                .Get(x => x.FirstOrDefault());
            if (attr == null)
            {
                return;
            }

            var viewType = attr.ViewType;
            if (viewType == null)
            {
                return;
            }

            if (!_cache.ContainsKey(attr.ViewType))
            {
                // Activator.CreateInstance needs a public parameterless constructor on the view
                // type.
                _cache[viewType] = (Control)Activator.CreateInstance(viewType);
            }

            var innerView = _cache[viewType];
            // Takes this dialog view's own Dock setting, not the placeholder's.
            innerView.Dock = Dock;
            innerView.AutoSize = true;
            if (innerView is IView)
            {
                ((IView)innerView).ViewModel = placeHolderView.ViewModel;
            }
            
            placeHolderView.Control = innerView;
        }

        private void PlaceHolderViewPlaceHolderViewModelUnbinding(object sender, EventArgs e)
        {
            var placeHolderView = sender as PlaceHolderView;
            if (placeHolderView == null)
            {
                return;
            }

            // Clearing the model first keeps the cached control from staying bound to the old
            // connection view model while it waits for reuse.
            if (placeHolderView.Control is IView)
            {
                ((IView)placeHolderView.Control).ViewModel = null;
            }

            placeHolderView.Control = null;
        }
    }
}
