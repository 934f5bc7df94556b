namespace WebSailing
{
    /// <summary>
    /// 起動時のスイッチ
    /// </summary>
    public class StartupFlags
    {
        public bool DisableProxy;
        public bool DisablePlugin;
        public bool SafeMode;
        public bool DisablePluginPreProcess;
    }
}
