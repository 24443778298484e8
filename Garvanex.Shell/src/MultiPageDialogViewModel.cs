/*
 * Drives a multi-page dialog whose OK, Cancel and optional Apply commands act on a nested
 * MultiPageViewModel holding the pages. Apply runs a fixed sequence: refresh state, stop early if
 * nothing changed, validate, ask the pages whether saving is allowed, save, then apply. OK closes
 * only when that sequence succeeds, Apply reloads the pages instead, and Cancel cancels the pages
 * before closing. The Closing event lets the nested model veto any close.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views;

namespace Garvanex.Shell.Views;

public class MultiPageDialogViewModel : DialogViewModel
{
    #region Constructor

    public MultiPageDialogViewModel()
    {
        OkCommand = new HardCommand(
            ExecuteOkCommand, CanExecuteOkCommand);

        CancelCommand = new HardCommand(
            ExecuteCancelCommand, CanExecuteCancelCommand);

        Closing += MultiPageDialogViewModel_Closing;
    }

    #endregion

    #region Public Properties

    public ICommand OkCommand { get; protected set; }
    public ICommand CancelCommand { get; protected set; }
    public ICommand ApplyCommand { get; protected set; }

    #endregion

    #region Fields

    private MultiPageViewModel _multiPageViewModel;

    #endregion

    #region Properties

    [TrackChanges(TrackChangesDetectionOptions.IgnoreRuntimeProperty)]
    public MultiPageViewModel MultiPageViewModel
    {
        get => _multiPageViewModel;
        set
        {
            // Update runs only when SetSubmodel returns true, so assigning the same sub-model
            // again does nothing further.
            if (SetSubmodel(
                    ref _multiPageViewModel,
                    value,
                    nameof(MultiPageViewModel)))
                Update();
        }
    }

    private void MultiPageDialogViewModel_Closing(
        object sender,
        ClosingEventArgs e)
    {
        // A null sub-model or a true result lets the dialog close; only an explicit false from the
        // pages cancels it.
        e.Cancel = MultiPageViewModel?.Closing(e.IsAccepted) == false;
    }

    /// <summary>
    /// Subclasses call this to get an Apply command; until then ApplyCommand stays null.
    /// </summary>
    protected void RegisterApplyCommand()
    {
        ApplyCommand = new HardCommand(
            ExecuteApplyCommand, CanExecuteApplyCommand);
    }

    #endregion

    #region Protected Methods

    protected virtual void ExecuteOkCommand()
    {
        if (Apply())
            Close(true);
    }

    /// <summary>
    /// Apply is enabled only while IsChanged is true, so it turns off again once a successful apply
    /// leaves nothing changed.
    /// </summary>
    protected virtual bool CanExecuteApplyCommand()
    {
        return IsChanged;
    }

    protected virtual bool Apply()
    {
        // IsChanged is read only after UpdateState; an unchanged dialog returns true without
        // validating or saving, so OK then simply closes.
        UpdateState();

        if (!IsChanged)
            return true;

        // On failed validation, errors are raised on this model and on the pages, and false keeps
        // the dialog open.
        if (!Validate())
        {
            RaiseValidationError();
            return false;
        }

        // A false RequestSave stops before Save. Save's own outcome is not checked, and the final
        // result comes from the sub-model's Apply. This path requires MultiPageViewModel to be
        // set.
        if (!MultiPageViewModel.RequestSave())
            return false;

        MultiPageViewModel.Save();

        return MultiPageViewModel.Apply();
    }

    public override void RaiseValidationError()
    {
        base.RaiseValidationError();

        MultiPageViewModel?.RaiseValidationError();
    }


    /// <summary>
    /// A successful apply reloads the pages and leaves the dialog open. A failed one leaves the
    /// edits in place.
    /// </summary>
    protected virtual void ExecuteApplyCommand()
    {
        if (Apply())
            MultiPageViewModel?.Load();
    }

    protected virtual bool CanExecuteOkCommand()
    {
        return true;
    }

    /// <summary>
    /// The pages are cancelled before Close(false), so their state is reset before the Closing
    /// handler asks them whether to close.
    /// </summary>
    protected virtual void ExecuteCancelCommand()
    {
        MultiPageViewModel?.Cancel();

        Close(false);
    }

    protected virtual bool CanExecuteCancelCommand()
    {
        return true;
    }

    #endregion
}
