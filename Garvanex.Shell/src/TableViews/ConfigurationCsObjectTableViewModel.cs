/*
 * Abstract base for configuration table view models over IBaseCsObjectTableItem items; its only
 * added step is calling AddDefaultEnableableActions during construction, after the base
 * constructors have run.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Controls;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common.Folders;
using DevExpress.Utils.Menu;

namespace Garvanex.Shell.Views.TableViews
{
	/// <summary>
	/// CS3 configuration table view model (VMS).
	/// </summary>
	public abstract class ConfigurationCsObjectTableViewModel<T> : BaseCsObjectTableViewModel<T>
		where T : class, IBaseCsObjectTableItem
	{
		protected ConfigurationCsObjectTableViewModel()
		{
			AddDefaultEnableableActions();
		}
	}
}
