/*
 * Sends a GET, or a form-encoded POST once AddContent has added fields, through HttpClient and
 * returns the body as a string. Start is async void, so callers cannot await it; results arrive
 * only through OKCallBack or ErrorCallBack, on whatever context the awaits resume on.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

/// <summary>
/// 底层HTTP实现
/// </summary>
public class WWW3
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
        POST,
        HEAD
    }
    public Type type;
    /// <summary>
    /// 正确回调
    /// </summary>
    public Action<WWW3> OKCallBack;
    /// <summary>
    /// 错误回调
    /// </summary>
    public Action<string> ErrorCallBack;
    private HttpClient http;
    private FormUrlEncodedContent content;
    private HttpResponseMessage response;


    private string URL = "";
    private Dictionary<string, string> form = new Dictionary<string, string>();
    private string resultString = "";
    public string Result { get { return resultString; } }
    public WWW3(string url)
    {
        URL = url;
        type = Type.GET;
        // Each instance creates its own HttpClient, and headers added through AddHead apply to
        // every request it sends.
        http = new HttpClient();
    }
    /// <summary>
    /// 设置轮回调
    /// </summary>
    /// <param name="_OKCallBack">成功</param>
    /// <param name="_ErrorCallBack">失败</param>
    public void Set(Action<WWW3> _OKCallBack, Action<string> _ErrorCallBack)
    {
        OKCallBack = _OKCallBack;
        ErrorCallBack = _ErrorCallBack;
    }
    public void AddHead(string key, string value)
    {
        // Adding a content-only header such as Content-Type here throws, and that exception
        // reaches the caller rather than ErrorCallBack.
        http.DefaultRequestHeaders.Add(key, value);
    }
    /// <summary>
    /// 添加表单
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void AddContent(string key, string value)
    {
        type = Type.POST;
        // Dictionary.Add throws on a repeated key, so each field name can be added only once.
        form.Add(key, value);
    }

    /// <summary>
    /// 启动
    /// </summary>
    public async void Start()
    {
        try
        {
            // The GET or POST choice depends on the field count, not on type.
            if (form.Count > 0)
            {
                content = new FormUrlEncodedContent(form);
                response = await http.PostAsync(URL, content);
            }
            else
            {
                response = await http.GetAsync(URL);
            }
            // Any non-2xx status goes to ErrorCallBack with the status name, and the body is not
            // read.
            if (response.IsSuccessStatusCode)
            {
                resultString = await response.Content.ReadAsStringAsync();
                if (OKCallBack != null)
                {
                    OKCallBack(this);
                }
            }
            else
            {
                if (ErrorCallBack != null)
                {
                    ErrorCallBack("错误码: " + response.StatusCode);
                }
            }
        }
        catch (Exception e)
        {
            // Network failures, timeouts and exceptions thrown by OKCallBack all end here.
            if (ErrorCallBack != null)
            {
                ErrorCallBack(e.ToString());
            }
        }
    }
}
