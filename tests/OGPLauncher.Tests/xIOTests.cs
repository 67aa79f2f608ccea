/*
 * CheckMD5 must give upper-case hex for a written file and an empty string for a missing one.
 */
using System.IO;
using Xunit;

public class xIOTests
{
    [Fact]
    public void CheckMD5GivesUpperCaseHexAndEmptyForMissingFile()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "abc");

        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", xIO.Ins.CheckMD5(file));
        Assert.Equal("", xIO.Ins.CheckMD5(file + ".missing"));
    }
}
