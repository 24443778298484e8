/*
 * Hosts a MultiPageView above a footer with OK, Cancel and Apply buttons, and ties it to a
 * MultiPageDialogViewModel. On bind, the nested page view gets the dialog model's
 * MultiPageViewModel and the three buttons are bound to the model's commands. On unbind, the
 * nested view is detached and every control binding is cleared. Escape is mapped to Cancel, while
 * AcceptButton is left unset here.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;

namespace Garvanex.Shell.Views;

public partial class MultiPageDialogView : GarvanexXtraView, IDialogView
{
    #region Constructor

    public MultiPageDialogView()
    {
        InitializeComponent();

        // ViewModelType is set to the dialog model type, and the MultiPageDialogViewModel property
        // below casts ViewModel to that type.
        ViewModelType = typeof(MultiPageDialogViewModel);

        _bottomPanel.BackColor = UiGlobals.FooterBackColor;

        // Enter stays with the page editors, as in the object dialogs; Escape cancels.
        CancelButton = _cancelButton;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// AcceptButton is null unless a subclass assigns it, because the constructor sets only
    /// CancelButton.
    /// </summary>
    public IButtonControl AcceptButton { get; protected set; }
    public IButtonControl CancelButton { get; protected set; }

    #endregion

    #region Properties

    /// <summary>
    /// The cast throws if ViewModel is not a MultiPageDialogViewModel, so every bind-time use
    /// assumes the declared ViewModelType.
    /// </summary>
    protected MultiPageDialogViewModel
        MultiPageDialogViewModel =>
        (MultiPageDialogViewModel)ViewModel;

    /// <summary>
    /// Rebind forwards to the nested page view, which rebinds its pages whenever its model raises
    /// Loaded while this is true.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility
        .Hidden)]
    protected bool Rebind
    {
        get => _multiPageView.Rebind;
        set => _multiPageView.Rebind = value;
    }

    IDialogViewModel IDialogView.DialogViewModel => (IDialogViewModel)
        ViewModel;

    #endregion

    #region Bind To View Model

    protected override void BindViewModel()
    {
        // The nested view is bound to the sub-model before the buttons, so its pages exist even if
        // a later binding step throws.
        _multiPageView.ViewModel =
            MultiPageDialogViewModel.MultiPageViewModel;

        ControlBindings.AddCommandBinding(
            _okButton,
            MultiPageDialogViewModel,
            x => x.OkCommand,
            BindingOptions.OneTime,
            BindingOptions.OnPropertyChanged);

        ControlBindings.AddCommandBinding(
            _cancelButton,
            MultiPageDialogViewModel,
            x => x.CancelCommand,
            BindingOptions.OneTime,
            BindingOptions.OnPropertyChanged);

        // ApplyCommand exists only after the view model calls RegisterApplyCommand; the button is
        // on while it can run (while something was changed).
        ControlBindings.AddCommandBinding(
            _apply,
            MultiPageDialogViewModel,
            x => x.ApplyCommand,
            BindingOptions.OneTime | BindingOptions.Enabled,
            BindingOptions.OnPropertyChanged);

        // Raises ViewModelBinding, on which the dialogs register their error informer.
        base.BindViewModel();
    }

    protected override void UnbindViewModel()
    {
        // Base unbinding runs first, then the nested view is detached, which unbinds its pages,
        // and finally the button bindings are dropped.
        base.UnbindViewModel();

        _multiPageView.ViewModel = null;

        ControlBindings.Clear();
    }

    #endregion
}
