using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void LogoFadesInAndOutThenAsksForTheStartScene()
    {
        Host.Reset();
        GameObject logo = new GameObject("Logo");
        logo.SetActive(false);
        LogoSence sence = logo.AddComponent<LogoSence>();
        sence.logo = logo.AddComponent<Image>();
        logo.SetActive(true);

        Assert.Equal(0f, sence.logo.color.a);
        Host.RunSeconds(1f);
        Assert.Equal(1f, sence.logo.color.a, 3);
        Assert.NotEqual("Start", Application.loadedLevelName);
        Host.RunSeconds(1.2f);
        Assert.Equal(0f, sence.logo.color.a, 3);
        Assert.Equal("Start", Application.loadedLevelName);
    }
}
