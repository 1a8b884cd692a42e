/*
 * Checks, on Host's simulated clock, that the logo fades in, fades out, and only afterwards loads
 * the Start level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void LogoFadesInAndOutThenAsksForTheStartScene()
    {
        Scene.Reset();
        LogoSence sence = Scene.Add<LogoSence>("Logo", s => s.logo = s.gameObject.AddComponent<Image>());

        Assert.Equal(0f, sence.logo.color.a);
        Host.RunSeconds(1f);
        Assert.Equal(1f, sence.logo.color.a, 3);
        Assert.NotEqual("Start", Application.loadedLevelName);
        Host.RunSeconds(1.2f);
        Assert.Equal(0f, sence.logo.color.a, 3);
        Assert.Equal("Start", Application.loadedLevelName);
    }
}
