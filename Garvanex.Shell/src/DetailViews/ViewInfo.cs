/*
 * Describes a view slot and builds its view lazily from generator delegates. Initialize must run
 * before any view model is created, and it fixes the ViewKind; for Regular it creates the view
 * model right away. InitView then builds the view once: Regular views from the view model, and
 * Banner and Disabled views from the banner generator. When a generator yields null, a
 * GarvanexXtraView is used instead.
 */
using System;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews
{
  public class ViewInfo
  {
    private string _text;

    private bool _isViewModelCreated;

    public ImageType ImageType
    {
      get; set;
    }

    public string Text
    {
      get
      {
        // An unset or null text falls back to DefaultText.
        return _text ?? DefaultText;
      }
      set
      {
        _text = value;
        // The first text assigned becomes the default. Example: setting "A", then "B", then null
        // reads back "A".
        if (DefaultText == null)
        {
          DefaultText = value;
        }
      }
    }

    public string DefaultText { get; set; }

    public Func<object, IView> ViewGenerator { get; set; }

    public Func<IViewModel> ViewModelGenerator { get; set; }

    public Action<IView, string> TextGenerator { get; set; }

    public void CreateView()
    {
      CreateViewModel();

      View = ViewGenerator?.Invoke(ViewModel) ?? new GarvanexXtraView();
    }

    private void CreateViewModel()
    {
      // The generator runs at most once, even when it returned null.
      if (_isViewModelCreated)
      {
        return;
      }

      _isViewModelCreated = true;

      ViewModel = ViewModelGenerator?.Invoke();
    }

    public object ViewModel { get; private set; }

    public Func<IView> BannerViewGenerator { get; set; }

    private void CreateBannerView()
    {
      View = BannerViewGenerator() ?? new GarvanexXtraView();
    }

    public IView View { get; private set; }

    public Func<bool> IsVisibleDelegate { get; set; }

    public Func<bool> IsEnabledDelegate { get; set; }

    public void Initialize(ViewKind viewKind)
    {
      // The kind cannot change once a view model exists, so calling this again after a Regular
      // initialization throws.
      if (_isViewModelCreated)
      {
        throw new InvalidOperationException();
      }
      ViewKind = viewKind;

      switch (ViewKind)
      {
        // Only Regular creates anything here. None and Banner return at once, and Disabled has no
        // case, so it creates nothing either.
        case ViewKind.None:
          return;
        case ViewKind.Regular:
          CreateViewModel();
          return;
        case ViewKind.Banner:
          return;
      }
    }

    public void InitView()
    {
      // A view, once built, is kept, and later calls do nothing.
      if (View != null)
      {
        return;
      }

      var stopwatch = System.Diagnostics.Stopwatch.StartNew();

      switch (ViewKind)
      {
        case ViewKind.None:
          return;
        case ViewKind.Regular:
          CreateView();
          return;
        case ViewKind.Banner:
          CreateBannerView();
          return;
        case ViewKind.Disabled:
          // A page whose feature the licence lacks gets no view model: it shows its banner, if
          // any, and nothing else.
          View = BannerViewGenerator?.Invoke() ?? new GarvanexXtraView();
          return;
      }
    }

    public ViewKind ViewKind { get; private set; }
  }
}
