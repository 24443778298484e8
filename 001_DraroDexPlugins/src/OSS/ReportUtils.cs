namespace DraroDex.Plugins.OSS
{
    public static class ReportUtils
    {
    }
}
