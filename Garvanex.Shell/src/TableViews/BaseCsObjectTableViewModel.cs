/*
 * An abstract table view model for rows that wrap server objects, giving subclasses ready-made
 * create, copy, edit, delete and enable/disable actions that they opt into through the Add...
 * methods. Each action's execute path either opens a dialog or sends an update through Utils. It
 * then refreshes the table and, after a dialog, selects the row with the returned id. Permission
 * checks go through Globals edit restrictions keyed by object type. Virtual hooks let subclasses
 * change the database type, dependency checking, the edit command, navigation and creation.
 */
using System.Linq;

namespace Garvanex.Shell.Views.TableViews
{
	public abstract class BaseCsObjectTableViewModel<T> : BaseTableViewModel<T>, Garvanex.Infrastructure.Bindings.IDeleteItems where T : class, IBaseCsObjectTableItem
	{
		/// <summary>
		/// Default edit command shared by every row; its can-execute check requires edit access to
		/// the row's object type.
		/// </summary>
		private readonly Garvanex.Infrastructure.Bindings.Commands.ICommand _editCommand;
		/// <summary>
		/// Read from the class's IdAttribute and null when there is none, which makes GetDialogId
		/// return null.
		/// </summary>
		private readonly string _typeId;
		/// <summary>
		/// Set while a delete is awaiting server calls so a second delete cannot start meanwhile.
		/// </summary>
		private bool _isExecuting;
		protected BaseCsObjectTableViewModel()
		{
			// If the class carries more than one IdAttribute, SingleOrDefault throws here.
			Garvanex.Infrastructure.Annotations.IdAttribute idAttribute = System.Linq.Enumerable.SingleOrDefault<Garvanex.Infrastructure.Annotations.IdAttribute>(Garvanex.Infrastructure.Extensions.ObjectExtensions.GetClassAttributes<Garvanex.Infrastructure.Annotations.IdAttribute>(this, false));
			this._typeId = ((idAttribute != null) ? idAttribute.Id : null);
			this._editCommand = new Garvanex.Infrastructure.Bindings.Commands.Generic.HardCommand<T>(new System.Action<T>(this.ExecuteEditCommand), new System.Func<T, bool>(this.CanExecuteEditCommand));
			// Two filters count rows flagged as created or updated, and each count is formatted
			// into a resource string.
			base.Filters.Add(new TableFilter<T>
			{
				GetIsVisible = ((T x) => x.IsCreated),
				ComposeText = ((int count) => string.Format(Garvanex.Shell.Properties.Resources.VersionableCsObjectTableViewModel_Filters_IsCreated_Format, count))
			});
			base.Filters.Add(new TableFilter<T>
			{
				GetIsVisible = ((T x) => x.IsUpdated),
				ComposeText = ((int count) => string.Format(Garvanex.Shell.Properties.Resources.VersionableCsObjectTableViewModel_Filters_IsUpdated_Format, count))
			});
			// Keeps the copy action's caption in step with whichever row is current.
			this.CurrentChanged += this.OnCurrentChanged;
		}
		private void OnCurrentChanged(object sender, System.EventArgs e)
		{
			// With no current row or no object, the caption stays as it was.
			if (base.Current?.CsObject == null)
			{
				return;
			}
			Garvanex.Data.CsObjectCreationParameters csObjectCreationParameters;
			if (!Garvanex.Shell.Data.ServerModelHelpers.TryGetCsObjectCreationParameters(this.Current.CsObject, out csObjectCreationParameters))
			{
				return;
			}
			// Matches by Tag, the marker AddDefaultCopyAction sets, so any action with this tag
			// gets the new text.
			foreach (UserAction current in from x in base.Actions
			where x.Tag as string == "CopyCurrentObject"
			select x)
			{
				current.Text = csObjectCreationParameters.CopyText;
			}
		}
		protected void AddDefaultCreateUserActions(CentralServer.CSObjectTypes csObjectTypes)
		{
			foreach (UserAction item in this.CreateDefaultCreateUserActions(csObjectTypes))
			{
				base.Actions.Add(item);
			}
		}
		protected void AddDefaultDeleteAction()
		{
			base.Actions.Add(new UserAction(new System.Action(this.ExecuteDeleteSelectedCommand), new System.Func<bool>(this.CanExecuteDeleteSelectedCommand))
			{
				ActionType = UserActionType.Delete
			});
		}
		protected UserAction AddDefaultEditAction()
		{
			UserAction userAction = new UserAction(new System.Action(this.ExecuteEditSelectedItemCommand), new System.Func<bool>(this.CanExecuteEditSelectedItemCommand))
			{
				ActionType = UserActionType.Edit,
				Text = Garvanex.Shell.Properties.Resources.ResourceTableViewModel_Actions_Edit
			};
			base.Actions.Add(userAction);
			return userAction;
		}
		protected UserAction AddDefaultCopyAction()
		{
			// The fixed "Copy" text is a placeholder that OnCurrentChanged replaces with the
			// current type's copy text.
			UserAction userAction = new UserAction(new System.Action(this.ExecuteCopyObjectCommand), new System.Func<bool>(this.CanExecuteCopyObjectCommand))
			{
				Text = "Copy",
				ActionType = UserActionType.Create,
				IsDefault = true,
				BindingOption = Garvanex.Infrastructure.Bindings.Commands.BindingOptions.Content,
				SortOrder = 100,
				Tag = "CopyCurrentObject"
			};
			base.Actions.Add(userAction);
			return userAction;
		}
		private void ExecuteCopyObjectCommand()
		{
			// The dialog gets a clone of the current object as its source; with no current row the
			// result is null and nothing opens.
			CentralServer.ICSObject iCSObject = (CentralServer.ICSObject)base.Current?.CsObject.Clone();
			if (iCSObject == null)
			{
				return;
			}
			Garvanex.Data.ResourceContext context = new Garvanex.Data.ResourceContext
			{
				Source = iCSObject
			};
			Garvanex.Shell.Views.DetailViews.CsObjectViewDialogResult result = Garvanex.Shell.Views.Common.Utils.CopyObject(context);
			this.ProcessResult(result);
		}
		private bool CanExecuteCopyObjectCommand()
		{
			CentralServer.ICSObject cSObject = base.Current?.CsObject;
			if (cSObject == null)
			{
				return false;
			}
			// Copying needs edit access to the object type first, then the type's own CanEditCopy
			// rule.
			if (!Globals.GetCsObjectEditRestriction(cSObject.ObjectType).CheckAccess())
			{
				return false;
			}
			return Garvanex.Shell.Data.ServerModelHelpers.GetCsObjectInfo(cSObject.GetType()).CanEditCopy(cSObject);
		}
		protected void AddDefaultEnableableActions()
		{
			// Enable and disable take sort orders 1000 and 1001, well after the copy action's 100,
			// so they stay adjacent.
			base.Actions.Add(new UserAction(new System.Action(this.ExecuteEnableCommand), new System.Func<bool>(this.CanExecuteEnableCommand))
			{
				Text = Garvanex.Shell.Properties.Resources.TableViewModel_Actions_Enable_Text,
				ActionType = UserActionType.Other,
				BindingOption = Garvanex.Infrastructure.Bindings.Commands.BindingOptions.Content,
				SortOrder = 1000
			});
			base.Actions.Add(new UserAction(new System.Action(this.ExecuteDisableCommand), new System.Func<bool>(this.CanExecuteDisableCommand))
			{
				Text = Garvanex.Shell.Properties.Resources.TableViewModel_Actions_Disable_Text,
				ActionType = UserActionType.Other,
				BindingOption = Garvanex.Infrastructure.Bindings.Commands.BindingOptions.Content,
				SortOrder = 1001
			});
		}
		protected virtual bool CanExecuteDeleteSelectedCommand()
		{
			// Requires at least one selected row, and a single system object or a row without edit
			// access disables delete for the whole selection.
			return base.SelectedCount != 0 && !System.Linq.Enumerable.Any<T>(this.GetSelectedItems(), (T x) => x.CsObject.IsSystemObject || !Globals.GetCsObjectEditRestriction(x.CsObject.ObjectType).CheckAccess());
		}
		protected virtual bool CanExecuteEditCommand(T o)
		{
			return o != null && Globals.GetCsObjectEditRestriction(o.CsObject.ObjectType).CheckAccess();
		}
		protected virtual bool CanExecuteEditSelectedItemCommand()
		{
			// Needs exactly one selected row; the edit command is looked up per item, so a
			// subclass override decides the final answer.
			if (base.SelectedCount != 1)
			{
				return false;
			}
			T selectedItem = System.Linq.Enumerable.SingleOrDefault<T>(this.GetSelectedItems());
			return this.GetEditCommandForItem(selectedItem).CanExecute(selectedItem);
		}
		protected override bool CanExecuteNavigateToItemCommand(object item)
		{
			// Accepts only rows of this table's type, which matches the cast that
			// ExecuteNavigateToItemCommand relies on.
			return item is T;
		}
		protected void ChangeView(ViewType viewType, System.Collections.Generic.IEnumerable<T> tableItems)
		{
			if (viewType == ViewType.None)
			{
				return;
			}
			Events.ViewChangeRequestedEventArgs viewChangeRequestedEventArgs = new Events.ViewChangeRequestedEventArgs();
			// Any listener can veto the switch by setting Cancel, in which case no ViewChanged
			// event is raised.
			Globals.Events.OnViewChangRequested(viewChangeRequestedEventArgs);
			if (viewChangeRequestedEventArgs.Cancel)
			{
				return;
			}
			// The new context keeps the current path and carries the objects of the given rows.
			TableViewContext context = new TableViewContext(base.Context.Path)
			{
				Resources = System.Linq.Enumerable.ToList<CentralServer.ICSObject>(from x in tableItems
				select x.CsObject)
			};
			Globals.Events.OnViewChanged(new Events.ViewChangedEventArgs(viewType, context));
		}
		/// <summary>
		/// An iterator, so actions are built only as the caller enumerates. No can-execute delegate
		/// is passed; each action instead receives the creation parameters' restrictions.
		/// </summary>
		protected System.Collections.Generic.IEnumerable<UserAction> CreateDefaultCreateUserActions(CentralServer.CSObjectTypes csObjectTypes)
		{
			System.Collections.Generic.IEnumerable<Garvanex.Data.CsObjectCreationParameters> csObjectCreationParameters = Garvanex.Shell.Data.ServerModelHelpers.GetCsObjectCreationParameters(csObjectTypes);
			foreach (Garvanex.Data.CsObjectCreationParameters parameters in csObjectCreationParameters)
			{
				UserAction action = new UserAction(delegate
				{
					// Each foreach iteration has its own parameters variable, so every action
					// creates its own object type.
					this.ExecuteCreateCsObjectCommand(parameters);
				}, null)
				{
					Text = parameters.Text,
					ActionType = UserActionType.Create,
					IsDefault = true,
					BindingOption = parameters.BindingOption
				};
				System.Collections.Generic.IEnumerable<Garvanex.Infrastructure.Bindings.Commands.IRestriction> restrictions = parameters.Restrictions;
				foreach (Garvanex.Infrastructure.Bindings.Commands.IRestriction restriction in restrictions)
				{
					action.Restrictions.Add(restriction);
				}
				yield return action;
			}
		}
		protected void ExecuteCreateCsObjectCommand(Garvanex.Data.CsObjectCreationParameters creationParameters)
		{
			// Returning false from the hook cancels creation before any dialog opens.
			if (!this.OnExecuteCreateCsObjectCommand(creationParameters))
			{
				return;
			}
			Garvanex.Data.ResourceContext resourceContext = new Garvanex.Data.ResourceContext
			{
				ParentGroup = base.Context.ParentGroup
			};
			// Lets a subclass fill in the context before the create dialog opens.
			this.OnResourceContext(resourceContext);
			Garvanex.Shell.Views.DetailViews.CsObjectViewDialogResult result = Garvanex.Shell.Views.Common.Utils.CreateCSObject(creationParameters, resourceContext);
			this.ProcessResult(result);
		}
		protected virtual void OnResourceContext(Garvanex.Data.ResourceContext context)
		{
		}

