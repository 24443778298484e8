/*
 * Edits the server's daily eraser time window: a start time, an end time and a flag that turns the
 * window on. Load converts the server's OLE Automation day fractions into UI-local DateTime
 * values, and Save converts them back. The fields are assigned directly in Load and then taken as
 * the unchanged baseline, so only later edits through the properties count as changes.
 */
using System;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
  [View(typeof(RetentionQuotaPageView))]
  public class RetentionQuotaPageViewModel : PageViewModel
  {
    private readonly CentralServer.Server _server;

    [TrackChanges] private DateTime _eraserTimeIntervalFromTime;

    [TrackChanges] private DateTime _eraserTimeIntervalToTime;

    [TrackChanges] private bool _isEraserTimeIntervalAvailable;

    public RetentionQuotaPageViewModel(CentralServer.Server server)
    {
      _server = server;
    }

    [UsedImplicitly]
    public DateTime EraserTimeIntervalFromTime
    {
      get => _eraserTimeIntervalFromTime;
      set => SetProperty2(ref _eraserTimeIntervalFromTime, value, nameof(EraserTimeIntervalFromTime));
    }

    [UsedImplicitly]
    public DateTime EraserTimeIntervalToTime
    {
      get => _eraserTimeIntervalToTime;
      set => SetProperty2(ref _eraserTimeIntervalToTime, value, nameof(EraserTimeIntervalToTime));
    }

    [UsedImplicitly]
    public bool IsEraserTimeIntervalAvailable
    {
      get => _isEraserTimeIntervalAvailable;
      set => SetProperty2(ref _isEraserTimeIntervalAvailable, value, nameof(IsEraserTimeIntervalAvailable));
    }

    public override void Load()
    {
      _isEraserTimeIntervalAvailable =
        _server.IsEraserTimeIntervalAvailable;
      _eraserTimeIntervalFromTime =
        ConversionHelpers.FromServerToUiTime(
          ConversionHelpers.FromAODate(_server.EraserTimeIntervalFromTime));
      _eraserTimeIntervalToTime =
        ConversionHelpers.FromServerToUiTime(
          ConversionHelpers.FromAODate(_server.EraserTimeIntervalToTime));

      // When the window is off, the times fall back to 18/24 = 0.75 and 20/24 ≈ 0.833 of a day,
      // which are 18:00 and 20:00 in server time, converted to UI time.
      if (!_server.IsEraserTimeIntervalAvailable)
      {
        _eraserTimeIntervalFromTime = ConversionHelpers.FromServerToUiTime(ConversionHelpers.FromAODate((18.0 / 24.0 ) ));
        _eraserTimeIntervalToTime = ConversionHelpers.FromServerToUiTime(ConversionHelpers.FromAODate((20.0 / 24.0)));
      }
      
      // Resetting after the direct field assignments makes the loaded values the baseline, so
      // loading alone does not mark the page as changed.
      ResetChanges();
      Update();
    }

    public override void Save()
    {
      _server.IsEraserTimeIntervalAvailable =
        _isEraserTimeIntervalAvailable;
      // Only the fractional part of the OA date is kept, so the date portion is dropped and just
      // the time of day is stored. For example, 1.75 becomes 0.75.
      _server.EraserTimeIntervalFromTime = ConversionHelpers.GetFractionalPart(ConversionHelpers.FromUiToServerTime(_eraserTimeIntervalFromTime).ToOADate());
      _server.EraserTimeIntervalToTime = 
        ConversionHelpers.GetFractionalPart(ConversionHelpers.FromUiToServerTime(_eraserTimeIntervalToTime).ToOADate());
    }
  }
}
