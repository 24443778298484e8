/*
 * Extension methods that bind Garvanex editor controls to one property of a ChangeableViewModel
 * through ControlBindings. Most methods read the property name from the selector once. They then
 * add up to three one-way bindings: formatted display text into EditValue, a 16-pixel icon into
 * Image, and the changed marker into IsChanged, computed from vm.IsPropertyChanged. BindFlag maps
 * a single enum flag to a check box in both directions. BindValidationErrorToLastVisible moves one
 * WinForms Binding between check edits as their visibility changes, and registers a cleanup that
 * detaches its handlers. BindLookupValues refills a lookup from a BindingList, and the last method
 * queues a validation reset on the focused control.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using static Garvanex.Shell.Globals;
using Garvanex.Shell.Properties;
using DevExpress.Utils.Controls;

namespace Garvanex.Shell.Helpers;

public static class ControlBindingsExtensions
{
    /// <summary>
    /// Shows the selected id as text formatted with the name of csObjectTypes, an icon for that
    /// object type while an id is set, and the changed marker. The icon test unboxes the value with
    /// (int)(object), so the property must hold an int or int?. A value of another type, such as
    /// long, throws InvalidCastException.
    /// </summary>
    public static void BindCsObjectId<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexIconTextEdit textEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector,
        CSObjectTypes csObjectTypes
    ) where TViewModel : ChangeableViewModel
    {
        // The name is resolved once here and captured by the IsChanged lambda, so the expression
        // is not parsed again on each notification.
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);
        
        // csObjectTypes.ToString() passes the enum member name as the formatter argument alongside
        // the id.
        controlBindings.AddOneWayBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.EditValue,
            vm,
            viewModelPropertySelector,
            selectedObjectId => selectedObjectId.FormatWith(Formatters.CsObjectFormatter, csObjectTypes.ToString())
        );

        // The icon depends only on csObjectTypes and not on which id is chosen. For example, 0 or
        // null gives no image, and 42 gives the type's 16-pixel image. The default check runs
        // first, so a null int? never reaches the unboxing cast.
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.Image,
            vm,
            viewModelPropertySelector,
            selectedObjectId =>
                !Equals(selectedObjectId, default(TViewModelProperty)) && (int)(object)selectedObjectId! != 0
                    ? ImageHelper.GetImage16(csObjectTypes)
                    : null
        );

        // The incoming value p is ignored; the marker comes from the view model's own change
        // tracking, looked up by name.
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, bool, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }
    
    /// <summary>
    /// Same text and changed-marker bindings as BindCsObjectId, but without an icon binding and
    /// with no type argument for the formatter.
    /// </summary>
    public static void BindDeviceModelId<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexIconTextEdit textEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);

        controlBindings.AddOneWayBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.EditValue,
            vm,
            viewModelPropertySelector,
            selectedObjectId => selectedObjectId.FormatWith(Formatters.DeviceModelDisplayNameFormatter)
        );

        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, bool, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }

    /// <summary>
    /// Two-way: the check state shows whether the property value has the flag, and toggling writes
    /// back a new value built from the current one. The struct/IConvertible/IComparable constraints
    /// allow non-enum types, but both converters cast through Enum, so a non-enum type throws
    /// InvalidCastException at run time.
    /// </summary>
    public static void BindFlag<TViewModel, TViewModelProperty>(
        this ControlBindings controlBindings,
        GarvanexCheckEdit checkEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector,
        TViewModelProperty flag
    ) where TViewModel : ChangeableViewModel where TViewModelProperty : struct, IConvertible, IComparable
    {
        // Compiled once and reused on every toggle, so the write-back always starts from the
        // property's current value and keeps whatever other bits it holds.
        var func = viewModelPropertySelector.Compile();

        // OnPropertyChanged pushes each toggle to the view model immediately instead of waiting
        // for validation of the check edit.
        controlBindings.AddBinding<GarvanexCheckEdit, object, TViewModel, TViewModelProperty>(
            checkEdit,
            x => x.EditValue,
            vm,
            viewModelPropertySelector,
            x => ((Enum)(object)x).HasAnyFlag((Enum)(object)flag),
            x => func.Invoke(vm).SetFlag(flag, Convert.ToBoolean(x)),
            DataSourceUpdateMode.OnPropertyChanged,
            false
        );
    }

    /// <summary>
    /// Keeps a single binding of the selected property on the last visible check edit, so a
    /// validation error shown through errorManager appears on exactly one box. The previous
    /// holder's error text is cleared each time the binding moves.
    /// </summary>
    public static void BindValidationErrorToLastVisible<TViewModel, TViewModelProperty>(
        this ControlBindings controlBindings,
        Control visibilityScope,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector,
        DxPropertyErrorManager errorManager,
        params GarvanexCheckEdit[] checkEdits
    ) where TViewModel : ChangeableViewModel
    {
        // The binding targets the control's ValidationAnchor property with formatting enabled.
        // DataSourceUpdateMode.Never means data only flows from the view model to the control. One
        // Binding object is reused, so at any moment it belongs to at most one control.
        var binding = new Binding("ValidationAnchor", vm, ReflectionHelpers.GetPropertyName(viewModelPropertySelector), true)
                      {
                          DataSourceUpdateMode = DataSourceUpdateMode.Never
                      };

        // Any check edit that is shown or hidden can change which one is last visible, so every
        // edit is watched.
        foreach (var cb in checkEdits)
        {
            cb.VisibleChanged += OnControlVisibilityChanged;
        }

        // Control.Visible is false while a parent is hidden, so showing or hiding the scope also
        // changes the result of the search.
        visibilityScope.VisibleChanged += OnControlVisibilityChanged;
        // Places the binding once up front, before any visibility event fires. The handler ignores
        // sender.
        OnControlVisibilityChanged(null, EventArgs.Empty);

        // BindingCleanup travels with the binding, so the VisibleChanged handlers can be detached
        // when the bindings are cleared.
        controlBindings.Register(
            new ControlBinding(binding, BindingCleanup)
        );

        return;

        void OnControlVisibilityChanged(object? sender, EventArgs args)
        {
            // Takes the last edit in array order whose Visible is true, or null if none is
            // visible. For example, with [a, b, c] and c hidden, b is chosen.
            var lastVisible = Array.FindLast(
                checkEdits,
                x => x.Visible
            );

            // binding.Control is null until the binding is first added, and the pattern then
            // yields null, so the first call has no previous holder.
            if (binding.Control is not GarvanexCheckEdit previousBindingControl)
                previousBindingControl = null;

            // Leaves early when the holder stays the same, which also skips the errorManager
            // refresh.
            if (ReferenceEquals(previousBindingControl, lastVisible))
                return;

            if (previousBindingControl is not null)
            {
                // Removing the binding before adding it elsewhere is needed because one Binding
                // can sit on only one control.
                previousBindingControl.DataBindings.Remove(binding);
                // Without this, the old holder keeps showing a stale error if it becomes visible
                // again later.
                previousBindingControl.ErrorText = string.Empty;
            }

            // With no visible edit the binding stays detached, so the error has no control to
            // appear on until one is shown.
            if (lastVisible is not null)
                lastVisible.DataBindings.Add(binding);

            // to force propagating the new error text, because the new value will be validated after the binding has started 
            errorManager.Refresh();
        }

        // Unsubscribing works because it names the same local function in the same closure, so the
        // delegates compare equal to the ones added.
        void BindingCleanup()
        {
            foreach (var cb in checkEdits)
            {
                cb.VisibleChanged -= OnControlVisibilityChanged;
            }

            visibilityScope.VisibleChanged -= OnControlVisibilityChanged;
        }
    }

    /// <summary>
    /// Binds only the changed marker. The overloads below differ only in the editor type, and each
    /// one binds IsChanged to vm.IsPropertyChanged for the selected property.
    /// </summary>
    public static void BindIsChanged<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexIconTextEdit textEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);

        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, bool, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }

    public static void BindIsChanged<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexColorEdit edit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);
        
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexColorEdit, bool, TViewModel, TViewModelProperty>(
            edit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }
    
    public static void BindIsChanged<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexSolidColorEdit edit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);
        
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexSolidColorEdit, bool, TViewModel, TViewModelProperty>(
            edit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }
    
    public static void BindIsChanged<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexMemoEdit memoEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);
        
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexMemoEdit, bool, TViewModel, TViewModelProperty>(
            memoEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }
    
    public static void BindIsChanged<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexLookupEdit lookupEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);
        
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexLookupEdit, bool, TViewModel, TViewModelProperty>(
            lookupEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }
    
    public static void BindIsChanged<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexTextEdit textEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);
        
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexTextEdit, bool, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }
    
    public static void BindIsChanged<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexCheckEdit checkEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);
        
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexCheckEdit, bool, TViewModel, TViewModelProperty>(
            checkEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }
    
    public static void BindIsChanged<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexTrackBarControl trackBar,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);
        
        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexTrackBarControl, bool, TViewModel, TViewModelProperty>(
            trackBar,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }
    
    /// <summary>
    /// Works like BindResourceId, except that an id of 0 displays the network title from resources
    /// instead of a formatted resource name.
    /// </summary>
    public static void BindNetworkId<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexIconTextEdit textEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);

        // Equals compares the boxed value with a boxed int 0. It matches only an int, or an int?
        // holding 0; a 0 of another numeric type would go to the formatter instead.
        controlBindings.AddOneWayBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.EditValue,
            vm,
            viewModelPropertySelector,
            resourceId =>
                Equals(resourceId, 0)
                    ? Resources.ServerConnectionViewModel_NetworkTitle
                    : resourceId.FormatWith(Formatters.ResourceDisplayNameFormatter)
        );

        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.Image,
            vm,
            viewModelPropertySelector,
            resourceId =>
            {
                // The icon type comes from the resource itself, looked up in the current session's
                // data cache, so different resources can show different icons. An id of 0 or the
                // default value shows none.
                if (!Equals(resourceId, default(TViewModelProperty)) && (int)(object)resourceId! != 0)
                {
                    return ImageHelper.GetImage16(
                        CsObjectHelpers.GetResourceImageType((int)(object)resourceId!, CurrentSession.DataReader.Cache)
                    );
                }

                return null;
            }
        );

        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, bool, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }

    /// <summary>
    /// Shows the resource's display name, an icon chosen by the resource's own type, and the
    /// changed marker.
    /// </summary>
    public static void BindResourceId<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexIconTextEdit textEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);

        controlBindings.AddOneWayBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.EditValue,
            vm,
            viewModelPropertySelector,
            resourceId => resourceId.FormatWith(Formatters.ResourceDisplayNameFormatter)
        );

        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.Image,
            vm,
            viewModelPropertySelector,
            resourceId =>
            {
                // Same test as in BindNetworkId: a default or 0 id yields no image, and otherwise
                // the resource id is unboxed as int.
                if (!Equals(resourceId, default(TViewModelProperty)) && (int)(object)resourceId! != 0)
                {
                    return ImageHelper.GetImage16(
                        CsObjectHelpers.GetResourceImageType((int)(object)resourceId!, CurrentSession.DataReader.Cache)
                    );
                }

                return null;
            }
        );

        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, bool, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }

    /// <summary>
    /// Shows a server storage by display name, with the generic ServerStorage icon and the changed
    /// marker.
    /// </summary>
    public static void BindServerStorageId<TViewModel, TViewModelProperty>
    (
        this ControlBindings controlBindings,
        GarvanexIconTextEdit textEdit,
        TViewModel vm,
        Expression<Func<TViewModel, TViewModelProperty>> viewModelPropertySelector
    ) where TViewModel : ChangeableViewModel
    {
        var propertyName = ReflectionHelpers.GetPropertyName(viewModelPropertySelector);

        controlBindings.AddOneWayBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.EditValue,
            vm,
            viewModelPropertySelector,
            serverStorageId => serverStorageId.FormatWith( Formatters.ServerStorageDisplayNameFormatter )
        );

        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, object?, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.Image,
            vm,
            viewModelPropertySelector,
            serverStorageId =>
            {
                // Unlike the other id bindings, 0 counts as set here: 0 gets the icon, while -1 or
                // null gets none. For a non-nullable int property the null test is never true, so
                // the result rests on >= 0.
                if (!Equals(serverStorageId, null) && (int)(object)serverStorageId! >= 0)
                    return ImageHelper.GetImage16(CSObjectTypes.ServerStorage);

                return null;
            }
        );

        controlBindings.AddOneWayNotifyPropertyChangedBinding<GarvanexIconTextEdit, bool, TViewModel, TViewModelProperty>(
            textEdit,
            x => x.IsChanged,
            vm,
            viewModelPropertySelector,
            p => vm.IsPropertyChanged(propertyName)
        );
    }

    /// <summary>
    /// Offers the values of the list in the lookup by their display names, again after each change of
    /// the list, when the edit value is read again from <paramref name="getValue"/>; the list is let
    /// go when the bindings are cleared.
    /// </summary>
    public static void BindLookupValues<T>(this ControlBindings controlBindings, DevExpress.XtraEditors.LookUpEdit lookUpEdit, BindingList<T> values, Func<T> getValue)
    {
        // Rebuilds the whole data source from the list each time, with entries named by the enum
        // display-name formatter.
        void Fill() => lookUpEdit.Properties.DataSource = values.ToLookupEntryList(Formatters.EnumDisplayNameFormatter);
        // Runs on every kind of list change, then assigns EditValue again from getValue so the
        // selection is matched against the new entries.
        ListChangedEventHandler refill = (sender, e) =>
        {
            Fill();
            lookUpEdit.EditValue = getValue();
        };
        Fill();
        values.ListChanged += refill;
        // The handler captures lookUpEdit, so while it stays attached the list keeps the editor
        // reachable. Registering the unsubscribe ties its removal to the binding set.
        controlBindings.Register(new DisposeAction(() => values.ListChanged -= refill));
    }

    /// <summary>
    /// Does nothing if the control has no form or the form has no focused control. The reset is
    /// also skipped when activeControl.IsChildControl(validatedControl) is true.
    /// </summary>
    public static void PostResetFocusedControlValidationCancelled(this Control validatedControl)
    {
        if (validatedControl.FindForm()
                            ?.FindFocusedControl() is { } activeControl
            && !activeControl.IsChildControl(validatedControl)
        )
        {
            // PostOnce queues the reset instead of running it during the current validation call.
            ScheduledAction.PostOnce(
                () => ControlBase.ResetValidationCanceled(activeControl)
            );
        }
    }
}
