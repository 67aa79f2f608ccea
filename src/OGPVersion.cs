/*
 * Runs the startup check. It fetches the version file, parses it into Global.VERSION and compares
 * the installed launcher's MD5 with the expected one. If the launcher is missing or differs,
 * UpdateLauncher either downloads a replacement and swaps it in through Restart, or only shows the
 * notice, link and extra text, depending on the fifth dot-separated part of the version. If the
 * launcher matches, JudgeUpdate trims packData to the files that are missing or differ, and
 * JudgeVersion then either opens the updater or launches the client.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;


/// <summary>
/// 更新管理
/// </summary>
public class OGPVersion : Singleton<OGPVersion>
{
    public Action BeginMsg;
    public Action<string> TipsMsg;
    public Action<string> LinkTipsMsg;
    public Action<string> OtherTipsMsg;
    public Action<Progress> ProgressMsg;
    public Action ErrorMsg;
    public Action EndMsg;


    /// <summary>
    /// Set by Open. UpdateLauncher reads it directly, so Open must run before any path that reaches
    /// it.
    /// </summary>
    OGPLauncher.UIProgress MainUI;
    public void Open()
    {
        MainUI = xWindow.Ins.Open<OGPLauncher.UIProgress>(xWindow.Layer.Primary);
        TipsMsg = MainUI.TipsMsg;
        LinkTipsMsg = MainUI.LinkTipsMsg;
        OtherTipsMsg = MainUI.OtherTipsMsg;
        ProgressMsg = MainUI.ProgressMsg;
        Request();
    }


    /// <summary>
    /// 请求信息
    /// </summary>
    public void Request()
    {
        if (TipsMsg != null)
        {
            TipsMsg("正在验证本地文件");
        }
        WWW2 www = new WWW2(URLService.VERSION);
        www.Set(RequestOK, RequestError);
        www.Start();
    }

    void RequestOK(WWW2 www2)
    {
        // The whole body is read into memory in 1 MiB chunks first, because it is decoded as one
        // UTF-8 JSON text.
        MemoryStream memStream = new MemoryStream();
        bool isFinish = true;
        byte[] readData = new Byte[1024 * 1024];
        while (isFinish)
        {
            int rLength = www2.Result.Read(readData, 0, readData.Length);
            if (rLength > 0)
            {
                memStream.Write(readData, 0, rLength);
            }
            else
            {
                isFinish = false;
            }
        }

        byte[] data = memStream.ToArray();
        memStream.Close();
        www2.Result.Close();

        try
        {
            // On a parse failure the exception is logged and Global.VERSION keeps its earlier
            // value, which is null on a first run, so the null check below reports the error.
            Global.VERSION = JsonConvert.DeserializeObject<PackInfo>(Encoding.UTF8.GetString(data, 0, data.Length));
        }
        catch (Exception e)
        {
            xIO.Log(e.Message);
        }
        if (Global.VERSION == null)
        {
            RequestError("配置文件解析失败");
            return;
        }
        if (TipsMsg != null)
        {
            TipsMsg("配置文件获取成功");
        }
        // Kept in Global so Restart can later move this file to Backup.
        Global.OldLauncher = new FileInfo(OGPFolder.CURRENT + "OGPLauncher.exe");
        if (Global.OldLauncher.Exists)
        {
            Global.OldLauncherMD5 = xIO.Ins.CheckMD5(Global.OldLauncher.FullName);
            // The comparison ignores case because CheckMD5 returns upper-case hex. A failed hash
            // returns an empty string, which also counts as a mismatch and leads to a download.
            if (!Global.OldLauncherMD5.Equals(Global.VERSION.LauncherMD5, StringComparison.OrdinalIgnoreCase))
            {//下载最新启动器
                UpdateLauncher();
            }
            else
            {//判定平台版本是否需要更新
                // Order matters: JudgeUpdate removes the verified entries from packData, and
                // JudgeVersion decides from the count that remains.
                JudgeUpdate();
                JudgeVersion();
            }
        }
        else
        {
            UpdateLauncher();
        }
    }
    void UpdateLauncher()
    {
        // The fifth part selects the mode. For example, version 1.2.3.4.N gives N and downloads a
        // new launcher, while H only shows the configured texts. With fewer than five parts, or
        // any other value, nothing happens and the flow stops.
        string[] Names = Global.VERSION.version.Split('.');
        if (Names.Length < 5)
        {
            return;
        }
        switch (Names[4])
        {
            case "N":
                // The download reports straight to the window, and its EndMsg continues with
                // UpdateLauncherOver.
                OGPGetLauncher.Ins.BeginMsg = null;
                OGPGetLauncher.Ins.TipsMsg = MainUI.TipsMsg;
                OGPGetLauncher.Ins.ProgressMsg = MainUI.ProgressMsg;
                OGPGetLauncher.Ins.EndMsg = UpdateLauncherOver;
                OGPGetLauncher.Ins.Request();
                break;
            case "H":
                if (TipsMsg != null)
                {
                    TipsMsg(Global.VERSION.Tips);
                }
                if (LinkTipsMsg != null)
                {
                    LinkTipsMsg(Global.VERSION.HostUrl);
                }
                if (OtherTipsMsg != null)
                {
                    OtherTipsMsg(Global.VERSION.OtherTips);
                }
                break;
        }
    }
    
    void UpdateLauncherOver()
    {
        if (TipsMsg != null)
        {
            TipsMsg("客户端重启中");
        }
        Restart();
    }
    void Restart()
    {
        try
        {

            // Removes an old Backup so the MoveTo below does not fail on an existing target.
            if (new FileInfo(OGPFolder.CURRENT + "Backup").Exists)
            {
                File.Delete(OGPFolder.CURRENT + "Backup");
            }
            Global.NewLauncher = new FileInfo(OGPFolder.CURRENT + "Launcher.exe");
            string newLauncherMD5 = xIO.Ins.CheckMD5(Global.NewLauncher.FullName);
            // An empty expected hash is treated as a failure, so a config without LauncherMD5
            // never replaces the launcher; the rejected download is then deleted.
            if (string.IsNullOrEmpty(Global.VERSION.LauncherMD5) || !newLauncherMD5.Equals(Global.VERSION.LauncherMD5, StringComparison.OrdinalIgnoreCase))
            {
                xIO.Log("启动器MD5验证失败: " + newLauncherMD5 + " -> " + Global.VERSION.LauncherMD5);
                if (TipsMsg != null)
                {
                    TipsMsg("启动器校验失败");
                }
                if (Global.NewLauncher.Exists)
                {
                    Global.NewLauncher.Delete();
                }
                return;
            }
            // The swap goes in this order: the old launcher is moved to Backup, the new file is
            // renamed to OGPLauncher.exe, then it is started and this process exits.
            if (Global.OldLauncher.Exists)
            {
                Global.OldLauncher.MoveTo(OGPFolder.CURRENT + "Backup");
            }
            Global.NewLauncher.MoveTo(OGPFolder.CURRENT + "OGPLauncher.exe");
            Process.Start(OGPFolder.CURRENT + "OGPLauncher.exe");
            Environment.Exit(0);
        }
        catch (Exception e)
        {
            // Any failure during the swap is logged and shown, and this process keeps running.
            xIO.Log(e.Message);
            MessageBox.Show(e.Message);
        }
    }



    public void JudgeUpdate()
    {
        if (TipsMsg != null)
        {
            TipsMsg("开始校验本地文件");
        }

        // Walks packData in place. The index i advances only for a missing or mismatched file; a
        // verified entry is removed, so the next entry moves into index i. For example, with A
        // verified and B missing, A is removed at i=0, B moves to index 0, i becomes 1 and the
        // loop ends with only B left.
        int i = 0;
        string fPath;
        string fMD5;
        string targetMD5, targetFile;
        while (i < Global.VERSION.packData.Count)
        {
            fPath = Global.VERSION.packData[i].RelativeName;
            // RelativeName is appended to CURRENT, so it is taken relative to the working folder.
            targetFile = OGPFolder.CURRENT + fPath;
            xIO.Log("开始校验: " + targetFile);

            fMD5 = Global.VERSION.packData[i].MD5;
            targetMD5 = xIO.Ins.CheckMD5(targetFile);
            // Existence is tested before the hash, so a missing file is logged as missing rather
            // than as a hash mismatch.
            if (!xIO.Ins.Exist(targetFile))
            {
                i++;
                xIO.Log("缺少文件: " + targetFile);
            }
            else
            if (!targetMD5.Equals(fMD5, StringComparison.OrdinalIgnoreCase))
            {
                i++;
                xIO.Log(" MD5验证: " + fPath + " " + targetMD5 + " -> " + fMD5);
            }
            else
            {
                Global.VERSION.packData.RemoveAt(i);
            }
        }
    }
    void JudgeVersion()
    {
        // Any entry left after JudgeUpdate triggers OGPUpdater, which downloads the whole platform
        // archive.
        if (Global.VERSION.packData.Count > 0)
        {
            xIO.Log("客户端需要更新文件数量: " + Global.VERSION.packData.Count);
            if (TipsMsg != null)
            {
                TipsMsg("需要更新客户端");
            }
            OGPUpdater.Ins.Open();
        }
        else
        {
            if (TipsMsg != null)
            {
                TipsMsg("启动中");
            }
            OGPClientManager.Ins.LaunchClient();
        }
    }


    /// <summary>
    /// The message text is dropped; only the parameterless ErrorMsg is raised, and only if a caller
    /// set it.
    /// </summary>
    void RequestError(string errorMsg)
    {

        if (ErrorMsg != null)
        {
            ErrorMsg();
        }
    }

}
