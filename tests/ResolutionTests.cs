using ResolutionLibrary;
using Xunit;

public class ResolutionTests
{
    // Run under `xvfb-run -a`, whose default screen is 1280x1024 with no Xft.dpi set (96 DPI).
    [Fact]
    public void ReadsXvfbScreenSizeAndDpi()
    {
        Assert.Equal(1280, ScreenResolution.GetWidth());
        Assert.Equal(1024, ScreenResolution.GetHeight());
        Assert.Equal(1, ScreenResolution.GetScreenCount());
        Assert.False(string.IsNullOrEmpty(ScreenResolution.GetScreenName()));
        Assert.Equal(96f, ScreenResolution.GetDPIX());
        Assert.Equal(96f, ScreenResolution.GetDPIY());
    }
}
