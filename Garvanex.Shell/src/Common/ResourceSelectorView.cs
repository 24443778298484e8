using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Views;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Two-list resource picker page: the left list holds the chosen resources, the right list the
    /// ones that may still be chosen. Bound to an <see cref="IResourceSelectorViewModel"/>; the
    /// lists are rebuilt whenever the view model's Resources list changes.
    /// </summary>
    public partial class ResourceSelectorView : DetailView
    {
        private IResourceSelectorViewModel _model;

        public ResourceSelectorView()
        {
            InitializeComponent();
            ViewModelType = typeof(IResourceSelectorViewModel);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        /// <summary>
        /// Heading above the chosen resources.
        /// </summary>
        [Localizable(true)]
        public string LeftHeadingText
        {
            get => _leftHeading.Caption;
            set => _leftHeading.Caption = value;
        }

        /// <summary>
        /// Heading above the resources that may be chosen.
        /// </summary>
        [Localizable(true)]
        public string RightHeadingText
        {
            get => _rightHeading.Caption;
            set => _rightHeading.Caption = value;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            _model = (IResourceSelectorViewModel)ViewModel;

            ControlBindings.AddCommandBinding(_addButton, _model.AddCommand);
            ControlBindings.AddCommandBinding(_removeButton, _model.RemoveCommand);

            _model.Resources.ListChanged += Resources_ListChanged;
            FillLists();
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            if (_model != null)
            {
                _model.Resources.ListChanged -= Resources_ListChanged;
                _model = null;
            }
        }

        private void Resources_ListChanged(object sender, ListChangedEventArgs e)
        {
            FillLists();
        }

        /// <summary>
        /// Puts every row of Resources into the list its state names; a row may be in neither.
        /// </summary>
        private void FillLists()
        {
            _leftList.BeginUpdate();
            _rightList.BeginUpdate();
            try
            {
                _leftList.Items.Clear();
                _rightList.Items.Clear();
                for (var i = 0; i < _model.Resources.Count; i++)
                {
                    if (_model.GetIsSelected(i))
                        _leftList.Items.Add(new Row(i, _model.Resources[i], GetRowText(_model.Resources[i])));
                    else if (_model.GetIsAvailable(i))
                        _rightList.Items.Add(new Row(i, _model.Resources[i], GetRowText(_model.Resources[i])));
                }
            }
            finally
            {
                _leftList.EndUpdate();
                _rightList.EndUpdate();
            }

            _model.SelectLeft(new List<int>());
            _model.SelectRight(new List<int>());
        }

        private void LeftList_SelectedIndexChanged(object sender, EventArgs e)
        {
            _model?.SelectLeft(GetSelectedIndexes(_leftList));
        }

        private void RightList_SelectedIndexChanged(object sender, EventArgs e)
        {
            _model?.SelectRight(GetSelectedIndexes(_rightList));
        }

        private void LeftList_DoubleClick(object sender, EventArgs e)
        {
            if (_model != null && _model.RemoveCommand.CanExecute(null))
                _model.RemoveCommand.Execute(null);
        }

        private void RightList_DoubleClick(object sender, EventArgs e)
        {
            if (_model != null && _model.AddCommand.CanExecute(null))
                _model.AddCommand.Execute(null);
        }

        /// <summary>
        /// The text a row shows; the resource's title unless a page says more.
        /// </summary>
        protected virtual string GetRowText(IResource resource)
        {
            return resource?.Title ?? string.Empty;
        }

        private static IList<int> GetSelectedIndexes(GarvanexListBox list)
        {
            return list.SelectedItems.Cast<Row>().Select(x => x.Index).ToList();
        }

        /// <summary>
        /// A list row: the index into Resources, the resource and the text it shows.
        /// </summary>
        private sealed class Row
        {
            private readonly string _text;

            public Row(int index, IResource resource, string text)
            {
                Index = index;
                Resource = resource;
                _text = text;
            }

            public int Index { get; }

            public IResource Resource { get; }

            public override string ToString() => _text;
        }
    }
}
