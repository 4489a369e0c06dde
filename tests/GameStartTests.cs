/*
 * Checks a plain start: after ten seconds of play the clock shows 00:09, the first mission's text
 * is up, health is full and no errors were logged.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameStartTests
{
    [Fact]
    public void TheCityLoadsAndTheHudShowsTheClockAndTheFirstMission()
    {
        Play.Start();
        Host.Run(10f);

        Assert.Equal("00:09", Play.Get<Text>("TimeText").text);
        Assert.Equal(TalkigsScript.Mission1String[0], Play.Get<Text>("MissionText").text);
        Assert.Equal(1f, Play.Get<Slider>("HealthSlider").value);
        Assert.Empty(Host.Errors);
    }
}
