/*
 * Grid row holding one severity and its color, with no validator attached. It also carries an HTML
 * color-box tag built from the color and a flag marking rows not yet inserted into the table.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Views.Grids;
using System.Drawing;
using Garvanex.Infrastructure.Tools;

namespace Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy
{
	public class SeverityTableItem : ValidatableGridItem
	{
		private Color _color;

		public SeverityTableItem() : base((IValidator)null)
		{
			// Builds the icon from the default, empty Color, because the Color setter is not run
			// on construction.
			HtmlIcon = DxHtmlTools.Color(DxHtmlTools.CreateImageTag(Garvanex.ImageType.ColorBox), Color);
		}
		
		public Color Color
		{
			get { return _color; }
			set
			{
				// The icon is rebuilt and Update is called only when SetField reports a change.
				if (SetField(ref _color, value))
				{
					HtmlIcon = DxHtmlTools.Color(DxHtmlTools.CreateImageTag(Garvanex.ImageType.ColorBox), Color);
					Update();
				}
			}
		}
		public string HtmlIcon { get; set; }
		public bool IsNew { get; set; }
		/// <summary>
		/// Constant: every row is treated as visible.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return true;
			}
		}
		public CentralServer.Severity Severity { get; set; }
	}
}
