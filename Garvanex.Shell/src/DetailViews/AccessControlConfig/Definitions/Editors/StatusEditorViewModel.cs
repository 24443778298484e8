/*
 * Edits one status entry of an access-control definition. Assigning Item copies its status into
 * the editor's fields through Read. Every change to Severity, CustomTitle or IsVisibleInMonitor
 * that alters the value runs ApplyCommand at once. Apply validates, writes the fields back to the
 * item, raises Saved and reads the item again, which resets change tracking. Cancel only raises
 * Cancelled.
 */
namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors {

	using System;
	using Controls;
	using Garvanex.Infrastructure.Annotations;
	using Garvanex.Infrastructure.Bindings;
	using Garvanex.Infrastructure.Bindings.Commands;
	using Garvanex.Infrastructure.Extensions;
	using Garvanex.Infrastructure.Utililities;

	[View(typeof(StatusEditorView), Cache = true)]
	public class StatusEditorViewModel : ChangeableViewModel, IItemEditorViewModel {
		string _customTitle;
		bool _isVisibleInMonitor;
		Item.StatusItem _item;
		CentralServer.AccessControlSeverities _severity;

		public StatusEditorViewModel(DefinitionsPageViewModel parent) {
			Parent = parent;

			this.ApplyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
			this.CancelCommand = new HardCommand(ExecuteCancelCommand, null);
		}

		[NotifyPropertyChanged(false)]
		public CentralServer.ResourceType ResourceType {
			// Item must be set before this is read, because _item is null until then.
			get { return _item.Status.Type; }
		}

		public DefinitionsPageViewModel Parent { get; }

		public ICommand ApplyCommand { get; }
		public ICommand CancelCommand { get; }

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsNew { get; }

		[NotifyPropertyChanged(false)]
		[TrackChanges]
		public CentralServer.AccessControlSeverities Severity {
			get {
				return _severity;
			}
			set {
				// When SetField2 reports no change, nothing is saved; otherwise the edit is saved
				// immediately rather than waiting for an explicit apply.
				if (!base.SetField2(ref _severity, value)) return;
				this.ApplyCommand.Execute(null);
			}
		}

		[NotifyPropertyChanged(false)]
		public string DefaultTitle { get; private set; }

		[NotifyPropertyChanged(false)]
		public string Token { get; private set; }

		[NotifyPropertyChanged(false)]
		[TrackChanges]
		public string CustomTitle {
			get { return _customTitle; }
			set {
				if(!base.SetField2(ref _customTitle, value)) return;
				this.ApplyCommand.Execute(null);
			}
		}

		[NotifyPropertyChanged(false)]
		[TrackChanges]
		public bool IsVisibleInMonitor {
			get { return _isVisibleInMonitor; }
			set {
				if (!base.SetField2(ref _isVisibleInMonitor, value)) return;
				this.ApplyCommand.Execute(null);
			}
		}

		protected virtual void OnCancelled() {
			Cancelled?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void OnSaved() {
			Saved?.Invoke(this, EventArgs.Empty);
		}

		bool CanExecuteApplyCommand() {
			return base.IsChanged;
		}

		void ExecuteApplyCommand() {
			// If validation fails, the item is left untouched and only the validation error is
			// raised.
			if(base.Validate()) {
				this.Save();
				return;
			}

			base.RaiseValidationError();
		}

		void ExecuteCancelCommand() {
			this.OnCancelled();
		}

		void Read() {
			using(new UpdateScope(this, UpdateScope.Mode.Grouped)) {
				var i = _item;

				this.Token = i.Status.Token;
				// The backing fields are set directly so that loading does not go through the
				// setters, which would trigger an apply.
				_customTitle = i.Status.CustomTitle;
				this.DefaultTitle = i.GetDefaultDisplayTitle();
				_isVisibleInMonitor = i.Status.Flags.HasFlag(CentralServer.SecurityStatusFlags.VisibleInMonitor);
				_severity = i.Status.Severity;

				// The loaded values become the baseline, so IsChanged is false right after a read
				// or a save.
				base.ResetChanges();

				this.UpdateState();
				this.NotifyProperties(true);
			}
		}

		void Save() {
			var i = _item;
			// A null title is stored as an empty string, and surrounding whitespace is dropped, so
			// "  Door  " becomes "Door".
			i.Status.CustomTitle = (this.CustomTitle?.Trim() ?? String.Empty);
			// Sets or clears the VisibleInMonitor bit to match the editor value.
			i.Status.Flags = i.Status.Flags.SetFlag(CentralServer.SecurityStatusFlags.VisibleInMonitor, this.IsVisibleInMonitor);
			i.Status.Severity = this.Severity;

			this.OnSaved();
			// Reading again shows the trimmed title and clears the tracked changes.
			this.Read();
		}

		public event EventHandler Cancelled;
		public event EventHandler Saved;

		[UsedImplicitly]
		public Item Item {
			get { return _item; }
			set {
				// A value that is not a StatusItem fails the cast, and null throws
				// InvalidOperationException.
				_item = (Item.StatusItem)value ?? throw new InvalidOperationException();
				this.Read();
			}
		}
	}
}
