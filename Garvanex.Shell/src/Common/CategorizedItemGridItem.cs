/*
 * Grid row that carries an id, display text, an image type and a category with its HTML caption.
 * The id, text and image are fixed when the row is built. The category fields can still be set
 * later.
 */
#region using directives

using Garvanex.Infrastructure.Validation;
using Garvanex.Views.Grids;

#endregion

namespace Garvanex.Shell.Views.Common
{
    public class CategorizedItemGridItem : ValidatableGridItem
	{
		#region Constructors

		public CategorizedItemGridItem(object id, string text, ImageType imageType, object category, string categoryHtmlText)
			: base(null) //NOTE: specify such way validator cannot affect to base BindableObject
        {
			Id = id;
			Text = text;
            ImageType = imageType;
            Category = category;
            CategoryHtmlText = categoryHtmlText;
		}

        #endregion

        #region Properties

        public object Id { get; private set; }
        public ImageType ImageType { get; private set; }
		/// <summary>
		/// The view's group caption counts items whose Category is equal to this one by Equals, so
		/// grouped rows should share equal category objects.
		/// </summary>
		public object Category { get; set; }
		public string CategoryHtmlText { get; set; }
		public string Text { get; private set; }
		#endregion
    }
}
