/*
 * Opening the same window type twice must return one shared instance and call Appear only once,
 * checked with a counting IWindow.
 */
using Xunit;

public class xWindowTests
{
    public class CountingWindow : IWindow
    {
        public int Appeared;
        public void Appear() { Appeared++; }
        public void Disappear() { }
    }

    [Fact]
    public void EveryOpenOfATypeSharesTheOneWindow()
    {
        CountingWindow first = xWindow.Ins.Open<CountingWindow>(xWindow.Layer.Primary);
        CountingWindow second = xWindow.Ins.Open<CountingWindow>(xWindow.Layer.Primary);

        Assert.Same(first, second);
        Assert.Equal(1, first.Appeared);
    }
}
