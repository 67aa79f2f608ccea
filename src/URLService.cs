/*
 * Builds download addresses by appending fixed file names to the Storage setting, so Storage must
 * end with a slash for the URLs to be valid. The setting is read on every access, so a change to
 * it applies to later requests.
 */
using System;

public class URLService
{
    /// <summary>
    /// 启动器
    /// </summary>
    public static string LAUNCHER
    {
        get { return OGPLauncher.Properties.Settings.Default.Storage + "OGPLauncher.exe"; }
    }

    /// <summary>
    /// 平台
    /// </summary>
    public static string PLATFORM
    {
        get { return OGPLauncher.Properties.Settings.Default.Storage + "Platform.zip"; }
    }
    /// <summary>
    /// 版本配置
    /// </summary>
    public static string VERSION
    {
        get { return OGPLauncher.Properties.Settings.Default.Storage + "Version.cfg"; }
    }
}
