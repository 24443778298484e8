/*
 * Loads a migration configuration from an XML file and opens the migration dialog on it. The file
 * is deserialized, wrapped in an XML source data provider and checked. A read or parse error, or a
 * provider with no resources, ends the import with a message. Warnings are shown but do not stop
 * the import. Otherwise the context is filled from the provider and initialized, and SelectAll is
 * called before the maximized dialog is shown.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Migration.Properties;
using Garvanex.Migration.Views;
using Garvanex.Migration.SourceDataProviders.Xml;
using Garvanex.Views.GarvanexMessageBoxViewModel;

namespace Garvanex.Migration
{
    public static class Tools
    {
        public static void ImportConfgigurationFromXml(string path, MigrationContext context)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(Configuration));
            Configuration configuration;

            try
            {
                using (var reader = System.Xml.XmlReader.Create(path))
                {
                    configuration = deserializer.Deserialize(reader) as Configuration;
                }
            }
            catch (System.Exception ex)
            {
                DialogUtils.ShowMessageBox2(Resources.Tools_ImportConfgigurationFromXml_Error_Caption,
                    Resources.Tools_ImportConfgigurationFromXml_Error_Text, ex.ToString(),
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Error,
                    MessageBoxMode.Silent,
                    null,
                    true);
                // Any failure to open or parse the file ends the import here, so no provider or
                // dialog is created.
                return;
            }

            var provider = new XmlSourceDataProvider(context, configuration);
            if (!provider.HasResources())
            {
                DialogUtils.ShowWarning(Resources.Tools_ImportConfgigurationFromXml_NoData);
                return;
            }
            if (provider.HasWarnings())
            {
                // Warning texts are joined one per line into the message box's detail text.
                var message = string.Join(System.Environment.NewLine, provider.GetWarnings().Select(x => x.Text));

                DialogUtils.ShowMessageBox2("Warning", "The xml file contains one or more warnings", message,
                    buttons: System.Windows.Forms.MessageBoxButtons.OK, 
                    icon:System.Windows.Forms.MessageBoxIcon.Warning);
            }

            // The context is filled, initialized and SelectAll is called before any view model is
            // built on it.
            context.Fill(provider);

            context.Inititalize();
            context.SelectAll();

            var viewModel = new MigrationViewModel(context);
            
            var dialogViewModel = new MigrationDialogViewModel(viewModel);

            var view = new MigrationView {ViewModel = dialogViewModel};

            // The view model chain is migration model, then dialog wrapper, then view, and the
            // view opens maximized.
            DialogUtils.ShowDialogView(view, new DialogOptions(windowState: System.Windows.Forms.FormWindowState.Maximized));
        }
    }
}
