/*
 * Describes one page of a detail view: its page type, the page view model attached to it, and its
 * enabled, visible, saveable and loadable flags plus its display text. On each Updating event the
 * flags are recomputed from optional delegates. A flag whose delegate is null keeps its last
 * value, except IsSaveable, which falls back to IsVisible. Attaching a view model links that model
 * back to this info and mirrors the model's IsChanged into this info's IsChanged through its
 * property change events.
 */
using System;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews
{
  public class PageViewModelInfo : CommandViewModel
  {
    private bool _isChanged;
    private bool _isEnabled = true;
    private bool _isLoadable = true;
    private bool _isSaveable = true;
    private bool _isVisible = true;
    private IGarvanexPageViewModel _model;
    private string _text;

    public PageViewModelInfo(PageViewType resourceViewType)
    {
      PageViewType = resourceViewType;
      Updating += PageViewModelInfo_Updating;
    }

    public bool IsFeatureDisabled { get; set; }

    public bool IsChanged
    {
      get { return _isChanged; }
      [UsedImplicitly]
      private set { SetProperty(ref _isChanged, value); }
    }

    public bool IsEnabled
    {
      get { return _isEnabled; }
      [UsedImplicitly]
      private set { SetProperty(ref _isEnabled, value); }
    }

    public Func<bool> IsEnabledDelegate { get; set; }

    public bool IsVisible
    {
      get { return _isVisible; }
      [UsedImplicitly]
      private set { SetProperty(ref _isVisible, value); }
    }


    public bool IsSaveable
    {
      get { return _isSaveable; }
      [UsedImplicitly]
      private set { SetProperty(ref _isSaveable, value); }
    }

    [NotifyPropertyChanged(false)]
    public bool IsLoadable
    {
      get { return _isLoadable; }
      [UsedImplicitly]
      private set { SetProperty(ref _isLoadable, value); }
    }

    public string Text
    {
      get { return _text; }
      [UsedImplicitly]
      private set
      {
        SetProperty(ref _text, value);
      }
    }

    public Func<bool> IsVisibleDelegate { get; set; }

    public Func<bool> IsSaveableDelegate { get; set; }

    public Func<bool> IsLoadableDelegate
    {
      get; set;
    }

    public Func<string> GetTextDelegate
    {
      get; set;
    }

    public PageViewType PageViewType { get; private set; }

    public IGarvanexPageViewModel ViewModel
    {
      get { return _model; }
      set
      {
        // The previous model is detached first, so it no longer points here and its changes no
        // longer update IsChanged.
        if (_model != null)
        {
          _model.PageViewModelInfo = null;
          _model.PropertyChanged -= ViewModel_StateChanged;
        }

        _model = value;

        if (_model != null)
        {
          _model.PageViewModelInfo = this;
          _model.PropertyChanged += ViewModel_StateChanged;
        }

      }
    }

    private void PageViewModelInfo_Updating(object sender, EventArgs e)
    {
      // IsVisible is refreshed before IsSaveable is computed, because IsSaveable falls back to it.
      if (IsLoadableDelegate != null)
      {
        IsLoadable = IsLoadableDelegate();
      }
      if (IsEnabledDelegate != null)
      {
        IsEnabled = IsEnabledDelegate();
      }
      if (IsVisibleDelegate != null)
      {
        IsVisible = IsVisibleDelegate();
      }

      // Example: with no saveable delegate and an IsVisibleDelegate that returns false, the page
      // also becomes unsaveable.
      IsSaveable = IsSaveableDelegate?.Invoke() ?? IsVisible;

      // Text is always reassigned, so without a delegate it becomes null.
      Text = GetTextDelegate?.Invoke();
    }

    private void ViewModel_StateChanged(object sender, EventArgs e)
    {
      // Reads the flag from the attached model whatever property changed.
      IsChanged = _model.IsChanged;
    }
  }
}
