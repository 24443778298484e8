namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// The guidelines dialog of the face photo upload: the same window of example photos as the
    /// people upload uses, opened from the face registration and face upload panels.
    /// </summary>
    public class SuitableExampleControl : PeopleSuitableExampleControl
    {
        public SuitableExampleControl()
        {
            Title = Properties.Resources.PluginName;
        }
    }
}
