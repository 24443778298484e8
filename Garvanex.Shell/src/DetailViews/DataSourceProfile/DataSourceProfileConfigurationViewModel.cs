/*
 * Lets a user try the reading settings of a POS data-source profile on sample data. Load and Save
 * move the profile's POS config into and out of the DataProfileEditor, which does all decoding and
 * counting. Sample data comes from a file, or from ReceiveData, which polls the server from a
 * running position and appends each new chunk. The loop runs until Stop cancels _receiving or the
 * parent's token ends. IsReceivingData gates the commands, so a file load never mixes with
 * incoming chunks and Stop is enabled only while a loop runs.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.DataSourceProfile
{
    /// <summary>
    /// Configuration page of a POS data-source profile: the settings and rules of
    /// <see cref="DataProfileEditor"/>, tried on sample data from a file or, live, from what the
    /// profile's data sources send to the server.
    /// </summary>
    public class DataSourceProfileConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        /// <summary>
        /// Text files are offered first, but the sample is read and written as raw bytes whatever
        /// the extension.
        /// </summary>
        private const string FileFilter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";

        /// <summary>
        /// Source of the running poll loop, and what Stop cancels; it is non-null only while
        /// ReceiveData runs.
        /// </summary>
        private CancellationTokenSource _receiving;
        private int _profileId;
        private bool _isNewProfile;

        public DataSourceProfileConfigurationViewModel()
        {
            DataProfileEditor = new DataProfileEditor();
            RegisterSubModel(() => DataProfileEditor);
            // Not offered for a new profile, since the request sends _profileId, and not while a
            // loop already runs, so at most one loop exists.
            LoadFromDataProfileCommand = new HardCommand(ReceiveData, () => !IsReceivingData && !_isNewProfile);
            StopCommand = new HardCommand(() => _receiving?.Cancel(), () => IsReceivingData);
            LoadFromFileCommand = new HardCommand(LoadFromFile, () => !IsReceivingData);
            SaveToFileCommand = new HardCommand(SaveToFile, () => DataProfileEditor.HasData);
            // SetData(null) empties the sample.
            ClearCommand = new HardCommand(() => DataProfileEditor.SetData(null), () => DataProfileEditor.HasData);
            TestCommand = new HardCommand(Test, () => DataProfileEditor.HasData);
        }

        /// <summary>
        /// Raised when data from the server was added to the sample.
        /// </summary>
        public event EventHandler<DataUpdatedArgs> DataUpdated;

        public DataProfileEditor DataProfileEditor { get; }

        public ICommand LoadFromDataProfileCommand { get; }

        public ICommand StopCommand { get; }

        public ICommand LoadFromFileCommand { get; }

        public ICommand SaveToFileCommand { get; }

        public ICommand ClearCommand { get; }

        public ICommand TestCommand { get; }

        /// <summary>
        /// Data is being read from the server until Stop.
        /// </summary>
        public bool IsReceivingData { get; private set; }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // The resource must be a DataSourceProfile; any other type throws here.
            var profile = (CentralServer.DataSourceProfile)resource;
            _profileId = profile.Id;
            _isNewProfile = profile.IsNew();
            DataProfileEditor.Load(profile.GetConfigAsPos());
            // Called after the editor is filled, so it acts on the loaded values.
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var profile = (CentralServer.DataSourceProfile)resource;
            // Starts from the profile's current POS config, so any fields the editor does not
            // write keep their values from that config.
            var config = profile.GetConfigAsPos();
            DataProfileEditor.Save(config);
            profile.ProfileType = DataSourceProfileTypes.Pos;
            profile.SetPosConfig(config);
        }

        /// <summary>
        /// Asks the server once a second for what the profile's data sources received, starting with
        /// what it holds, and adds it to the sample until Stop or the dialog closes.
        /// </summary>
        private async void ReceiveData()
        {
            // Linked to the parent's token, so closing the dialog ends the loop just as Stop does.
            // Without a parent, only Stop ends it.
            using (var receiving = CancellationTokenSource.CreateLinkedTokenSource(ParentViewModel?.CancellationToken ?? CancellationToken.None))
            {
                _receiving = receiving;
                IsReceivingData = true;
                // The sample is cleared, so it holds only what this run receives.
                DataProfileEditor.SetData(null);
                Update();
                try
                {
                    // Server position to ask from; 0 starts with everything the server holds.
                    long position = 0;
                    while (true)
                    {
                        // The lambda captures this copy, so the request uses the position as it
                        // was when sent.
                        var from = position;
                        var answer = await Globals.CurrentSession.DataManager.DoAsync(x => x.GetDataSourceProfileData(_profileId, from), receiving.Token);
                        // A reply that arrives after cancellation is dropped instead of appended.
                        receiving.Token.ThrowIfCancellationRequested();
                        // The next request continues where this answer ended, so no chunk is
                        // fetched twice.
                        position = answer.Position;
                        if (answer.Data.Length > 0)
                        {
                            DataProfileEditor.AppendData(answer.Data);
                            DataUpdated?.Invoke(this, new DataUpdatedArgs());
                        }

                        // Cancelling during the wait throws a TaskCanceledException, which is an
                        // OperationCanceledException and is caught below.
                        await Task.Delay(1000, receiving.Token);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (CSException ex)
                {
                    // A server error is shown once and ends the loop.
                    DialogUtils.ShowError(ex.HResult.FormatWith(Globals.Formatters.ResultFormatter));
                }
                finally
                {
                    // Cleared before the using disposes the source, so Stop never reaches a
                    // disposed source.
                    _receiving = null;
                    IsReceivingData = false;
                    Update();
                }
            }
        }

        private void LoadFromFile()
        {
            // CheckFileExists keeps the dialog from returning a file that does not exist.
            using (var dialog = new OpenFileDialog { Filter = FileFilter, CheckFileExists = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    DataProfileEditor.SetData(File.ReadAllBytes(dialog.FileName));
            }
        }

        private void SaveToFile()
        {
            using (var dialog = new SaveFileDialog { Filter = FileFilter, OverwritePrompt = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    File.WriteAllBytes(dialog.FileName, DataProfileEditor.Data);
            }
        }

        private void Test()
        {
            // Counts on the current preview text with the current begin and end rules.
            DialogUtils.ShowInformation(string.Format(Resources.DataSourceProfileConfigurationViewModel_Test_Format, DataProfileEditor.CountTransactions()));
        }

        /// <summary>
        /// Carries nothing; handlers read the new data from DataProfileEditor.
        /// </summary>
        public class DataUpdatedArgs : EventArgs
        {
        }
    }
}