		protected async void ExecuteDeleteSelectedCommand()
		{
			// A call made while a delete is running returns silently.
			if (!this._isExecuting)
			{
				this._isExecuting = true;
				// Update runs after the flag is set and again after it is cleared, so both states
				// are published.
				this.Update();
				try
				{
					// The selection is captured before any await, so the Deleted event reports
					// exactly the rows that were sent, even if the selection changes meanwhile.
					System.Collections.Generic.IList<T> selectedItems = this.GetSelectedItems();
					CentralServer.UpdateRequest updateRequest = await Garvanex.Shell.Views.Common.Utils.CreateDeleteRequestWithDependenciesAsync((from x in selectedItems
					select x.CsObject).ToList<CentralServer.ICSObject>(), this.GetRequestDatabaseType(), this.CheckDependencies(), new System.Func<bool, string>(this.GetDeletionDialogId), default(System.Threading.CancellationToken));
					// A null request ends the delete without sending an update.
					if (updateRequest != null)
					{
						CentralServer.UpdateResult updateResult = await Garvanex.Shell.Views.Common.Utils.UpdateObjectsAsync(updateRequest, this.GetRequestDatabaseType(), System.Threading.CancellationToken.None);
						// Deleted is raised and the table refreshed only on Success; a null result
						// or any other error code leaves the table as it was.
						if (updateResult != null && updateResult.ErrorCode == CentralServer.ErrorCode.Success)
						{
							this.OnDeleted(new Garvanex.Infrastructure.Bindings.DeleteEventArgs(selectedItems.ToList<T>()));
							await this.RefreshAsync(default(System.Threading.CancellationToken));
						}
					}
				}
				finally
				{
					// Runs even when an awaited call throws, so the guard is always released.
					this._isExecuting = false;
					this.Update();
				}
			}
		}
		protected virtual bool CheckDependencies()
		{
			// Dependencies are checked only for the Default database; overriding
			// GetRequestDatabaseType changes this too.
			return this.GetRequestDatabaseType() == CentralServer.DatabaseType.Default;
		}
		protected virtual void ExecuteEditSelectedItemCommand()
		{
			// SingleOrDefault throws if more than one row is selected;
			// CanExecuteEditSelectedItemCommand allows only exactly one.
			T selectedItem = System.Linq.Enumerable.SingleOrDefault<T>(this.GetSelectedItems());
			this.GetEditCommandForItem(selectedItem).Execute(selectedItem);
		}
		protected override void ExecuteNavigateToItemCommand(object item)
		{
			T tableItem = item as T;
			if (tableItem == null)
			{
				throw new System.Exception("Unexpected Type");
			}
			// A subclass-chosen view wins; ViewType.None falls back to the row's edit command.
			ViewType viewTypeForItem = this.GetViewTypeForItem(tableItem);
			if (viewTypeForItem != ViewType.None)
			{
				this.ChangeView(viewTypeForItem, new T[]
				{
					tableItem
				});
				return;
			}
			this.GetEditCommandForItem(tableItem).Execute(tableItem);
		}
		protected virtual string GetDeletionDialogId(bool hasDeps)
		{
			// hasDeps is ignored here; with a type id of "Alpha" the result is
			// "Alpha.RemoveItems".
			return this.GetDialogId("RemoveItems");
		}
		protected virtual CentralServer.DatabaseType GetRequestDatabaseType()
		{
			return CentralServer.DatabaseType.Default;
		}
		protected virtual ViewType GetViewTypeForItem(T item)
		{
			return ViewType.None;
		}
		protected virtual Garvanex.Infrastructure.Bindings.Commands.ICommand GetEditCommandForItem(T item)
		{
			return this._editCommand;
		}
		protected virtual bool OnExecuteCreateCsObjectCommand(Garvanex.Data.CsObjectCreationParameters creationParameters)
		{
			return true;
		}
		protected async void ProcessResult(Garvanex.Shell.Views.DetailViews.CsObjectViewDialogResult result)
		{
			// The && short-circuits, so nothing is refreshed unless the dialog was applied, and
			// focus moves only if RefreshAsync returns true.
			if (result.IsApplied && await this.RefreshAsync(default(System.Threading.CancellationToken)))
			{
				this.SetFocusedItemTask(result.Id);
			}
		}
		protected void SetFocusedItemTask(int id)
		{
			// Only visible rows are matched, so a row hidden by a filter is not selected; all
			// matches are selected and the first becomes Current.
			System.Collections.Generic.List<T> list = (from x in base.Items
			where x.Id == id && x.IsVisible
			select x).ToList<T>();
			if (list.Count == 0)
			{
				return;
			}
			this.SetSelectedItems(list);
			this.Current = list.First<T>();
		}
		private bool CanExecuteDisableCommand()
		{
			// Enabled while at least one selected object is enableable and currently enabled.
			return System.Linq.Enumerable.Any<T>(this.GetSelectedItems(), delegate(T x)
			{
                CentralServer.IEnableable iEnableable = x.CsObject as CentralServer.IEnableable;
				return iEnableable != null && iEnableable.IsEnabled;
			});
		}
		private bool CanExecuteEnableCommand()
		{
			return System.Linq.Enumerable.Any<T>(this.GetSelectedItems(), delegate(T x)
			{
                CentralServer.IEnableable iEnableable = x.CsObject as CentralServer.IEnableable;
				return iEnableable != null && !iEnableable.IsEnabled;
			});
		}
		private async void ExecuteDisableCommand()
		{
			// Sends clones of only the enabled objects with false, and refreshes when
			// UpdateEnabled reports true.
			if (Garvanex.Shell.Views.Common.Utils.UpdateEnabled(from x in this.GetSelectedItems()
			where x.CsObject is CentralServer.IEnableable && (x.CsObject as CentralServer.IEnableable).IsEnabled
			select (CentralServer.ICSObject)((System.ICloneable)x.CsObject).Clone(), false))
			{
				await this.RefreshAsync(default(System.Threading.CancellationToken));
			}
		}
		private async void ExecuteEditCommand(T o)
		{
			// The dialog receives the row's object itself, and the table refreshes only when the
			// edit was applied.
			if (Garvanex.Shell.Views.Common.Utils.EditCSObject(o.CsObject, null, null).IsApplied)
			{
				await this.RefreshAsync(default(System.Threading.CancellationToken));
			}
		}
		private async void ExecuteEnableCommand()
		{
			// Mirrors disable: clones of only the disabled objects are sent with true.
			if (Garvanex.Shell.Views.Common.Utils.UpdateEnabled(from x in this.GetSelectedItems()
			where x.CsObject is CentralServer.IEnableable && !(x.CsObject as CentralServer.IEnableable).IsEnabled
			select (CentralServer.ICSObject)((System.ICloneable)x.CsObject).Clone(), true))
			{
				await this.RefreshAsync(default(System.Threading.CancellationToken));
			}
		}
		private string GetDialogId([Garvanex.Infrastructure.Annotations.NotNull] string id)
		{
			// Without a type id there is no dialog id, whatever id is passed.
			if (this._typeId == null)
			{
				return null;
			}
			return this._typeId + "." + id;
		}
		public event System.EventHandler<Garvanex.Infrastructure.Bindings.DeleteEventArgs> Deleted;
		protected virtual void OnDeleted(Garvanex.Infrastructure.Bindings.DeleteEventArgs e)
		{
			// The local copy keeps the handler from turning null between the check and the call.
			System.EventHandler<Garvanex.Infrastructure.Bindings.DeleteEventArgs> deleted = this.Deleted;
			if (deleted == null)
			{
				return;
			}
			deleted(this, e);
		}
    }
}
