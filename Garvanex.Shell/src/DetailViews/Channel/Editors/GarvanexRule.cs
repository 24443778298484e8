/*
 * View model for an analytics rule attached to a zone Element. It exposes event id, object
 * classes, title and id to the property grid and provides a Delete UI command. The title defaults
 * to the source's title followed by the event's title. _isTitleSet records whether the user's
 * title differs from that default, and a change of EventId regenerates the title only while it is
 * false. Validation requires a non-blank title, Fix runs that validation, and the base class's
 * StateChanged is passed on as Updated.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Controls.UserControls;
using Garvanex.D2D.VideoOverlay;
using Garvanex.D2D;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Editors;
using Garvanex.Shell.Data.VideoAnalytics;
using Garvanex.Controls.Grids.CustomPropertyGrid;
using Garvanex.Shell.Views.DetailViews.Channel.Editors.Elements;
using Garvanex.Infrastructure.Validation;
using System.Xml.Serialization;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    [View(typeof(RulePropertiesView))]
    class GarvanexRule : ValidatableViewModel, IUiPropertiesProvider, IUiProperties, IUiCommandsProvider
    {
	#region Fields

	 readonly Element _source;
	 private string _eventId;
	 /// <summary>
	 /// Starts as an empty array, so readers never meet null unless null is assigned.
	 /// </summary>
	 private TokenItem[] _classes = Array.Empty<TokenItem>();
	 private bool _isTitleSet;
	 private string _title;
	 private string _id;
	#endregion

	#region Constructors

	 public GarvanexRule(VideoAnalyticsViewModel viewModel, Element source)
	 {
		    _source = source;
		    VideoAnalyticsViewModel = viewModel;
	   // Forwards the base class's StateChanged as Updated.
	   StateChanged += (o, e) => RaiseUpdated();
	   // Fails while the title was never set, and also when the default is blank: with an empty
	   // source title and an unknown event, the default is a single space.
	   AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title), x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Error);
	   DeleteCommand = new HardCommand(() => viewModel.RemoveItem(this));
	   // Because this list is exposed, DefaultPropertiesView2 shows a delete button when this rule
	   // is the only selected object.
	   UiCommands = new BindingList<UiCommand>()
	   {
		 new UiCommand(DeleteCommand) { Text = Properties.Resources.GarvanexRule_Delete_rule }
	   };
	 }
	#endregion

	#region D2DRelated

	[NotifyPropertyChanged(false)]
	public TokenItem[] Classes
	{
	    get
	    {
		  return _classes;
	    }
	    set
	    {
		  if (SetField(ref _classes, value)) Update();
	    }
	}
	public ICommand DeleteCommand { get; private set; }
	[NotifyPropertyChanged(false)]
	public string EventId
	{
	    get
	    {
		  return _eventId;
	    }
	    set
	    {
		  if (SetField(ref _eventId, value))
		 {
			// GenerateTitle writes the field directly, so Title raises no change notification of
			// its own; the Update that follows covers it.
			if (!_isTitleSet) GenerateTitle();
			Update();
		 }
	    }
	}
	public string Id
	{
	    get
	    {
		  return _id;
	    }
	    set
	    {
		  if (SetField(ref _id, value))
		  {
			Update();
		  }
	    }
	}

	public Element Source => _source;
	[NotifyPropertyChanged(false)]
	public string Title
	{
	    get
	    {
		  return _title;
	    }
	    set
	    {
		  // Trimming first makes "  " become "", which then falls back to the default title.
		  value = value?.Trim();
		  var defaultTitle = GetDefaultTitle();
		  if (string.IsNullOrEmpty(value))
		  {
			value = defaultTitle;
		  }
		  if (SetField(ref _title, value))
		  {
			Update();
			// Typing exactly the default text clears the flag, so later EventId changes keep
			// regenerating the title; if SetField reports no change, the flag is left as it was.
			_isTitleSet = _title != defaultTitle;
		  }
	    }
	}
	public string Type
	{
	    get { return Garvanex.Infrastructure.Tools.DxHtmlTools.AppendImageTag("", ImageType.Rule16) + " " + Resources.GarvanexPolylinelUiProperties_Type_Rule; }
	}
	public string ZoneId => _source.Id;

	internal VideoAnalyticsViewModel VideoAnalyticsViewModel
	{
	    get;
	    set;
	}
	#endregion

	#region IUiCommandsProvder Members

	public BindingList<UiCommand> UiCommands
	{
	    get;
	    private set;
	}
	#endregion

	#region IUiPropertiesProvider Members

	public IUiPropertiesProvider Owner => this;

	public void RaiseUpdated()
	{
	    OnUpdated();
	}
	protected virtual void OnUpdated()
	{
	    Updated?.Invoke(this, EventArgs.Empty);
	}

	public event EventHandler Updated;

	public void UpdateOwner()
	{
	}

	public bool Fix()
	{
	    // Returns the result of running all validation rules, so a blank title makes Fix return
	    // false.
	    return this.EnsureIsValid();
	}
	#endregion

	#region IUiProperies Members

	public IUiProperties GetUiProperties()
	{
	    return this;
	}
	#endregion

	#region Methods

	public void GenerateTitle()
	{
	    _isTitleSet = false;
	    _title = GetDefaultTitle();
	}

	private string GetDefaultTitle()
	{
	    // Source "Zone 1" with an event titled "Intrusion" gives "Zone 1 Intrusion"; an unknown
	    // event id gives "Zone 1 " with a trailing space.
	    return _source.Title + " " + Garvanex.Shell.Data.VideoAnalytics.EventId.Events.FirstOrDefault(x => x.Id == _eventId)?.Title;
	}
	#endregion
	}
}
