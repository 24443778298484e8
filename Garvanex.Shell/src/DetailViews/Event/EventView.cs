/*
 * Builds the event detail page and keeps the active event view focused. The constructor fills
 * ViewInfos with one entry per event PageViewType. Each entry pairs a factory that creates a fresh
 * detail view model with a factory that wraps a new detail control around a view model it is
 * given. The constructor then assigns an EventViewModel as this control's own model. The binding
 * and unbinding handlers attach and detach a PropertyChanged listener on that EventViewModel, so
 * SetDefaultFocus runs on each binding and on each EventType change. The handlers are wired and
 * all entries are registered before the model is assigned, so a focus attempt can find its view.
 */
using System;
using System.ComponentModel;
using Garvanex.Views;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// The page content is chosen through the ViewInfos table, which is keyed by PageViewType.
    /// Apart from the designer container, all state lives in the base class and in the bound
    /// EventViewModel.
    /// </summary>
    public class EventView : CsObjectView
    {
        /// <summary>
        /// InitializeComponent here never creates this container, so it can be null, which is why
        /// Dispose checks it before disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The order is resources first, then handlers, then every ViewInfos entry, and the view
        /// model last.
        /// </summary>
        public EventView()
        {
            // Runs before anything else, so resources and layout settings are applied before any
            // view entries or bindings are created.
            InitializeComponent();

            // Subscribing before ViewModel is assigned at the end of the constructor means that a
            // binding raised by that assignment already reaches EventView_ViewModelBinding.
            ViewModelBinding += EventView_ViewModelBinding;
            // Paired with the binding handler so the PropertyChanged listener is removed from the
            // old model before a new one is bound.
            ViewModelUnbinding += EventView_ViewModelUnbinding;

            // Every entry below has the same shape and shares Text, ImageType and Caption. Only
            // the detail view class and the view model class differ. ViewModelGenerator creates a
            // new view model on each call. ViewGenerator takes a view model vm and returns a
            // ViewWrapper whose View is a new detail control bound to vm.
            ViewInfos.Add(PageViewType.UnknownEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    // The vm argument goes straight into the view's ViewModel, so the model this
                    // view handles is the kind its partner ViewModelGenerator returns below.
                    var result = new ViewWrapper
                    {
                        View = new UnknownEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    // A new wrapper and a new control are created on every call, so repeated calls
                    // never hand back the same control.
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    // A new instance on each call, so separate requests get separate view model
                    // objects.
                    return new UnknownEventDetailViewModel();
                }
            });

            // The digital input entry has the same layout as the unknown event entry, with its own
            // view and view model pair.
            ViewInfos.Add(PageViewType.DigitalInputEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    // Margin is zero here, as in every entry, so the detail control sits against
                    // the wrapper's edges with no outer gap.
                    var result = new ViewWrapper
                    {
                        View = new DigitalInputEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new DigitalInputEventDetailViewModel();
                }
            });

            // The VCA event entry pairs VcaEventDetailView with VcaEventDetailViewModel.
            ViewInfos.Add(PageViewType.VcaEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new VcaEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new VcaEventDetailViewModel();
                }
            });

            // The device channel event entry follows the same pattern with its own detail classes.
            ViewInfos.Add(PageViewType.DeviceChannelEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new DeviceChannelEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new DeviceChannelEventDetailViewModel();
                }
            });

            // The ExternalServiceEvent key uses ExternalServiceDetailView, whose name has no Event
            // part, together with ExternalServiceEventDetailViewModel.
            ViewInfos.Add(PageViewType.ExternalServiceEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new ExternalServiceDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new ExternalServiceEventDetailViewModel();
                }
            });

            // The scheduled event entry is built the same way.
            ViewInfos.Add(PageViewType.ScheduledEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new ScheduledEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new ScheduledEventDetailViewModel();
                }
            });

            // The ChannelConditionEvent key maps to ConditionEventDetailView and
            // ConditionEventDetailViewModel, whose names drop the Channel prefix of the key.
            ViewInfos.Add(PageViewType.ChannelConditionEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new ConditionEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new ConditionEventDetailViewModel();
                }
            });

            // The counter condition entry uses its own CounterConditionEventDetailView rather than
            // the channel condition classes above.
            ViewInfos.Add(PageViewType.CounterConditionEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new CounterConditionEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new CounterConditionEventDetailViewModel();
                }
            });

            // The camera variant gets a separate entry and separate classes from the plain
            // BolidOrionEvent entry that follows.
            ViewInfos.Add(PageViewType.BolidOrionCameraEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new BolidOrionCameraEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new BolidOrionCameraEventDetailViewModel();
                }
            });

            // The plain BolidOrion event entry is built the same way.
            ViewInfos.Add(PageViewType.BolidOrionEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new BolidOrionEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new BolidOrionEventDetailViewModel();
                }
            });

            // This is the first of the access control entries. The door event has its own
            // dedicated view.
            ViewInfos.Add(PageViewType.AccessControlDoorEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new AccessControlDoorEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new AccessControlDoorEventDetailViewModel();
                }
            });

            // The zone, partition and output entries all use the same
            // AccessControlSecurityItemEventDetailView class. Only the nested view model class
            // created by ViewModelGenerator differs, so the PageViewType key decides which model
            // that shared view receives.
            ViewInfos.Add(PageViewType.AccessControlSecurityZoneEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new AccessControlSecurityItemEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    // The zone model is a nested type of
                    // AccessControlSecurityItemEventDetailViewModel.
                    return new AccessControlSecurityItemEventDetailViewModel.AccessControlSecurityZoneEventDetailViewModel();
                }
            });

            // The partition entry reuses the shared security item view with the nested partition
            // view model.
            ViewInfos.Add(PageViewType.AccessControlSecurityPartitionEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new AccessControlSecurityItemEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new AccessControlSecurityItemEventDetailViewModel.AccessControlSecurityPartitionEventDetailViewModel();
                }
            });

            // The output entry reuses the shared security item view with the nested output view
            // model.
            ViewInfos.Add(PageViewType.AccessControlSecurityOutputEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new AccessControlSecurityItemEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new AccessControlSecurityItemEventDetailViewModel.AccessControlSecurityOutputEventDetailViewModel();
                }
            });

            // This general access control entry is separate from the door and security item
            // entries above, with its own view and model.
            ViewInfos.Add(PageViewType.AccessControlEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new AccessControlEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new AccessControlEventDetailViewModel();
                }
            });

            // The OPC client event entry follows the standard pattern.
            ViewInfos.Add(PageViewType.OpcClientEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new OpcClientEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new OpcClientEventDetailViewModel();
                }
            });

            // The ExternalEvent entry is distinct from the ExternalServiceEvent entry registered
            // earlier.
            ViewInfos.Add(PageViewType.ExternalEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new ExternalEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new ExternalEventDetailViewModel();
                }
            });

            // The video wall event entry follows the standard pattern.
            ViewInfos.Add(PageViewType.VideoWallEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new VideoWallEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new VideoWallEventDetailViewModel();
                }
            });

            // The data source event entry follows the standard pattern.
            ViewInfos.Add(PageViewType.DataSourceEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new DataSourceEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new DataSourceEventDetailViewModel();
                }
            });

            // The recording server connection event entry follows the standard pattern.
            ViewInfos.Add(PageViewType.RecordingServerConnectionEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new RecordingServerConnectionEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new RecordingServerConnectionEventDetailViewModel();
                }
            });

            // The variable condition entry is the third condition kind, next to the channel and
            // counter condition entries.
            ViewInfos.Add(PageViewType.VariableConditionEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new VariableConditionEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new VariableConditionEventDetailViewModel();
                }
            });

            // The tags matched event entry follows the standard pattern.
            ViewInfos.Add(PageViewType.TagsMatchedEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new TagsMatchedEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new TagsMatchedEventDetailViewModel();
                }
            });

            // The MQTT client event entry follows the standard pattern.
            ViewInfos.Add(PageViewType.MqttClientEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new MqttClientEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new MqttClientEventDetailViewModel();
                }
            });

            // The SMS message received entry follows the standard pattern.
            ViewInfos.Add(PageViewType.SmsMessageReceivedEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new SmsMessageReceivedEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new SmsMessageReceivedEventDetailViewModel();
                }
            });

            // The Modbus client event entry follows the standard pattern.
            ViewInfos.Add(PageViewType.ModbusClientEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new ModbusClientEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new ModbusClientEventDetailViewModel();
                }
            });

            // The bookmark escalation rule entry follows the standard pattern.
            ViewInfos.Add(PageViewType.BookmarkEscalationRuleEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new BookmarkEscalationRuleEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new BookmarkEscalationRuleEventDetailViewModel();
                }
            });

            // The DefaultEvent key is registered last. Each PageViewType key appears exactly once
            // in this constructor.
            ViewInfos.Add(PageViewType.DefaultEvent, new ViewInfo
            {
                Text = Properties.Resources.EventView_Text,
                ImageType = ImageType.Delegation,
                ViewGenerator = vm =>
                {
                    var result = new ViewWrapper
                    {
                        View = new DefaultEventDetailView
                        {
                            Margin = new System.Windows.Forms.Padding(0),
                            ViewModel = vm
                        },
                        Caption = Properties.Resources.EventView_Caption
                    };
                    return result;
                },
                ViewModelGenerator = () =>
                {
                    return new DefaultEventDetailViewModel();
                }
            });

            // Assigned only after every entry exists, so if this assignment leads to a binding,
            // SetDefaultFocus looks up ActiveViewType in a fully filled table.
            ViewModel = new EventViewModel();
        }

        /// <summary>
        /// Removes the listener from the model that is being unbound. Without this, an old model
        /// would keep refocusing this view, and a later rebind of the same model would subscribe
        /// twice. ViewModel must still be an EventViewModel here, because another type makes the
        /// cast throw.
        /// </summary>
        private void EventView_ViewModelUnbinding(object sender, EventArgs e)
        {
            ((EventViewModel)ViewModel).PropertyChanged -= Vm_PropertyChanged;
        }

        /// <summary>
        /// Attaches the listener to the newly bound model. The cast requires ViewModel to be an
        /// EventViewModel.
        /// </summary>
        private void EventView_ViewModelBinding(object sender, EventArgs e)
        {
            ((EventViewModel)ViewModel).PropertyChanged += Vm_PropertyChanged;
            // Focuses at once on binding, so the active view gets focus without waiting for an
            // EventType change.
            SetDefaultFocus();
        }

        /// <summary>
        /// Handles every property change of the bound EventViewModel but acts on only one property
        /// name.
        /// </summary>
        private void Vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only EventType triggers a refocus, and all other property names are ignored. Using
            // nameof keeps the compared string in step if the property is renamed.
            if (e.PropertyName == nameof(EventViewModel.EventType))
            {
                // Focus follows whatever view is registered for the model's ActiveViewType at the
                // moment of the change.
                SetDefaultFocus();
            }
        }

        /// <summary>
        /// Reads ActiveViewType from the current EventViewModel, looks up that key in ViewInfos,
        /// casts the entry's View to a WinForms Control and calls Focus on it.
        /// </summary>
        private void SetDefaultFocus()
        {
            // Anything thrown while casting the model, looking up the entry, casting the view or
            // focusing it is discarded. A failed focus attempt therefore never interrupts a
            // binding or a property change notification.
            try
            {
                // This cast of ViewModel sits inside the try, unlike the casts in the binding
                // handlers, so a wrong model type here only skips the focus.
                var vm = (EventViewModel)ViewModel;
                ((System.Windows.Forms.Control)ViewInfos[vm.ActiveViewType].View).Focus();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Follows the standard Dispose(bool) pattern. The components container is disposed only
        /// when disposing is true, which is the explicit Dispose path. On the finalizer path
        /// disposing is false and managed objects are left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Runs only when the container exists, because InitializeComponent leaves it
                // unset.
                components.Dispose();
            }
            // The base class disposes its own resources last and in both cases, after this class
            // has released its container.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout, applies the resources stored under "$this" to this control, sets its
        /// Name, and then resumes. ResumeLayout(false) skips an immediate layout, and PerformLayout
        /// then runs a single layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Garvanex.Shell.Views.DetailViews.User.UserView));
            SuspendLayout();
            // UserView
            resources.ApplyResources(this, "$this");
            Name = "UserView";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
