/*
 * Runs a three-step setup wizard: device and channel discovery, user and user-group entry, and
 * event-action rules. Each step is a delegate that returns a WizardStepResult, and a permission
 * restriction guards it. The two editing steps each load Vms objects into a new local data set and
 * hand that same set to dialogs that edit it. They then build one update request from it, send it,
 * and count the new rows for the completion text.
 */
namespace Garvanex.Shell.Views.Wizards.InitialSetup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using CentralServer;
	using Garvanex.Controls;
	using Garvanex.Infrastructure.Bindings.Commands;
	using Garvanex.Shell.Helpers;
	using Garvanex.Shell.Properties;
	using Garvanex.Shell.Views.TableViews;
	using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery;
	using Garvanex.Shell.Views.Wizards.InitialSetup.EventsActions;
	using Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups;
	using Garvanex.Shell.Views.Wizards.InitialSetup.Users;
	using Garvanex.Shell.Views.Wizards.Utils;

	public class SmallBusinessWizardViewModel : WizardViewModel
	{
		public SmallBusinessWizardViewModel()
		{
			Caption = Resources.SmallBusinessWizardViewModel_Caption.ToUi();
			Description = string.Join(global::System.Environment.NewLine, Resources.SmallBusinessWizardViewModel_Description_Line1, Resources.SmallBusinessWizardViewModel_Description_Line2).ToUi();
			StepsDescription = Resources.SmallBusinessWizardViewModel_StepsDescription.ToUi();
			// stepNumber is pre-incremented inside each caption, so the entries are numbered 1, 2
			// and 3 in list order; moving an entry renumbers it.
			var stepNumber = 0;
			WizardViewModelSteps = new List<WizardStepViewModel>
			{
				new WizardStepViewModel(this)
				{
					Image = ImageHelper.GetImage32(ImageType.Device),
	                Caption = string.Format(Resources.SmallBusinessWizardViewModel_WizardViewModelSteps_Caption_Step_Format, ++stepNumber, Resources.SmallBusinessWizardViewModel_Device_Caption),
	                DefaultDescription = Resources.SmallBusinessWizardViewModel_Device_DefaultDescription,
	                ActionDescription = Resources.SmallBusinessWizardViewModel_Device_ActionDescription,
	                ExecuteDelegate = ExecuteDeviceAndChannelsStep,
	                Restriction = new CombinedRestriction(new UserPermissionsRestriction(AdminPermissions.DeviceManagement, AdminPermissions.ChannelAndCameraManagement)),
				},
				new WizardStepViewModel(this)
				{
					Image = ImageHelper.GetImage32(ImageType.User),
	                Caption = string.Format(Resources.SmallBusinessWizardViewModel_WizardViewModelSteps_Caption_Step_Format, ++stepNumber, Resources.SmallBusinessWizardViewModel_User_Caption),
	                DefaultDescription = Resources.SmallBusinessWizardViewModel_User_DefaultDescription,
	                ActionDescription = Resources.SmallBusinessWizardViewModel_User_ActionDescription,
	                ExecuteDelegate = ExecuteUsersStep,
	                Restriction = new UserPermissionsRestriction(AdminPermissions.UserCreation),
				},
				new WizardStepViewModel(this)
				{
					Image = ImageHelper.GetImage32(ImageType.EventAction),
	                Caption = string.Format(Resources.SmallBusinessWizardViewModel_WizardViewModelSteps_Caption_Step_Format, ++stepNumber, Resources.SmallBusinessWizardViewModel_EventsActions_Caption),
	                DefaultDescription = Resources.SmallBusinessWizardViewModel_EventsActions_DefaultDescription,
	                ActionDescription = Resources.SmallBusinessWizardViewModel_EventsActions_ActionDescription,
	                ExecuteDelegate = ExecuteEventsActionsStep,
	                Restriction = new UserPermissionsRestriction(AdminPermissions.RuleConfigurationManagement),
				},
			};
		}

		private WizardStepResult ExecuteDeviceAndChannelsStep(WizardStepViewModel step)
		{
			DeviceAutoDiscoveryResult result = Garvanex.Shell.Views.Common.Utils.PerformDeviceAutodiscovery();
			// The discovery result is cast to bool to pick the outcome. If true, the step is
			// Completed and its text carries the device and channel counts; otherwise it is
			// Cancelled, which lets the step runner offer a skip.
			return (bool)result ? WizardStepResult.Completed(string.Format(Resources.SmallBusinessWizardViewModel_ExecuteDeviceAndChannelsStep_Completed_Format, result.DevicesCount, result.ChannelCount)) : WizardStepResult.Cancelled();
		}

		/// <summary>
		/// Both the user-group wizard and the user wizard get the same dataSet, so groups entered
		/// in the first are present in the second. Nothing is sent to the server until both dialogs
		/// have succeeded.
		/// </summary>
		private WizardStepResult ExecuteUsersStep(WizardStepViewModel step)
		{
			// Read data

			var dataSet = new Garvanex.Data.Local.CsObjectDataSet();
			// Only User objects are requested here; the reply is merged into the local data set by
			// UpdateDataSet.
			var userDataSet = Globals.CurrentSession.DataReader.GetData(
				new List<CentralServer.CSObjectTypes>
				{
					CentralServer.CSObjectTypes.User,
				},
				CentralServer.DatabaseType.Vms);

			this.UpdateDataSet(dataSet, userDataSet);

			// Ask if user want to fill user groups
			var questionResult = Garvanex.Infrastructure.Bindings.DialogUtils.ShowQuestion(Resources.SmallBusinessWizardViewModel_ExecuteUsersStep_Question, true, new Garvanex.Views.GarvanexSimpleInfoViewModel(Resources.SmallBusinessWizardViewModel_ExecuteUsersStep_VM_Question, ImageType.User, Resources.SmallBusinessWizardViewModel_ExecuteUsersStep_VM_Heading, Resources.SmallBusinessWizardViewModel_ExecuteUsersStep_VM_Text, ""));
			// Cancel returns Default, whose state is Unknown rather than Cancelled. The step
			// runner therefore shows no skip question, and the step's text falls back to its
			// DefaultDescription.
			if (global::System.Windows.Forms.DialogResult.Cancel == questionResult)
			{
				return WizardStepResult.Default();
			}

			// Only Yes opens the user-group wizard; No goes straight to the users wizard.
			if (global::System.Windows.Forms.DialogResult.Yes == questionResult)
			{
				using (var view = new UserGroupWizardView()
				{
					ViewModel = new UserGroupWizardDialogViewModel
					{
						MultiPageViewModel = new UserGroupWizardViewModel(dataSet),
	                }
				})
				{
					if (!Garvanex.Infrastructure.Bindings.DialogUtils.ShowDialogView(view).IsSuccess)
					{
						// Leaving the group wizard without success cancels the step before any
						// update request is built, so no group edits reach the server.
						return WizardStepResult.Cancelled();
					}
				}
			}

            // Fill users
			using (var view = new UserWizardView
			{
				ViewModel = new UserWizardDialogViewModel
				{
					MultiPageViewModel = new UserWizardViewModel(dataSet),
				}
			})
			{
				if (!Garvanex.Infrastructure.Bindings.DialogUtils.ShowDialogView(view))
				{
					return WizardStepResult.Cancelled();
				}

				// Save updated data

				var updateRequest = new CentralServer.UpdateRequest();

				// The update request is filled from the changes held in the same dataSet that both
				// dialogs edited.
				this.UpdateUpdateRequest(dataSet, updateRequest);

				var updateResult = Garvanex.Shell.Views.Common.Utils.UpdateObjects(updateRequest, CentralServer.DatabaseType.Vms);
				// A null reply and any nonzero ErrorCode are both treated as failure, and the
				// counts below are not computed.
				if (updateResult is null || updateResult.ErrorCode != 0)
				{
					return WizardStepResult.Failed();
				}

				// Rows are counted as added when IsNew holds for their CsObject. For example, 1
				// new group and 3 new users put 1 and 3, in that order, into the completion
				// format.
				var userGroupsAdded = 0;
				foreach (var row in dataSet.UserGroups)
				{
					if (Garvanex.Data.ServerDataExtensions.IsNew(row.CsObject))
					{
						userGroupsAdded++;
					}
				}

				var usersAdded = 0;
				foreach (var row in dataSet.Users)
				{
					if (Garvanex.Data.ServerDataExtensions.IsNew(row.CsObject))
					{
						usersAdded++;
					}
				}
				return WizardStepResult.Completed(string.Format(Resources.SmallBusinessWizardViewModel_ExecuteUsersStep_Completed_Format, userGroupsAdded, usersAdded));
			}
		}

		/// <summary>
		/// Loads input devices, devices, users, rules, event selector groups and server groups into
		/// one data set. It shows the events/actions wizard on that set, saves the changes, and can
		/// then open the rule configurator.
		/// </summary>
		private WizardStepResult ExecuteEventsActionsStep(WizardStepViewModel step)
		{
			// Init
			var dataSet = new Garvanex.Data.Local.CsObjectDataSet();
			var loadResult = Globals.CurrentSession.DataReader.GetData(
				new List<CentralServer.CSObjectTypes>
				{
					CentralServer.CSObjectTypes.InputDevice,
					CentralServer.CSObjectTypes.Device,
					CentralServer.CSObjectTypes.User,
					CentralServer.CSObjectTypes.EventActionRule,
					CentralServer.CSObjectTypes.EventSelectorGroup,
					CentralServer.CSObjectTypes.ServerGroup,
				},
				CentralServer.DatabaseType.Vms);
			UpdateDataSet(dataSet, loadResult);

			// Show 
			using (var eventsActionsWizardView = new EventsActionsWizardView
			{
				ViewModel = new EventsActionsWizardViewModel(dataSet),
			})
			{
				// The cast throws InvalidCastException if the dialog returns another result type;
				// the step runner catches that and marks the step Failed. The cast result serves
				// both as a success flag and as the source of IsOpenConfigurator.
				var viewDialogResult = (EventActionsWizardViewDialogResult)Garvanex.Infrastructure.Bindings.DialogUtils.ShowDialogView(eventsActionsWizardView);
				if (!viewDialogResult)
				{
					return WizardStepResult.Cancelled();
				}

				// Update
				var updateRequest = new CentralServer.UpdateRequest();
				this.UpdateUpdateRequest(dataSet, updateRequest);

				var updateResult = Garvanex.Shell.Views.Common.Utils.UpdateObjects(updateRequest, CentralServer.DatabaseType.Vms);
				if (updateResult is null || updateResult.ErrorCode != 0)
				{
					return WizardStepResult.Failed();
				}

				// The configurator opens only after a successful save, and only when
				// dataSet.Servers has a row; it uses the first server's Id.
				if (viewDialogResult.IsOpenConfigurator)
				{
					var server = dataSet.Servers.FirstOrDefault();
					if (server != null)
					{
						Garvanex.Shell.Views.Common.Utils.OpenRuleConfigurator(server.CsObject.Id);
					}
				}

				// The completion text counts only the event-action rules whose CsObject is new
				// after the save.
				return WizardStepResult.Completed(string.Format(Resources.SmallBusinessWizardViewModel_ExecuteEventsActionsStep_Completed_Format,
					dataSet.EventActionRules.Select(x => x.CsObject).Count(x => Garvanex.Data.ServerDataExtensions.IsNew(x))));
			}
		}
	}
}
