/*
 * Issues one asynchronous GET and hands the open response stream to the ready callback. The
 * callback must consume Result before it returns, because Clean clears the request, response and
 * stream references right afterwards. Set(from, to) and Set(start) add a Range header and must be
 * called before Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Policy;
using System.Windows.Forms;

/// <summary>
/// 新URLConnect
/// </summary>
public class WWW2
{
    /// <summary>
    /// 下载状态
    /// </summary>
    public enum Status
    {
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
    }
    public Type type;
    private Action<WWW2> ReadyCallBack;
    private Action<string> ErrorCallBack;
    public HttpWebRequest request;
    public HttpWebResponse response;
    public HttpStatusCode Code;
    private Stream resultStream;
    public Stream Result { get { return resultStream; } }

    private string URL = "";
    private Dictionary<string, string> form = new Dictionary<string, string>();
    public WWW2(string url)
    {
        try
        {
            URL = url;
            request = (HttpWebRequest)WebRequest.Create(url);
            // type is never assigned in this class, so it holds the enum default GET.
            request.Method = type.ToString();

        }
        catch (Exception e)
        {
            MessageBox.Show(e.ToString());
        }
    }
    public void Set(Action<WWW2> _ReadyCallBack, Action<string> _ErrorCallBack)
    {
        ReadyCallBack = _ReadyCallBack;
        ErrorCallBack = _ErrorCallBack;
    }
    public void Set(long from, long to)
    {
        // A reversed range is ignored rather than added to the request.
        if (from > to)
        {
            return;
        }
        request.AddRange(from, to);
    }
    public void Set(long start)
    {
        // Requests the body from byte start to the end.
        request.AddRange(start);
    }
    public void AddHead(string key, string value)
    {

    }
    public void Start()
    {
        try
        {
            request.Timeout = 30000;
            // The request object travels as the async state and is read back in AsyncResponse.
            request.BeginGetResponse(new AsyncCallback(AsyncResponse), request);
        }
        catch (Exception e)
        {
            MessageBox.Show(e.ToString());
        }
    }

    void AsyncResponse(IAsyncResult HTTPResult)
    {
        try
        {
            request = (HttpWebRequest)HTTPResult.AsyncState;
            response = (HttpWebResponse)request.EndGetResponse(HTTPResult);

            Code = response.StatusCode;
            if (WWW.Success(Code))
            {
                // Result is set only for an accepted status, and the callback reads it
                // synchronously on this callback thread.
                resultStream = response.GetResponseStream();
                if (ReadyCallBack != null)
                {
                    ReadyCallBack(this);
                }

            }
            else
            {
                MessageBox.Show("StatusCode: " + Code.ToString());
            }
            // Runs after the callback returns, so Result is null afterwards. Closing the stream is
            // left to the callback.
            Clean();

        }
        catch (Exception e)
        {
            // This catch also receives exceptions thrown from ReadyCallBack, so a failed copy or
            // parse is reported through ErrorCallBack after the references are cleared.
            Clean();
            if (ErrorCallBack != null)
            {
                ErrorCallBack(e.ToString());
            }
        }

    }
    void Clean()
    {
        request = null;
        response = null;
        resultStream = null;
    }
}
