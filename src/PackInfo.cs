/*
 * Shape of the JSON version file. Fields keep these defaults when the JSON leaves them out, and
 * packData lists the files checked against local copies.
 */
using System.Collections.Generic;

public class PackInfo
{
    public string version = "";
    public string Tips = "第一个Tips";
    public string HostUrl = "https://game.example/index";
    public string OtherTips = "后面的Tips";

    public string packName = "";
    public string rootName = "";
    public string LauncherMD5 = "";
    public List<PackData> packData = new List<PackData>();
}
/// <summary>
/// One file entry: RelativeName is joined to the working folder, and MD5 is compared with the local
/// hash ignoring case.
/// </summary>
public class PackData
{
    public string FullName;
    public string RelativeName;
    public string MD5;
    public long Size;

}
