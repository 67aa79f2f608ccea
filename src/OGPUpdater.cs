/*
 * Downloads the platform archive to the temp folder, then hands over to OGPClientManager to unpack
 * and launch it. Open binds the progress window's callbacks, and RequestPackage resets the shared
 * progress and starts the request. RequestPackageOK then streams the body to OGPPlatform.Zip on
 * the request's callback thread.
 */
using System;

public class OGPUpdater : Singleton<OGPUpdater>
{
	public Action BeginMsg;
	public Action<string> TipsMsg;
	public Action<Progress> ProgressMsg;
	public Action EndMsg;

	Progress m_Progress = new Progress();
	public Progress PROGRESS
	{
		get { return m_Progress; }
		set { m_Progress = value; }
	}

	public void Open()
    {
		OGPLauncher.UIProgress win = xWindow.Ins.Open<OGPLauncher.UIProgress>(xWindow.Layer.Primary);
		TipsMsg = win.TipsMsg;
		ProgressMsg = win.ProgressMsg;
		RequestPackage();
	}


	/// <summary>
	/// 获取包
	/// </summary>
	public void RequestPackage()
	{
		// Resets the counters so a repeated request does not add to the previous download's
		// totals.
		m_Progress.Clear();

		WWW2 www = new WWW2(URLService.PLATFORM);
		www.Set(RequestPackageOK, PackageError);
		www.Start();
	}

	void RequestPackageOK(WWW2 www2)
	{
		if (TipsMsg != null)
		{
			TipsMsg("开始下载客户端文件");
		}
		if (ProgressMsg != null)
		{
			ProgressMsg(PROGRESS);
		}
		System.IO.Stream sStream = www2.Result;

		PROGRESS.Max = www2.response.ContentLength;
		// Same file that OGPClientManager.Unpack reads.
		System.IO.Stream dStream = xIO.Ins.Create(OGPFolder.TEMP + "OGPPlatform.Zip");

		dStream.Seek(0, System.IO.SeekOrigin.Begin);
		// Truncates, because Create keeps any existing content of a file that is already there.
		dStream.SetLength(0);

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
		if (TipsMsg != null)
		{
			TipsMsg("开始更新客户端文件");
		}
		if (EndMsg != null)
		{
			//pack ready
			EndMsg();
		}
		// Runs after EndMsg, on the same callback thread, and starts the unpack-then-launch step.
		OGPClientManager.Ins.Open();
	}
	public void PackageError(string errorMsg)
	{
		// Failures are only logged; no retry and no further step follows.
		xIO.Log("错误: " + errorMsg);
	}
}
