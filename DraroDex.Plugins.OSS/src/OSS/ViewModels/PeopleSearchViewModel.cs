/*
 * Drives the people-search filter panel, which has three tabs chosen by SelectedTabIndex:
 * attribute chips, photo similarity and free text. Each attribute has its own parameter object
 * that holds selectable items. The view model subscribes to their change events and mirrors the
 * reported selections into the PeopleFeatureItemList chip list; removing a chip goes the other way
 * through ClearFeatureItemSelected. The same item lists are written to and read from
 * UserPresetData presets, turned into a ThumbnailSearchRequest, and preselected from a server's
 * reading of a thumbnail. Colour choices also set the static Utilities.CurrentTag values. Handlers
 * are attached in the constructor before the chips are built, and detached in Dispose before the
 * parameters are released.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.Parameter;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using DraroDex.Plugins.OSS.ViewModels.FeatureParam;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// One instance holds the whole people filter: the per-attribute parameter objects, the chip
    /// list mirrored from them, the attribute summary read from a thumbnail, and the photo and
    /// free-text tab state with their text-and-slider similarity pairs.
    /// </summary>
    public class PeopleSearchViewModel : ParentFilterControlViewModel
    {
        #region Constructor
        /// <summary>
        /// The order of steps matters. The parameter objects must exist before
        /// AddHandlerPeopleSearch subscribes to their events and before AddPeopleFeatureItems reads
        /// their item lists. A null parameter at that point would make AddPeopleFeatureItems throw
        /// out of the constructor, because that method has no catch.
        /// </summary>
        public PeopleSearchViewModel()
        {
            // Backing fields are assigned directly rather than through the property setters, so no
            // change notification is raised for these objects while the instance is still being
            // built.
            _PeopleFeatureParam = new PeopleFeatureParam();
            _GenderParam = new GenderParam();
            _AgeParam = new AgeParam();
            _HairParam = new HairParam();
            _HatParam = new FeatureParam.HatParam();
            _UpperParam = new UpperParam();
            _LowerParam = new LowerParam();
            _GlassesParam = new GlassesParam();
            _BeardParam = new BeardParam();
            _MaskParam = new MaskParam();
            _BagParam = new BagParam();
            _ShoesParam = new ShoesParam();
            // The direction model is a separate view model. It receives the chip list later, by
            // ref, in AddPeopleFeatureItems, and it reports direction selections through its own
            // event.
            _DirectionSearchModel = new DirectionSearchViewModel();
            _PeopleFeatureItemList = new ObservableCollection<FilterDataItem>();
            // The relation thumbnail parameter is tied to the People system type.
            // RestorePresetPeopleSearch, AddNewPresetPeopleSearch and ResetPeopleFeatureValue read
            // and write its RelationThumbnailItem1.
            _RelationThumbnailParam = new RelationThumbnailParam(Constants.SystemType.People);
            // Handlers are attached before the chip list is built. Any change event a parameter
            // raises after this point updates PeopleFeatureItemList through PeopleDataItemChanged
            // or DirectionItemSelectionChanged.
            AddHandlerPeopleSearch();
            AddPeopleFeatureItems();
            // Marks this filter control as the people filter. The same SystemType value was given
            // to the relation thumbnail parameter above.
            FilterType = Constants.SystemType.People;
            // Subscribes to the base class's apply-to-all event so that one threshold change fans
            // out to every people attribute. Hat similarity is not included in that fan-out.
            OnHandleApplyToAllThreshold += ApplyToAllThresholdFilters;

            // Every command here has a CanExecute that returns true, so a bound control is never
            // disabled by its command. The command parameter is passed on unchanged to the private
            // handler, and each handler casts it to the type it expects.
            OpenPopupCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                OpenPopup();
            });
            // The parameter must be a Button. ClosePopup casts it and moves focus there, and any
            // other object makes the cast throw.
            ClosePopupCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                ClosePopup(param1);
            });
            // Flips between the basic and the advanced view of the popup on each execution.
            OpenAdvanceCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                OpenAdvanceSearch();
            });
            // Clear-all passes true, so the base reset is asked to deselect everything.
            // ResetPeopleFeatureValue otherwise defaults to false.
            ClearAllFilterCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                ResetPeopleFeatureValue(true);
            });
            // The parameter must be a ControlsParameter whose first control is the chip's close
            // button and whose second is the fallback focus button.
            CloseItemSelectCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                CloseItemSelect(param1);
            });
            // The parameter must be an ObjectEventParameter that carries a Button and
            // KeyEventArgs. Only the Escape key acts.
            PopupKeyDownCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                PeoplePopupKeyDown(param1);
            });
            // Runs when the photo similarity box loses focus. It clamps and normalises the typed
            // text through PhotoSimilarityLostFocus.
            PhotoSimilarityLostFocusCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                PhotoSimilarityLostFocus();
            });
            // Clears both kinds of photo search, object re-search and uploaded image, but leaves
            // the selected tab unchanged.
            ClearPhotoUploadCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                ClearPhotoUpload();
            });
            // The free-text counterpart of the photo similarity lost-focus command, with the same
            // 1 to 100 clamping.
            FreeTextSimilarityLostFocusCommand = new RelayCommand<object>((param) => true, (param1) =>
            {
                FreeTextSimilarityLostFocus();
            });
            // Index 0 selects the attribute tab, which also sets IsFilterByPeopleAttribute and
            // SelectedTab through the setter. The two flag assignments that follow restate that
            // result.
            SelectedTabIndex = 0;
            IsFilterByPeopleAttribute = true;
            IsFilterByPeoplePhoto = false;
            // No photo is shown at start. IsPhotoUploadEmpty keeps its field initializer value of
            // true, so the two stay consistent without another assignment.
            PhotoUpload = null;
            // Assigning the text goes through the setter, which also moves the slider to 50. The
            // slider field starts at 0 otherwise.
            PhotoSimilarity = "50";
            // Likewise sets the free-text slider to 60.
            FreeTextSimilarity = "60";

            // Runs last so that visibility reflects the global attribute settings. If those
            // settings are missing or empty, every IsVisible flag keeps its default of true.
            GetPeopleAttributeSetting();
        }

        /// <summary>
        /// Sets the twelve IsVisible flags (gender, age, hair, hat, top, bottom, sunglasses, beard,
        /// mask, bag, shoes, direction) from the shared AIPluginViewModel.AttributeSettings list.
        /// The flags decide which features SetParameterSearchRequest sends and which
        /// ParseAttributeThumbnailItem fills, so a hidden feature is neither sent nor preselected.
        /// </summary>
        public void GetPeopleAttributeSetting()
        {
            try
            {
                // A null or empty settings list returns before any flag is touched. On the
                // constructor's first call this leaves every feature visible, because each flag
                // field starts at true.
                if (AIPluginViewModel.AttributeSettings == null || AIPluginViewModel.AttributeSettings.Count == 0)
                {
                    return;
                }

                // Type 0 selects the people attribute settings. Each feature is visible only when
                // its entry exists and is checked, so a feature absent from the list is hidden.
                var lstAttributeSetting = AIPluginViewModel.AttributeSettings.Where(x => x.Type == 0).ToList();

                // Names are compared with case-sensitive Equals against lower-case literals. An
                // entry named "Gender" would not match, and gender would then be hidden because
                // Any finds no checked "gender" entry.
                IsVisibleGender = lstAttributeSetting.Any(x => x.IsChecked && "gender".Equals(x.Name));

                IsVisibleAge = lstAttributeSetting.Any(x => x.IsChecked && "age".Equals(x.Name));

                IsVisibleHair = lstAttributeSetting.Any(x => x.IsChecked && "hair".Equals(x.Name));

                IsVisibleTop = lstAttributeSetting.Any(x => x.IsChecked && "top".Equals(x.Name));

                IsVisibleBottom = lstAttributeSetting.Any(x => x.IsChecked && "bottom".Equals(x.Name));

                IsVisibleSunglasses = lstAttributeSetting.Any(x => x.IsChecked && "sunglasses".Equals(x.Name));

                IsVisibleBeard = lstAttributeSetting.Any(x => x.IsChecked && "beard".Equals(x.Name));

                IsVisibleMask = lstAttributeSetting.Any(x => x.IsChecked && "mask".Equals(x.Name));

                IsVisibleBag = lstAttributeSetting.Any(x => x.IsChecked && "bag".Equals(x.Name));

                IsVisibleShoes = lstAttributeSetting.Any(x => x.IsChecked && "shoes".Equals(x.Name));

                // The direction setting is looked up under the single word "movingdirection". Any
                // other spelling leaves direction hidden whenever the settings list is non-empty.
                IsVisibleDirection = lstAttributeSetting.Any(x => x.IsChecked && "movingdirection".Equals(x.Name));

                // Hat has its own setting only when an entry named "hat" exists. Otherwise hat
                // visibility follows hair, since hats are grouped with hair in this view.
                if (lstAttributeSetting.Any(x => "hat".Equals(x.Name)))
                {
                    // Here an entry named "hat" exists, so its own IsChecked decides, even when
                    // hair is hidden. For example, hat checked and hair unchecked shows hat and
                    // hides hair.
                    IsVisibleHat = lstAttributeSetting.Any(x => x.IsChecked && "hat".Equals(x.Name));
                }
                else
                {
                    IsVisibleHat = IsVisibleHair;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. A failure part-way leaves the flags set so
                // far unchanged, with the rest at their previous values.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Filter People
        /// <summary>
        /// Builds the flat list of every selectable chip in a fixed order: gender, age, hair type,
        /// hat, hair colour, top type and colour, bottom type and colour, glasses, beard, mask, bag
        /// and bag colour, shoe colour, then direction items, then the two people-feature toggles.
        /// Every item starts unselected.
        /// </summary>
        private void AddPeopleFeatureItems()
        {
            // The list can be null after ReleaseMemoryObject nulls it. The field is recreated
            // directly here, and the property is reassigned later after the direction step, which
            // raises the notification.
            if (_PeopleFeatureItemList == null)
            {
                _PeopleFeatureItemList = new ObservableCollection<FilterDataItem>();
            }

            // Clearing first makes the method safe to run again. A second call rebuilds the same
            // chips instead of appending a duplicate set.
            _PeopleFeatureItemList.Clear();

            // Each gender item becomes one chip whose ValueText is the item's ValueRequest.
            // PeopleDataItemChanged and ClearFeatureItemSelected later match chips and parameter
            // items through that value and the category.
            foreach (var genderItem in GenderParam.GenderList)
            {
                // Adding through the property reaches the same collection as the field set above,
                // because nothing has replaced the instance yet.
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = genderItem.DisplayStr,
                    ValueText = genderItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Gender,
                    ExcludeColorItem = false
                });
            }

            // Age chips use the raw display text. RestoreFeatureItem gives age lists a looser,
            // substring match when presets are read back.
            foreach (var ageItem in AgeParam.AgeList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = ageItem.DisplayStr,
                    ValueText = ageItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Age,
                    ExcludeColorItem = false
                });
            }

            foreach (var hairItem in HairParam.HairTypeList)
            {
                // Type names are title-cased in the current culture and suffixed with the
                // category, for example "long" becomes "Long-Hair", so that types of different
                // categories read apart in the chip list.
                string hairTypeText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(hairItem.DisplayStr);
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = string.Format("{0}-{1}", hairTypeText, Properties.Resources.Hair),
                    ValueText = hairItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Hair,
                    ExcludeColorItem = false
                });
            }

            // Hat chips use the display text as given, without the title-casing and category
            // suffix applied to hair types. They are marked explicitly as non-colour items, so the
            // exclude-colour flag is never applied to them.
            foreach (var hatItem in HatParam.HatTypes)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = hatItem.DisplayStr,
                    IsColorItem = false,
                    ValueText = hatItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Hat,
                    ExcludeColorItem = false
                });
            }

            // Hair colour chips share the Hair category with hair type chips. Their label is the
            // colour's tooltip text, a hyphen, then the Hair resource text. IsColorItem lets
            // PeopleDataItemChanged attach the exclude-colour flag to them.
            foreach (var hairColorItem in HairParam.HairColorList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = string.Format("{0}-{1}", hairColorItem.ToolTipText, Properties.Resources.Hair),
                    IsColorItem = true,
                    ValueText = hairColorItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Hair,
                    ExcludeColorItem = false
                });
            }

            // Top type chips follow the hair type pattern: the title-cased type, a hyphen, then
            // the top prefix resource. They share the Top category with the top colour chips built
            // next.
            foreach (var upperTypeItem in UpperParam.UpperTypeList)
            {
                string upperTypeText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(upperTypeItem.DisplayStr);
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = string.Format("{0}-{1}", upperTypeText, Properties.Resources.DisplayTopPrefix),
                    ValueText = upperTypeItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Top,
                    ExcludeColorItem = false
                });
            }

            // Top colour chips are marked as colour items, so a reported exclude entry in the Top
            // category sets ExcludeColorItem on them.
            foreach (var upperColorItem in UpperParam.UpperColorList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = string.Format("{0}-{1}", upperColorItem.ToolTipText, Properties.Resources.DisplayTopPrefix),
                    IsColorItem = true,
                    ValueText = upperColorItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Top,
                    ExcludeColorItem = false
                });
            }

            // Bottom type chips, labelled as the title-cased type, a hyphen and the Bottom
            // resource, in the Bottom category.
            foreach (var lowerTypeItem in LowerParam.LowerTypeList)
            {
                string lowerTypeText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(lowerTypeItem.DisplayStr);
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = string.Format("{0}-{1}", lowerTypeText, Properties.Resources.Bottom),
                    ValueText = lowerTypeItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Bottom,
                    ExcludeColorItem = false
                });
            }

            // Bottom colour chips in the same Bottom category, labelled with the tooltip text and
            // the Bottom resource.
            foreach (var lowerColorItem in LowerParam.LowerColorList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = string.Format("{0}-{1}", lowerColorItem.ToolTipText, Properties.Resources.Bottom),
                    IsColorItem = true,
                    ValueText = lowerColorItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Bottom,
                    ExcludeColorItem = false
                });
            }

            // Glasses chips are filed under the Sunglasses category, which
            // ClearFeatureItemSelected maps back to GlassesParam.GlassesList.
            foreach (var glassesItem in GlassesParam.GlassesList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = glassesItem.DisplayStr,
                    ValueText = glassesItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Sunglasses,
                    ExcludeColorItem = false
                });
            }

            foreach (var beardItem in BeardParam.BeardList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = beardItem.DisplayStr,
                    ValueText = beardItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Beard,
                    ExcludeColorItem = false
                });
            }

            // Mask chips use the FaceMask category. MaskParam's list property is Masklist, with a
            // lower-case l.
            foreach (var maskItem in MaskParam.Masklist)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = maskItem.DisplayStr,
                    ValueText = maskItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.FaceMask,
                    ExcludeColorItem = false
                });
            }

            // Bag type chips take plain display text. Bag colour chips follow with a label suffix
            // and share the Bag category.
            foreach (var bagItem in BagParam.BagList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = bagItem.DisplayStr,
                    ValueText = bagItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Bag,
                    ExcludeColorItem = false
                });
            }

            foreach (var bagColorItem in BagParam.BagColorList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = string.Format("{0}-{1}", bagColorItem.ToolTipText, Properties.Resources.Bag),
                    IsColorItem = true,
                    ValueText = bagColorItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Bag,
                    ExcludeColorItem = false
                });
            }

            // Shoes contribute colour chips only. No shoe type chips are built, which matches the
            // request code sending shoe colours alone.
            foreach (var shoeColorItem in ShoesParam.ShoesColorList)
            {
                PeopleFeatureItemList.Add(new FilterDataItem()
                {
                    DisplayText = string.Format("{0}-{1}", shoeColorItem.ToolTipText, Properties.Resources.Shoes),
                    IsColorItem = true,
                    ValueText = shoeColorItem.ValueRequest,
                    Selected = false,
                    IsDirectionItem = false,
                    Category = Constants.FeatureCategory.Shoes,
                    ExcludeColorItem = false
                });
            }

            // The direction model receives the list by ref and may replace it. The result is
            // reassigned so the property raises a change notification for whatever instance comes
            // back.
            ObservableCollection<FilterDataItem> observableFilterDataItem = PeopleFeatureItemList;

            DirectionSearchModel.InitializeFilterDataItem(ref observableFilterDataItem);

            PeopleFeatureItemList = observableFilterDataItem;

            // These toggles use the display text as their value too. ClearFeatureItemSelected
            // matches them by display text.
            var recognizableFaceItem = new FilterDataItem() { DisplayText = Properties.Resources.DisplayTextRecognizableFaceOnly, ValueText = Properties.Resources.DisplayTextRecognizableFaceOnly, Selected = false, IsDirectionItem = false, Category = Constants.FeatureCategory.PeopleFeature, ExcludeColorItem = false };

            // The two people-feature toggles are appended after the direction items, so they
            // always sit at the very end of the chip list.
            PeopleFeatureItemList.Add(recognizableFaceItem);

            var imagOnlyItem = new FilterDataItem() { DisplayText = Properties.Resources.DisplayTextWithColorImageOnly, ValueText = Properties.Resources.DisplayTextWithColorImageOnly, Selected = false, IsDirectionItem = false, Category = Constants.FeatureCategory.PeopleFeature, ExcludeColorItem = false };

            PeopleFeatureItemList.Add(imagOnlyItem);

            // Always 0 here, because every item was just added unselected. Kept in step with the
            // list's selection state.
            SelectedFilterItemCount = PeopleFeatureItemList.Count(a => a.Selected);
        }

        #endregion

        #region Event Click
        /// <summary>
        /// Every feature parameter routes its change event to the same handler, which syncs by
        /// category. The direction model has its own handler because direction items are matched by
        /// display text instead.
        /// </summary>
        public void AddHandlerPeopleSearch()
        {
            // An exception in any subscription is logged, and every subscription after it is
            // skipped. The order of these lines therefore decides which handlers survive a
            // failure.
            try
            {
                // All twelve feature parameters share one handler, which tells their reports apart
                // only by the Category of each reported item.
                _PeopleFeatureParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _GenderParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _AgeParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _HairParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _UpperParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _LowerParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _GlassesParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _BeardParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _MaskParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _BagParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _ShoesParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                _HatParam.OnHandleDataItemChanged += PeopleDataItemChanged;
                // The direction model raises a different event. Its handler matches chips by
                // display text, because direction chips are flagged IsDirectionItem rather than
                // told apart by category.
                _DirectionSearchModel.OnHandleSetDirectionItem += DirectionItemSelectionChanged;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Syncs the chip list from the items a parameter reports as selected. Only chips whose
        /// category appears in listItemChanged are touched. An empty list therefore changes
        /// nothing, rather than clearing a category.
        /// </summary>
        private void PeopleDataItemChanged(List<FilterDataItem> listItemChanged)
        {
            // The count is taken before the loop, so it reflects the selection as it stood before
            // this change. The status-button check below receives that earlier count.
            SelectedFilterItemCount = PeopleFeatureItemList.Count(a => a.Selected);

            // The loop writes into the chip items themselves. The collection instance is not
            // replaced, so bindings to the list see only item-level changes from this handler.
            foreach (var item in PeopleFeatureItemList)
            {
                if (item.IsDirectionItem)
                {
                    // Direction chips are owned by DirectionItemSelectionChanged and are skipped
                    // here.
                    continue;
                }

                // The category test runs first, so chips of categories absent from the report keep
                // their Selected state. For example, a report holding only Gender items leaves
                // every Age chip as it was.
                if (listItemChanged.Any(a => a.Category.Equals(item.Category)))
                {
                    // A chip matches on value and, when the reported item has display text, only
                    // if the chip's label contains it, ignoring case. Hair type and hair colour,
                    // for example, can share a category, and the label tells them apart.
                    var dataItemChanged = listItemChanged.FirstOrDefault(a => a.ValueText.Equals(item.ValueText) && (a.DisplayText == null || item.DisplayText.ToLower().Contains(a.DisplayText.ToLower())));
                    // A null result means the chip's value is not in the new selection for its
                    // category. The else branch then deselects it.
                    if (dataItemChanged != null)
                    {
                        item.Selected = true;
                        // The similar-colour mark is copied from the reported item onto the chip
                        // on every match, including for non-colour chips.
                        item.IncludeSimilarColor = dataItemChanged.IncludeSimilarColor;
                        if (item.IsColorItem)
                        {
                            // Exclusion is signalled by a separate item in the same category whose
                            // display text is the exclude-colour resource and whose value is
                            // "yes". It is applied only to colour chips.
                            item.ExcludeColorItem = listItemChanged.FirstOrDefault(a => a.Category.Equals(dataItemChanged.Category) && Properties.Resources.ExcludeSelectedColor.Equals(a.DisplayText) && "yes".Equals(a.ValueText)) != null;
                        }
                    }
                    else
                    {
                        // Any chip in a reported category that is not in the new selection is
                        // deselected. The report is therefore the full selection for that
                        // category.
                        item.Selected = false;
                    }
                }
            }

            // Recomputed after the loop. It is true when any chip is selected, including direction
            // chips, which this handler leaves untouched.
            IsDisplayFilterItemSelected = PeopleFeatureItemList.Any(a => a.Selected);

            // Receives the count taken before the loop together with the updated list, so it can
            // compare the earlier selection with the current one.
            IsCheckChangeStatusButton(SelectedFilterItemCount, PeopleFeatureItemList);
        }

        /// <summary>
        /// Direction chips are matched by display text alone, and every direction chip is set on
        /// each call. An empty list deselects them all.
        /// </summary>
        private void DirectionItemSelectionChanged(List<FilterDataItem> listItemChanged)
        {
            // As in PeopleDataItemChanged, the count is taken before the direction chips are
            // updated, so the status check sees the earlier selection size.
            SelectedFilterItemCount = PeopleFeatureItemList.Count(a => a.Selected);

            foreach (var item in PeopleFeatureItemList)
            {
                if (item.IsDirectionItem)
                {
                    // Every reported item must have display text, because Equals is called on it.
                    // The comparison is exact and case-sensitive.
                    var dataItemChanged = listItemChanged.FirstOrDefault(a => a.DisplayText.Equals(item.DisplayText));

                    // A direction chip is selected exactly when some reported item has its display
                    // text. For example, a report with one direction selects that chip and clears
                    // every other direction chip.
                    item.Selected = dataItemChanged != null;
                }
            }

            IsDisplayFilterItemSelected = PeopleFeatureItemList.Any(a => a.Selected);

            // The status check runs before the collection is replaced, so it inspects the same
            // items that the new copy will hold.
            IsCheckChangeStatusButton(SelectedFilterItemCount, PeopleFeatureItemList);

            // Replaces the collection with a copy so that bindings holding the old instance
            // refresh. Item-level Selected changes alone did not cause the visible refresh here.
            PeopleFeatureItemList = new ObservableCollection<FilterDataItem>(PeopleFeatureItemList);
        }

        /// <summary>
        /// Unsubscribes everything AddHandlerPeopleSearch subscribed, apart from the hat parameter.
        /// Each subscription is guarded by a null check, because ReleaseMemoryObject may already
        /// have nulled a parameter.
        /// </summary>
        private void RemoveHandlerPeopleSearch()
        {
            // Any exception is logged, and the remaining unsubscriptions are skipped.
            try
            {
                if (_PeopleFeatureParam != null)
                {
                    _PeopleFeatureParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_GenderParam != null)
                {
                    _GenderParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_AgeParam != null)
                {
                    _AgeParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_HairParam != null)
                {
                    _HairParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_UpperParam != null)
                {
                    _UpperParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_LowerParam != null)
                {
                    _LowerParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_GlassesParam != null)
                {
                    _GlassesParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_BeardParam != null)
                {
                    _BeardParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_MaskParam != null)
                {
                    _MaskParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_BagParam != null)
                {
                    _BagParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                if (_ShoesParam != null)
                {
                    _ShoesParam.OnHandleDataItemChanged -= PeopleDataItemChanged;
                }

                // The direction model is unsubscribed last. Its handler is the only one here that
                // is not PeopleDataItemChanged.
                if (_DirectionSearchModel != null)
                {
                    _DirectionSearchModel.OnHandleSetDirectionItem -= DirectionItemSelectionChanged;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Event Control People Search
        /// <summary>
        /// filterType is not consulted, so every raised threshold applies to all people attributes
        /// regardless of which filter raised it.
        /// </summary>
        public void ApplyToAllThresholdFilters(double value, Constants.SystemType filterType)
        {
            // The same value goes to both type and colour similarities. For example, a value v
            // sets HairTypeSimilarity and HairColorSimilarity to v, and both BagParam.Similarity
            // and BagColorSimilarity to v. PeopleFeatureParam.Similarity is left unchanged.
            try
            {
                GenderParam.Similarity = value;
                AgeParam.Similarity = value;
                HairParam.HairTypeSimilarity = value;
                HairParam.HairColorSimilarity = value;
                UpperParam.UpperTypeSimilarity = value;
                UpperParam.UpperColorSimilarity = value;
                LowerParam.LowerTypeSimilarity = value;
                LowerParam.LowerColorSimilarity = value;
                GlassesParam.Similarity = value;
                BeardParam.Similarity = value;
                MaskParam.Similarity = value;
                BagParam.Similarity = value;
                BagParam.BagColorSimilarity = value;
                ShoesParam.ShoesColorSimilarity = value;
            }
            catch (Exception ex)
            {
                // A failure part-way through leaves the similarities set before the failing line
                // at the new value and the rest at their old ones.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Restores every people filter to its default: similarities to 1, all items unselected,
        /// icons back to the disabled image, exclude and similar-colour flags off, direction
        /// cleared, the relation thumbnail reset, the photo and free-text tabs emptied, and the
        /// attribute tab selected. isDeselectAll is passed on to the base reset.
        /// </summary>
        public void ResetPeopleFeatureValue(bool isDeselectAll = false)
        {
            try
            {
                // The base reset runs first. The people-specific state below is then cleared on
                // top of it.
                ResetDefaultConfig(isDeselectAll);

                // Raised for the duration of the reset and lowered near the end, so that other
                // code can tell bulk changes from user edits while item selection is being
                // cleared.
                IsResetPeopleFeature = true;
                // Clears the flag that RestorePresetPeopleSearch raises when a preset carries a
                // saved thumbnail.
                IsHasImageThumbnail = false;

                if (PeopleFeatureParam != null)
                {
                    // PeopleFeatureParam has its own Reset. Its two toggles are also turned off
                    // explicitly further down, after the direction reset.
                    PeopleFeatureParam.Reset();
                }

                // Similarity 1 is the default. Utilities.Get3StepSimilarityText maps this numeric
                // value to the three-step level text sent in requests.
                GenderParam.Similarity = 1;
                AgeParam.Similarity = 1;
                HairParam.HairTypeSimilarity = 1;
                HairParam.HairColorSimilarity = 1;
                // The hat parameter carries two similarity properties, HatSimilarity and
                // Similarity, and both are set to 1. The request and the preset code read
                // HatSimilarity.
                HatParam.HatSimilarity = 1;
                UpperParam.UpperColorSimilarity = 1;
                UpperParam.UpperTypeSimilarity = 1;
                LowerParam.LowerColorSimilarity = 1;
                LowerParam.LowerTypeSimilarity = 1;
                GlassesParam.Similarity = 1;
                BeardParam.Similarity = 1;
                MaskParam.Similarity = 1;
                BagParam.Similarity = 1;
                BagParam.BagColorSimilarity = 1;
                ShoesParam.ShoesColorSimilarity = 1;
                HatParam.Similarity = 1;

                #region Gender
                // Each item list is null-checked before iterating, and only IsSelect is changed
                // for these items. Gender, age, glasses, beard, mask and bag items keep their
                // icons.
                if (GenderParam != null && GenderParam.GenderList != null)
                {
                    foreach (var genderItem in GenderParam.GenderList)
                    {
                        genderItem.IsSelect = false;
                    }
                }
                #endregion

                #region Age
                if (AgeParam != null && AgeParam.AgeList != null)
                {
                    foreach (var ageItem in AgeParam.AgeList)
                    {
                        ageItem.IsSelect = false;
                    }
                }
                #endregion

                #region Hair

                if (HairParam != null && HairParam.HairTypeList != null)
                {
                    foreach (var hairType in HairParam.HairTypeList)
                    {
                        hairType.IsSelect = false;
                        // Icons are swapped to their "disable" variant together with deselection,
                        // so the picture matches the unselected state.
                        hairType.DisplayIcon = ThumbnailSearchViewModel.FeatureUtils.GetFeatureImage(hairType.HairType, "disable");
                    }
                }

                // Colour items have no icon swap, because the "disable" image variants are fetched
                // only for type items.
                if (HairParam != null && HairParam.HairColorList != null)
                {
                    foreach (var hairColor in HairParam.HairColorList)
                    {
                        hairColor.IsSelect = false;
                    }
                }

                if (HatParam != null && HatParam.HatTypes != null)
                {
                    foreach (var hat in HatParam.HatTypes)
                    {
                        // Hat items have no type name of their own, so the icon key is derived
                        // from the value: any value containing "yes" uses the "hat" image and
                        // every other value uses "no-hat".
                        var displayText = hat.ValueRequest.Contains("yes") ? "hat" : "no-hat";
                        hat.IsSelect = false;
                        hat.DisplayIcon = ThumbnailSearchViewModel.FeatureUtils.GetFeatureImage(displayText, "disable");
                    }
                }

                #endregion

                #region Top
                if (UpperParam != null && UpperParam.UpperTypeList != null)
                {
                    // Hair exclusion is cleared inside the top section. It still applies only when
                    // the upper type list exists.
                    HairParam.IsExcluded = false;

                    foreach (var upperTypeItem in UpperParam.UpperTypeList)
                    {
                        upperTypeItem.IsSelect = false;
                        upperTypeItem.DisplayIcon = ThumbnailSearchViewModel.FeatureUtils.GetFeatureImage(upperTypeItem.UpperType, "disable");
                    }
                }
                // The top colour's similar-colour switches are turned off between the type loop
                // and the colour loop.
                UpperParam.IsEnabledSimilar = false;
                UpperParam.IsIncludedSimilar = false;
                if (UpperParam != null && UpperParam.UpperColorList != null)
                {
                    foreach (var upperColorItem in UpperParam.UpperColorList)
                    {
                        upperColorItem.IsSelect = false;
                    }
                }

                // Top colour exclusion is cleared after the colour items are deselected. The
                // bottom, bag and shoes sections below do the same.
                UpperParam.IsExcluded = false;

                #endregion

                #region Bottom
                if (LowerParam != null && LowerParam.LowerTypeList != null)
                {
                    foreach (var lowerTypeItem in LowerParam.LowerTypeList)
                    {
                        lowerTypeItem.IsSelect = false;
                        lowerTypeItem.DisplayIcon = ThumbnailSearchViewModel.FeatureUtils.GetFeatureImage(lowerTypeItem.LowerType, "disable");
                    }
                }
                // The order within the bottom section differs from the top section, but the same
                // three flags end up false: enabled-similar, excluded and included-similar.
                LowerParam.IsEnabledSimilar = false;
                if (LowerParam != null && LowerParam.LowerColorList != null)
                {
                    foreach (var lowerColorItem in LowerParam.LowerColorList)
                    {
                        lowerColorItem.IsSelect = false;
                    }
                }

                LowerParam.IsExcluded = false;
                LowerParam.IsIncludedSimilar = false;
                #endregion

                #region Sunglasses
                if (GlassesParam != null && GlassesParam.GlassesList != null)
                {
                    foreach (var glassesItem in GlassesParam.GlassesList)
                    {
                        glassesItem.IsSelect = false;
                    }
                }
                #endregion

                #region Beard
                if (BeardParam != null && BeardParam.BeardList != null)
                {
                    foreach (var beardItem in BeardParam.BeardList)
                    {
                        beardItem.IsSelect = false;
                    }
                }
                #endregion

                #region Mask
                if (MaskParam != null && MaskParam.Masklist != null)
                {
                    foreach (var maskItem in MaskParam.Masklist)
                    {
                        maskItem.IsSelect = false;
                    }
                }
                #endregion

                #region Bag
                if (BagParam != null && BagParam.BagList != null)
                {
                    foreach (var bagItem in BagParam.BagList)
                    {
                        bagItem.IsSelect = false;
                    }
                }
                if (BagParam != null && BagParam.BagColorList != null)
                {
                    foreach (var bagColorItem in BagParam.BagColorList)
                    {
                        bagColorItem.IsSelect = false;
                    }
                }
                // Bag clears all three colour flags after both bag lists are deselected.
                BagParam.IsExcluded = false;
                BagParam.IsEnabledSimilar = false;
                BagParam.IsIncludedSimilar = false;
                #endregion

                #region Shoes
                if (ShoesParam != null && ShoesParam.ShoesColorList != null)
                {
                    foreach (var shoesColorItem in ShoesParam.ShoesColorList)
                    {
                        shoesColorItem.IsSelect = false;
                    }
                }
                // Shoes have only a colour list, so only its three colour flags are cleared here.
                ShoesParam.IsExcluded = false;
                ShoesParam.IsEnabledSimilar = false;
                ShoesParam.IsIncludedSimilar = false;
                #endregion

                #region Direction

                if (DirectionSearchModel != null)
                {
                    // Direction state is owned by the direction model, which resets its own items.
                    DirectionSearchModel.ResetDirectionValue();
                }

                #endregion

                // Turns both people-feature toggles off, the same state that closing their chips
                // produces in ClearFeatureItemSelected.
                PeopleFeatureParam.IsWithRecognizableFace = false;
                PeopleFeatureParam.IsColorImageOnly = false;

                // Lowered only after every parameter has been reset. If an exception is thrown
                // earlier, it is caught below and the flag stays raised.
                IsResetPeopleFeature = false;

                // Hides the attribute summary that ParseFeatureItemAttribute shows. The rows in
                // PeopleAttributes are not removed here, and they are cleared the next time that
                // method runs.
                IsHasPeopleAttribute = false;
                if (RelationThumbnailParam != null && RelationThumbnailParam.RelationThumbnailItem1 != null)
                {
                    // Clears the attribute-tab thumbnail when the relation item exists. A null
                    // item is skipped.
                    RelationThumbnailParam.RelationThumbnailItem1.Resetconfig();
                }

                #region Photo
                // The photo tab is cleared: the image, its base64 text and the whole-body box.
                // Unlike ClearPhotoUpload, this leaves the object re-search fields and
                // IsResearchByObjectID as they were.
                PhotoUpload = null;
                Base64Thumbnal = null;
                WholebodyCoordinateX = null;
                WholebodyCoordinateY = null;
                WholebodyWidth = null;
                WholebodyHeight = null;
                IsPhotoUploadEmpty = true;
                // Returning to tab 0 through the setter also resets the mode flags and
                // SelectedTab.
                SelectedTabIndex = 0;
                // Same photo and free-text defaults as the constructor, 50 and 60. Each setter
                // also moves its slider.
                PhotoSimilarity = "50";

                FreeTextSimilarity = "60";
                // Both free-text boxes are emptied. Through their setters, each tooltip falls back
                // to its input-prompt resource.
                FreeTextMatching = string.Empty;
                FreeTextWithout = string.Empty;
                // Both free-text validation flags are lowered, so IsValidSearchFreeText now
                // depends only on the emptied boxes and returns false.
                IsInvalidFreeTextMatching = false;
                IsValidFreeTextExclude = false;
                #endregion
            }
            catch (Exception ex)
            {
                // A failure anywhere above is logged. The state reached by then stays, including
                // IsResetPeopleFeature left at true.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Applies a saved preset. Nothing happens when there is no people section or the filter
        /// control was saved as off. Only the fields of the saved tab are restored, and the tab is
        /// switched by index so that the mode flags follow.
        /// </summary>
        public void RestorePresetPeopleSearch(UserPresetData presetData)
        {
            // A preset with no people section changes nothing, and the current filter state stays
            // as it is.
            if (presetData.PeoplePreset != null)
            {
                // A preset saved with the filter control off is skipped entirely, even when its
                // people fields hold values.
                if (!presetData.PeoplePreset.IsFilterControlTurnOn)
                {
                    return;
                }

                if (presetData.PeoplePreset.SearchType == SelectedTabPeopleSearch.PeopleAttribute)
                {
                    SelectedTab = SelectedTabPeopleSearch.PeopleAttribute;
                    // Assigning index 0 also sets SelectedTab again through the index setter, so
                    // the line above only anticipates it.
                    SelectedTabIndex = 0;
                    // Similarity strings are parsed with the invariant culture, so presets read
                    // the same on any machine locale. An empty value becomes 0.
                    this.PeopleFeatureParam.Similarity = string.IsNullOrEmpty(presetData.PeoplePreset.ItemSimilarity) ? 0 : double.Parse(presetData.PeoplePreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                    // Any value other than exactly "yes", including null, "Yes" or "no", turns the
                    // toggle off.
                    this.PeopleFeatureParam.IsWithRecognizableFace = "yes".Equals(presetData.PeoplePreset.RecognizableFace);
                    this.PeopleFeatureParam.IsColorImageOnly = "yes".Equals(presetData.PeoplePreset.ColorOnlyImage);

                    // With a saved thumbnail, the relation thumbnail item gets the image and both
                    // the whole-body and upper-body boxes, and IsHasImageThumbnail is raised.
                    // Without one, the item is reset so an earlier thumbnail does not carry over.
                    if (!string.IsNullOrEmpty(presetData.PeoplePreset.SearchThumbnail))
                    {
                        // The base64 text is kept alongside the decoded image.
                        // AddNewPresetPeopleSearch saves the base64 text and
                        // SetAttributeThumbnailItem sends it.
                        RelationThumbnailParam.RelationThumbnailItem1.Base64RelationThumbnaiItem = presetData.PeoplePreset.SearchThumbnail;
                        // The decoded image is cast to BitmapImage, so Base64ToImage must return
                        // that type for this preset to load.
                        RelationThumbnailParam.RelationThumbnailItem1.RelationThumbnaiItem = (BitmapImage)BaseViewModel.Base64ToImage(presetData.PeoplePreset.SearchThumbnail);
                        RelationThumbnailParam.RelationThumbnailItem1.Wholebody1CoordinateX = presetData.PeoplePreset.CoordinateX;
                        RelationThumbnailParam.RelationThumbnailItem1.Wholebody1CoordinateY = presetData.PeoplePreset.CoordinateY;
                        RelationThumbnailParam.RelationThumbnailItem1.Wholebody1Width = presetData.PeoplePreset.Width;
                        RelationThumbnailParam.RelationThumbnailItem1.Wholebody1Height = presetData.PeoplePreset.Height;
                        RelationThumbnailParam.RelationThumbnailItem1.Upperbody1CoordinateX = presetData.PeoplePreset.Upperbody1CoordinateX;
                        RelationThumbnailParam.RelationThumbnailItem1.Upperbody1CoordinateY = presetData.PeoplePreset.Upperbody1CoordinateY;
                        RelationThumbnailParam.RelationThumbnailItem1.Upperbody1Width = presetData.PeoplePreset.Upperbody1Width;
                        RelationThumbnailParam.RelationThumbnailItem1.Upperbody1Height = presetData.PeoplePreset.Upperbody1Height;
                        // Raised only on this path. A preset without a thumbnail leaves the flag
                        // as it was, while the item itself is reset below.
                        IsHasImageThumbnail = true;
                    }
                    else if (RelationThumbnailParam.RelationThumbnailItem1 != null)
                    {
                        RelationThumbnailParam.RelationThumbnailItem1.Resetconfig();
                    }

                    // The feature items are restored after the thumbnail and after the tab switch,
                    // and are gated by the current attribute settings.
                    RestorePeopleFeaturePreset(presetData);
                }
                else if (presetData.PeoplePreset.SearchType == SelectedTabPeopleSearch.PeoplePhoto)
                {
                    SelectedTab = SelectedTabPeopleSearch.PeoplePhoto;
                    SelectedTabIndex = 1;
                    // The mode flag is restored first, because it decides which of the two field
                    // sets below is copied.
                    IsResearchByObjectID = presetData.PeoplePreset.IsResearchByObjectID;
                    // The thumbnail text is copied even in object re-search mode.
                    // SetParameterSearchRequestSearchThumbnail sends nothing when it is empty.
                    Base64Thumbnal = presetData.PeoplePreset.SearchThumbnail;
                    // Goes through the validating setter. A null or non-numeric saved value fails
                    // to parse, so the slider moves to 1 and the text is marked invalid. A saved
                    // "70" moves the slider to 70.
                    PhotoSimilarity = presetData.PeoplePreset.PhotoSimilarity;
                    // The upload is treated as empty until a thumbnail actually decodes below.
                    IsPhotoUploadEmpty = true;
                    // A photo search is either a re-search of a known object (object, camera and
                    // shot time) or an uploaded image with a whole-body box. Only the matching
                    // field set is restored.
                    if (IsResearchByObjectID)
                    {
                        ObjectID = presetData.PeoplePreset.ObjectID;
                        CameraID = presetData.PeoplePreset.CameraID;
                        ShotDateTime = presetData.PeoplePreset.ShotDateTime;
                    }
                    else
                    {
                        WholebodyCoordinateX = presetData.PeoplePreset.CoordinateX;
                        WholebodyCoordinateY = presetData.PeoplePreset.CoordinateY;
                        WholebodyWidth = presetData.PeoplePreset.Width;
                        WholebodyHeight = presetData.PeoplePreset.Height;
                    }

                    // People Photo Preset
                    if (!string.IsNullOrEmpty(Base64Thumbnal))
                    {
                        // Decoding runs only for a non-empty thumbnail. With none, PhotoUpload
                        // keeps its previous image while IsPhotoUploadEmpty is already true.
                        PhotoUpload = (BitmapImage)BaseViewModel.Base64ToImage(Base64Thumbnal);
                        IsPhotoUploadEmpty = false;
                    }
                }
                else if (presetData.PeoplePreset.SearchType == SelectedTabPeopleSearch.FreeText)
                {
                    SelectedTab = SelectedTabPeopleSearch.FreeText;
                    SelectedTabIndex = 2;
                    // Goes through the validating setter, so the free-text slider follows the
                    // saved text, for example "60" moves it to 60.
                    FreeTextSimilarity = presetData.PeoplePreset.FreeTextSimilarity;
                    FreeTextMatching = presetData.PeoplePreset.FreeTextMatching;
                    FreeTextWithout = presetData.PeoplePreset.FreeTextWithout;
                }
            }
        }

        /// <summary>
        /// Each feature is restored only when its attribute setting is checked and the preset has a
        /// section for it. Hidden features keep whatever state they had. This reads
        /// AttributeSettings directly, so it expects GetPeopleAttributeSetting's source list to be
        /// present.
        /// </summary>
        private void RestorePeopleFeaturePreset(UserPresetData presetData)
        {
            // Where and ToList give a list that may be empty. With an empty list, none of the
            // feature sections below are restored.
            var lstAttributeSetting = AIPluginViewModel.AttributeSettings.Where(x => x.Type == 0).ToList();

            #region Gender
            // GenderList is passed as a List copy. The copy holds the same item objects, so the
            // selection changes made by RestoreFeatureItem still reach GenderParam.
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "gender".Equals(x.Name) && x.IsChecked) && presetData.GenderPreset != null)
            {
                RestoreFeatureItem(presetData.GenderPreset.SelectedItems, GenderParam.GenderList.ToList());
                // An empty saved similarity gives 0, and "0.75" gives 0.75 whatever the machine's
                // locale.
                GenderParam.Similarity = string.IsNullOrEmpty(presetData.GenderPreset.ItemSimilarity) ? 0 : double.Parse(presetData.GenderPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
            }
            #endregion

            #region Age
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "age".Equals(x.Name) && x.IsChecked) && presetData.AgePreset != null)
            {
                RestoreFeatureItem(presetData.AgePreset.SelectedItems, AgeParam.AgeList);
                AgeParam.Similarity = string.IsNullOrEmpty(presetData.AgePreset.ItemSimilarity) ? 0 : double.Parse(presetData.AgePreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
            }
            #endregion

            #region Hair
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "hair".Equals(x.Name) && x.IsChecked) && presetData.HairPreset != null)
            {
                // Hair types come from SelectedItems and hair colours from SelectedItemColors.
                // These are the two lists AddNewPresetPeopleSearch writes for hair.
                RestoreFeatureItem(presetData.HairPreset.SelectedItems, HairParam.HairTypeList);
                RestoreFeatureItem(presetData.HairPreset.SelectedItemColors, HairParam.HairColorList);
                HairParam.HairTypeSimilarity = string.IsNullOrEmpty(presetData.HairPreset.ItemSimilarity) ? 0 : double.Parse(presetData.HairPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                HairParam.HairColorSimilarity = string.IsNullOrEmpty(presetData.HairPreset.ItemColorSimilarity) ? 0 : double.Parse(presetData.HairPreset.ItemColorSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                // Exclusion is on only for the exact text "yes". Any other value, including null,
                // clears it.
                HairParam.IsExcluded = "yes".Equals(presetData.HairPreset.ExcludeColorSelect);
            }
            #endregion

            #region Hat
            // Hat is restored only when a checked "hat" setting exists. When hat visibility merely
            // follows hair in GetPeopleAttributeSetting, hat items are not restored.
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "hat".Equals(x.Name) && x.IsChecked) && presetData.HatPreset != null)
            {
                // For presets with an empty hat selection, a "hat" value stored under hair is
                // moved to the hat item "yes" and takes the hair similarity. A null hat list is
                // left as is.
                if (presetData.HatPreset.SelectedItems != null && !presetData.HatPreset.SelectedItems.Any())
                {
                    // This reads HairPreset without a null check of its own, so this path expects
                    // a hair section to be present in the preset.
                    if (presetData.HairPreset.SelectedItems != null && presetData.HairPreset.SelectedItems.Any(x => x.Equals("hat")))
                    {
                        // The added "yes" is a single-part entry, so RestoreFeatureItem selects
                        // the hat item whose value equals "yes".
                        presetData.HatPreset.SelectedItems.Add("yes");
                        presetData.HatPreset.ItemSimilarity = presetData.HairPreset.ItemSimilarity;
                    }
                }

                // Hat items are cleared first, then set from the possibly extended list.
                RestoreFeatureItem(presetData.HatPreset.SelectedItems, HatParam.HatTypes);
                HatParam.HatSimilarity = string.IsNullOrEmpty(presetData.HatPreset.ItemSimilarity) ? 0 : double.Parse(presetData.HatPreset.ItemSimilarity);
            }
            #endregion

            #region Top
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "top".Equals(x.Name) && x.IsChecked) && presetData.UpperPreset != null)
            {
                // Top types are restored first. The tag, the include-similar flag and the colours
                // follow in that order.
                RestoreFeatureItem(presetData.UpperPreset.SelectedItems, UpperParam.UpperTypeList);

                #region Similar Color
                // For colour categories, the tag for the included similar colour comes from
                // ColorIncludedValue. When that is empty, it falls back to the colour only when
                // exactly one was saved. With two or more colours and no stored value, the tag is
                // left unchanged.
                if (presetData.UpperPreset.ItemColorSelectList != null)
                {
                    if (!string.IsNullOrEmpty(presetData.UpperPreset.ColorIncludedValue))
                    {
                        Utilities.CurrentTagUpper = presetData.UpperPreset.ColorIncludedValue;
                    }
                    else
                    {
                        if (presetData.UpperPreset.ItemColorSelectList.Count == 1)
                        {
                            Utilities.CurrentTagUpper = presetData.UpperPreset.ItemColorSelectList[0];
                        }
                    }
                }

                // Include-similar is restored as a plain flag. Entries saved as
                // "value+similarColor" are skipped by RestoreFeatureItem, so those colours come
                // back unselected.
                UpperParam.IsIncludedSimilar = "yes".Equals(presetData.UpperPreset.IncludeSimilarSelect);
                #endregion

                // Colours are restored after the tag and the include-similar flag, so anything
                // reacting to the selection sees them already set.
                RestoreFeatureItem(presetData.UpperPreset.ItemColorSelectList, UpperParam.UpperColorList);
                // Type and colour similarities are stored separately for the top, and each empty
                // value becomes 0.
                UpperParam.UpperTypeSimilarity = string.IsNullOrEmpty(presetData.UpperPreset.ItemSimilarity) ? 0 : double.Parse(presetData.UpperPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                UpperParam.UpperColorSimilarity = string.IsNullOrEmpty(presetData.UpperPreset.ItemColorSimilarity) ? 0 : double.Parse(presetData.UpperPreset.ItemColorSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                // Exclusion is restored last, after the colours it applies to.
                UpperParam.IsExcluded = "yes".Equals(presetData.UpperPreset.ExcludeColorSelect);
            }
            #endregion

            #region Bottom
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "bottom".Equals(x.Name) && x.IsChecked) && presetData.LowerPreset != null)
            {
                // The bottom section follows the top section step for step: types, tag,
                // include-similar flag, colours, similarities and exclusion.
                RestoreFeatureItem(presetData.LowerPreset.SelectedItems, LowerParam.LowerTypeList);

                #region Similar Color

                if (presetData.LowerPreset.ItemColorSelectList != null)
                {
                    if (!string.IsNullOrEmpty(presetData.LowerPreset.ColorIncludedValue))
                    {
                        // ColorIncludedValue wins over the saved colours. Only a single saved
                        // colour can stand in for it, as in the top section.
                        Utilities.CurrentTagLower = presetData.LowerPreset.ColorIncludedValue;
                    }
                    else
                    {
                        if (presetData.LowerPreset.ItemColorSelectList.Count == 1)
                        {
                            Utilities.CurrentTagLower = presetData.LowerPreset.ItemColorSelectList[0];
                        }
                    }
                }

                LowerParam.IsIncludedSimilar = "yes".Equals(presetData.LowerPreset.IncludeSimilarSelect);
                #endregion

                RestoreFeatureItem(presetData.LowerPreset.ItemColorSelectList, LowerParam.LowerColorList);
                LowerParam.LowerTypeSimilarity = string.IsNullOrEmpty(presetData.LowerPreset.ItemSimilarity) ? 0 : double.Parse(presetData.LowerPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                LowerParam.LowerColorSimilarity = string.IsNullOrEmpty(presetData.LowerPreset.ItemColorSimilarity) ? 0 : double.Parse(presetData.LowerPreset.ItemColorSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                LowerParam.IsExcluded = "yes".Equals(presetData.LowerPreset.ExcludeColorSelect);
            }
            #endregion

            #region Sunglasses
            // Glasses are stored in the preset's GlassesPreset and gated by the "sunglasses"
            // setting name.
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "sunglasses".Equals(x.Name) && x.IsChecked) && presetData.GlassesPreset != null)
            {
                RestoreFeatureItem(presetData.GlassesPreset.SelectedItems, GlassesParam.GlassesList);
                GlassesParam.Similarity = string.IsNullOrEmpty(presetData.GlassesPreset.ItemSimilarity) ? 0 : double.Parse(presetData.GlassesPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
            }
            #endregion

            #region Beared
            // Beard is gated by the "beard" setting and restored from BeardPreset.
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "beard".Equals(x.Name) && x.IsChecked) && presetData.BeardPreset != null)
            {
                RestoreFeatureItem(presetData.BeardPreset.SelectedItems, BeardParam.BeardList);
                BeardParam.Similarity = string.IsNullOrEmpty(presetData.BeardPreset.ItemSimilarity) ? 0 : double.Parse(presetData.BeardPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
            }
            #endregion

            #region Mask
            // The mask is gated by the "mask" setting but stored in FaceMaskPreset.
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "mask".Equals(x.Name) && x.IsChecked) && presetData.FaceMaskPreset != null)
            {
                RestoreFeatureItem(presetData.FaceMaskPreset.SelectedItems, MaskParam.Masklist);
                MaskParam.Similarity = string.IsNullOrEmpty(presetData.FaceMaskPreset.ItemSimilarity) ? 0 : double.Parse(presetData.FaceMaskPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
            }
            #endregion

            #region Direction
            // Direction is stored inside PeoplePreset rather than in a section of its own, so this
            // check tests the direction model instead of a preset section.
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "movingdirection".Equals(x.Name) && x.IsChecked) && DirectionSearchModel != null)
            {
                // The direction model restores its own items from the saved direction parameter,
                // the value that SetDirectionParameter produced when the preset was written.
                DirectionSearchModel.RestoreDirectionItemFromPreset(presetData.PeoplePreset.SelectedDirections);
            }
            #endregion

            #region Bag
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "bag".Equals(x.Name) && x.IsChecked) && presetData.BagPreset != null)
            {
                // Bag types are restored first. The colour tag, the include-similar flag, the
                // colours and the flags follow.
                RestoreFeatureItem(presetData.BagPreset.SelectedItems, BagParam.BagList);

                #region Excluded Color

                if (presetData.BagPreset.ItemColorSelectList != null)
                {
                    if (!string.IsNullOrEmpty(presetData.BagPreset.ColorIncludedValue))
                    {
                        // Sets the shared bag tag from the saved included value. With no such
                        // value and a single saved colour, that colour is used instead.
                        Utilities.CurrentTagBag = presetData.BagPreset.ColorIncludedValue;
                    }
                    else
                    {
                        if (presetData.BagPreset.ItemColorSelectList.Count == 1)
                        {
                            Utilities.CurrentTagBag = presetData.BagPreset.ItemColorSelectList[0];
                        }
                    }
                }

                BagParam.IsIncludedSimilar = "yes".Equals(presetData.BagPreset.IncludeSimilarSelect);
                #endregion

                RestoreFeatureItem(presetData.BagPreset.ItemColorSelectList, BagParam.BagColorList);
                BagParam.BagColorSimilarity = string.IsNullOrEmpty(presetData.BagPreset.ItemColorSimilarity) ? 0 : double.Parse(presetData.BagPreset.ItemColorSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                BagParam.IsExcluded = "yes".Equals(presetData.BagPreset.ExcludeColorSelect);
                // BagParam.Similarity is the bag type similarity. It is restored after the colour
                // settings and read from ItemSimilarity.
                BagParam.Similarity = string.IsNullOrEmpty(presetData.BagPreset.ItemSimilarity) ? 0 : double.Parse(presetData.BagPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
            }
            #endregion

            #region Shoes
            // Shoes are gated by the "shoes" setting and restored from ShoesPreset.
            if (lstAttributeSetting != null && lstAttributeSetting.Any(x => "shoes".Equals(x.Name) && x.IsChecked) && presetData.ShoesPreset != null)
            {
                // Shoes have no type list, so both of these calls target the shoe colour list. The
                // second call clears and reapplies the selection from ItemColorSelectList.
                RestoreFeatureItem(presetData.ShoesPreset.SelectedItemColors, ShoesParam.ShoesColorList);

                #region Similar Color

                if (presetData.ShoesPreset.ItemColorSelectList != null)
                {
                    if (!string.IsNullOrEmpty(presetData.ShoesPreset.ColorIncludedValue))
                    {
                        Utilities.CurrentTagShoes = presetData.ShoesPreset.ColorIncludedValue;
                    }
                    else
                    {
                        if (presetData.ShoesPreset.ItemColorSelectList.Count == 1)
                        {
                            Utilities.CurrentTagShoes = presetData.ShoesPreset.ItemColorSelectList[0];
                        }
                    }
                }

                ShoesParam.IsIncludedSimilar = "yes".Equals(presetData.ShoesPreset.IncludeSimilarSelect);
                #endregion

                // The second pass clears the shoe colours again and selects only the single-part
                // entries of ItemColorSelectList. That list decides the final shoe selection.
                RestoreFeatureItem(presetData.ShoesPreset.ItemColorSelectList, ShoesParam.ShoesColorList);
                // Shoe colour similarity is parsed with the invariant culture, and an empty value
                // gives 0.
                ShoesParam.ShoesColorSimilarity = string.IsNullOrEmpty(presetData.ShoesPreset.ItemColorSimilarity) ? 0 : double.Parse(presetData.ShoesPreset.ItemColorSimilarity, System.Globalization.CultureInfo.InvariantCulture);
                ShoesParam.IsExcluded = "yes".Equals(presetData.ShoesPreset.ExcludeColorSelect);
                ShoesParam.Similarity = string.IsNullOrEmpty(presetData.ShoesPreset.ItemSimilarity) ? 0 : double.Parse(presetData.ShoesPreset.ItemSimilarity, System.Globalization.CultureInfo.InvariantCulture);
            }
            #endregion
        }

        /// <summary>
        /// First clears every item, including its similar-colour mark, then selects items from the
        /// saved values. An entry with more than one '+' part, such as "red+similarColor" written
        /// by AddNewPresetPeopleSearch, is skipped and leaves its item unselected.
        /// </summary>
        private void RestoreFeatureItem(List<string> presetList, IEnumerable<FeatureItem.FeatureItem> FeatureParamList)
        {
            #region Default Item
            // Every item is cleared first, so an item not named in the preset ends up unselected
            // rather than keeping its earlier state.
            foreach (var featureItem in FeatureParamList)
            {
                featureItem.IsSelect = false;
                featureItem.IsSelectSimilarColor = false;
            }
            #endregion

            #region Ouput Item

            // A null preset list leaves the whole list cleared, and so does an empty one.
            if (presetList != null)
            {
                foreach (var presetItem in presetList)
                {
                    // Empty segments are dropped, so a leading or trailing '+' does not add a
                    // part. For example "red+" still counts as the single part "red".
                    string[] arrayItemColor = presetItem.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);

                    // Only single-part entries can select an item. For example "blue" selects
                    // blue, while "blue+similarColor" splits into two parts and is passed over.
                    if (arrayItemColor.Count() == 1)
                    {
                        foreach (var featureItem in FeatureParamList)
                        {
                            // The lambda ignores a, so the lookup returns the preset list's first
                            // entry whenever the current part equals the item's ValueRequest or,
                            // for an age collection, is contained in it. The item is then selected
                            // when that first entry is non-empty.
                            if (!string.IsNullOrEmpty(presetList.FirstOrDefault(a => arrayItemColor[0].Equals(featureItem.ValueRequest) || (FeatureParamList.GetType() == typeof(ObservableCollection<DraroDex.Plugins.OSS.ViewModels.FeatureItem.AgeItem>) && featureItem.ValueRequest.Contains(arrayItemColor[0])))))
                            {
                                featureItem.IsSelect = true;
                            }
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Writes the current tab's state into the preset. The caller must supply non-null section
        /// objects such as GenderPreset and UpperPreset. Only the fields of the selected tab are
        /// written, and the others keep what the object already held.
        /// </summary>
        public void AddNewPresetPeopleSearch(ref UserPresetData userPresetData)
        {
            // The tab decides which block runs. A tab value matching none of the three branches
            // writes nothing into the preset.
            if (SelectedTab == SelectedTabPeopleSearch.PeopleAttribute)
            {
                // The search type is written first. RestorePresetPeopleSearch uses it to choose
                // the tab and the field set to read back.
                userPresetData.PeoplePreset.SearchType = SelectedTabPeopleSearch.PeopleAttribute;

                #region Common
                // Similarities are written with the current culture's ToString, but restore parses
                // them with the invariant culture. On a locale that uses a decimal comma, "0,5" is
                // read back differently.
                userPresetData.PeoplePreset.ItemSimilarity = this.PeopleFeatureParam.Similarity.ToString();
                // Toggles are saved as "yes" or "no", and restore treats only "yes" as on.
                userPresetData.PeoplePreset.RecognizableFace = this.PeopleFeatureParam.IsWithRecognizableFace ? "yes" : "no";
                userPresetData.PeoplePreset.ColorOnlyImage = this.PeopleFeatureParam.IsColorImageOnly ? "yes" : "no";
                // Only the parameter is null-checked. RelationThumbnailItem1 must be set, because
                // all nine fields are read from it.
                if (RelationThumbnailParam != null)
                {
                    userPresetData.PeoplePreset.SearchThumbnail = RelationThumbnailParam.RelationThumbnailItem1.Base64RelationThumbnaiItem;
                    userPresetData.PeoplePreset.CoordinateX = RelationThumbnailParam.RelationThumbnailItem1.Wholebody1CoordinateX;
                    userPresetData.PeoplePreset.CoordinateY = RelationThumbnailParam.RelationThumbnailItem1.Wholebody1CoordinateY;
                    userPresetData.PeoplePreset.Width = RelationThumbnailParam.RelationThumbnailItem1.Wholebody1Width;
                    userPresetData.PeoplePreset.Height = RelationThumbnailParam.RelationThumbnailItem1.Wholebody1Height;
                    userPresetData.PeoplePreset.Upperbody1CoordinateX = RelationThumbnailParam.RelationThumbnailItem1.Upperbody1CoordinateX;
                    userPresetData.PeoplePreset.Upperbody1CoordinateY = RelationThumbnailParam.RelationThumbnailItem1.Upperbody1CoordinateY;
                    userPresetData.PeoplePreset.Upperbody1Width = RelationThumbnailParam.RelationThumbnailItem1.Upperbody1Width;
                    userPresetData.PeoplePreset.Upperbody1Height = RelationThumbnailParam.RelationThumbnailItem1.Upperbody1Height;
                }

                #endregion

                #region Gender
                // IsSelect.Value is read directly, so these lists assume plain two-state items.
                // Only colour items are handled as three-state below.
                userPresetData.GenderPreset.SelectedItems = GenderParam.GenderList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                // Gender similarity is saved as text with the current culture, the same way as the
                // common similarity above.
                userPresetData.GenderPreset.ItemSimilarity = this.GenderParam.Similarity.ToString();

                #endregion

                #region Age
                userPresetData.AgePreset.SelectedItems = AgeParam.AgeList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                userPresetData.AgePreset.ItemSimilarity = this.AgeParam.Similarity.ToString();

                #endregion

                #region Hair
                // Hair types and hair colours go to separate lists, SelectedItems and
                // SelectedItemColors. RestorePeopleFeaturePreset reads them back from the same two
                // fields.
                userPresetData.HairPreset.SelectedItems = HairParam.HairTypeList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                userPresetData.HairPreset.SelectedItemColors = HairParam.HairColorList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                userPresetData.HairPreset.ItemSimilarity = this.HairParam.HairTypeSimilarity.ToString();
                userPresetData.HairPreset.ItemColorSimilarity = this.HairParam.HairColorSimilarity.ToString();
                // The exclude flag is written as "yes" or "no", the values restore compares
                // against.
                userPresetData.HairPreset.ExcludeColorSelect = this.HairParam.IsExcluded ? "yes" : "no";

                #endregion
                #region Hat
                // Hat values are saved from ValueRequest, which is what RestoreFeatureItem matches
                // on when the preset is read back.
                userPresetData.HatPreset.SelectedItems = HatParam.HatTypes.Where(a => a.IsSelect.Value).Select(x => x.ValueRequest).ToList();
                userPresetData.HatPreset.ItemSimilarity = HatParam.HatSimilarity.ToString();

                #endregion
                #region Top
                userPresetData.UpperPreset.SelectedItems = UpperParam.UpperTypeList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();

                // Colour selections are appended to any list already present rather than replacing
                // it, so a fresh preset object is expected.
                if (userPresetData.UpperPreset.ItemColorSelectList == null)
                {
                    // A fresh list is created only when none exists. An existing list is appended
                    // to, so reusing a preset object adds duplicate colours.
                    userPresetData.UpperPreset.ItemColorSelectList = new List<string>();
                }
                foreach (var upperColorItem in UpperParam.UpperColorList)
                {
                    // Colour items are three-state: true is a selected colour, and null marks the
                    // colour as included by similarity. Null is saved as "value+similarColor".
                    // False is omitted.
                    if (upperColorItem.IsSelect.HasValue && upperColorItem.IsSelect.Value)
                    {
                        userPresetData.UpperPreset.ItemColorSelectList.Add(upperColorItem.ValueRequest);
                    }
                    else
                    {
                        if (!upperColorItem.IsSelect.HasValue)
                        {
                            // For example, a blue item in the null state is saved as
                            // "blue+similarColor", which restore later passes over as a two-part
                            // entry.
                            userPresetData.UpperPreset.ItemColorSelectList.Add(string.Format("{0}{1}{2}", upperColorItem.ValueRequest, "+", "similarColor"));
                        }
                    }
                }

                userPresetData.UpperPreset.ItemSimilarity = this.UpperParam.UpperTypeSimilarity.ToString();
                userPresetData.UpperPreset.ItemColorSimilarity = this.UpperParam.UpperColorSimilarity.ToString();
                userPresetData.UpperPreset.ExcludeColorSelect = this.UpperParam.IsExcluded ? "yes" : "no";
                // Saved as "yes" or "no". Restore turns this into UpperParam.IsIncludedSimilar.
                userPresetData.UpperPreset.IncludeSimilarSelect = this.UpperParam.IsIncludedSimilar ? "yes" : "no";
                // The included colour value is saved as given. On restore it becomes
                // Utilities.CurrentTagUpper before the colours are reselected.
                userPresetData.UpperPreset.ColorIncludedValue = UpperParam.ColorIncludedValue;
                #endregion

                #region Bottom
                // The bottom section mirrors the top section: type list, three-state colour list,
                // two similarities, two flags and the included colour value.
                userPresetData.LowerPreset.SelectedItems = LowerParam.LowerTypeList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                if (userPresetData.LowerPreset.ItemColorSelectList == null)
                {
                    userPresetData.LowerPreset.ItemColorSelectList = new List<string>();
                }
                foreach (var lowerColorItem in LowerParam.LowerColorList)
                {
                    if (lowerColorItem.IsSelect.HasValue && lowerColorItem.IsSelect.Value)
                    {
                        userPresetData.LowerPreset.ItemColorSelectList.Add(lowerColorItem.ValueRequest);
                    }
                    else
                    {
                        if (!lowerColorItem.IsSelect.HasValue)
                        {
                            userPresetData.LowerPreset.ItemColorSelectList.Add(string.Format("{0}{1}{2}", lowerColorItem.ValueRequest, "+", "similarColor"));
                        }
                    }
                }

                userPresetData.LowerPreset.ItemSimilarity = this.LowerParam.LowerTypeSimilarity.ToString();
                userPresetData.LowerPreset.ItemColorSimilarity = this.LowerParam.LowerColorSimilarity.ToString();
                userPresetData.LowerPreset.ExcludeColorSelect = this.LowerParam.IsExcluded ? "yes" : "no";
                userPresetData.LowerPreset.IncludeSimilarSelect = this.LowerParam.IsIncludedSimilar ? "yes" : "no";
                userPresetData.LowerPreset.ColorIncludedValue = LowerParam.ColorIncludedValue;
                #endregion

                #region Sunglasses
                // Glasses, beard and mask each save one selection list and one similarity. None of
                // them has colours.
                userPresetData.GlassesPreset.SelectedItems = GlassesParam.GlassesList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                userPresetData.GlassesPreset.ItemSimilarity = this.GlassesParam.Similarity.ToString();
                #endregion

                #region Beard
                userPresetData.BeardPreset.SelectedItems = BeardParam.BeardList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                userPresetData.BeardPreset.ItemSimilarity = this.BeardParam.Similarity.ToString();
                #endregion

                #region Mask
                userPresetData.FaceMaskPreset.SelectedItems = MaskParam.Masklist.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                userPresetData.FaceMaskPreset.ItemSimilarity = this.MaskParam.Similarity.ToString();
                #endregion

                #region Direction
                // Direction is saved only when the direction model exists. Otherwise
                // SelectedDirections keeps what the preset object held.
                if (DirectionSearchModel != null)
                {
                    // The direction model's own serialisation is reused for the preset, the same
                    // call that builds the search request.
                    userPresetData.PeoplePreset.SelectedDirections = DirectionSearchModel.SetDirectionParameter();
                }
                #endregion

                #region Bag
                // Bag types come first, then bag colours in the same three-state form as the top
                // colours.
                userPresetData.BagPreset.SelectedItems = BagParam.BagList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest).ToList();
                if (userPresetData.BagPreset.ItemColorSelectList == null)
                {
                    userPresetData.BagPreset.ItemColorSelectList = new List<string>();
                }
                foreach (var bagColor in BagParam.BagColorList)
                {
                    if (bagColor.IsSelect.HasValue && bagColor.IsSelect.Value)
                    {
                        userPresetData.BagPreset.ItemColorSelectList.Add(bagColor.ValueRequest);
                    }
                    else
                    {
                        if (!bagColor.IsSelect.HasValue)
                        {
                            userPresetData.BagPreset.ItemColorSelectList.Add(string.Format("{0}{1}{2}", bagColor.ValueRequest, "+", "similarColor"));
                        }
                    }
                }
                // BagParam.Similarity is saved as the bag type similarity and BagColorSimilarity
                // as the colour similarity, the two fields restore reads back.
                userPresetData.BagPreset.ItemSimilarity = this.BagParam.Similarity.ToString();
                userPresetData.BagPreset.ItemColorSimilarity = BagParam.BagColorSimilarity.ToString();
                userPresetData.BagPreset.ExcludeColorSelect = this.BagParam.IsExcluded ? "yes" : "no";
                userPresetData.BagPreset.IncludeSimilarSelect = this.BagParam.IsIncludedSimilar ? "yes" : "no";
                userPresetData.BagPreset.ColorIncludedValue = BagParam.ColorIncludedValue;
                #endregion

                #region Shoes
                // Shoes save only colours. No SelectedItems or SelectedItemColors list is written
                // for them here.
                if (userPresetData.ShoesPreset.ItemColorSelectList == null)
                {
                    userPresetData.ShoesPreset.ItemColorSelectList = new List<string>();
                }
                foreach (var shoesColor in ShoesParam.ShoesColorList)
                {
                    if (shoesColor.IsSelect.HasValue && shoesColor.IsSelect.Value)
                    {
                        userPresetData.ShoesPreset.ItemColorSelectList.Add(shoesColor.ValueRequest);
                    }
                    else
                    {
                        if (!shoesColor.IsSelect.HasValue)
                        {
                            userPresetData.ShoesPreset.ItemColorSelectList.Add(string.Format("{0}{1}{2}", shoesColor.ValueRequest, "+", "similarColor"));
                        }
                    }
                }
                // ShoesParam.Similarity is saved alongside the colour similarity, and restore
                // reads both back.
                userPresetData.ShoesPreset.ItemSimilarity = this.ShoesParam.Similarity.ToString();
                userPresetData.ShoesPreset.ItemColorSimilarity = ShoesParam.ShoesColorSimilarity.ToString();
                userPresetData.ShoesPreset.ExcludeColorSelect = this.ShoesParam.IsExcluded ? "yes" : "no";
                userPresetData.ShoesPreset.IncludeSimilarSelect = ShoesParam.IsIncludedSimilar ? "yes" : "no";
                userPresetData.ShoesPreset.ColorIncludedValue = ShoesParam.ColorIncludedValue;
                #endregion
            }
            else if (SelectedTab == SelectedTabPeopleSearch.PeoplePhoto)
            {
                // For the photo tab, the base64 thumbnail, the mode flag and the raw similarity
                // text are saved before the mode-specific fields.
                userPresetData.PeoplePreset.SearchType = SelectedTabPeopleSearch.PeoplePhoto;
                userPresetData.PeoplePreset.SearchThumbnail = Base64Thumbnal;
                userPresetData.PeoplePreset.IsResearchByObjectID = IsResearchByObjectID;
                userPresetData.PeoplePreset.PhotoSimilarity = PhotoSimilarity;
                // Only one field set is saved for the photo tab. Object re-search saves
                // identifiers and the shot time, and an upload saves the whole-body box.
                if (IsResearchByObjectID)
                {
                    userPresetData.PeoplePreset.ObjectID = ObjectID;
                    userPresetData.PeoplePreset.CameraID = CameraID;
                    userPresetData.PeoplePreset.ShotDateTime = ShotDateTime;
                }
                else
                {
                    userPresetData.PeoplePreset.CoordinateX = WholebodyCoordinateX;
                    userPresetData.PeoplePreset.CoordinateY = WholebodyCoordinateY;
                    userPresetData.PeoplePreset.Width = WholebodyWidth;
                    userPresetData.PeoplePreset.Height = WholebodyHeight;
                }
            }
            else if (SelectedTab == SelectedTabPeopleSearch.FreeText)
            {
                // The free-text tab saves its similarity text and both boxes exactly as typed,
                // without validation.
                userPresetData.PeoplePreset.SearchType = SelectedTabPeopleSearch.FreeText;
                userPresetData.PeoplePreset.FreeTextSimilarity = FreeTextSimilarity;
                userPresetData.PeoplePreset.FreeTextMatching = FreeTextMatching;
                userPresetData.PeoplePreset.FreeTextWithout = FreeTextWithout;
            }
        }
        #endregion

        #region Post Parameter Request
        /// <summary>
        /// Converts the numeric slider similarity into the three-step text the request uses.
        /// </summary>
        private string SetSimilarityValueRequest(double similarityValue)
        {
            // The numeric slider-style similarity is turned into the request's three-step text.
            // Reset uses 1 as the default input.
            return Utilities.Get3StepSimilarityText(similarityValue);
        }

        /// <summary>
        /// Fills the attribute part of a search request. A feature contributes only when it is
        /// visible and has at least one selection. Its similarity, and for colours its exclude
        /// flag, is sent only together with its values.
        /// </summary>
        public void SetParameterSearchRequest(ref ThumbnailSearchRequest request)
        {
            // Set feature parameters
            List<string> lstFeatureParameter = null;

            #region Gender

            // Each feature block reassigns the shared list. A feature with no selection leaves its
            // request fields as the request object already held them.
            if (IsVisibleGender && GenderParam != null)
            {
                // Values are lower-cased for the request. Hair, top and bottom types send their
                // type names rather than ValueRequest.
                lstFeatureParameter = GenderParam.GenderList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.Gender = lstFeatureParameter;
                    // The similarity is sent only together with values, so an unselected feature
                    // never carries a similarity.
                    request.SectionPeople.GenderSimilarity = SetSimilarityValueRequest(this.GenderParam.Similarity);
                }
            }

            #endregion

            #region Age

            if (IsVisibleAge && AgeParam != null)
            {
                // Age values are lower-cased like gender. The request receives ValueRequest rather
                // than the display text.
                lstFeatureParameter = AgeParam.AgeList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.Age = lstFeatureParameter;
                    request.SectionPeople.AgeSimilarity = SetSimilarityValueRequest(this.AgeParam.Similarity);
                }
            }

            #endregion

            #region Hair
            if (IsVisibleHair && HairParam != null)
            {
                // Hair styles are sent as the lower-cased HairType name, not ValueRequest. The
                // chip list and presets use ValueRequest instead.
                lstFeatureParameter = HairParam.HairTypeList.Where(a => a.IsSelect.Value).Select(a => a.HairType.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.HairStyle = lstFeatureParameter;
                    request.SectionPeople.HairStyleSimilarity = SetSimilarityValueRequest(this.HairParam.HairTypeSimilarity);
                }

                // Hair colours are read with IsSelect.Value alone, so only items with a true value
                // are sent.
                lstFeatureParameter = HairParam.HairColorList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.HairColor = lstFeatureParameter;
                    request.SectionPeople.HairColorSimilarity = SetSimilarityValueRequest(this.HairParam.HairColorSimilarity);
                    // The exclude flag is sent as yes or no text, and only when hair colours were
                    // sent.
                    request.SectionPeople.ExcludeHairColorSelect = Utilities.GetYesNoText(this.HairParam.IsExcluded);
                }
            }
            #endregion

            #region Hat

            if (IsVisibleHat && HatParam != null)
            {
                // Hat values are lower-cased ValueRequest, and the similarity is taken from
                // HatSimilarity.
                lstFeatureParameter = HatParam.HatTypes.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Count() > 0)
                {
                    request.SectionPeople.HatTypes = lstFeatureParameter;
                    request.SectionPeople.HatSimilarity = SetSimilarityValueRequest(HatParam.HatSimilarity);
                }
            }
            #endregion
            #region Top

            if (IsVisibleTop && UpperParam != null)
            {
                // Top types are sent as the lower-cased UpperType name.
                lstFeatureParameter = UpperParam.UpperTypeList.Where(a => a.IsSelect.Value).Select(a => a.UpperType.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.UpperGarment = lstFeatureParameter;
                    request.SectionPeople.UpperGarmentSimilarity = SetSimilarityValueRequest(this.UpperParam.UpperTypeSimilarity);
                }

                // A null IsSelect means the colour is included as similar, so it is sent along
                // with the colours explicitly selected.
                lstFeatureParameter = UpperParam.UpperColorList.Where(a => a.IsSelect == null || a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.UpperColor = lstFeatureParameter;
                    request.SectionPeople.UpperColorSimilarity = SetSimilarityValueRequest(this.UpperParam.UpperColorSimilarity);
                    // Top colour exclusion is sent only alongside the colours, using the same yes
                    // or no conversion as hair.
                    request.SectionPeople.ExcludeUpperColorSelect = Utilities.GetYesNoText(this.UpperParam.IsExcluded);
                }
            }
            #endregion

            #region Bottom

            if (IsVisibleBottom && LowerParam != null)
            {
                // Bottom types are sent as the lower-cased LowerType name.
                lstFeatureParameter = LowerParam.LowerTypeList.Where(a => a.IsSelect.Value).Select(a => a.LowerType.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.LowerGarment = lstFeatureParameter;
                    request.SectionPeople.LowerGarmentSimilarity = SetSimilarityValueRequest(this.LowerParam.LowerTypeSimilarity);
                }

                // Bottom colours include items in the null state, as the top colours do.
                lstFeatureParameter = LowerParam.LowerColorList.Where(a => a.IsSelect == null || a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.LowerColor = lstFeatureParameter;
                    request.SectionPeople.LowerColorSimilarity = SetSimilarityValueRequest(this.LowerParam.LowerColorSimilarity);
                    request.SectionPeople.ExcludeLowerColorSelect = Utilities.GetYesNoText(this.LowerParam.IsExcluded);
                }
            }
            #endregion

            #region Bag

            if (IsVisibleBag && BagParam != null)
            {
                // Bag types use ValueRequest. Bag colours below also accept the null state.
                lstFeatureParameter = BagParam.BagList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.Bag = lstFeatureParameter;
                    request.SectionPeople.BagSimilarity = SetSimilarityValueRequest(this.BagParam.Similarity);
                }

                lstFeatureParameter = BagParam.BagColorList.Where(a => a.IsSelect == null || a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.BagColor = lstFeatureParameter;
                    request.SectionPeople.BagColorSimilarity = SetSimilarityValueRequest(this.BagParam.BagColorSimilarity);
                    request.SectionPeople.ExcludeBagColorSelect = Utilities.GetYesNoText(this.BagParam.IsExcluded);
                }
            }
            #endregion

            #region Shoes

            if (IsVisibleShoes && ShoesParam != null)
            {
                // Shoes send colours only, including those included by similarity, with the shoe
                // colour similarity and exclude flag.
                lstFeatureParameter = ShoesParam.ShoesColorList.Where(a => a.IsSelect == null || a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.ShoesColor = lstFeatureParameter;
                    request.SectionPeople.ShoesColorSimilarity = SetSimilarityValueRequest(this.ShoesParam.ShoesColorSimilarity);
                    request.SectionPeople.ExcludeShoesColorSelect = Utilities.GetYesNoText(this.ShoesParam.IsExcluded);
                }
            }

            #endregion

            #region Glasses

            if (IsVisibleSunglasses && GlassesParam != null)
            {
                // Glasses are sent under the request's Sunglasses field with the glasses
                // similarity.
                lstFeatureParameter = GlassesParam.GlassesList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.Sunglasses = lstFeatureParameter;
                    request.SectionPeople.SunglassesSimilarity = SetSimilarityValueRequest(this.GlassesParam.Similarity);
                }
            }

            #endregion

            #region Beard

            if (IsVisibleBeard && BeardParam != null)
            {
                // Beard values go into the request's Bread field with BeardSimilarity.
                lstFeatureParameter = BeardParam.BeardList.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.Bread = lstFeatureParameter;
                    request.SectionPeople.BeardSimilarity = SetSimilarityValueRequest(this.BeardParam.Similarity);
                }
            }

            #endregion

            #region Mask

            if (IsVisibleMask && MaskParam != null)
            {
                // Mask values go into FaceMask with the mask similarity.
                lstFeatureParameter = MaskParam.Masklist.Where(a => a.IsSelect.Value).Select(a => a.ValueRequest.ToLower()).ToList();
                if (lstFeatureParameter != null && lstFeatureParameter.Any())
                {
                    request.SectionPeople.FaceMask = lstFeatureParameter;
                    request.SectionPeople.FaceMaskSimilarity = SetSimilarityValueRequest(this.MaskParam.Similarity);
                }
            }

            #endregion

            #region Direction
            if (IsVisibleDirection && DirectionSearchModel != null)
            {
                // Direction is assigned whenever it is visible, even with no direction selected,
                // in whatever shape SetDirectionParameter returns.
                request.SectionPeople.Direction = DirectionSearchModel.SetDirectionParameter();
            }

            #endregion

            #region Other

            // Only a "yes" is ever sent. When the toggle is off the field is left untouched, and
            // IsRecognizableFace records the state for later use.
            if (PeopleFeatureParam.IsWithRecognizableFace)
            {
                request.SectionPeople.FaceRecognition = "yes";
            }

            // Records the toggle state at the time the request was built, whether or not "yes" was
            // written.
            IsRecognizableFace = this.PeopleFeatureParam.IsWithRecognizableFace;

            if (this.PeopleFeatureParam.IsColorImageOnly)
            {
                // An enum's ToString gives the member name, so DayNight is sent as "color". When
                // the toggle is off, DayNight is left as the request held it.
                request.SectionPeople.DayNight = Constants.ColorImageOnlyParameter.color.ToString();
            }
            #endregion
        }

        /// <summary>
        /// A direction chip removal is passed to the direction model. Nothing happens when the
        /// model has already been released.
        /// </summary>
        public void ClearDirectionItemSelected(FilterDataItem itemSelected)
        {
            if (DirectionSearchModel != null)
            {
                DirectionSearchModel.UncheckedDirectionItem(itemSelected);
            }
        }

        /// <summary>
        /// Deselects the parameter item behind a removed chip by matching its value within the
        /// chip's category. Vehicle and plate categories are listed only so that they explicitly do
        /// nothing here.
        /// </summary>
        public void ClearFeatureItemSelected(FilterDataItem itemSelected)
        {
            // Each case clears every matching item in the listed collections, not only the first
            // one.
            switch (itemSelected.Category)
            {
                case Constants.FeatureCategory.Gender:
                    {
                        foreach (var featureSubItem in GenderParam.GenderList)
                        {
                            // A chip with empty or null ValueText matches nothing, so its removal
                            // clears no item.
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Age:
                    {
                        foreach (var featureSubItem in AgeParam.AgeList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Hair:
                    {
                        // A hair chip can be a type or a colour, so both hair lists are searched
                        // with the same value.
                        foreach (var featureSubItem in HairParam.HairTypeList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }

                        foreach (var featureSubItem in HairParam.HairColorList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Hat:
                    {
                        foreach (var featureSubItem in HatParam.HatTypes)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }

                        // A hat chip's value is also checked against the hair colours, so a hat
                        // chip whose value equals a hair colour clears both.
                        foreach (var featureSubItem in HairParam.HairColorList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Top:
                    {
                        // A top chip can be a type or a colour, so both top lists are searched.
                        foreach (var featureSubItem in UpperParam.UpperTypeList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }

                        foreach (var featureSubItem in UpperParam.UpperColorList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Bottom:
                    {
                        // Bottom chips are checked against both the type and the colour list.
                        foreach (var featureSubItem in LowerParam.LowerTypeList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }

                        foreach (var featureSubItem in LowerParam.LowerColorList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Sunglasses:
                    {
                        foreach (var featureSubItem in GlassesParam.GlassesList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Beard:
                    {
                        foreach (var featureSubItem in BeardParam.BeardList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.FaceMask:
                    {
                        foreach (var featureSubItem in MaskParam.Masklist)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Bag:
                    {
                        // Bag chips are checked against both the bag type and the bag colour list.
                        foreach (var featureSubItem in BagParam.BagList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }

                        foreach (var featureSubItem in BagParam.BagColorList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.Shoes:
                    {
                        foreach (var featureSubItem in ShoesParam.ShoesColorList)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.ValueText) && featureSubItem.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                featureSubItem.IsSelect = false;
                            }
                        }
                    }
                    break;

                case Constants.FeatureCategory.PeopleFeature:
                    {
                        // The two people-feature toggles are told apart by their localised display
                        // text, which is also their value.
                        if (itemSelected.DisplayText.Equals(Properties.Resources.DisplayTextRecognizableFaceOnly))
                        {
                            this.PeopleFeatureParam.IsWithRecognizableFace = false;
                        }

                        if (itemSelected.DisplayText.Equals(Properties.Resources.DisplayTextWithColorImageOnly))
                        {
                            this.PeopleFeatureParam.IsColorImageOnly = false;
                        }
                    }
                    break;
                // These categories belong to other filters, so removing such a chip does nothing
                // here.
                case Constants.FeatureCategory.Country:
                case Constants.FeatureCategory.LPRBrand:
                case Constants.FeatureCategory.LPRModel:
                case Constants.FeatureCategory.LPRType:
                case Constants.FeatureCategory.LPRColor:
                case Constants.FeatureCategory.State:
                case Constants.FeatureCategory.Group:
                case Constants.FeatureCategory.OwnerCountry:
                case Constants.FeatureCategory.OwnerCity:
                case Constants.FeatureCategory.OwnerCompany:
                case Constants.FeatureCategory.SizeCode:
                default:
                    break;
            }
        }

        /// <summary>
        /// Because the IsPopupOpen setter ignores assignments while the free-text tab is selected,
        /// running this there changes only the filter-item and advance-mode flags.
        /// </summary>
        private void OpenPopup()
        {
            // Opening the popup always shows the basic view, and turns the filter-item area on if
            // it was off.
            if (!IsOnFilterItem)
            {
                IsOnFilterItem = true;
            }

            // The advanced view is reset on every open, so the popup always starts in the basic
            // view.
            IsDisplayAdvanceMode = false;
            IsPopupOpen = true;
        }

        private void ClosePopup(object param)
        {
            // Focus goes back to the button passed in, so keyboard users return to where they
            // opened the popup. param must be a Button.
            IsPopupOpen = false;
            ((Button)param).Focus();
        }

        /// <summary>
        /// Each call toggles the current mode, so two calls in a row return to the starting view.
        /// </summary>
        private void OpenAdvanceSearch()
        {
            IsDisplayAdvanceMode = !IsDisplayAdvanceMode;
        }

        /// <summary>
        /// ListControls[0] must be the chip's close button, whose DataContext is the chip, and
        /// ListControls[1] is the fallback focus target. Focus moves only when the chip list is
        /// empty or null.
        /// </summary>
        private void CloseItemSelect(object sender)
        {
            // The casts throw if the parameter has a different shape. No type check is made before
            // them.
            ControlsParameter controlParam = (ControlsParameter)sender;

            Button closeItemSelectedButton = (Button)controlParam.ListControls[0];

            Button focusButton = (Button)controlParam.ListControls[1];

            if (closeItemSelectedButton != null)
            {
                FilterDataItem selectItem = (FilterDataItem)closeItemSelectedButton.DataContext;

                if (selectItem != null)
                {
                    // Direction chips go to the direction model. Every other chip goes to the
                    // category switch in ClearFeatureItemSelected.
                    if (selectItem.IsDirectionItem)
                    {
                        ClearDirectionItemSelected(selectItem);
                    }
                    else
                    {
                        ClearFeatureItemSelected(selectItem);
                    }

                    if (PeopleFeatureItemList == null || PeopleFeatureItemList.Count == 0)
                    {
                        focusButton.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Escape closes the popup and returns focus to the button carried in the parameter. Other
        /// keys are ignored.
        /// </summary>
        private void PeoplePopupKeyDown(object param)
        {
            // The parameter must be an ObjectEventParameter whose EventArgs is a KeyEventArgs.
            // Otherwise one of the casts throws.
            ObjectEventParameter objectEventParam = (ObjectEventParameter)param;
            Button focusButton = (Button)objectEventParam.Param;
            if (((KeyEventArgs)objectEventParam.EventArgs).Key == Key.Escape)
            {
                // While the free-text tab is selected, the popup state does not change, but focus
                // still moves to the button.
                IsPopupOpen = false;
                focusButton.Focus();
            }
        }

        private void PhotoSimilarityLostFocus()
        {
            // TryParse always writes the out variable, so the starting value of 1 is never read.
            int similarity = 1;
            // On leaving the box, text that is not a number is replaced by the current slider
            // value. Numbers are clamped to 1..100, for example "250" becomes "100". Each early
            // return leaves exactly one assignment, so the setter runs once.
            if (!int.TryParse(PhotoSimilarity, out similarity))
            {
                // For example "abc" is replaced by the current slider value, such as "50". The
                // setter then finds the text valid and in step with the slider.
                PhotoSimilarity = this.SliderPhotoValue.ToString();
                return;
            }

            if (similarity < 1)
            {
                // Zero or negative input becomes "1", for example "-3" becomes "1".
                PhotoSimilarity = "1";
                return;
            }

            if (similarity > 100)
            {
                PhotoSimilarity = "100";
                return;
            }

            // Re-assigning the parsed number normalises the text, for example "050" becomes "50",
            // and clears the invalid flag through the setter.
            PhotoSimilarity = similarity.ToString();
        }

        private void FreeTextSimilarityLostFocus()
        {
            // As in the photo box, the starting value is overwritten by TryParse before it is
            // read.
            int similarity = 1;
            // Same normalisation as the photo similarity box: non-numbers fall back to the slider
            // and numbers are clamped to 1..100.
            if (!int.TryParse(FreeTextSimilarity, out similarity))
            {
                // Non-numeric text falls back to the free-text slider value, for example "x"
                // becomes "60" after the constructor defaults.
                FreeTextSimilarity = SliderFreeTextValue.ToString();
                return;
            }

            if (similarity < 1)
            {
                FreeTextSimilarity = "1";
                return;
            }

            if (similarity > 100)
            {
                FreeTextSimilarity = "100";
                return;
            }

            // Re-assigning the parsed number normalises the text, for example "007" becomes "7".
            FreeTextSimilarity = similarity.ToString();
        }

        private void FreeTextSimilarityValueChanged(int value)
        {
            // Writes the field directly to break the slider-to-text-to-slider loop between
            // SliderFreeTextValue and FreeTextSimilarity.
            this._FreeTextSimilarity = value.ToString();
            OnPropertyChanged("FreeTextSimilarity");
        }

        private void SliderFreeTextValueChanged(int value)
        {
            // Writes the field directly for the same reason, so the text-to-slider update does not
            // re-enter the FreeTextSimilarity setter.
            this._SliderFreeTextValue = value;
            OnPropertyChanged("SliderFreeTextValue");
        }

        /// <summary>
        /// Clears both photo-search variants, object re-search and uploaded image. ShotDateTime
        /// uses DateTime.MinValue as its empty value, because it is not nullable.
        /// </summary>
        private void ClearPhotoUpload()
        {
            // The object re-search mode is turned off first, so a later photo search falls back to
            // the upload path.
            IsResearchByObjectID = false;
            PhotoUpload = null;
            Base64Thumbnal = null;
            WholebodyCoordinateX = null;
            WholebodyCoordinateY = null;
            WholebodyWidth = null;
            WholebodyHeight = null;
            IsPhotoUploadEmpty = true;
            ObjectID = null;
            // ShotDateTime is not nullable, so DateTime.MinValue serves as the cleared value.
            ShotDateTime = DateTime.MinValue;
            CameraID = null;
        }
        #endregion

        #region Thumbnail Search
        /// <summary>
        /// Sends nothing unless a thumbnail string exists, even in object re-search mode, where the
        /// request carries only identifiers. Shot time is formatted to milliseconds as "yyyy-MM-dd
        /// HH:mm:ss.fff", for example 2021-03-04 05:06:07.089.
        /// </summary>
        public void SetParameterSearchRequestSearchThumbnail(ref ThumbnailSearchRequest request)
        {
            // The mode flag chooses between identifier fields and upload fields. The two sets are
            // never both written.
            if (IsResearchByObjectID)
            {
                if (!string.IsNullOrEmpty(Base64Thumbnal))
                {
                    request.SectionPeople.ObjectID = ObjectID;
                    request.SectionPeople.ShotDateTime = ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    request.SectionPeople.CameraID = CameraID;
                    // The similarity is sent as the raw text of the box, for example "50", without
                    // the three-step conversion used for attributes.
                    request.SectionPeople.Similarity = PhotoSimilarity;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Base64Thumbnal))
                {
                    // In upload mode the base64 image and the whole-body box go out, together with
                    // the same raw similarity text.
                    request.SectionPeople.Base64SearchThumbnail = Base64Thumbnal;
                    request.SectionPeople.WholebodyCoordinateX = WholebodyCoordinateX;
                    request.SectionPeople.WholebodyCoordinateY = WholebodyCoordinateY;
                    request.SectionPeople.WholebodyWidth = WholebodyWidth;
                    request.SectionPeople.WholebodyHeight = WholebodyHeight;
                    request.SectionPeople.Similarity = PhotoSimilarity;
                }
            }
        }

        #region Attribute Relation Thumbnail
        /// <summary>
        /// Asks each connected server in turn to read the thumbnail's attributes and stops at the
        /// first successful reply. That reply's attributes are preselected. With no servers
        /// registered, nothing happens.
        /// </summary>
        public void SetAttributeThumbnailItem(PeopleRelationThumbnailItem relationThumbnailItem)
        {
            try
            {
                // RequestApi is used as a singleton. With no server entries, the method returns
                // without a request or a dialog.
                if (RequestApi.GetInstance().ClientAPIByServer != null && RequestApi.GetInstance().ClientAPIByServer.Any())
                {
                    // The request carries the image and both boxes from the relation item, and is
                    // tagged with the request type "people".
                    ThumbnailAttributeRequest request = new ThumbnailAttributeRequest() { RequestType = "people", Base64Image = relationThumbnailItem.Base64RelationThumbnaiItem, CoordinateX = relationThumbnailItem.Wholebody1CoordinateX, CoordinateY = relationThumbnailItem.Wholebody1CoordinateY, Width = relationThumbnailItem.Wholebody1Width, Height = relationThumbnailItem.Wholebody1Height, Upperbody1CoordinateX = relationThumbnailItem.Upperbody1CoordinateX, Upperbody1CoordinateY = relationThumbnailItem.Upperbody1CoordinateY, Upperbody1Width = relationThumbnailItem.Upperbody1Width, Upperbody1Height = relationThumbnailItem.Upperbody1Height };

                    PeopleAttributeFromResponse objResult = new PeopleAttributeFromResponse();
                    // The bag holds at most one item, because the loop stops after the first
                    // successful reply.
                    ConcurrentBag<PeopleAttributeResponseItem> lstAttributeResponseItem = new ConcurrentBag<PeopleAttributeResponseItem>();
                    foreach (var clientApi in RequestApi.GetInstance().ClientAPIByServer)
                    {
                        // Each server gets a new message id, so replies from different servers are
                        // told apart.
                        Guid messageId = Guid.NewGuid();
                        // In API-specific mode the request is queued as a message and the call
                        // waits for a reply, passing 30 to WaitForReceiveRespone. The message is
                        // removed from the queue only when a reply arrives.
                        if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.APISpecific)
                        {
                            iAGMessage iAGMessage = new iAGMessage() { MessageId = messageId, ApiName = "GetPeopleAttributeThumbnail", Request = request, ServerName = clientApi.Key };
                            // The message is added to the shared DraroDexMessage collection before
                            // sending. The same id is then used with GetProgressingMessage to
                            // fetch the reply.
                            DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                            DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                            Utilities.WaitForReceiveRespone(iAGMessage, 30);
                            var gotIAGMessage = Utilities.GetProgressingMessage(messageId);
                            if (gotIAGMessage != null && gotIAGMessage.Response != null)
                            {
                                // objResult carries over between servers. A server that gives no
                                // reply in message mode leaves the previous server's result in
                                // place for the checks below.
                                objResult = JsonConvert.DeserializeObject<PeopleAttributeFromResponse>(gotIAGMessage.Response.ToString());
                                DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                            }
                        }
                        else
                        {
                            // In other modes the attribute call is made directly for each server
                            // key and replaces objResult, including with a null result.
                            objResult = RequestApi.GetInstance().GetPeopleAttributeThumbnail(request, clientApi.Key);
                        }

                        // "true" in the status body counts as success. The first success ends the
                        // loop, so later servers are never asked.
                        if (objResult != null && objResult.StatusBody != null && "true".Equals(objResult.StatusBody.Status) && objResult.ResultBody != null && objResult.ResultBody != null)
                        {
                            lstAttributeResponseItem.Add(objResult.ResultBody);
                            break;
                        }
                    }

                    if (lstAttributeResponseItem.Any())
                    {
                        // Only the first successful reply is applied, and it is the only item the
                        // bag can hold.
                        this.ParseAttributeThumbnailItem(lstAttributeResponseItem.FirstOrDefault());
                    }

                    // The error dialog is based on the last result seen. It is shown only for an
                    // explicit "false" status with details, and uses the first detail's message
                    // and code.
                    if (objResult != null && objResult.StatusBody != null && "false".Equals(objResult.StatusBody.Status) && objResult.StatusBody.Details != null && objResult.StatusBody.Details.Any())
                    {
                        ItemDetails itemDetail = objResult.StatusBody.Details.FirstOrDefault();
                        if (itemDetail != null)
                        {
                            // The resource format receives a line break as its first argument and
                            // the detail message followed by its code as its second.
                            Utilities.ShowDialog(new MessageBoxView(string.Format(Properties.Resources.ResponseAttributeMessage, Environment.NewLine, itemDetail.Message + " " + itemDetail.Code), string.Empty, Constants.MessageLayoutType.OKLayout));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void ParseAttributeThumbnailItem(PeopleAttributeResponseItem attributeResponseItem)
        {
            try
            {
                List<HighScoreAttribute> lstHighScoreAttributes = new List<HighScoreAttribute>();
                // A hidden feature is skipped even when the reply has a value for it, so its
                // current selection stays.
                if (IsVisibleGender && !string.IsNullOrEmpty(attributeResponseItem.Gender))
                {
                    foreach (var genderItem in GenderParam.GenderList)
                    {
                        genderItem.IsSelect = false;
                    }

                    // Each category is cleared before being set from the reply. A category the
                    // reply leaves empty, or one that is hidden, keeps its previous selection.
                    UpdateFilterItemSearch(GenderParam.GenderList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.Gender, typeof(FeatureItem.GenderItem));

                    // Every applied value is also recorded under a fixed key.
                    // ParseFeatureItemAttribute turns these keys into summary rows.
                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "gender", AttributeValue = attributeResponseItem.Gender });
                }

                if (IsVisibleAge && !string.IsNullOrEmpty(attributeResponseItem.Age))
                {
                    foreach (var ageItem in AgeParam.AgeList)
                    {
                        ageItem.IsSelect = false;
                    }

                    UpdateFilterItemSearch(AgeParam.AgeList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.Age, typeof(FeatureItem.AgeItem));

                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "age", AttributeValue = attributeResponseItem.Age });
                }

                // The icons are reset to the disabled image before the matching type is
                // reselected. The type's own icon is not changed here.
                if (IsVisibleHair && !string.IsNullOrEmpty(attributeResponseItem.HairStyle))
                {
                    foreach (var hairType in HairParam.HairTypeList)
                    {
                        hairType.IsSelect = false;
                        hairType.DisplayIcon = ThumbnailSearchViewModel.FeatureUtils.GetFeatureImage(hairType.HairType, "disable");
                    }

                    UpdateFilterItemSearch(HairParam.HairTypeList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.HairStyle, typeof(FeatureItem.HairTypeItem));

                    // The hair style reply is recorded under "hair_style", which shares the Hair
                    // summary row with "hair_color".
                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "hair_style", AttributeValue = attributeResponseItem.HairStyle });
                }

                if (IsVisibleHair && !string.IsNullOrEmpty(attributeResponseItem.HairColor))
                {
                    foreach (var hairColor in HairParam.HairColorList)
                    {
                        hairColor.IsSelect = false;
                    }

                    // When the reply has a colour list, every listed colour is selected. The
                    // single colour field is used only without a list. It must still be non-empty
                    // to enter this block at all.
                    if (attributeResponseItem.HairColors != null && attributeResponseItem.HairColors.Any())
                    {
                        foreach (var hairColors in attributeResponseItem.HairColors)
                        {
                            // Each listed colour selects its matching item. Several colours can
                            // end up selected, unlike the single-value features.
                            UpdateFilterItemSearch(HairParam.HairColorList.Cast<FeatureItem.FeatureItem>().ToList(), hairColors, typeof(FeatureItem.HairColorItem));

                            lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "hair_color", AttributeValue = hairColors });
                        }
                    }
                    else if (!string.IsNullOrEmpty(attributeResponseItem.HairColor))
                    {
                        UpdateFilterItemSearch(HairParam.HairColorList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.HairColor, typeof(FeatureItem.HairColorItem));

                        lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "hair_color", AttributeValue = attributeResponseItem.HairColor });
                    }
                }

                // The hat reply is recorded under the key "hat", which the summary switch does not
                // handle.
                if (IsVisibleHat && !string.IsNullOrEmpty(attributeResponseItem.HatType))
                {
                    foreach (var hat in HatParam.HatTypes)
                    {
                        hat.IsSelect = false;
                    }

                    UpdateFilterItemSearch(HatParam.HatTypes.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.HatType, typeof(FeatureItem.HatItem));

                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "hat", AttributeValue = attributeResponseItem.HatType });
                }

                // The top type icons are reset to disabled, as for hair.
                if (IsVisibleTop && !string.IsNullOrEmpty(attributeResponseItem.UpperGarment))
                {
                    foreach (var upperType in UpperParam.UpperTypeList)
                    {
                        upperType.IsSelect = false;
                        upperType.DisplayIcon = ThumbnailSearchViewModel.FeatureUtils.GetFeatureImage(upperType.UpperType, "disable");
                    }

                    UpdateFilterItemSearch(UpperParam.UpperTypeList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.UpperGarment, typeof(FeatureItem.UpperTypeItem));

                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "upper_garment", AttributeValue = attributeResponseItem.UpperGarment });
                }

                if (IsVisibleTop && !string.IsNullOrEmpty(attributeResponseItem.UpperColor))
                {
                    foreach (var upperColor in UpperParam.UpperColorList)
                    {
                        upperColor.IsSelect = false;
                    }

                    if (attributeResponseItem.UpperColors != null && attributeResponseItem.UpperColors.Any())
                    {
                        foreach (var upperColors in attributeResponseItem.UpperColors)
                        {
                            // Each matched top colour also becomes CurrentTagUpper inside
                            // UpdateFilterItemSearch, so the last matched colour wins.
                            UpdateFilterItemSearch(UpperParam.UpperColorList.Cast<FeatureItem.FeatureItem>().ToList(), upperColors, typeof(FeatureItem.UpperColorItem));

                            lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "upper_color", AttributeValue = upperColors });
                        }
                    }
                    else if (!string.IsNullOrEmpty(attributeResponseItem.UpperColor))
                    {
                        UpdateFilterItemSearch(UpperParam.UpperColorList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.UpperColor, typeof(FeatureItem.UpperColorItem));

                        lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "upper_color", AttributeValue = attributeResponseItem.UpperColor });
                    }
                }

                // The bottom type follows the same steps as the top type.
                if (IsVisibleBottom && !string.IsNullOrEmpty(attributeResponseItem.LowerGarment))
                {
                    foreach (var lowerType in LowerParam.LowerTypeList)
                    {
                        lowerType.IsSelect = false;
                        lowerType.DisplayIcon = ThumbnailSearchViewModel.FeatureUtils.GetFeatureImage(lowerType.LowerType, "disable");
                    }

                    UpdateFilterItemSearch(LowerParam.LowerTypeList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.LowerGarment, typeof(FeatureItem.LowerTypeItem));

                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "lower_garment", AttributeValue = attributeResponseItem.LowerGarment });
                }

                if (IsVisibleBottom && !string.IsNullOrEmpty(attributeResponseItem.LowerColor))
                {
                    foreach (var lowerColor in LowerParam.LowerColorList)
                    {
                        lowerColor.IsSelect = false;
                    }

                    if (attributeResponseItem.LowerColors != null && attributeResponseItem.LowerColors.Any())
                    {
                        foreach (var lowerColors in attributeResponseItem.LowerColors)
                        {
                            // As with the top, the last matched bottom colour becomes
                            // CurrentTagLower.
                            UpdateFilterItemSearch(LowerParam.LowerColorList.Cast<FeatureItem.FeatureItem>().ToList(), lowerColors, typeof(FeatureItem.LowerColorItem));

                            lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "lower_color", AttributeValue = lowerColors });
                        }
                    }
                    else if (!string.IsNullOrEmpty(attributeResponseItem.LowerColor))
                    {
                        UpdateFilterItemSearch(LowerParam.LowerColorList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.LowerColor, typeof(FeatureItem.LowerColorItem));

                        lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "lower_color", AttributeValue = attributeResponseItem.LowerColor });
                    }
                }

                // Glasses are gated by IsVisibleSunglasses and recorded under "sunglasses".
                if (IsVisibleSunglasses && !string.IsNullOrEmpty(attributeResponseItem.Sunglasses))
                {
                    foreach (var glasses in GlassesParam.GlassesList)
                    {
                        glasses.IsSelect = false;
                    }

                    UpdateFilterItemSearch(GlassesParam.GlassesList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.Sunglasses, typeof(FeatureItem.GlassesItem));

                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "sunglasses", AttributeValue = attributeResponseItem.Sunglasses });
                }

                // Beard is cleared and set from the single reply value, then recorded under
                // "beard".
                if (IsVisibleBeard && !string.IsNullOrEmpty(attributeResponseItem.Beard))
                {
                    foreach (var beardParams in BeardParam.BeardList)
                    {
                        beardParams.IsSelect = false;
                    }

                    UpdateFilterItemSearch(BeardParam.BeardList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.Beard, typeof(FeatureItem.BeardItem));

                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "beard", AttributeValue = attributeResponseItem.Beard });
                }

                // The mask is recorded under "face_mask", which maps to the Mask summary title.
                if (IsVisibleMask && !string.IsNullOrEmpty(attributeResponseItem.FaceMask))
                {
                    foreach (var mask in MaskParam.Masklist)
                    {
                        mask.IsSelect = false;
                    }

                    UpdateFilterItemSearch(MaskParam.Masklist.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.FaceMask, typeof(FeatureItem.MaskItem));

                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "face_mask", AttributeValue = attributeResponseItem.FaceMask });
                }

                // The bag type is recorded under "bag", a separate summary row from the bag
                // colour.
                if (IsVisibleBag && !string.IsNullOrEmpty(attributeResponseItem.Bag))
                {
                    foreach (var bag in BagParam.BagList)
                    {
                        bag.IsSelect = false;
                    }

                    UpdateFilterItemSearch(BagParam.BagList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.Bag, typeof(FeatureItem.BagItem));

                    lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "bag", AttributeValue = attributeResponseItem.Bag });
                }

                if (IsVisibleBag && !string.IsNullOrEmpty(attributeResponseItem.BagColor))
                {
                    foreach (var bagColor in BagParam.BagColorList)
                    {
                        bagColor.IsSelect = false;
                    }

                    if (attributeResponseItem.BagColors != null && attributeResponseItem.BagColors.Any())
                    {
                        foreach (var bagColors in attributeResponseItem.BagColors)
                        {
                            UpdateFilterItemSearch(BagParam.BagColorList.Cast<FeatureItem.FeatureItem>().ToList(), bagColors, typeof(FeatureItem.BagColorItem));

                            lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "bag_color", AttributeValue = bagColors });

                            // The current bag tag ends up as the last colour in the reply list.
                            Utilities.CurrentTagBag = bagColors;
                        }
                    }
                    else if (!string.IsNullOrEmpty(attributeResponseItem.BagColor))
                    {
                        UpdateFilterItemSearch(BagParam.BagColorList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.BagColor, typeof(FeatureItem.BagColorItem));
                        lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "bag_color", AttributeValue = attributeResponseItem.BagColor });
                        // Set even when no bag colour item matches. For a matched value,
                        // UpdateFilterItemSearch has already set the same tag.
                        Utilities.CurrentTagBag = attributeResponseItem.BagColor;
                    }
                }

                // Shoes follow the bag pattern. The tag is set directly, so even a colour with no
                // matching item becomes CurrentTagShoes.
                if (IsVisibleShoes && !string.IsNullOrEmpty(attributeResponseItem.ShoesColor))
                {
                    foreach (var shoesColor in ShoesParam.ShoesColorList)
                    {
                        shoesColor.IsSelect = false;
                    }

                    if (attributeResponseItem.ShoesColors != null && attributeResponseItem.ShoesColors.Any())
                    {
                        foreach (var shoesParam in attributeResponseItem.ShoesColors)
                        {
                            UpdateFilterItemSearch(ShoesParam.ShoesColorList.Cast<FeatureItem.FeatureItem>().ToList(), shoesParam, typeof(FeatureItem.ShoesColorItem));

                            lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "shoes_color", AttributeValue = shoesParam });

                            // Overwritten on each pass, so the last shoe colour in the reply list
                            // becomes the tag.
                            Utilities.CurrentTagShoes = shoesParam;
                        }
                    }
                    else if (!string.IsNullOrEmpty(attributeResponseItem.ShoesColor))
                    {
                        UpdateFilterItemSearch(ShoesParam.ShoesColorList.Cast<FeatureItem.FeatureItem>().ToList(), attributeResponseItem.ShoesColor, typeof(FeatureItem.ShoesColorItem));
                        lstHighScoreAttributes.Add(new HighScoreAttribute() { AttributeItem = "shoes_color", AttributeValue = attributeResponseItem.ShoesColor });
                        Utilities.CurrentTagShoes = attributeResponseItem.ShoesColor;
                    }
                }

                // Rebuilds the attribute summary panel from every value applied above, in the same
                // order.
                this.ParseFeatureItemAttribute(lstHighScoreAttributes);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Raises IsHasPeopleAttribute and empties the summary even when attributes is null, so a
        /// failed read shows an empty panel rather than the old one.
        /// </summary>
        public void ParseFeatureItemAttribute(List<HighScoreAttribute> attributes)
        {
            try
            {
                // Raised first, before the null check, so the panel shows even when no attributes
                // are passed.
                IsHasPeopleAttribute = true;
                if (PeopleAttributes == null)
                {
                    PeopleAttributes = new ObservableCollection<AttributeItem>();
                }

                // Emptying before rebuilding means rows never accumulate across thumbnail reads.
                PeopleAttributes.Clear();

                if (attributes == null)
                {
                    return;
                }

                AttributeItem attributeItem = null;
                foreach (var attribute in attributes)
                {
                    // Keys without a case, such as "hat", add nothing to the summary.
                    switch (attribute.AttributeItem)
                    {
                        case "gender":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.Gender);
                            break;
                        case "age":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.Age);
                            break;
                        // Hair style and hair colour share one row: the style supplies the text
                        // and the colour supplies the swatch.
                        case "hair_style":
                        case "hair_color":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.Hair);
                            break;
                        case "upper_garment":
                        case "upper_color":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.Top);
                            break;
                        case "lower_garment":
                        case "lower_color":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.FeatureBottoms);
                            break;
                        case "bag":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.Bag);
                            break;
                        case "bag_color":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.BagColor);
                            break;
                        // The "shoes" key is handled here, although ParseAttributeThumbnailItem
                        // records shoes only under "shoes_color".
                        case "shoes":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.Shoes);
                            break;
                        case "shoes_color":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.ShoesColor);
                            break;
                        case "sunglasses":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.SunGlasses);
                            break;
                        case "beard":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.Beard);
                            break;
                        case "face_mask":
                            attributeItem = CreateNewFeatureItemAttribute(attribute, Properties.Resources.Mask);
                            break;
                        default:
                            break;
                    }

                    if (attributeItem != null)
                    {
                        PeopleAttributes.Add(attributeItem);
                    }

                    // Reset on every pass. A key with no case leaves the variable unchanged, so
                    // without this reset it would add the previous row again.
                    attributeItem = null;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// One summary row per title. Type values set the row's text and colour values set its
        /// swatch. For a title already present, the existing row is updated in place and null is
        /// returned, so it is not added twice. On error the result is null and the failure is
        /// logged.
        /// </summary>
        private AttributeItem CreateNewFeatureItemAttribute(HighScoreAttribute highScore, string featureTitle)
        {
            AttributeItem attribute = null;
            try
            {
                // Starts as true and is cleared only when a new row is created below. A found row
                // is then updated and null is returned.
                bool isExisted = true;
                // Titles are matched with Contains, because stored titles carry a trailing ":".
                attribute = _PeopleAttributes.FirstOrDefault(a => a.FeatureItemTitle.Contains(featureTitle));
                if (attribute == null)
                {
                    // New rows carry a title with a trailing colon and record the key that created
                    // them. The colour starts empty.
                    attribute = new AttributeItem() { FeatureItemTitle = string.Format("{0}:", featureTitle), FeatureItemColor = null, FeatureItemType = highScore.AttributeItem };

                    // Colour keys get no text, only a swatch. A row created from a colour
                    // therefore has empty text until a type value for the same title arrives.
                    if (!(highScore.AttributeItem.Equals("hair_color") || highScore.AttributeItem.Equals("upper_color") || highScore.AttributeItem.Equals("lower_color") || highScore.AttributeItem.Equals("bag_color") || highScore.AttributeItem.Equals("shoes_color")))
                    {
                        attribute.FeatureItemText = GetFeatureTextMultiLanguage(highScore.AttributeValue);
                        attribute.FeatureItemTypeValueRequest = highScore.AttributeValue;
                    }

                    // Only a newly created row is returned and added by the caller. An existing
                    // row was already updated in place.
                    isExisted = false;
                }

                if (attribute != null)
                {
                    // Only the first colour for a title becomes the swatch, and later colours for
                    // that title are ignored.
                    if (attribute.FeatureItemColor == null || attribute.FeatureItemColor.Content == null)
                    {
                        switch (highScore.AttributeItem)
                        {
                            case "hair_color":
                            case "upper_color":
                            case "lower_color":
                            case "bag_color":
                            case "shoes_color":
                                {
                                    // The raw value is kept for FeatureItemColorValueRequest,
                                    // while getColorValue may be swapped for a display colour
                                    // name.
                                    string getColorValue = highScore.AttributeValue;
                                    Constants.ColorValue enumColorValue;
                                    // Known colour names are mapped to named System.Drawing
                                    // colours the brush converter accepts. Some are adjusted for
                                    // display, for example red becomes OrangeRed and brown becomes
                                    // SaddleBrown. Other strings go to the converter unchanged,
                                    // and one it cannot parse throws and is logged.
                                    if (Enum.TryParse<Constants.ColorValue>(getColorValue, out enumColorValue))
                                    {
                                        switch (enumColorValue)
                                        {
                                            case Constants.ColorValue.gray:
                                                // The Name of a named System.Drawing colour, such as
                                                // "Gray", is a string that the WPF BrushConverter
                                                // understands.
                                                getColorValue = System.Drawing.Color.Gray.Name;
                                                break;
                                            case Constants.ColorValue.white:
                                                getColorValue = System.Drawing.Color.White.Name;
                                                break;
                                            case Constants.ColorValue.red:
                                                getColorValue = System.Drawing.Color.OrangeRed.Name;
                                                break;
                                            case Constants.ColorValue.black:
                                                getColorValue = System.Drawing.Color.Black.Name;
                                                break;
                                            case Constants.ColorValue.blue:
                                                getColorValue = System.Drawing.Color.Blue.Name;
                                                break;
                                            case Constants.ColorValue.brown:
                                                getColorValue = System.Drawing.Color.SaddleBrown.Name;
                                                break;
                                            case Constants.ColorValue.green:
                                                getColorValue = System.Drawing.Color.Green.Name;
                                                break;
                                            case Constants.ColorValue.yellow:
                                                getColorValue = System.Drawing.Color.Yellow.Name;
                                                break;
                                            case Constants.ColorValue.purple:
                                                getColorValue = System.Drawing.Color.Purple.Name;
                                                break;
                                            case Constants.ColorValue.pink:
                                                getColorValue = System.Drawing.Color.HotPink.Name;
                                                break;
                                            case Constants.ColorValue.orange:
                                                getColorValue = System.Drawing.Color.Orange.Name;
                                                break;
                                            case Constants.ColorValue.aqua:
                                                getColorValue = System.Drawing.Color.Aqua.Name;
                                                break;
                                            case Constants.ColorValue.beige:
                                                getColorValue = System.Drawing.Color.Beige.Name;
                                                break;
                                            case Constants.ColorValue.navy:
                                                getColorValue = System.Drawing.Color.Navy.Name;
                                                break;
                                            case Constants.ColorValue.gold:
                                                getColorValue = System.Drawing.Color.Gold.Name;
                                                break;
                                            default:
                                                break;
                                        }
                                    }

                                    // The swatch is a horizontal WrapPanel holding a single
                                    // ColorSelection whose background is the converted brush.
                                    WrapPanel listColor = new WrapPanel() { Orientation = Orientation.Horizontal };
                                    ColorSelection selectedColor = new ColorSelection();
                                    // The converter throws on an unknown colour name. The catch
                                    // below then returns null and logs the failure.
                                    selectedColor.BG = (Brush)new BrushConverter().ConvertFrom((string)getColorValue);
                                    listColor.Children.Add(selectedColor);

                                    if (attribute.FeatureItemColor == null)
                                    {
                                        // A content control is created only if the row has none
                                        // yet. An existing control has its content replaced.
                                        attribute.FeatureItemColor = new ContentControl();
                                    }

                                    attribute.FeatureItemColor.Content = listColor;
                                    // The request value keeps the raw colour from the reply, for
                                    // example "red", even though the swatch shows OrangeRed.
                                    attribute.FeatureItemColorValueRequest = highScore.AttributeValue;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

                if (isExisted)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                // Any failure returns null, so the caller adds nothing for this attribute.
                attribute = null;
            }

            return attribute;
        }

        /// <summary>
        /// Maps known lower-case attribute values to localised labels and falls back to the raw
        /// value.
        /// </summary>
        private string GetFeatureTextMultiLanguage(string value)
        {
            // Unknown values pass through unchanged. For example "ponytail" is shown as
            // "ponytail".
            string textResult = value;

            // The dictionary is rebuilt on every call. Its keys are all lower case, including the
            // lower-cased gender enum names.
            Dictionary<string, string> dictiontary = new Dictionary<string, string>()
            {
                {  Constants.GenderValue.Male.ToString().ToLower(), Properties.Resources.Male },
                {  Constants.GenderValue.Female.ToString().ToLower(), Properties.Resources.Female },
                {  "long-hair", Properties.Resources.LongHair },
                {  "short-hair", Properties.Resources.ShortHair },
                {  "hat", Properties.Resources.HatLower },
                {  "long-sleeves", Properties.Resources.LongSleeves },
                {  "short-sleeves", Properties.Resources.ShortSleeves },
                {  "long", Properties.Resources.LongLower },
                {  "short", Properties.Resources.ShortLower },
                {  "yes", Properties.Resources.DisplayTextYes },
                {  "none", Properties.Resources.None },
            };

            string translatedText;
            // The lookup ignores case, because the value is lower-cased first, for example "Male"
            // matches "male".
            if (dictiontary.TryGetValue(value.ToLower(), out translatedText) && translatedText != null)
            {
                textResult = translatedText;
            }

            return textResult;
        }

        /// <summary>
        /// Selects the first item whose value matches, ignoring case. A matching colour also
        /// becomes its category's current tag. Values with no item are ignored.
        /// </summary>
        private void UpdateFilterItemSearch(List<FeatureItem.FeatureItem> lstFeatureItem, string attributeValue, object typeOfParam)
        {
            // Both sides are lower-cased, so "Blue" from a reply matches an item whose value is
            // "blue". attributeValue must not be null.
            FeatureItem.FeatureItem featureItem = lstFeatureItem.FirstOrDefault(a => a.ValueRequest.ToLower().Equals(attributeValue.ToLower()));
            if (featureItem != null)
            {
                // Only the first match is selected. A second item with the same value stays as it
                // was.
                featureItem.IsSelect = true;

                // typeOfParam is compared by reference with Type objects, which works because each
                // type has one Type instance. Hair colours and type items set no tag.
                if (typeOfParam == typeof(FeatureItem.UpperColorItem))
                {
                    Utilities.CurrentTagUpper = featureItem.ValueRequest;
                }
                else if (typeOfParam == typeof(FeatureItem.LowerColorItem))
                {
                    Utilities.CurrentTagLower = featureItem.ValueRequest;
                }
                else if (typeOfParam == typeof(FeatureItem.BagColorItem))
                {
                    Utilities.CurrentTagBag = featureItem.ValueRequest;
                }
                else if (typeOfParam == typeof(FeatureItem.ShoesColorItem))
                {
                    Utilities.CurrentTagShoes = featureItem.ValueRequest;
                }
            }
        }

        private void PhotoUploadSimilarityValueChanged(int value)
        {
            // Writes the field and raises the notification by hand. Going through the
            // PhotoSimilarity setter would parse and update the slider again, which started this
            // change.
            this._PhotoSimilarity = value.ToString();
            OnPropertyChanged("PhotoSimilarity");
        }

        private void SliderPhotoUploadValueChanged(int value)
        {
            // Writes the field directly so that setting the slider from the text does not push the
            // value back into the text box through the SliderPhotoValue setter.
            this._SliderPhotoValue = value;
            OnPropertyChanged("SliderPhotoValue");
        }

        #endregion
        #endregion

        #region Common

        /// <summary>
        /// Disposes and nulls the parameters that this view model owns, along with the chip items
        /// and the relation thumbnail. The setters raise change notifications while nulling.
        /// </summary>
        private void ReleaseMemoryObject()
        {
            // Each parameter is disposed and then nulled through its setter, which raises a change
            // notification.
            if (PeopleFeatureParam != null)
            {
                PeopleFeatureParam.Dispose();
                PeopleFeatureParam = null;
            }

            if (GenderParam != null)
            {
                GenderParam.Dispose();
                GenderParam = null;
            }

            if (AgeParam != null)
            {
                AgeParam.Dispose();
                AgeParam = null;
            }

            if (HairParam != null)
            {
                HairParam.Dispose();
                HairParam = null;
            }

            if (UpperParam != null)
            {
                UpperParam.Dispose();
                UpperParam = null;
            }

            if (LowerParam != null)
            {
                LowerParam.Dispose();
                LowerParam = null;
            }

            if (GlassesParam != null)
            {
                GlassesParam.Dispose();
                GlassesParam = null;
            }

            if (BeardParam != null)
            {
                BeardParam.Dispose();
                BeardParam = null;
            }

            if (MaskParam != null)
            {
                MaskParam.Dispose();
                MaskParam = null;
            }

            // The direction model is released here, after Dispose has already removed its handler.
            if (DirectionSearchModel != null)
            {
                DirectionSearchModel.Dispose();
                DirectionSearchModel = null;
            }

            if (PeopleFeatureItemList != null)
            {
                // Each chip is disposed before the list is cleared and nulled.
                foreach (var itemList in PeopleFeatureItemList)
                {
                    itemList.Dispose();
                }

                PeopleFeatureItemList.Clear();
                PeopleFeatureItemList = null;
            }

            if (RelationThumbnailParam != null)
            {
                RelationThumbnailParam.Dispose();
                RelationThumbnailParam = null;
            }
        }

        /// <summary>
        /// The people-specific cleanup runs before the base class is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed before the objects are released, so that the unsubscribe guards
            // find the parameters still set.
            RemoveHandlerPeopleSearch();
            ReleaseMemoryObject();
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Assigned once in the constructor. The public setters allow the commands to be replaced.
        /// </summary>
        public ICommand OpenPopupCommand { get; set; }

        public ICommand ClosePopupCommand { get; set; }

        public ICommand OpenAdvanceCommand { get; set; }

        public ICommand ClearAllFilterCommand { get; set; }

        public ICommand CloseItemSelectCommand { get; set; }

        public ICommand PopupKeyDownCommand { get; set; }

        public ICommand PhotoSimilarityLostFocusCommand { get; set; }

        public ICommand ClearPhotoUploadCommand { get; set; }

        public ICommand FreeTextSimilarityLostFocusCommand { get; set; }

        /// <summary>
        /// The parameter properties share one shape: the setter stores the value and always raises
        /// a change notification, even when the value is unchanged.
        /// </summary>
        private PeopleFeatureParam _PeopleFeatureParam;
        public PeopleFeatureParam PeopleFeatureParam
        {
            set
            {
                _PeopleFeatureParam = value;
                OnPropertyChanged("PeopleFeatureParam");
            }
            get
            {
                return _PeopleFeatureParam;
            }
        }

        private GenderParam _GenderParam;
        public GenderParam GenderParam
        {
            set
            {
                _GenderParam = value;
                OnPropertyChanged("GenderParam");
            }
            get
            {
                return _GenderParam;
            }
        }

        private AgeParam _AgeParam;
        public AgeParam AgeParam
        {
            set
            {
                _AgeParam = value;
                OnPropertyChanged("AgeParam");
            }
            get
            {
                return _AgeParam;
            }
        }

        private HairParam _HairParam;
        public HairParam HairParam
        {
            set
            {
                _HairParam = value;
                OnPropertyChanged("HairParam");
            }
            get
            {
                return _HairParam;
            }
        }

        /// <summary>
        /// The hat parameter is qualified as FeatureParam.HatParam to tell it apart from another
        /// type with the same simple name.
        /// </summary>
        private FeatureParam.HatParam _HatParam;

        public FeatureParam.HatParam HatParam
        {
            set
            {
                _HatParam = value;
                OnPropertyChanged("HatParam");
            }
            get
            {
                return _HatParam;
            }
        }

        private UpperParam _UpperParam;
        public UpperParam UpperParam
        {
            set
            {
                _UpperParam = value;
                OnPropertyChanged("UpperParam");
            }
            get
            {
                return _UpperParam;
            }
        }
        private LowerParam _LowerParam;
        public LowerParam LowerParam
        {
            set
            {
                _LowerParam = value;
                OnPropertyChanged("LowerParam");
            }
            get
            {
                return _LowerParam;
            }
        }

        private GlassesParam _GlassesParam;
        public GlassesParam GlassesParam
        {
            set
            {
                _GlassesParam = value;
                OnPropertyChanged("GlassesParam");
            }
            get
            {
                return _GlassesParam;
            }
        }

        private BeardParam _BeardParam;
        public BeardParam BeardParam
        {
            set
            {
                _BeardParam = value;
                OnPropertyChanged("BeardParam");
            }
            get
            {
                return _BeardParam;
            }
        }

        private MaskParam _MaskParam;
        public MaskParam MaskParam
        {
            set
            {
                _MaskParam = value;
                OnPropertyChanged("MaskParam");
            }
            get
            {
                return _MaskParam;
            }
        }

        private BagParam _BagParam;
        public BagParam BagParam
        {
            set
            {
                _BagParam = value;
                OnPropertyChanged("BagParam");
            }
            get
            {
                return _BagParam;
            }
        }

        private ShoesParam _ShoesParam;
        public ShoesParam ShoesParam
        {
            set
            {
                _ShoesParam = value;
                OnPropertyChanged("ShoesParam");
            }
            get
            {
                return _ShoesParam;
            }
        }

        /// <summary>
        /// Set by SetParameterSearchRequest to the toggle state at request time. It raises no
        /// change notification.
        /// </summary>
        public bool IsRecognizableFace { get; set; }

        /// <summary>
        /// Raised by ResetPeopleFeatureValue while it clears items, and lowered at its end.
        /// </summary>
        public bool IsResetPeopleFeature { get; set; }

        private DirectionSearchViewModel _DirectionSearchModel;
        public DirectionSearchViewModel DirectionSearchModel
        {
            set
            {
                _DirectionSearchModel = value;
                OnPropertyChanged("DirectionSearchModel");
            }
            get
            {
                return _DirectionSearchModel;
            }
        }

        /// <summary>
        /// Replaced with a new instance by AddPeopleFeatureItems and DirectionItemSelectionChanged,
        /// and the setter notifies the bindings of each replacement.
        /// </summary>
        private ObservableCollection<FilterDataItem> _PeopleFeatureItemList;
        public ObservableCollection<FilterDataItem> PeopleFeatureItemList
        {
            set
            {
                _PeopleFeatureItemList = value;
                OnPropertyChanged("PeopleFeatureItemList");
            }
            get
            {
                return _PeopleFeatureItemList;
            }
        }

        /// <summary>
        /// The backing value can go stale while the free-text tab is selected, because the setter
        /// then discards changes.
        /// </summary>
        private bool _IsPopupOpen;
        public bool IsPopupOpen
        {
            set
            {
                // While the free-text tab (index 2) is selected, attempts to open or close the
                // popup are dropped entirely, and no notification is raised.
                if (this._SelectedTabIndex != 2)
                {
                    _IsPopupOpen = value;
                    OnPropertyChanged("IsPopupOpen");
                }
            }
            get
            {
                return _IsPopupOpen;
            }
        }

        private NewRegistrationViewModel _RegistrationViewModel;
        public NewRegistrationViewModel RegistrationViewModel
        {
            set
            {
                _RegistrationViewModel = value;
                OnPropertyChanged("RegistrationViewModel");
            }
            get
            {
                return _RegistrationViewModel;
            }
        }

        /// <summary>
        /// Raised when a preset restores a thumbnail and lowered by ResetPeopleFeatureValue.
        /// </summary>
        private bool _IsHasImageThumbnail;
        public bool IsHasImageThumbnail
        {
            set
            {
                _IsHasImageThumbnail = value;
                OnPropertyChanged("IsHasImageThumbnail");
            }
            get
            {
                return _IsHasImageThumbnail;
            }
        }

        private RelationThumbnailParam _RelationThumbnailParam;
        public RelationThumbnailParam RelationThumbnailParam
        {
            set
            {
                _RelationThumbnailParam = value;
                OnPropertyChanged("RelationThumbnailParam");
            }
            get
            {
                return _RelationThumbnailParam;
            }
        }

        /// <summary>
        /// Raised by ParseFeatureItemAttribute and lowered by ResetPeopleFeatureValue.
        /// </summary>
        private bool _IsHasPeopleAttribute;
        public bool IsHasPeopleAttribute
        {
            set
            {
                _IsHasPeopleAttribute = value;
                OnPropertyChanged("IsHasPeopleAttribute");
            }
            get
            {
                return _IsHasPeopleAttribute;
            }
        }

        /// <summary>
        /// Summary rows built from a thumbnail's attributes. The list is created on first use by
        /// ParseFeatureItemAttribute.
        /// </summary>
        private ObservableCollection<AttributeItem> _PeopleAttributes;
        public ObservableCollection<AttributeItem> PeopleAttributes
        {
            set
            {
                _PeopleAttributes = value;
                OnPropertyChanged("PeopleAttributes");
            }
            get
            {
                return _PeopleAttributes;
            }
        }

        /// <summary>
        /// Read-only and computed on every access. It raises no change notification, so bindings
        /// see a new value only when they read again.
        /// </summary>
        public bool IsEnableUploadPhoto
        {
            get
            {
                return Utilities.GetEnableUploadphoto();
            }
        }

        /// <summary>
        /// Holds the chip count taken at the start of the last change handler. It is a plain
        /// property and raises no change notification.
        /// </summary>
        public int SelectedFilterItemCount { get; set; }

        /// <summary>
        /// Every visibility flag starts true, so every feature shows until
        /// GetPeopleAttributeSetting reads a non-empty settings list.
        /// </summary>
        private bool _isVisibleGender = true;
        public bool IsVisibleGender
        {
            set
            {
                _isVisibleGender = value;
                OnPropertyChanged("IsVisibleGender");
            }
            get
            {
                return _isVisibleGender;
            }
        }

        private bool _isVisibleAge = true;
        public bool IsVisibleAge
        {
            set
            {
                _isVisibleAge = value;
                OnPropertyChanged("IsVisibleAge");
            }
            get
            {
                return _isVisibleAge;
            }
        }

        private bool _isVisibleHair = true;
        public bool IsVisibleHair
        {
            set
            {
                _isVisibleHair = value;
                OnPropertyChanged("IsVisibleHair");
            }
            get
            {
                return _isVisibleHair;
            }
        }

        /// <summary>
        /// Set either from a "hat" setting or copied from IsVisibleHair, depending on whether a hat
        /// entry exists.
        /// </summary>
        private bool _isVisibleHat = true;
        public bool IsVisibleHat
        {
            set
            {
                _isVisibleHat = value;
                OnPropertyChanged("IsVisibleHat");
            }
            get
            {
                return _isVisibleHat;
            }
        }

        private bool _isVisibleTop = true;
        public bool IsVisibleTop
        {
            set
            {
                _isVisibleTop = value;
                OnPropertyChanged("IsVisibleTop");
            }
            get
            {
                return _isVisibleTop;
            }
        }

        private bool _isVisibleBottom = true;
        public bool IsVisibleBottom
        {
            set
            {
                _isVisibleBottom = value;
                OnPropertyChanged("IsVisibleBottom");
            }
            get
            {
                return _isVisibleBottom;
            }
        }

        private bool _isVisibleSunglasses = true;
        public bool IsVisibleSunglasses
        {
            set
            {
                _isVisibleSunglasses = value;
                OnPropertyChanged("IsVisibleSunglasses");
            }
            get
            {
                return _isVisibleSunglasses;
            }
        }

        private bool _isVisibleBeard = true;
        public bool IsVisibleBeard
        {
            set
            {
                _isVisibleBeard = value;
                OnPropertyChanged("IsVisibleBeard");
            }
            get
            {
                return _isVisibleBeard;
            }
        }

        private bool _isVisibleMask = true;
        public bool IsVisibleMask
        {
            set
            {
                _isVisibleMask = value;
                OnPropertyChanged("IsVisibleMask");
            }
            get
            {
                return _isVisibleMask;
            }
        }

        private bool _isVisibleBag = true;
        public bool IsVisibleBag
        {
            set
            {
                _isVisibleBag = value;
                OnPropertyChanged("IsVisibleBag");
            }
            get
            {
                return _isVisibleBag;
            }
        }

        private bool _isVisibleShoes = true;
        public bool IsVisibleShoes
        {
            set
            {
                _isVisibleShoes = value;
                OnPropertyChanged("IsVisibleShoes");
            }
            get
            {
                return _isVisibleShoes;
            }
        }

        /// <summary>
        /// Gates both sending and showing direction, and is set from the "movingdirection" setting.
        /// </summary>
        private bool _isVisibleDirection = true;
        public bool IsVisibleDirection
        {
            set
            {
                _isVisibleDirection = value;
                OnPropertyChanged("IsVisibleDirection");
            }
            get
            {
                return _isVisibleDirection;
            }
        }

        /// <summary>
        /// Starts at 0, outside the setter's accepted range, until the constructor's
        /// PhotoSimilarity assignment moves it to 50.
        /// </summary>
        private int _SliderPhotoValue;
        public int SliderPhotoValue
        {

            set
            {
                // Out-of-range slider values are ignored silently, so the slider keeps its last
                // valid position.
                if (value > 0 && value <= 100)
                {
                    // Only values from 1 to 100 reach this point. For example 0 or 101 from a
                    // binding is dropped without a notification.
                    this._SliderPhotoValue = value;
                    OnPropertyChanged("SliderPhotoValue");
                    // Updates the text field without going back through the PhotoSimilarity
                    // setter. That setter calls back into the slider, and the two would feed each
                    // other otherwise.
                    PhotoUploadSimilarityValueChanged(this._SliderPhotoValue);
                }
            }
            get
            {
                return this._SliderPhotoValue;
            }
        }

        /// <summary>
        /// Works as a text and slider pair. For example "75" moves the slider to 75 and is valid,
        /// while "abc" leaves parseValue at 0, moves the slider to 1 and marks the text invalid.
        /// </summary>
        private string _PhotoSimilarity;
        public string PhotoSimilarity
        {
            set
            {
                // The raw text is stored before validation, so the box keeps exactly what was
                // typed, including invalid input.
                _PhotoSimilarity = value;
                int parseValue = -1;
                // Only whole numbers from 1 to 100 count as valid. Out-of-range input still moves
                // the slider to the nearest end, for example "150" moves it to 100 and "0" or "-5"
                // moves it to 1. The raw text is kept and marked invalid, so the user sees what
                // they typed.
                if (int.TryParse(value, out parseValue) && parseValue >= 1 && parseValue <= 100)
                {
                    // Writes the slider field directly, so the slider setter does not write back
                    // into the text.
                    SliderPhotoUploadValueChanged(parseValue);
                    IsInvalidPhotoSimilarity = false;
                }
                else
                {
                    // When TryParse fails, parseValue is left at 0, so non-numeric text also
                    // pushes the slider to 1 through the next check.
                    if (parseValue > 100)
                    {
                        SliderPhotoUploadValueChanged(100);
                    }

                    if (parseValue < 1)
                    {
                        SliderPhotoUploadValueChanged(1);
                    }

                    IsInvalidPhotoSimilarity = true;
                }

                OnPropertyChanged("PhotoSimilarity");
            }
            get
            {
                return this._PhotoSimilarity;
            }
        }

        /// <summary>
        /// Setting it to true only records the flag. Setting it to false also puts the text back in
        /// step with the slider.
        /// </summary>
        private bool _IsInvalidPhotoSimilarity = false;
        public bool IsInvalidPhotoSimilarity
        {
            set
            {
                _IsInvalidPhotoSimilarity = value;

                OnPropertyChanged("IsInvalidPhotoSimilarity");
                int result = -1;
                if (!value)
                {
                    // Once the value is valid again, the text box is put back in step with the
                    // slider whenever the text does not parse or differs from it. This goes
                    // through the PhotoSimilarity setter, which sets this flag again, but with a
                    // valid value, so the second pass finds text and slider equal and stops.
                    if (!int.TryParse(_PhotoSimilarity, out result) || result != _SliderPhotoValue)
                    {
                        // For example, the text "050" parses to 50. If the slider is also 50,
                        // nothing changes, and "050" is normalised only by
                        // PhotoSimilarityLostFocus.
                        PhotoSimilarity = _SliderPhotoValue.ToString();
                    }
                }
            }
            get
            {
                return _IsInvalidPhotoSimilarity;
            }
        }

        /// <summary>
        /// A plain property. Assigning it alone does not update the mode flags, which only the
        /// index setter changes.
        /// </summary>
        public SelectedTabPeopleSearch SelectedTab { get; set; }

        /// <summary>
        /// Values other than 0, 1 and 2 store the index and notify, but leave SelectedTab and both
        /// mode flags unchanged.
        /// </summary>
        private int _SelectedTabIndex;
        public int SelectedTabIndex
        {
            set
            {
                // The tab index drives SelectedTab and both filter-mode flags. Setting the index
                // is therefore the way to switch mode. Assigning SelectedTab alone leaves the
                // flags stale.
                _SelectedTabIndex = value;
                if (_SelectedTabIndex == 0)
                {
                    IsFilterByPeopleAttribute = true;
                    IsFilterByPeoplePhoto = false;
                    SelectedTab = SelectedTabPeopleSearch.PeopleAttribute;
                }
                else if (_SelectedTabIndex == 1)
                {
                    IsFilterByPeopleAttribute = false;
                    IsFilterByPeoplePhoto = true;
                    SelectedTab = SelectedTabPeopleSearch.PeoplePhoto;
                }
                else if (_SelectedTabIndex == 2)
                {
                    // The free-text tab forces the filter-item area on, and it is the only tab
                    // that raises OnHandleSelectedTab.
                    IsOnFilterItem = true;
                    IsFilterByPeopleAttribute = false;
                    IsFilterByPeoplePhoto = false;
                    SelectedTab = SelectedTabPeopleSearch.FreeText;
                    // Raised after the flags and SelectedTab are updated, so subscribers see the
                    // free-text state.
                    OnHandleSelectedTab?.Invoke();
                }

                OnPropertyChanged("SelectedTabIndex");
            }
            get
            {
                return _SelectedTabIndex;
            }
        }

        /// <summary>
        /// Set together with IsFilterByPeoplePhoto by the index setter. Tab 2 leaves both false.
        /// </summary>
        private bool _IsFilterByPeopleAttribute;
        public bool IsFilterByPeopleAttribute
        {
            set
            {
                _IsFilterByPeopleAttribute = value;
                OnPropertyChanged("IsFilterByPeopleAttribute");
            }
            get
            {
                return _IsFilterByPeopleAttribute;
            }
        }

        private bool _IsFilterByPeoplePhoto;
        public bool IsFilterByPeoplePhoto
        {
            set
            {
                _IsFilterByPeoplePhoto = value;
                OnPropertyChanged("IsFilterByPeoplePhoto");
            }
            get
            {
                return _IsFilterByPeoplePhoto;
            }
        }

        private NewRegistrationViewModel _RegistrationFilterPhotoViewModel;
        public NewRegistrationViewModel RegistrationFilterPhotoViewModel
        {
            set
            {
                _RegistrationFilterPhotoViewModel = value;
                OnPropertyChanged("RegistrationFilterPhotoViewModel");
            }
            get
            {
                return _RegistrationFilterPhotoViewModel;
            }
        }

        /// <summary>
        /// Raised only when the free-text tab is selected through SelectedTabIndex.
        /// </summary>
        public event OnHandleSelectedTabEventHandler OnHandleSelectedTab;
        public delegate void OnHandleSelectedTabEventHandler();

        /// <summary>
        /// Unlike the other setters here, this one raises its notification only when the value
        /// actually changes.
        /// </summary>
        private bool _HasDetectCOD;
        public bool HasDetectCOD
        {
            get
            {
                return _HasDetectCOD;
            }
            set
            {
                if (_HasDetectCOD != value)
                {
                    _HasDetectCOD = value;
                    OnPropertyChanged("HasDetectCOD");
                }
            }
        }

        /// <summary>
        /// The decoded image shown on the photo tab. It is set from a preset and cleared by both
        /// reset paths.
        /// </summary>
        private BitmapImage _PhotoUpload;
        public BitmapImage PhotoUpload
        {
            set
            {
                _PhotoUpload = value;
                OnPropertyChanged("PhotoUpload");
            }
            get
            {
                return _PhotoUpload;
            }
        }

        /// <summary>
        /// Starts true. It is lowered only when a preset thumbnail decodes, and raised again by
        /// both clear paths.
        /// </summary>
        private bool _IsPhotoUploadEmpty = true;
        public bool IsPhotoUploadEmpty
        {
            set
            {
                _IsPhotoUploadEmpty = value;
                OnPropertyChanged("IsPhotoUploadEmpty");
            }
            get
            {
                return _IsPhotoUploadEmpty;
            }
        }

        /// <summary>
        /// The tooltip follows the text. An empty or null value brings back the input-prompt
        /// resource, so the tooltip is never empty.
        /// </summary>
        private string _FreeTextMatching;
        public string FreeTextMatching
        {
            set
            {
                _FreeTextMatching = value;

                OnPropertyChanged("FreeTextMatching");
                if (value != null && !string.IsNullOrEmpty(value))
                {
                    this.FreeTextMatchingTooltip = value;
                }
                else
                {
                    this.FreeTextMatchingTooltip = Properties.Resources.FreeTextMatchingInput;
                }
            }
            get
            {
                return this._FreeTextMatching;
            }
        }

        /// <summary>
        /// Starts as the input prompt, matching the empty box at construction.
        /// </summary>
        private string _FreeTextMatchingTooltip = Properties.Resources.FreeTextMatchingInput;
        public string FreeTextMatchingTooltip
        {
            set
            {
                this._FreeTextMatchingTooltip = value;
                OnPropertyChanged("FreeTextMatchingTooltip");
            }
            get
            {
                return this._FreeTextMatchingTooltip;
            }
        }

        /// <summary>
        /// Same pattern as FreeTextMatching: the tooltip shows the typed text or, when empty, the
        /// FreeTextWithoutInput prompt.
        /// </summary>
        private string _FreeTextWithout;
        public string FreeTextWithout
        {
            set
            {
                _FreeTextWithout = value;

                OnPropertyChanged("FreeTextWithout");
                if (value != null && !string.IsNullOrEmpty(value))
                {
                    this.FreeTextWithoutTooltip = value;
                }
                else
                {
                    this.FreeTextWithoutTooltip = Properties.Resources.FreeTextWithoutInput;
                }
            }
            get
            {
                return this._FreeTextWithout;
            }
        }

        private string _FreeTextWithoutTooltip = Properties.Resources.FreeTextWithoutInput;
        public string FreeTextWithoutTooltip
        {
            set
            {
                this._FreeTextWithoutTooltip = value;
                OnPropertyChanged("FreeTextWithoutTooltip");
            }
            get
            {
                return this._FreeTextWithoutTooltip;
            }
        }

        /// <summary>
        /// Starts at 0 until the constructor's FreeTextSimilarity assignment moves it to 60. The
        /// setter accepts 1 to 100 only.
        /// </summary>
        private int _SliderFreeTextValue;
        public int SliderFreeTextValue
        {
            set
            {
                if (value >= 1 && value <= 100)
                {
                    this._SliderFreeTextValue = value;
                    OnPropertyChanged("SliderFreeTextValue");
                    // Mirrors the slider into the text field without triggering the text setter's
                    // own slider update.
                    FreeTextSimilarityValueChanged(this._SliderFreeTextValue);
                }
            }
            get
            {
                return this._SliderFreeTextValue;
            }
        }

        /// <summary>
        /// For example "120" moves the slider to 100 and marks the text invalid, while "40" moves
        /// it to 40 and is valid.
        /// </summary>
        private string _FreeTextSimilarity;
        public string FreeTextSimilarity
        {
            set
            {
                _FreeTextSimilarity = value;
                int parseValue = -1;
                // Same rules as PhotoSimilarity: 1 to 100 is valid, and values outside that range
                // or non-numeric text clamp the slider and mark the text invalid.
                if (int.TryParse(value, out parseValue) && parseValue >= 1 && parseValue <= 100)
                {
                    SliderFreeTextValueChanged(parseValue);
                    IsInvalidFreeTextSimilarity = false;
                }
                else
                {
                    if (parseValue > 100)
                    {
                        SliderFreeTextValueChanged(100);
                    }

                    if (parseValue < 1)
                    {
                        SliderFreeTextValueChanged(1);
                    }

                    IsInvalidFreeTextSimilarity = true;
                }

                OnPropertyChanged("FreeTextSimilarity");
            }
            get
            {
                return this._FreeTextSimilarity;
            }
        }

        /// <summary>
        /// When lowered, it resynchronises the text field silently, without going through the text
        /// setter.
        /// </summary>
        private bool _IsInvalidFreeTextSimilarity = false;
        public bool IsInvalidFreeTextSimilarity
        {
            set
            {
                _IsInvalidFreeTextSimilarity = value;

                OnPropertyChanged("IsInvalidFreeTextSimilarity");
                int result = -1;
                if (!value)
                {
                    // Unlike the photo setter, this writes the backing field directly rather than
                    // calling the FreeTextSimilarity setter. That avoids re-entering the setter,
                    // which would set this flag again. No change notification is raised for the
                    // resynchronised text.
                    if (!int.TryParse(_FreeTextSimilarity, out result) || _FreeTextSimilarity != this._SliderFreeTextValue.ToString())
                    {
                        // For example, the text "040" with the slider at 40 differs as a string,
                        // so the field becomes "40" with no notification raised.
                        _FreeTextSimilarity = this._SliderFreeTextValue.ToString();
                    }
                }
            }
            get
            {
                return _IsInvalidFreeTextSimilarity;
            }
        }

        /// <summary>
        /// Lowered by ResetPeopleFeatureValue. A true value blocks free-text search through
        /// IsValidSearchFreeText.
        /// </summary>
        private bool _IsInvalidFreeTextMatching = false;
        public bool IsInvalidFreeTextMatching
        {
            set
            {
                _IsInvalidFreeTextMatching = value;

                OnPropertyChanged("IsInvalidFreeTextMatching");
            }
            get
            {
                return _IsInvalidFreeTextMatching;
            }
        }

        /// <summary>
        /// The message shown for invalid matching text. It starts as the
        /// FreeTextMatchingInvalidMessages resource.
        /// </summary>
        private string _InvalidFreeTextMatchingMessage = Properties.Resources.FreeTextMatchingInvalidMessages;
        public string InvalidFreeTextMatchingMessage
        {
            set
            {
                _InvalidFreeTextMatchingMessage = value;
                OnPropertyChanged("InvalidFreeTextMatchingMessage");
            }
            get
            {
                return _InvalidFreeTextMatchingMessage;
            }
        }

        /// <summary>
        /// A true value blocks free-text search in IsValidSearchFreeText, the same way
        /// IsInvalidFreeTextMatching does.
        /// </summary>
        private bool _IsValidFreeTextExclude = false;
        public bool IsValidFreeTextExclude
        {
            set
            {
                _IsValidFreeTextExclude = value;

                OnPropertyChanged("IsValidFreeTextExclude");
            }
            get
            {
                return _IsValidFreeTextExclude;
            }
        }

        private bool _HasUserAgreeSearchFreeText;
        public bool HasUserAgreeSearchFreeText
        {
            set
            {
                _HasUserAgreeSearchFreeText = value;

                OnPropertyChanged("HasUserAgreeSearchFreeText");
            }
            get
            {
                return _HasUserAgreeSearchFreeText;
            }
        }

        private bool _IsValidSearchFreeText;
        public bool IsValidSearchFreeText
        {
            // The stored value is discarded on the next read, because the getter recomputes it.
            set
            {
                _IsValidSearchFreeText = value;                
            }
            get
            {                
                // Recomputed on every read, so any value assigned through the setter is
                // overwritten. Free-text search is valid when at least one of the two boxes has
                // text and neither validation flag is raised.
                _IsValidSearchFreeText = (!string.IsNullOrEmpty(_FreeTextMatching) || !string.IsNullOrEmpty(_FreeTextWithout)) && !_IsInvalidFreeTextMatching && !_IsValidFreeTextExclude;

                return _IsValidSearchFreeText;
            }
        }

        /// <summary>
        /// The base64 image for the photo tab. It is written by preset restore, saved into presets,
        /// and sent only when non-empty.
        /// </summary>
        public string Base64Thumbnal { get; set; }

        /// <summary>
        /// The whole-body box of the uploaded photo, kept as strings and passed through unchanged
        /// to presets and requests.
        /// </summary>
        public string WholebodyCoordinateX { get; set; }

        public string WholebodyCoordinateY { get; set; }

        public string WholebodyWidth { get; set; }

        public string WholebodyHeight { get; set; }

        /// <summary>
        /// Chooses between re-searching a known object and searching an uploaded image. Both
        /// request building and preset saving branch on it.
        /// </summary>
        public bool IsResearchByObjectID { get; set; }

        public string ObjectID { get; set; }

        /// <summary>
        /// Sent with millisecond precision in object re-search mode. A cleared value is
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ShotDateTime { get; set; }

        public string CameraID { get; set; }
    }
}
