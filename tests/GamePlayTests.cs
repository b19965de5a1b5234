/*
 * Each test checks the GamePlay scene against behaviour of the src/ scripts, driving it only
 * through Engine.Frame, GamePlay.Touch, SendMessage and direct calls. The constructor calls
 * Engine.Reset, which empties the object list and resets time, audio, PlayerPrefs and the recorded
 * scene and URL, so no test sees another's objects. Play(level) saves the level before building
 * the scene and then runs one 0.1 s frame, which is the frame where every behaviour's Awake and
 * Start run. Because the stub puts no cap on deltaTime, a single Frame(seconds) call can stand in
 * for many seconds of play. The static Ad.interstitial survives Reset, so the ad test clears it
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// The GamePlay scene as the example builds it, and the rules its levels rest on.
/// </summary>
public class GamePlayTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GamePlayTests()
    {
        Engine.Reset();
    }

    static GamePlay Play(int level)
    {
        // The level must be stored before the frame below, because that frame runs every Start.
        Preferences.Instance.Level = level;
        var game = new GamePlay();
        Engine.Frame(0.1f);
        return game;
    }

    static int[] Active(IEnumerable<GameObject> objects)
    {
        // Gives the indices of the active objects; for example, if only the third object is active
        // the result is [2].
        return objects.Select((o, i) => o.activeSelf ? i : -1).Where(i => i >= 0).ToArray();
    }

    [Fact]
    public void LevelSetupShowsTheLevelAndPlacesThePlayer()
    {
        // Level 3 is index 2 in every per-level array.
        var levels = Play(3).levels;
        Assert.True(levels.traffic.activeSelf);
        Assert.Equal(new[] { 2 }, Active(levels.Levels));
        Assert.Equal(new[] { 2 }, Active(levels.storyBoard));
        Assert.Equal(levels.playerSpown[2].position, levels.player.position);
        Assert.Equal(levels.playerSpown[2].rotation, levels.player.rotation);

        Engine.Reset();
        Assert.False(Play(1).levels.traffic.activeSelf);
    }

    [Fact]
    public void ALevelPastTheListActivatesOnlyTheLastLevelObject()
    {
        // Level 9 is past the eight entries. Only the last level object turns on, no story board
        // shows, and the player stays at the default origin.
        var levels = Play(9).levels;
        Assert.Equal(new[] { 7 }, Active(levels.Levels));
        Assert.Empty(Active(levels.storyBoard));
        Assert.Equal(new Vector3(), levels.player.position);
    }

    [Fact]
    public void ClosingTheBoardStartsTheLevelAndShowsTheHintForFiveSecondsFromTheLastClose()
    {
        var levels = Play(2).levels;
        // closeObjective has to restore a time scale of 0 to 1, or the frames below would add no
        // time.
        Time.timeScale = 0;
        levels.closeObjective();
        Assert.False(levels.storyBoard[1].activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameManager.Instance.isStart);
        Engine.Frame(0.1f);
        Assert.True(levels.generalPanel.activeSelf);
        Assert.Equal("Reach and Excavate Snow and Load in Truck.", levels.generalText.text);

        // Timeline: 0.1 + 2.9 = 3.0 s pass after the first close, and then the board is closed
        // again. After 4.7 + 0.1 = 4.8 s from the second close the hint still shows, although 7.8
        // s have passed since the first close. By 5.2 s it is hidden, so each close restarts the
        // five seconds.
        Engine.Frame(2.9f);
        levels.closeObjective();
        Engine.Frame(4.7f);
        Engine.Frame(0.1f);
        Assert.True(levels.generalPanel.activeSelf);
        Engine.Frame(0.3f);
        Engine.Frame(0.1f);
        Assert.False(levels.generalPanel.activeSelf);

        levels.showStory();
        Assert.True(levels.storyBoard[1].activeSelf);
    }

    [Fact]
    public void MoreGamesOpensTheStorePage()
    {
        new GameObject("LevelManager").AddComponent<LevelManager>().MoreFun();
        // The test checks only the URL that the stub's OpenURL recorded.
        Assert.Equal("https://play.google.com/store/apps/developer?id=Sample+Studio", Application.openedURL);
    }

    [Fact]
    public void CountdownRunsOnlyWhilePlayingAndEndsTheGameOnce()
    {
        var game = Play(7);
        var timer = game.vehicle.timetext;
        // Before closeObjective the countdown stays at level 7's full 100 s.
        Engine.Frame(5);
        Assert.Equal("01:40", timer.text);
        game.levels.closeObjective();
        // 100 − 20.5 = 79.5 s, which shows as 01:19, so the display drops fractions.
        Engine.Frame(20.5f);
        Assert.Equal("01:19", timer.text);
        Assert.NotEqual(Color.red, timer.color);
        game.vehicle.Pausebtn();
        // Pausing sets timeScale to 0, so these 30 s give deltaTime 0 and the timer holds.
        Engine.Frame(30);
        Assert.Equal("01:19", timer.text);

        game.vehicle.resume();
        // 79.5 − 70 = 9.5 s shows as 00:09 and turns red; at 79.5 s the timer was not red.
        Engine.Frame(70);
        Assert.Equal("00:09", timer.text);
        Assert.Equal(Color.red, timer.color);
        Assert.False(game.vehicle.levelfailed.activeSelf);
        // 9.5 − 10 goes below zero, so the failed panel opens. The frame after the panel is hidden
        // again checks that it is not reopened.
        Engine.Frame(10);
        Assert.True(game.vehicle.levelfailed.activeSelf);
        game.vehicle.levelfailed.SetActive(false);
        Engine.Frame(1);
        Assert.False(game.vehicle.levelfailed.activeSelf);
    }

    [Fact]
    public void CheckpointsLoadTheDrumParkTheVehicleAndSwapControls()
    {
        var pk = Play(1).vehicle;
        var body = pk.GetComponent<Rigidbody>();
        var animator = pk.GetComponent<Animator>();
        GamePlay.Touch(pk, "P1");
        // The stub's Destroy removes the collider at once, so the same checkpoint cannot fire
        // twice.
        Assert.Null(GameObject.Find("P1").GetComponent<Collider>());
        Assert.Equal("truckload 1", animator.state);
        Assert.Equal(RigidbodyConstraints.FreezePosition, body.constraints);
        Assert.True(pk.drumtruck.activeSelf);
        // Four seconds in, the unload animation is playing. Four more seconds free the body and
        // show the drum, cover and next arrow.
        Engine.Frame(4);
        Assert.Equal("truckloadback", animator.state);
        Assert.False(pk.arrow2.activeSelf);
        Engine.Frame(4);
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        Assert.False(pk.drumtruck.activeSelf);
        Assert.True(pk.arrow2.activeSelf && pk.cover.activeSelf && pk.drum.activeSelf);

        GamePlay.Touch(pk, "P3");
        Assert.Null(GameObject.Find("P3").GetComponent<Collider>());
        Assert.Equal(new Vector3(75.59f, -111.5539f, -93.82f), pk.transform.position);
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
        Assert.False(pk.carcontrol.activeSelf);
        Assert.True(pk.exvcontrol.activeSelf);

        // Unlike P1 and P3, P9 keeps its collider, so the truck can still touch it later.
        GamePlay.Touch(pk, "P9");
        Assert.NotNull(GameObject.Find("P9").GetComponent<Collider>());
        Assert.True(pk.gameFinish);
        Assert.True(pk.truckcontrol.activeSelf);
    }

    [Fact]
    public void LevelCompleteStopsTheGameAndUnlocksTheNextLevel()
    {
        Preferences.Instance.LevelUnlock = 4;
        var pk = Play(4).vehicle;
        GamePlay.Touch(pk, "P2");
        // The panel is not up after 0.2 s but is up after 0.4 s, so completion waits between those
        // two times before it stops time, mutes audio and raises LevelUnlock from 4 to 5.
        Engine.Frame(0.2f);
        Assert.False(pk.levelcomplete.activeSelf);
        Engine.Frame(0.2f);
        Assert.True(pk.levelcomplete.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(5, Preferences.Instance.LevelUnlock);
        Assert.True(pk.btnNext.activeSelf);
    }

    [Theory]
    [InlineData(3, 4)]
    [InlineData(8, 8)]
    public void ReplayingAnOlderLevelOrTheLastUnlocksNothing(int level, int unlocked)
    {
        Preferences.Instance.LevelUnlock = unlocked;
        var pk = Play(level).vehicle;
        // Setting gamecomplete directly skips the checkpoints. Level 3 with 4 unlocked and the
        // last level, 8, both leave LevelUnlock as it was, and only level 8 hides the next button.
        pk.gamecomplete = true;
        Engine.Frame(0.1f);
        Engine.Frame(0.3f);
        Assert.True(pk.levelcomplete.activeSelf);
        Assert.Equal(unlocked, Preferences.Instance.LevelUnlock);
        Assert.Equal(level != 8, pk.btnNext.activeSelf);
    }

    [Fact]
    public void GameOverShowsTheFailedPanelAndStopsTheGame()
    {
        var pk = Play(1).vehicle;
        // Unlike completion, failure shows its panel in the first frame after the flag is set.
        pk.gamefailed = true;
        Engine.Frame(0.1f);
        Assert.True(pk.levelfailed.activeSelf);
        Assert.True(AudioListener.pause);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresIt()
    {
        var pk = Play(1).vehicle;
        pk.Pausebtn();
        Assert.True(pk.pause.activeSelf);
        Assert.Equal(0, Time.timeScale);
        pk.resume();
        Assert.False(pk.pause.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ResultButtonsLoadTheirScenes()
    {
        var pk = Play(3).vehicle;
        // Retry has to restore the time scale that a result panel set to 0.
        Time.timeScale = 0;
        pk.Retry();
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        pk.MenuBtn();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // RateUs 1 makes the Loading scene go back to the main menu, and NextLevel from level 3
        // stores 4.
        Assert.Equal(1, Preferences.Instance.RateUs);
        pk.NextLevel();
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal(4, Preferences.Instance.Level);
    }

    [Fact]
    public void SlidersTurnTheirJointsEachFrame()
    {
        var excavator = Play(2).excavator;
        excavator.Body.value = 1;
        excavator.Elbow.value = 1;
        excavator.Arm.value = 0;
        excavator.Hand.value = 1;
        // Two frames at 0.1 s move each joint. Arm at 0 turns backwards, and the stub wraps −0.6
        // to 359.4. The third frame sets every slider back to the 0.5 centre.
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        excavator.Body.value = excavator.Elbow.value = excavator.Arm.value = excavator.Hand.value = 0.5f;
        Engine.Frame(0.1f);
        Assert.Equal(0.8, excavator.Body_T.localEulerAngles.y, 0.001);
        Assert.Equal(0.6, excavator.Elbow_T.localEulerAngles.x, 0.001);
        Assert.Equal(359.4, excavator.Arm_T.localEulerAngles.x, 0.001);
        Assert.Equal(2, excavator.Hand_T.localEulerAngles.x, 0.001);
    }

    [Fact]
    public void JointsStopAtTheirMaxAndAtANegativeMin()
    {
        var excavator = Play(2).excavator;
        excavator.maxHand = 3;
        excavator.Hand.value = 1;
        excavator.minElbow = -1;
        excavator.Elbow.value = 0;
        for (int i = 0; i < 10; i++)
        {
            Engine.Frame(0.1f);
        }
        Assert.Equal(3, excavator.Hand_T.localEulerAngles.x, 0.001);
        // The elbow reads 358.8, which is −1.2 wrapped into 0–360. The hand stops at the lowered
        // maximum of 3.
        Assert.Equal(358.8, excavator.Elbow_T.localEulerAngles.x, 0.001);
    }

    [Fact]
    public void OneLoadCompletesLevelTwo()
    {
        var game = Play(2);
        GamePlay.Touch(game.bucket, "Snow");
        // Touching Snow fills the bucket and hides the block. Touching IceZone moves the load into
        // the truck, and that one delivery is enough for level 2.
        Assert.True(game.bucket.iceinhand.activeSelf);
        Assert.False(game.bucket.block.activeSelf);
        GamePlay.Touch(game.bucket, "IceZone");
        Assert.False(game.bucket.iceinhand.activeSelf);
        Assert.True(game.bucket.iceintruck.activeSelf);
        Engine.Frame(0.1f);
        Engine.Frame(0.3f);
        Assert.True(game.vehicle.levelcomplete.activeSelf);
    }

    [Fact]
    public void LevelFiveNeedsTwoDeliveriesAndAFullBucketTakesNoMore()
    {
        var game = Play(5);
        GamePlay.Touch(game.bucket, "Snow");
        // The second Snow touch finds the bucket full and changes nothing, so only one delivery
        // counts. The block comes back for the next pick-up, and the level completes only after
        // the second delivery.
        GamePlay.Touch(game.bucket, "Snow");
        GamePlay.Touch(game.bucket, "IceZone");
        Assert.True(game.bucket.block.activeSelf);
        Assert.False(game.vehicle.gamecomplete);
        GamePlay.Touch(game.bucket, "Snow");
        Assert.False(game.bucket.block.activeSelf);
        GamePlay.Touch(game.bucket, "IceZone");
        Assert.True(game.vehicle.gamecomplete);
    }

    [Fact]
    public void TruckFailsOnTerrainUntilP9AndCompletesWhenP9Enters()
    {
        var game = Play(3);
        var terrain = new Collision(GameObject.Find("Terrain"));
        // OnCollisionEnter is sent directly with a Collision, because Touch only sends
        // OnTriggerEnter. One frame later the failure flag reads false again.
        game.truck.gameObject.SendMessage("OnCollisionEnter", terrain);
        Assert.True(game.vehicle.gamefailed);
        Engine.Frame(0.1f);
        Assert.False(game.vehicle.gamefailed);

        // Once the vehicle has reached P9, the terrain no longer fails the level, and the truck
        // touching P9 completes it.
        GamePlay.Touch(game.vehicle, "P9");
        game.truck.gameObject.SendMessage("OnCollisionEnter", terrain);
        Assert.False(game.vehicle.gamefailed);
        GamePlay.Touch(game.truck, "P9");
        Assert.True(game.vehicle.gamecomplete);
    }

    [Fact]
    public void BrakeFreezesAfterTwoSecondsAndReleasesAtOnce()
    {
        var car = new GameObject("Vehicle");
        var body = car.AddComponent<Rigidbody>();
        var brake = car.AddComponent<Brake>();
        brake.Braking(true);
        // Freezing needs 2 s: 1.9 s is not enough, 2.1 s is. Releasing takes effect at once.
        Engine.Frame(1.9f);
        Assert.False(body.isKinematic);
        Engine.Frame(0.2f);
        Assert.True(body.isKinematic);
        brake.Braking(false);
        Assert.False(body.isKinematic);

        // A brake released after 1 s stays unfrozen even when 3 s in total have passed, so a
        // release cancels the pending freeze.
        brake.Braking(true);
        Engine.Frame(1);
        brake.Braking(false);
        Engine.Frame(2);
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void ExplosionPushesEachBodyInItsRadiusOnce()
    {
        var blast = new GameObject("Explosion");
        blast.AddComponent<ExplosionPhysicsForce>();
        blast.AddComponent<ParticleSystemMultiplier>().multiplier = 0.5f;
        var twoColliders = Body(new Vector3(3, 0, 0), 2);
        var oneCollider = Body(new Vector3(-3, 0, 0), 1);
        var outside = Body(new Vector3(0, 0, 6), 1);
        // The first frame runs Start and pushes nothing; the push lands in the second frame.
        Engine.Frame(0.1f);
        Assert.Equal(0, oneCollider.velocity.magnitude);
        Engine.Frame(0.1f);
        float pushed = oneCollider.velocity.magnitude;
        Assert.True(pushed > 0);
        // A body with two colliders gets the same push as a body with one. The body 6 units away
        // is outside the radius, and a third frame adds nothing.
        Assert.Equal(pushed, twoColliders.velocity.magnitude, 0.0001);
        Assert.Equal(0, outside.velocity.magnitude);
        Engine.Frame(0.1f);
        Assert.Equal(pushed, oneCollider.velocity.magnitude);
    }

    static Rigidbody Body(Vector3 position, int colliders)
    {
        var body = new GameObject("Body");
        body.transform.position = position;
        for (int i = 0; i < colliders; i++)
        {
            // Colliders are added before the Rigidbody, and attachedRigidbody finds it through
            // GetComponent on the same object.
            body.AddComponent<Collider>();
        }
        return body.AddComponent<Rigidbody>();
    }

    [Fact]
    public void TracksScrollTheLevelsTextureAlongVOnLevelTwo()
    {
        // The level is set before the first frame so the component can read it when it starts.
        // Only rend[1], the entry for level 2, is checked.
        Preferences.Instance.Level = 2;
        var tracks = new GameObject("Tracks").AddComponent<MoveTextureUV>();
        tracks.rend = Enumerable.Range(0, 8).Select(i => new GameObject("Track").AddComponent<Renderer>()).ToArray();
        Engine.Frame(1);
        Assert.Equal(new Vector2(), tracks.rend[1].material.mainTextureOffset);
        tracks.Down();
        Engine.Frame(1);
        // A second of Down moves V to −0.4, and a second of Downback moves it on to 0.6. After Up
        // the offset stays at 0.6.
        Assert.Equal(new Vector2(0, -0.4f), tracks.rend[1].material.mainTextureOffset);
        tracks.Downback();
        Engine.Frame(1);
        Assert.Equal(new Vector2(0, 0.6f), tracks.rend[1].material.mainTextureOffset);
        tracks.Up();
        Engine.Frame(1);
        Assert.Equal(new Vector2(0, 0.6f), tracks.rend[1].material.mainTextureOffset);
    }

    [Fact]
    public void InterstitialShowsOnlyALoadedAdAndRequestsAFreshOne()
    {
        // The static field keeps its value across Engine.Reset, so it is cleared here. The new
        // Ad's Start, which runs in the frame below, loads the first ad.
        Ad.interstitial = null;
        new GameObject("Ad").AddComponent<Ad>();
        Engine.Frame(0.1f);
        var first = Ad.interstitial;
        Ad.ShowInterstitial();
        Assert.True(first.shown);
        Assert.NotSame(first, Ad.interstitial);
        Assert.True(Ad.interstitial.IsLoaded());

        // An ad that never loaded is neither shown nor replaced.
        var unloaded = new InterstitialAd("unit");
        Ad.interstitial = unloaded;
        Ad.ShowInterstitial();
        Assert.False(unloaded.shown);
        Assert.Same(unloaded, Ad.interstitial);
    }
}
