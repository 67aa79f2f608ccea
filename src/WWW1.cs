using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;

/// <summary>
/// 底层HTTP实现
/// </summary>
public class WWW1
{
    /// <summary>
    /// 下载状态
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Status is declared but not read by this class.
        /// </summary>
        normal,
        action,
        waiting
    }
    /// <summary>
    /// 下载方式
    /// </summary>
    public enum Type
    {
        GET,
        POST,
        HEAD
    }
    public Type type;
    /// <summary>
    /// 正确回调
    /// </summary>
    public Action<WWW1> OKCallBack;
    /// <summary>
    /// 载入回调
    /// </summary>
    public Action<int> DownloadProc;
    /// <summary>
    /// 错误回调
    /// </summary>
    public Action<string> ErrorCallBack;

    public HttpWebRequest request;
    public HttpWebResponse response;

    public HttpStatusCode Code;


    private string URL = "";
    private Stream resultStream;
    public Stream Result { get { return resultStream; } }
    private Dictionary<string, string> form = new Dictionary<string, string>();
    public WWW1(string url)
    {
        try
        {
            URL = url;
            request = (HttpWebRequest)WebRequest.Create(url);
            // The method is set to HEAD, so the server returns headers without a body.
            type = Type.HEAD;
            request.Method = type.ToString();

        }
        catch (Exception e)
        {
            // A construction failure, such as a malformed URL, is shown in a message box and
            // leaves request null.
            MessageBox.Show(e.ToString());
        }
    }

    /// <summary>
    /// 下载回调
    /// </summary>
    /// <param name="_OKCallBack"></param>
    /// <param name="_ErrorCallBack"></param>
    public void Set(Action<WWW1> _OKCallBack, Action<string> _ErrorCallBack)
    {
        OKCallBack = _OKCallBack;
        ErrorCallBack = _ErrorCallBack;
    }
    /// <summary>
    /// 启动
    /// </summary>
    public void Start()
    {
        try
        {
            request.Timeout = 30000;
            // The request object is passed as the async state and read back from it in
            // AsyncResponse.
            request.BeginGetResponse(new AsyncCallback(AsyncResponse), request);
        }
        catch (Exception e)
        {
            MessageBox.Show(e.ToString());
        }

    }

    private void AsyncResponse(IAsyncResult HTTPResult)
    {
        try
        {
            request = (HttpWebRequest)HTTPResult.AsyncState;
            // EndGetResponse throws for error statuses such as 404 or 500, so those usually reach
            // ErrorCallBack through the catch rather than the status check below.
            response = (HttpWebResponse)request.EndGetResponse(HTTPResult);

            Code = response.StatusCode;
            if (WWW.Success(Code))
            {
                if (OKCallBack != null)
                {
                    OKCallBack(this);
                }
            }
            else
            {
                MessageBox.Show("StatusCode: " + Code.ToString());
            }
        }
        catch (Exception e)
        {
            // Network errors, and any exception thrown inside OKCallBack, are passed to
            // ErrorCallBack as full exception text.
            if (ErrorCallBack != null)
            {
                ErrorCallBack(e.ToString());
            }
        }
    }
}
