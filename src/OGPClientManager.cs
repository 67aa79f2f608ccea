/*
 * Unpacks the downloaded platform archive into the working folder, then starts the client
 * executable and ends this process. Open shows the progress window and queues an unpack job whose
 * completion callback is LaunchClient. LaunchClient can also be called directly when no update is
 * needed; in that case TipsMsg holds whatever an earlier Open set, or null.
 */
using OGPLauncher;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

public class OGPClientManager : Singleton<OGPClientManager>
{
    public Action BeginMsg;
    public Action<string> TipsMsg;
    public Action<Progress> ProgressMsg;
    public Action EndMsg;

    public UIProgress MainUI;

    public void Open()
    {
        MainUI = xWindow.Ins.Open<UIProgress>(xWindow.Layer.Primary);
        TipsMsg = MainUI.TipsMsg;
        Unpack();
    }
    private void Unpack()
    {
        UnpackQuest quest = new UnpackQuest();
        quest.name = "解压平台";
        // Same temp path that OGPUpdater writes the downloaded archive to.
        quest.targetFile = OGPFolder.TEMP + "OGPPlatform.Zip";
        quest.targetFolder = OGPFolder.CURRENT;
        quest.Tips = new List<string> { "解压文件中", "解压完成" };
        quest.TipsMsg = MainUI.TipsMsg;
        quest.ProgressMsg = MainUI.ProgressMsg;
        // Unpacking hands over to launching through this callback, so the client starts only after
        // the unpack job reports completion.
        quest.EndMsg = LaunchClient;
        xUnpack.Ins.Push(quest);
    }

    public void LaunchClient()
    {

        if (TipsMsg != null)
        {
            TipsMsg("OGP启动中");
        }
        ThreadPool.QueueUserWorkItem(Launch);
    }
    public void Launch(object state)
    {
        // Runs on a pool thread, so this two-second wait does not block the caller or the UI
        // thread.
        Thread.Sleep(2000);
        try
        {
            string targetEXE = OGPFolder.CURRENT + "OGP.exe";
            xIO.Log(targetEXE + ",启动");

            StartProc(targetEXE);
            // Global.SelfProcess must be set before this runs. The client is started first and
            // only then is this process closed and killed, so if the start fails the launcher
            // keeps running and only logs the error.
            Global.SelfProcess.CloseMainWindow();
            Global.SelfProcess.Kill();
        }
        catch (Exception e)
        {
            xIO.Log("启动OGP异常：" + e.Message);
        }


    }
    void StartProc(string targetEXE)
    {
        // The client receives the single argument OGP.Start.
        ProcessStartInfo startInfo = new ProcessStartInfo { FileName = targetEXE, Arguments = "OGP.Start" };
        Process process = new Process { StartInfo = startInfo };
        process.Start();
    }
}
