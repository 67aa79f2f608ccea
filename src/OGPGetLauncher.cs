/*
 * Downloads the new launcher from URLService.LAUNCHER into Launcher.exe in the working folder,
 * reports progress through PROGRESS and raises EndMsg once the copy finishes. The caller assigns
 * the callbacks before calling Request, and the copy runs on the request's callback thread.
 */
using System;

public class OGPGetLauncher : Singleton<OGPGetLauncher>
{
    public Action<string> TipsMsg;
    public Action BeginMsg;
    public Action<Progress> ProgressMsg;
    public Action EndMsg;

    public Progress PROGRESS = new Progress();

    public void Request()
    {
        if (TipsMsg != null)
        {
            TipsMsg("有新的文件需要更新");
        }

        WWW2 www = new WWW2(URLService.LAUNCHER);
        www.Set(OKCallBack, ErrorCallBack);
        www.Start();
    }
    void OKCallBack(WWW2 www2)
    {
        if (ProgressMsg != null)
        {
            ProgressMsg(PROGRESS);
        }
        System.IO.Stream sStream = www2.Result;
        // Max comes from the Content-Length header, which is -1 when the server sends none.
        PROGRESS.Max = www2.response.ContentLength;
        System.IO.Stream dStream = xIO.Ins.Create(OGPFolder.CURRENT + "Launcher.exe");

        // Create opens the file with OpenOrCreate, so a previous file may remain; setting the
        // length to zero drops leftover bytes past the new content.
        dStream.Seek(0, System.IO.SeekOrigin.Begin);
        dStream.SetLength(0);

        // The body is copied in 1 MiB chunks until Read returns 0, and each chunk is added to both
        // Sum and Current.
        Byte[] readData = new byte[1024 * 1024];
        bool isFinish = true;
        try
        {
            while (isFinish)
            {
                int rLength = sStream.Read(readData, 0, readData.Length);
                if (rLength > 0)
                {
                    PROGRESS.Sum += rLength;
                    PROGRESS.Current += rLength;
                    dStream.Write(readData, 0, rLength);
                }
                else
                {
                    isFinish = false;
                }
            }
        }
        finally
        {
            sStream.Close();
            dStream.Close();
        }
        if (EndMsg != null)
        {
            EndMsg();
        }
    }
    void ErrorCallBack(string errorMsg)
    {
        // Errors are only logged and EndMsg is not raised, so the chain toward Restart stops here.
        xIO.Log(errorMsg);
    }// end callback
}
