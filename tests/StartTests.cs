/*
 * Tests advance the engine frame by frame: each test adds a scene component to a new GameObject,
 * moves time on with Engine.Frame and checks the loaded level name, the time scale or PlayerPrefs.
 * Parallel runs are off because the tests share global engine and preference state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scenes before gameplay and the saved progress.
/// </summary>
public class StartTests
{
    public StartTests()
    {
        // xUnit builds a new instance for each test, so this reset runs before every test.
        Engine.Reset();
    }

    [Fact]
    public void SplashLoadsMainMenuTwoSecondsAfterItStarts()
    {
        new GameObject("SplashScreen").AddComponent<SplashScreen>();
        Engine.Frame(1);
        // The first frame starts the splash. After 1.9 more seconds no level is loaded yet, and
        // 0.2 more (2.1 in all) passes two seconds.
        Engine.Frame(1.9f);
        Assert.Null(Application.loadedLevelName);
        Engine.Frame(0.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LoadingRestoresTimeAndPicksTheSceneFromRateUs()
    {
        Time.timeScale = 0;
        new GameObject("Loading").AddComponent<LoadingScene>();
        Engine.Frame(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GamePlay", Application.loadedLevelName);

        // With RateUs at 1, a new loading scene goes to MainMenu instead of GamePlay.
        Preferences.Instance.RateUs = 1;
        new GameObject("Loading").AddComponent<LoadingScene>();
        Engine.Frame(0.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void ProgressIsKeptInPlayerPrefs()
    {
        Assert.Equal(new[] { 1, 1, 0 }, new[] { Preferences.Instance.Level, Preferences.Instance.LevelUnlock, Preferences.Instance.RateUs });
        Preferences.Instance.Level = 4;
        Preferences.Instance.LevelUnlock = 5;
        Preferences.Instance.RateUs = 1;
        // Each key is read back with a default of 0, so a key that was never written would fail
        // the check.
        Assert.Equal(new[] { 4, 5, 1 }, new[] { PlayerPrefs.GetInt("Level", 0), PlayerPrefs.GetInt("LevelUnlock", 0), PlayerPrefs.GetInt("RateUs", 0) });
    }
}
