using System;

public class URLService
{
    /// <summary>
    /// 启动器
    /// </summary>
    public static string LAUNCHER
    {
        get { return "https://storage.example/platform/OGPLauncher.exe"; }
    }

    /// <summary>
    /// 平台
    /// </summary>
    public static string PLATFORM
    {
        get { return "https://storage.example/platform/Platform.zip"; }
    }
    /// <summary>
    /// 版本配置
    /// </summary>
    public static string VERSION
    {
        get { return "https://storage.example/platform/Version.cfg"; }
    }
}
