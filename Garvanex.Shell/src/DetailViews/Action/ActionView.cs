/*
 * Hosts the editor for one action, backed by an ActionViewModel, with a detail editor picked by
 * action type. The constructor fills the inherited ViewInfos table with 33 entries keyed by
 * PageViewType, each holding a label, an icon and two factories: one creates a detail view model,
 * the other wraps a new detail view around a given view model. Binding subscribes to the view
 * model's PropertyChanged and unbinding removes it. When ActionType changes, SetDefaultFocus looks
 * up ActiveViewType in ViewInfos and focuses that entry's view. The constructor attaches handlers,
 * fills the table, then assigns the view model.
 */
using System;
using Garvanex.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    public partial class ActionView : CsObjectView
    {
        /// <summary>
        /// All setup here is per instance: each ActionView builds its own 33-entry table and its
        /// own ActionViewModel. Two keys, ActivateRecordingProfileAction and
        /// ActivateSubstreamRecordingProfileAction, share one view class, and four keys share
        /// AccessControlActionDetailView. The table therefore creates 29 distinct view classes for
        /// its 33 entries.
        /// </summary>
        public ActionView()
        {
            // InitializeComponent runs first so the controls built by the designer part of this
            // partial class exist before any handler or view model can reach the view.
            InitializeComponent();
            // These handlers are attached before any view model is assigned, so the first binding
            // is also seen.
            ViewModelBinding += new EventHandler(ActionView_ViewModelBinding);
            // Both handlers cast ViewModel to ActionViewModel without a check, so every view model
            // bound to this view has to be an ActionViewModel or derive from it. Unlike
            // SetDefaultFocus, neither handler has a try around its cast.
            ViewModelUnbinding += new EventHandler(ActionView_ViewModelUnbinding);

            // ViewInfos maps each PageViewType to a pair of factories. ViewModelGenerator creates
            // a new detail view model, and ViewGenerator wraps a new detail view around the view
            // model it is given. Each PageViewType is registered once in this constructor.
            ViewInfos.Add(PageViewType.UnknownAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    // ViewWrapper carries the detail view together with its caption. Every entry
                    // below builds it the same way: zero margin, the view model given to the
                    // generator, and a caption from the shell resources.
                    var result = new Garvanex.Views.ViewWrapper();
                    // In the object initializer the parameterless constructor runs first, then
                    // Margin is set, then ViewModel, so the detail view gets its view model only
                    // after it is constructed. Each call of this lambda builds a new view and
                    // wrapper. Nothing is cached, so two calls with the same vm give two distinct
                    // views sharing that view model.
                    result.View = new UnknownActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    // In this entry Text and Caption use the same ActionView_Str_Details resource,
                    // so the entry's label and the wrapper's caption show the same string.
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    // The wrapper is only returned, not shown or added to this control; placing it
                    // is up to the code that calls ViewGenerator.
                    return result;
                },
                ViewModelGenerator = () => new UnknownActionDetailViewModel()
            });

            // The entries from here on repeat the same shape. In each one only the key, the view
            // class and the view model class change, apart from the cases noted below: a different
            // caption resource, a shared view class, a constructor argument or a nested view model
            // class.
            ViewInfos.Add(PageViewType.WriteToApplicationLogAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new WriteToApplicationLogActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new WriteToApplicationLogActionDetailViewModel()
            });
            
            // Application log and audit log actions use separate view and view model classes, so a
            // field added to one editor does not appear in the other.
            ViewInfos.Add(PageViewType.WriteToAuditLogAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new WriteToAuditLogActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new WriteToAuditLogActionDetailViewModel()
            });
            
            // This entry and the next are the only ones whose ViewModelGenerator passes a
            // constructor argument, an ActionTypes value. Every other factory in the table calls a
            // parameterless constructor.
            ViewInfos.Add(PageViewType.ActivateRecordingProfileAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    // The substream entry below also creates
                    // ActivateRecordingProfileActionDetailView, with the same margin and caption.
                    result.View = new ActivateRecordingProfileActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ActivateRecordingProfileActionDetailViewModel(ActionTypes.ActivateRecordingProfile)
            });

            // The substream variant reuses ActivateRecordingProfileActionDetailView. Only the view
            // model differs, because it is built with
            // ActionTypes.ActivateSubstreamRecordingProfile instead of
            // ActionTypes.ActivateRecordingProfile as in the entry above. A change to that view
            // therefore affects both action types.
            ViewInfos.Add(PageViewType.ActivateSubstreamRecordingProfileAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ActivateRecordingProfileActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ActivateRecordingProfileActionDetailViewModel(ActionTypes.ActivateSubstreamRecordingProfile)
            });
            
            ViewInfos.Add(PageViewType.SendMailAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new SendMailActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new SendMailActionDetailViewModel()
            });

            // The view model class is SendMailAndSnapshotDetailViewModel, without "Action" in its
            // name, unlike the view class it is paired with.
            ViewInfos.Add(PageViewType.SendMailAndSnapshotAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    // The snapshot variant gets its own view class and does not reuse
                    // SendMailActionDetailView from the entry above.
                    result.View = new SendMailAndSnapshotActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new SendMailAndSnapshotDetailViewModel()
            });

            ViewInfos.Add(PageViewType.SendSmsAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new SendSmsActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new SendSmsActionDetailViewModel()
            });
            
            ViewInfos.Add(PageViewType.RunProgramAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new RunProgramActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new RunProgramActionDetailViewModel()
            });
            
            // PTZ preset and PTZ tour are separate keys, and each has its own view and view model
            // pair.
            ViewInfos.Add(PageViewType.ActivatePtzPresetAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ActivatePtzPresetActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ActivatePtzPresetActionDetailViewModel()
            });
            
            ViewInfos.Add(PageViewType.ActivatePtzTourAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ActivatePtzTourActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ActivatePtzTourActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.ControlDigitalOutputAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ControlDigitalOutputActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ControlDigitalOutputActionDetailViewModel()
            });
            
            ViewInfos.Add(PageViewType.PopupObjectAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new PopupObjectActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new PopupObjectActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.HighlightOnMapAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    // The spaces inside the braces are layout only. This initializer builds the
                    // view exactly as the entries written without them do.
                    result.View = new HighlightOnMapActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new HighlightOnMapActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.SendHttpRequestAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new SendHttpRequestActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new SendHttpRequestActionDetailViewModel()
            });
            
            ViewInfos.Add(PageViewType.SnmpTrapAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new SnmpTrapActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new SnmpTrapActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.CreateBookmarkAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    // The empty parentheses before the initializer are optional in C#. The view is
                    // built with the same parameterless constructor as in the other entries.
                    result.View = new CreateBookmarkActionDetailView(){Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new CreateBookmarkActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.SendEventToClientAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new SendEventToClientActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new SendEventToClientActionDetailViewModel()
            });
            
            ViewInfos.Add(PageViewType.ExternalServiceAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ExternalServiceActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ExternalServiceActionDetailViewModel()
            });
            
            ViewInfos.Add(PageViewType.ExportSnapshotAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ExportSnapshotActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ExportSnapshotActionDetailViewModel()
            });
            
            ViewInfos.Add(PageViewType.StartAudioOutputAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new StartAudioOutputActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new StartAudioOutputActionDetailViewModel()
            });

            // Starting and stopping audio output use two distinct view and view model classes,
            // unlike the recording-profile pair above, which shares one view class.
            ViewInfos.Add(PageViewType.StopAudioOutputAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new StopAudioOutputActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new StopAudioOutputActionDetailViewModel()
            });
            
            ViewInfos.Add(PageViewType.BolidOrionAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new BolidOrionActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new BolidOrionActionDetailViewModel()
            });

            // This entry, the next three and DefaultAction take Text from EventView_Text and
            // Caption from EventView_Caption instead of ActionView_Str_Details. These five keys
            // are the only ones whose label and caption come from two different resources, so
            // editing ActionView_Str_Details leaves them unchanged.
            ViewInfos.Add(PageViewType.OpcClientAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.EventView_Text,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new OpcClientActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.EventView_Caption;
                    return result;
                },
                ViewModelGenerator = () => new OpcClientActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.ChannelAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.EventView_Text,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ChannelActionDetailView{Margin = new System.Windows.Forms.Padding(0), ViewModel = vm};
                    result.Caption = Shell.Properties.Resources.EventView_Caption;
                    return result;
                },
                ViewModelGenerator = () => new ChannelActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.MqttClientAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.EventView_Text,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new MqttClientActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.EventView_Caption;
                    return result;
                },
                ViewModelGenerator = () => new MqttClientActionDetailViewModel()
            });

            // Modbus is the last of the four client entries that use the EventView resources. The
            // access control group after it goes back to ActionView_Str_Details.
            ViewInfos.Add(PageViewType.ModbusClientAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.EventView_Text,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ModbusClientActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.EventView_Caption;
                    return result;
                },
                ViewModelGenerator = () => new ModbusClientActionDetailViewModel()
            });

            // The access control entries from here on share AccessControlActionDetailView, but for
            // the door, which has its own page. The security-item actions take their view models
            // from ManageAccessControlSecurityItemActionDetailViewModel, so changes to the shared
            // view must suit all of them.
            ViewInfos.Add(PageViewType.AccessControlAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    // AccessControlAction pairs the shared view with its own
                    // AccessControlActionDetailViewModel, not one of the nested security-item
                    // classes used by the partition, zone and output entries.
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new AccessControlActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new AccessControlActionDetailViewModel()
            });

            // The door action is the one access control key with its own view class,
            // ManageAccessControlDoorActionDetailView, and its own top-level view model class.
            ViewInfos.Add(PageViewType.ManageAccessControlDoorAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new ManageAccessControlDoorActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ManageAccessControlDoorActionDetailViewModel()
            });

            // The partition, zone and output view models are nested classes inside
            // ManageAccessControlSecurityItemActionDetailViewModel. For example, for
            // ManageAccessControlZoneAction the view model factory returns a new
            // ManageAccessControlZoneActionDetailViewModel. The view factory then puts it into a
            // new AccessControlActionDetailView, the same class that shows the partition and
            // output view models.
            ViewInfos.Add(PageViewType.ManageAccessControlPartitionAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new AccessControlActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ManageAccessControlSecurityItemActionDetailViewModel.ManageAccessControlPartitionActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.ManageAccessControlZoneAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new AccessControlActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ManageAccessControlSecurityItemActionDetailViewModel.ManageAccessControlZoneActionDetailViewModel()
            });

            ViewInfos.Add(PageViewType.ManageAccessControlOutputAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.ActionView_Str_Details,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new AccessControlActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.ActionView_Str_Details;
                    return result;
                },
                ViewModelGenerator = () => new ManageAccessControlSecurityItemActionDetailViewModel.ManageAccessControlOutputActionDetailViewModel()
            });
            // DefaultAction is registered last. It is also needed by the ActiveViewType lookup in
            // SetDefaultFocus whenever the view model reports this type.
            ViewInfos.Add(PageViewType.DefaultAction, new ViewInfo
            {
                Text = Shell.Properties.Resources.EventView_Text,
                ImageType = ImageType.UserDefaultGroupDetails,
                ViewGenerator = (vm) =>
                {
                    // Nothing in this file sends keys without an entry to this one. A lookup of a
                    // missing key in SetDefaultFocus throws, and the exception is swallowed there,
                    // with no fallback to DefaultAction.
                    var result = new Garvanex.Views.ViewWrapper();
                    result.View = new DefaultActionDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm };
                    result.Caption = Shell.Properties.Resources.EventView_Caption;
                    return result;
                },
                ViewModelGenerator = () => new DefaultActionDetailViewModel()
            });

            // The view model is assigned last, after the handlers are attached and ViewInfos is
            // filled. That way any binding raised by the assignment finds both the handler and the
            // entry SetDefaultFocus looks up.
            ViewModel = new ActionViewModel();
        }

        /// <summary>
        /// This mirrors the subscription in ActionView_ViewModelBinding. Without it, a view model
        /// that is replaced would keep a reference to this view, and its ActionType changes would
        /// keep moving focus here. The cast assumes ViewModel is still an ActionViewModel at
        /// unbinding time.
        /// </summary>
        private void ActionView_ViewModelUnbinding(object sender, EventArgs e)
        {
            ((ActionViewModel)ViewModel).PropertyChanged -= Vm_PropertyChanged;
        }

        /// <summary>
        /// The handler is attached on every binding, so each bound ActionViewModel gets exactly one
        /// subscription as long as every binding is paired with an unbinding.
        /// </summary>
        private void ActionView_ViewModelBinding(object sender, EventArgs e)
        {
            ((ActionViewModel)ViewModel).PropertyChanged += Vm_PropertyChanged;

            // Moving focus here means a newly bound action opens with its detail editor focused,
            // not only after the user changes the action type.
            SetDefaultFocus();
        }

        /// <summary>
        /// The sender is not read. SetDefaultFocus uses this view's current ViewModel, which is the
        /// sender as long as unbinding removed the handler from the previous view model. A null or
        /// empty PropertyName, which by the INotifyPropertyChanged convention means all properties
        /// changed, does not equal the name checked here and is ignored.
        /// </summary>
        private void Vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of ActionType swaps the detail editor, so all other property changes
            // are ignored. Using nameof keeps this check correct if the property is renamed.
            if (e.PropertyName == nameof(ActionViewModel.ActionType))
            {
                // This runs synchronously while the view model raises its event, so focus follows
                // whatever ActiveViewType holds at that moment. For example, when ActionType
                // changes and ActiveViewType already reads SendSmsAction, the lookup finds the
                // SendSmsAction entry and focuses its view. If ActiveViewType changed only after
                // this notification, the lookup would still see the previous type.
                SetDefaultFocus();
            }
        }

        /// <summary>
        /// Focus is best-effort. Any exception is swallowed, so focus stays where it was in these
        /// cases: ActiveViewType has no entry in ViewInfos, the entry's View is not yet created, or
        /// View is not a WinForms Control. Control.Focus itself returns false instead of throwing
        /// when the control cannot take focus, for example while it is hidden.
        /// </summary>
        private void SetDefaultFocus()
        {
            // The try covers the cast, the lookup and the Focus call together, so a failure at any
            // step ends the method with focus unchanged. The catch has no filter and discards the
            // exception.
            try
            {
                // Besides the cases in the summary, a missing or mistyped view model also ends in
                // the catch. Casting null to a class type succeeds, so with no view model the
                // exception comes from the ActiveViewType read on the next statement. A view model
                // of another type fails here at the cast.
                var viewModel = ((ActionViewModel) ViewModel);
                // The lookup is keyed by the view model's ActiveViewType, so every type it can
                // report needs a ViewInfos entry from the constructor. Otherwise the lookup fails
                // and the catch below leaves focus unchanged.
                var view = ViewInfos[viewModel.ActiveViewType];
                ((System.Windows.Forms.Control)view.View).Focus();
            }
            catch
            {
            }
        }
    }
}
