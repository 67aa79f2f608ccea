/// <summary>
/// Declares no members, so it provides no paths or behaviour of its own.
/// </summary>
public class PathService
{
}
