using System.Net;

/// <summary>
/// HTTP 连接对象
/// </summary>
public class WWW
{
	// 301 带文件搬家
	// 307 带参重定向
	// 404 找不到页面
	// 500 内部错误
	// 502 服务器内部错误
	// 503 服务器忙

	/// <summary>
	/// 判定HTTP返回码
	/// </summary>
	/// <param name="target"></param>
	/// <returns></returns>
	public static bool Success(HttpStatusCode target)
	{
		switch (target)
		{
			case HttpStatusCode.NotFound:
			case HttpStatusCode.InternalServerError:
			case HttpStatusCode.BadGateway:
				return false;
		}

		return true;
	}
}
