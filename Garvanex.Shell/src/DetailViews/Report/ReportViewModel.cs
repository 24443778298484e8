/*
 * Edits a counter-chart report configuration: Load copies the stored report and its decoded
 * counter settings into bindable properties, and BeginSave writes them back and encodes the
 * counter settings into the resource. The counter list merges the counters that the admin session
 * reports with the counters the report already references, and the latter are kept in a sorted
 * snapshot that drives change detection for the counter filter page. The aggregation choices
 * depend on the chart type and are rebuilt whenever the base class raises StateChanged, which can
 * also replace the current aggregation kind. Validation requires a title, and it requires a valid
 * email and a non-zero mail server only when the report is automatic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Report
{
    /// <summary>
    /// View model for new <see cref="ReportViewModel"/>.
    /// </summary>
    public class ReportViewModel : ResourceViewModel<ReportConfig>, ITitleProvider
    {
        #region Fields

        /// <summary>
        /// Holds the aggregation kinds offered for the current chart type; it is rebuilt in place
        /// by UpdateAggregationKinds, so bindings keep the same list instance.
        /// </summary>
        private readonly BindingList<AggregationKind> _aggregationKinds = new BindingList<AggregationKind>();
        /// <summary>
        /// Holds every known counter plus any saved counter the server no longer reports;
        /// IsSelected on each item marks what goes into the report on save.
        /// </summary>
        private readonly BindingList<Counter> _counters = new BindingList<Counter>();

        /// <summary>
        /// List of <see cref="ReportDateRanges"/>.
        /// </summary>
        public readonly BindingList<ReportDateRanges> ReportDateRanges =
            new BindingList<ReportDateRanges>(
                ((IEnumerable<ReportDateRanges>)Enum.GetValues(typeof(ReportDateRanges))).Cast<ReportDateRanges>().ToList());

        /// <summary>
        /// Список исходных параметров отчета.
        /// </summary>
        private readonly List<Counter> _originalCounters = new List<Counter>();

        /// <summary>
        /// Список возможных типов значений.
        /// </summary>
        public readonly BindingList<ReportValueTypes> ValueTypes =
            new BindingList<ReportValueTypes>(
                ((IEnumerable<ReportValueTypes>)Enum.GetValues(typeof(ReportValueTypes))).Cast<ReportValueTypes>().ToList());

        /// <summary>
        /// Список типов выходных файлов.
        /// </summary>
        public readonly BindingList<ReportOutputFileType> FileTypes =
            new BindingList<ReportOutputFileType>(
                ((IEnumerable<ReportOutputFileType>)Enum.GetValues(typeof(ReportOutputFileType))).Cast<ReportOutputFileType>().ToList());

        /// <summary>
        /// Backing fields for the tracked properties below; each is set through SetProperty so
        /// change tracking and notifications see every assignment.
        /// </summary>
        private AggregationKind _aggregationKind;
        private ReportChartTypes _chartType;
        private ReportDateRanges _dateRange;
        private bool _isAutomatic;
        private bool _showLabels;
        /// <summary>
        /// Set by Load to the last loaded resource; BeginSave works on the resource passed to it
        /// instead.
        /// </summary>
        private ReportConfig _resource;
        private string _sendTo;
        private bool _sumCounters;
        private TimeSpan _timeFrom;
        private TimeSpan _timeTo;
        private string _title;
        private ReportValueTypes _valueType;
        private ReportOutputFileType _fileType;
        private WeekDays _weekDays;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates instance of the <see cref="ReportViewModel"/>.
        /// </summary>
        public ReportViewModel()
        {
            // Simple validation evaluates the rules registered below.
            Validation = ValidationType.Simple;

            // Two pages are registered; the "Details" name matches the TrackChanges category on
            // the properties, and "CounterFilter" matches the custom change check registered at
            // the end of the constructor.
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.CounterFilter));

            // MailServerId must exist before the validation rule below attaches to it and before
            // Load assigns its Value.
            AssignSubmodel(this, x => x.MailServerId, new ResourceIdImageTextProperty());

            // The command can always run, so it needs no re-evaluation when other properties
            // change.
            var selectServerIdCommand = new HardCommand(ExecuteSelectServerIdCommand, CanExecuteSelectServerIdCommand);
            RegisterCommand(SelectServerIdCommand = selectServerIdCommand);

            // The title is required in every mode; null, empty and all-whitespace titles all fail.
            AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title),
                              x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
            // The email is checked only for automatic reports; a manual report passes with any
            // text, including an invalid address.
            AddValidationRule(() => SendTo, () => this,
                              x => !x.IsAutomatic || ValidationHelpers.IsValidEmail(x.SendTo),
                              x => string.Format(Properties.Resources.GenericValidation_Field_NotValidEmail_ErrorFormat));
            // For automatic reports the mail server must have a value other than 0, so the default
            // id 0 used by the select command does not count as chosen.
            MailServerId.AddValidationRule(() => MailServerId.Text, () => this,
                                           x => !IsAutomatic || (MailServerId.HasValue && (int)MailServerId.Value != 0),
                                           x => string.Format(Properties.Resources.GenericValidation_FieldMustContainValue_ErrorFormat));

            // The counter selection lives in a list that attribute tracking does not cover, so
            // changes are detected by comparing the selected counters, in list order, with the
            // loaded snapshot; Counter equality looks only at ChannelId and DeviceCounterId, so
            // Name and Id differences do not count.
            RegisterGetIsChangedDelegate(() => !Counters.Where(x => x.IsSelected).SequenceEqual(_originalCounters), "CounterFilter");
            // Every state change rebuilds the aggregation choices, keeping them consistent with
            // ChartType.
            StateChanged += ReportViewModel_StateChanged;
        }

        #endregion

        #region Details filter

        /// <summary>
        /// Возвращает или устанвалвает агрегирование интервала. 
        /// </summary>
        [TrackChanges(Category = "Details")]
        public AggregationKind AggregationKind
        {
            get { return _aggregationKind; }
            set { SetProperty(ref _aggregationKind, value); }
        }

        /// <summary>
        /// Возвращает список агрегируемых интервалов.
        /// </summary>
        public BindingList<AggregationKind> AggregationKinds
        {
            get { return _aggregationKinds; }
        }

        /// <summary>
        /// Возвращает или устанавливает тип диаграммы.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public ReportChartTypes ChartType
        {
            get { return _chartType; }
            set { SetProperty(ref _chartType, value); }
        }

        /// <summary>
        /// Возвращает список счетчиков.
        /// </summary>
        public BindingList<Counter> Counters
        {
            get { return _counters; }
        }

        /// <summary>
        /// Временной период построения графика.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public ReportDateRanges DateRange
        {
            get { return _dateRange; }
            set { SetProperty(ref _dateRange, value); }
        }

        /// <summary>
        /// Определяет, будет ли создаваться отчет автоматически.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public bool IsAutomatic
        {
            get { return _isAutomatic; }
            set { SetProperty(ref _isAutomatic, value); }
        }

        /// <summary>
        /// Возвращает или устанавливает флаг отображения подписий точек графика.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public bool ShowLabels
        {
            get { return _showLabels; }
            set { SetProperty(ref _showLabels, value); }
        }

        /// <summary>
        /// Gets MailServerId.
        /// </summary>
        [TrackChanges(TrackChangesDetectionOptions.MustCallEquals, Category = "Details")]
        public ImageTextProperty MailServerId { get; private set; }

        /// <summary>
        /// Gets SelectServerIdCommand.
        /// </summary>
        public Garvanex.Infrastructure.Bindings.Commands.ICommand SelectServerIdCommand { get; private set; }

        /// <summary>
        /// Возвращает или устанавливает Email адрес.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public string SendTo
        {
            get { return _sendTo; }
            set { SetProperty(ref _sendTo, value); }
        }

        /// <summary>
        /// Возвращает или устанавливает признак суммирования счетчиков.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public bool SumCounters
        {
            get { return _sumCounters; }
            set { SetProperty(ref _sumCounters, value); }
        }

        /// <summary>
        /// Gets time from.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public TimeSpan TimeFrom
        {
            get { return _timeFrom; }
            set { SetProperty(ref _timeFrom, value); }
        }

        /// <summary>
        /// Gets time to.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public TimeSpan TimeTo
        {
            get { return _timeTo; }
            set { SetProperty(ref _timeTo, value); }
        }

        /// <summary>
        /// Возвращает или устанавливает тип данных в отчете.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public ReportValueTypes ValueType
        {
            get { return _valueType; }
            set { SetProperty(ref _valueType, value); }
        }

        /// <summary>
        /// Возвращает или устанавливает  тип выходного файла.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public ReportOutputFileType FileType
        {
            get { return _fileType; }
            set { SetProperty(ref _fileType, value); }
        }

        /// <summary>
        /// Gets week days.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public WeekDays WeekDays
        {
            get { return _weekDays; }
            set { SetProperty(ref _weekDays, value); }
        }

        /// <summary>
        /// Gets Title.
        /// </summary>
        [TrackChanges(Category = "Details")]
        public string Title
        {
            get { return _title; }
            [UsedImplicitly]
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Determines if the SelectServerIdCommand can be executed.
        /// </summary>
        public bool CanExecuteSelectServerIdCommand()
        {
            return true;
        }

        /// <summary>
        /// Executes the SelectServerIdCommand.
        /// </summary>
        public void ExecuteSelectServerIdCommand()
        {
            // When no server is chosen the dialog starts from id 0; the resource is passed by
            // reference so the dialog can replace it with the chosen server.
            IResource resource = new Resource {Id = (int)(MailServerId.Value ?? 0)};

            //if a server has been selected, set the value to its Id
            if (Utils.SelectMailServer(ref resource, true))
            {
                // The value changes only when the dialog reports a selection; a cancelled dialog
                // leaves the previous server.
                MailServerId.Value = resource.Id;
            }
        }

        #endregion
        
        #region Overrides

        /// <summary>
        /// Creates a new counter chart report configuration.
        /// </summary>
        protected override ReportConfig GetNewItem()
        {
            // New reports take their id from the session's object factory and are always of the
            // counter-chart type.
            return new ReportConfig
                       {
                           Id = Globals.CurrentSession.ObjectFactory.GetNextId(),
                           ReportType = ReportTypes.CounterChart,
                       };
        }

        /// <summary>
        /// <see cref="ResourceViewModel{TResource}.Load"/>.
        /// </summary>
        protected override void Load(ReportConfig resource, ObjectResult response)
        {
            // Top-level report fields are copied first, and the counter-specific settings are
            // decoded from the same resource after them.
            _resource = resource;
            Title = _resource.Title;
            DateRange = _resource.DateRange;
            MailServerId.Value = _resource.MailServerId;
            SendTo = _resource.Email;
            IsAutomatic = _resource.Auto;

            var reportConfig = ParameterHelper.DecodeAsCounterReportConfig(_resource);

            ChartType = reportConfig.ChartType;
            ValueType = reportConfig.ValueType;
            TimeFrom = reportConfig.FilterFromTime;
            TimeTo = reportConfig.FilterToTime;
            // Stored weekdays are a set of DayOfWeek values; they are converted to the editor's
            // WeekDays value, and BeginSave converts them back.
            WeekDays = Controls.UserControls.WeekDayEditor.ToWeekDays(reportConfig.FilterWeekDays);
            // The stored grouping interval is mapped back to an aggregation kind, and the pie
            // group type decides only when the interval is not one of the six handled values.
            AggregationKind = GetAggregationKind(reportConfig.GroupingInterval, reportConfig.PieGroupType);
            SumCounters = reportConfig.SumCounters;
            FileType = reportConfig.FileType;
            ShowLabels = reportConfig.ShowLabels;

            // One running id is shared by both lists: with two saved counters the snapshot gets
            // ids 0 and 1, and the server counters continue from 2.
            var id = 0;

            _originalCounters.Clear();
            
            // The snapshot is sorted by channel, then device counter, and every entry is marked
            // selected, so it matches the form the change check in the constructor compares
            // against.
            foreach (var counter in reportConfig.Counters.OrderBy(x => x.ChannelId).ThenBy(x => x.DeviceCounterId))
            {
                _originalCounters.Add(new Counter
                                          {
                                              ChannelId = counter.ChannelId,
                                              DeviceCounterId = counter.DeviceCounterId,
                                              Name = counter.Name,
                                              IsSelected = true,
                                              Id = id++
                                          });
            }

            // This comparer treats server counters with the same channel and device counter as
            // duplicates, so each pair appears only once in the list.
            var comparer = new EqualityComparer();

            comparer.Clear<CentralServer.Counter>();
            comparer.AddProperty<CentralServer.Counter, int>(x => x.ChannelId);
            comparer.AddProperty<CentralServer.Counter, int>(x => x.DeviceCounterId);

            var counterSet = Globals.CurrentSession.DataManager.AdminSession.GetCounters();
            
            // Events are suspended while the list is rebuilt, so bound controls are not notified
            // once per added item.
            using (_counters.SuspendListChangedEvents())
            {
                _counters.Clear();

                foreach (var counter in counterSet.Distinct(comparer.GetComparer<CentralServer.Counter>()).OrderBy(x => x.ChannelId).ThenBy(x => x.DeviceCounterId))
                {
                    var counterViewModel = new Counter
                    {
                        Id = id++,
                        ChannelId = counter.ChannelId,
                        DeviceCounterId = counter.DeviceCounterId,
                        Name = counter.Name,
                    };

                    // The new item is marked selected when the report already references the same
                    // channel and device counter pair.
                    counterViewModel.IsSelected = _originalCounters.Contains(counterViewModel);

                    _counters.Add(counterViewModel);
                }

                // Saved counters the server no longer reports are appended after the known ones
                // and keep IsSelected true, so they are still written back on save unless the user
                // clears them.
                var errorCounters = _originalCounters.Except(_counters).ToList();

                foreach (var counter in errorCounters)
                {
                    _counters.Add(counter);
                }
            }

            // The loaded values become the baseline for change tracking only after the counter
            // lists are filled.
            ResetChanges();

            // Plot charts do not offer Minute aggregation, so a stored Plot with Minute grouping
            // is switched to Histogram; because this runs after ResetChanges, the switch is not
            // part of the loaded baseline.
            if(reportConfig.ChartType == ReportChartTypes.Plot &&
               reportConfig.GroupingInterval == ReportGroupingIntervals.Minute)
            {
                ChartType = ReportChartTypes.Histogram;
            }

            UpdateState();
        }

        /// <summary>
        /// <see cref="ObjectViewModel{T}.BeginSave"/>
        /// </summary>
        protected override void BeginSave(ReportConfig resource, UpdateRequest request)
        {
            // The resource is filled in place; the counter settings are encoded into it by the
            // last step of the method.
            var item = resource;
            item.Title = Title;
            // The cast reads the value set by Load or by the select command.
            item.MailServerId = (int)MailServerId.Value;
            item.DateRange = DateRange;
            item.Auto = true;
            // The execution interval is given the same value as the date range.
            item.ExecutionInterval = DateRange;
            // Automatic reports keep SendTo as entered, since validation has already required a
            // valid address; manual reports keep it only if it is a valid address, so "abc" on a
            // manual report is saved as an empty string.
            item.Email = IsAutomatic || ValidationHelpers.IsValidEmail(SendTo) ? SendTo : string.Empty;
            item.Auto = IsAutomatic;

            // The pie group type follows AggregationKind: Counters gives ByCounters and any other
            // kind gives ByPeriod, which matches the fallback in GetAggregationKind when the
            // report is loaded again.
            var counterReportConfig = new CounterReportConfig
                                          {
                                              ChartType = ChartType,
                                              ValueType = ValueType,
                                              GroupingInterval = GetReportGroupingInterval(AggregationKind),
                                              PieGroupType = AggregationKind == AggregationKind.Counters
                                                                 ? ReportPieGroupTypes.ByCounters
                                                                 : ReportPieGroupTypes.ByPeriod,
                                              FilterToTime = TimeTo,
                                              FilterFromTime = TimeFrom,
                                              FilterWeekDays =
                                                  new HashSet<DayOfWeek>(Controls.UserControls.WeekDayEditor.ToDaysOfWeek(WeekDays)),
                                              SumCounters = SumCounters,
                                              FileType = FileType,
                                              ShowLabels = ShowLabels,
                                          };
            
            // Only selected counters are saved, in the order they appear in Counters, including
            // saved counters the server no longer reports.
            foreach (var item1 in Counters.Where(x => x.IsSelected))
            {
                counterReportConfig.Counters.Add(new CounterReportConfig.Counter
                                                     {
                                                         ChannelId = item1.ChannelId,
                                                         DeviceCounterId = item1.DeviceCounterId,
                                                         Name = item1.Name,
                                                     });
            }

            // Encoding writes the counter settings into the resource, so it has to run after they
            // are all collected.
            ParameterHelper.Encode(counterReportConfig, item);
        }
        
        /// <summary>
        /// Maps a stored grouping interval to an aggregation kind; for example, Hour gives Hour,
        /// and an interval outside the six handled cases gives Counters for a ByCounters pie and
        /// Day otherwise.
        /// </summary>
        private AggregationKind GetAggregationKind(ReportGroupingIntervals groupingInterval,
                                                   ReportPieGroupTypes pieGroupType)
        {
            switch (groupingInterval)
            {
                case ReportGroupingIntervals.Counters:
                    return AggregationKind.Counters;
                case ReportGroupingIntervals.Minute:
                    return AggregationKind.Minute;
                case ReportGroupingIntervals.Hour:
                    return AggregationKind.Hour;
                case ReportGroupingIntervals.Day:
                    return AggregationKind.Day;
                case ReportGroupingIntervals.Week:
                    return AggregationKind.Week;
                case ReportGroupingIntervals.Month:
                    return AggregationKind.Month;
                default:
                    if (pieGroupType == ReportPieGroupTypes.ByCounters)
                        return AggregationKind.Counters;
                    return AggregationKind.Day;
            }
        }

        #endregion

        #region Private methods
        
        /// <summary>
        /// Yields the aggregation kinds for a chart type: GroupedPie gets all six, starting with
        /// Counters; Plot gets only Hour, Day, Week and Month; any other type gets Minute through
        /// Month.
        /// </summary>
        private IEnumerable<AggregationKind> GetAggregationKinds(ReportChartTypes chartType)
        {
            if (chartType == ReportChartTypes.GroupedPie)
                yield return AggregationKind.Counters;

            if (chartType != ReportChartTypes.Plot)
                yield return AggregationKind.Minute;

            // These four are yielded for every chart type, so the sequence is never empty.
            yield return AggregationKind.Hour;
            yield return AggregationKind.Day;
            yield return AggregationKind.Week;
            yield return AggregationKind.Month;
        }

        /// <summary>
        /// Maps an aggregation kind to a stored grouping interval and reverses GetAggregationKind
        /// for the six named kinds; any other value throws instead of being saved.
        /// </summary>
        private ReportGroupingIntervals GetReportGroupingInterval(AggregationKind aggregationKind)
        {
            switch (aggregationKind)
            {
                case AggregationKind.Counters:
                    return ReportGroupingIntervals.Counters;
                case AggregationKind.Minute:
                    return ReportGroupingIntervals.Minute;
                case AggregationKind.Hour:
                    return ReportGroupingIntervals.Hour;
                case AggregationKind.Day:
                    return ReportGroupingIntervals.Day;
                case AggregationKind.Week:
                    return ReportGroupingIntervals.Week;
                case AggregationKind.Month:
                    return ReportGroupingIntervals.Month;
                default:
                    throw new ArgumentOutOfRangeException("aggregationKind", aggregationKind, null);
            }
        }

        private void ReportViewModel_StateChanged(object sender, EventArgs e)
        {
            UpdateAggregationKinds();
        }

        /// <summary>
        /// Rebuilds the offered kinds for the current chart type and replaces the current kind if
        /// it is no longer offered, for example Minute becomes Hour when ChartType changes to Plot.
        /// </summary>
        private void UpdateAggregationKinds()
        {
            using (_aggregationKinds.SuspendListChangedEvents())
            {
                _aggregationKinds.Clear();

                foreach (var item in GetAggregationKinds(ChartType))
                {
                    _aggregationKinds.Add(item);
                }

                // The replacement goes through the property setter, so it is tracked and notified
                // like a user edit; FirstOrDefault always finds an item because Hour through Month
                // are always present.
                if (!_aggregationKinds.Contains(_aggregationKind))
                {
                    AggregationKind = _aggregationKinds.FirstOrDefault();
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// A selectable counter in the report's counter list; two items are equal when ChannelId and
    /// DeviceCounterId match, whatever their Id, Name or selection state.
    /// </summary>
    public class Counter : IEquatable<Counter>
    {
        public int ChannelId { get; set; }
        public int DeviceCounterId { get; set; }
        /// <summary>
        /// A running number given during Load, unique across the snapshot and the displayed list;
        /// it plays no part in equality.
        /// </summary>
        public int Id { get; set; }

        public bool IsSelected { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null is never equal; otherwise only the channel and device counter ids are compared,
        /// which lets Contains and Except in Load match items created separately.
        /// </summary>
        public bool Equals(Counter other)
        {
            if (other == null)
                return false;
            return ChannelId == other.ChannelId && DeviceCounterId == other.DeviceCounterId;
        }

        /// <summary>
        /// A null or non-Counter argument fails the type test and returns false before the typed
        /// comparison runs.
        /// </summary>
        public override bool Equals(object value)
        {
            if (!(value is Counter))
                return false;
            var p = (Counter)value;
            return Equals(p);
        }

        /// <summary>
        /// The hash uses the same two fields as equality, so Except and other hash-based lookups
        /// group counters consistently with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return HashHelper.GetHashCode(DeviceCounterId, ChannelId);
        }
    }
}
