using System;

namespace Garvanex.Infrastructure.Bindings.Commands
{
    /// <summary>
    /// How a command binding drives its control, and how a user action is offered. Options given
    /// together are combined.
    /// </summary>
    [Flags]
    public enum BindingOptions
    {
        /// <summary>The control is neither enabled nor shown by the command's state.</summary>
        None = 0,

        /// <summary>The control is enabled while the command can run.</summary>
        Enabled = 1,

        /// <summary>The control is shown while the command can run.</summary>
        Visibility = 2,

        /// <summary>The state is asked again whenever the view model raises PropertyChanged.</summary>
        OnPropertyChanged = 4,

        /// <summary>
        /// A command read from a view model property is read once; later replacements of the
        /// property are not followed.
        /// </summary>
        OneTime = 8,

        /// <summary>The control is disabled while the command runs.</summary>
        DisableWhileExecuting = 16,

        /// <summary>A user action that applies to exactly one selected item.</summary>
        SingleSelection = 32,

        /// <summary>A user action that works on the content of the view rather than on a selection.</summary>
        Content = 64,

        /// <summary>A user action that creates an item.</summary>
        CreateNew = 128,

        /// <summary>A user action that loads data.</summary>
        Load = 256,

        Default = Enabled | OnPropertyChanged,
        Always = Enabled | OnPropertyChanged,
        Never = None,
        OneWay = Enabled,
        EnableDisable = Enabled,
        EnableApply = Enabled,
        InjectEnabled = Enabled,
        BindEnabledProperty = Enabled,
        ControlEnabledOnly = Enabled,
        OnEnabled = Enabled,
        UpdateOnEnabled = Enabled,
        OnlyBindOnControlEnabled = Enabled,
        AttachCommandEnabledEvents = Enabled,
        DisableOnCantExecute = Enabled,
        DisableControlWhenBindingIsInvalid = Enabled,
        DisableWhenVisitor = Enabled,
        ApplyCommandToControl = Enabled,
        ApplyValidationResultToControl = Enabled,
        Disabled = Enabled,
        DoCommand = Enabled,
        OnExecuteDemand = Enabled,
        Visible = Visibility,
        Hidden = Visibility,
        SetControlVisible = Visibility,
        UseParentVisibility = Visibility,
        OnSourcePropertyChanged = OnPropertyChanged,
        UpdateTarget = OnPropertyChanged,
        AllDependsOnCurrentChange = OnPropertyChanged,
        OneTimeUpdate = OneTime
    }
}
