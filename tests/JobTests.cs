// One test for each job of the game, from the player's commands to the result the game computes.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds a Game, which resets the engine, points PlayerPrefs at a fresh temporary
    /// file, optionally seeds it through the record callback before the scene loads, and captures
    /// console output. The test then drives the player's loop with text commands (click, frames,
    /// touch, tilt, key, message). It reads the results back from widgets, objects found by path,
    /// RecordData and the captured output. Tests run one at a time because the engine, Time, Input
    /// and the environment variables are shared statics. Disposing a Game also asserts that the
    /// engine recorded no exceptions, so every test checks that too.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void LaunchShowsTheMenuWithTheSavedSoundSetting()
        {
            using Game game = new Game(() => PlayerPrefs.SetInt("EnableSound", 0));
            // The record runs before the scene loads, so the stored EnableSound 0 is already in
            // place when the menu reads it.
            Assert.Equal(0, game.State);
            Assert.True(game.Manager.ui_menus.active);
            // The music still counts as playing with sound off. Here the setting is checked only
            // through the button sprite; TheSoundButtonFlipsAndStoresTheSetting shows it acting on
            // AudioListener.volume.
            Assert.True(game.Manager.menubg_sound.isPlaying);
            Assert.Equal("sound_off", GameObject.Find("/UI Root/Menus/SoundButton/Background").GetComponent<UISprite>().spriteName);
            // Console output is redirected before GamePlayer is constructed, so activity calls
            // made during launch are already in game.Output as "activity: Name()" lines.
            Assert.Contains("activity: EnableAds()", game.Output);
            Assert.Contains("activity: HideHomeAds()", game.Output);
            Assert.False(game.Manager.ui_menus.GetComponent<MenuStatus>().freeCoinBG.active);
        }

        [Fact]
        public void PlayLaysTheRoadAndCountsTheRace()
        {
            using Game game = new Game();
            // The click alone, with no frame run, is enough to show the loading view and reach
            // state 1.
            game.Run("click onClickPlay");
            Assert.True(game.Manager.ui_loading.active);
            Assert.Equal(1, game.State);
            game.Run("frames 15");
            Assert.Equal(5, game.State);
            Assert.True(game.Manager.ui_ingame.active);
            // The path has no leading '/', so Find takes the first live active object named road
            // anywhere in the scene, not only a root.
            Assert.Equal(5, Game.Children("road").Count(t => t.name == "RoadGround(Clone)"));
            Assert.Equal(8, Game.Children("/World/road/tree").Length);
            Assert.Equal(2, game.RoadCars.Length);
            game.NoCrash();
            game.Run("frames 250");
            // Each frame is 0.02 s of game time at timeScale 1, so 250 frames are 5 s. That is why
            // the time label starts with 0'5". A speed near 90 units per second, the coasting
            // speed asserted elsewhere, gives a distance of about 450, inside the range.
            Assert.InRange(int.Parse(game.InGame.ui_distance.text), 400, 500);
            Assert.Equal(game.InGame.ui_distance.text, game.InGame.ui_score.text);
            Assert.StartsWith("0'5\"", game.InGame.ui_time.text);
            // The obstacle and the trees must have been moved forward with the car rather than
            // left at the start of the road.
            Assert.True(GameObject.Find("obstruc").transform.position.z > 400);
            Assert.True(Game.Children("/World/road/tree").Max(t => t.position.z) > 400);
            // 600 frames with touch held add 12 s. The lower bound of 1601 checks that the
            // distance has passed 1600. The road then carries five road cars instead of the two at
            // the start.
            game.Run("touch on\nframes 600");
            Assert.InRange(int.Parse(game.InGame.ui_distance.text), 1601, 2400);
            Assert.Equal(5, game.RoadCars.Length);
        }

        [Fact]
        public void HoldingTouchAcceleratesAndClimbsTheMultiplier()
        {
            using Game game = new Game();
            game.Race().NoCrash();
            game.Run("touch on\nframes 150");
            // 150 frames are 3 s of acceleration. By then the label reads 140, the point factor
            // has risen to 2 and the fire trail is emitting.
            Assert.Equal("140", game.InGame.ui_speedLabel.text);
            Assert.Equal("2", game.InGame.ui_pointFactor.text);
            Assert.True(game.Car.trailFireSides[0].trailFire[0].GetComponent<ParticleEmitter>().emit);
            Assert.True(game.InGame.ui_spPanel[0].clipRange.z > 150);
            game.Run("touch off\nframes 40");
            // After 40 frames (0.8 s) without touch, the speed is back to 90 and the factor to 1,
            // so both depend on the touch being held.
            Assert.Equal("90", game.InGame.ui_speedLabel.text);
            Assert.Equal("1", game.InGame.ui_pointFactor.text);
        }

        [Fact]
        public void TiltSteersTheCarLeavesSkidAndFireMarksAndWarnsNearTheEdge()
        {
            using Game game = new Game(() => {
                // Choosing car index 2 before load means the race starts with that car, and the
                // firemarks under /World are expected for it.
                PlayerPrefs.SetInt("SelectCarIdx", 2);
                PlayerPrefs.SetString("CarUnlockList", "1|1|0");
            });
            game.Race().NoCrash();
            game.Run("touch on\nframes 10");
            Assert.True(GameObject.Find("/World/Firemarks(Clone)/plane_0").GetComponent<MeshFilter>().sharedMesh.triangles.Length > 0);
            Assert.True(GameObject.Find("/World/Firemarks(Clone)/plane_0").particleEmitter.emit);
            game.Run("touch off\nframes 20");
            // The triangle count is taken after 20 frames without touch. Any growth later can then
            // be put down to the steering that follows.
            int before = Skidmarks().triangles.Length;
            // A negative tilt must move the car toward positive x and turn its yaw into the open
            // range 0 to 90 degrees. eulerAngles is read from the quaternion in 0 to 360, so a
            // small positive yaw is a slight right turn.
            game.Run("tilt -1\nframes 5\ntilt -0.5\nframes 5");
            Assert.True(game.Car.transform.position.x > 1);
            Assert.True(game.Car.transform.eulerAngles.y > 0 && game.Car.transform.eulerAngles.y < 90);
            Assert.True(Skidmarks().triangles.Length > before);
            Assert.False(game.InGame.ui_bloodSidePanel.enabled);
            game.Run("tilt -1\nframes 25");
            // 25 more frames of full tilt take the car past x 12.5, beyond the outer lane at 11,
            // and only there does the side warning panel turn on.
            Assert.True(game.Car.transform.position.x >= 12.5f);
            Assert.True(game.InGame.ui_bloodSidePanel.enabled);
        }

        /// <summary>
        /// sharedMesh is read again on every call, so two calls can compare triangle counts from
        /// before and after the steering.
        /// </summary>
        static Mesh Skidmarks() { return GameObject.Find("Skidmarks(Clone)").GetComponent<MeshFilter>().sharedMesh; }

        [Fact]
        public void RoadCarsDriveAheadInTheirLanes()
        {
            using Game game = new Game();
            game.Race().NoCrash();
            game.Run("frames 50");
            foreach (RoadCar roadCar in game.RoadCars)
            {
                // Lane positions are compared as exact floats: road cars sit at exactly -11, 0 or
                // 11.
                Assert.Contains(roadCar.transform.position.x, new[] { -11f, 0f, 11f });
                Assert.True(roadCar.transform.position.z > game.Car.transform.position.z + 50);
                Assert.True(roadCar.getSpeed() > 70);
            }
            RoadCar passed = game.RoadCars[0];
            // A road car put 120 behind the racing car must be moved more than 100 ahead of it
            // within a single frame.
            game.Place(passed, -11, -120);
            game.Run("frames 1");
            Assert.True(passed.transform.position.z > game.Car.transform.position.z + 100);
        }

        [Fact]
        public void PassingARoadCarEarnsTwentyGold()
        {
            using Game game = new Game();
            game.Race().NoCrash();
            // A car placed 11 behind in the left lane counts as passed on the next frame.
            // GoldCount(null) reads the stored gold; EscapeInTheMenuSavesAndQuits passes 40 to set
            // it.
            game.Place(game.RoadCars[0], -11, -11);
            game.Run("frames 1");
            Assert.Equal(20, RecordData.GoldCount(null));
            CoinElement coin = GameObject.Find("Coin(Clone)").GetComponent<CoinElement>();
            Assert.True(coin.enabled);
            Assert.True(coin.audio.isPlaying);
            game.Run("frames 3");
            // The coin's local y rises over the next 3 frames, so the coin is animated after the
            // pass.
            Assert.True(coin.transform.localPosition.y > 0);
        }

        [Fact]
        public void ALimousineNearATurnCountsDownAndExplodes()
        {
            using Game game = new Game();
            game.Race().NoCrash();
            // 350 frames (7 s) at full throttle are driven first so that a limousine (car_type 3)
            // is on the road; Single fails unless exactly one exists.
            game.Run("touch on\nframes 350\ntouch off");
            RoadCar limousine = game.RoadCars.Single(r => r.car_type == 3);
            // The private static explosLastTm_ is set to -100 through reflection before the
            // limousine is moved; the countdown is expected to start with the field at that value.
            typeof(RoadCar).GetField("explosLastTm_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, -100);
            float offset = game.Manager.GetCameraMoveOffset();
            // The limousine is put 60 ahead of the camera's move offset in the left lane. This is
            // where one frame later its smoke shows and the counter reads 3.
            limousine.transform.position = new Vector3(-11, 0, offset + 60);
            game.Run("frames 1");
            Assert.True(limousine.trailFireSides[0].wheelSmoke.gameObject.active);
            Assert.Equal("3", game.InGame.ui_explosionCounter.text);
            Assert.True(game.InGame.ui_explosionCounter.enabled && game.InGame.ui_explosionBG.enabled);
            // 160 frames (3.2 s) after the countdown starts, the limousine has exploded, its sound
            // plays, an Explosion clone exists and the counter is hidden.
            game.Run("frames 160");
            Assert.True(limousine.IsExplosCrash());
            Assert.True(limousine.explosionSound.isPlaying);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.False(game.InGame.ui_explosionCounter.enabled);
        }

        [Fact]
        public void HittingARoadCarEndsAOneLifeRace()
        {
            using Game game = new Game();
            // Without NoCrash the racing car's collider stays on, so the car placed 6 ahead in the
            // middle lane is hit within the 2 frames.
            game.Race();
            game.Place(game.RoadCars[1], -11, -15);
            game.Place(game.RoadCars[0], 0, 6);
            game.Run("frames 2");
            Assert.Equal(6, game.State);
            // The 20 coins come from passing the car placed 15 behind in the left lane just before
            // the crash. With an empty record, the high score equals this race's score.
            Assert.Equal("20", game.InGame.ui_infoCoins.text);
            Assert.Equal(game.InGame.ui_score.text, game.InGame.ui_infoHighScore.text);
            Assert.True(game.InGame.ui_gameOverPanel.gameObject.active);
            Assert.Equal(game.InGame.ui_score.text, game.InGame.ui_infoScore.text);
            Assert.Equal(game.InGame.ui_distance.text, game.InGame.ui_infoDist.text);
            // -52.5 is 50 - 20.5 * 5, the same pattern as the values checked with 3 in
            // WithLivesLeftTheCarIsBroughtBack and BuyingUnlocksTheCarAndRacesWithIt.
            Assert.Equal(-52.5f, game.InGame.ui_lifePanel.clipRange.x);
            Assert.Contains("activity: ShowAdAndPrompt()", game.Output);
        }

        [Fact]
        public void WithLivesLeftTheCarIsBroughtBack()
        {
            using Game game = new Game(() => {
                PlayerPrefs.SetInt("SelectCarIdx", 3);
                PlayerPrefs.SetString("CarUnlockList", "1|1|1");
            });
            game.Race();
            // 30 frames of full tilt drive the car off the road. Because the selected car has
            // lives left, the state stays 5 and camera traction turns to 1.
            game.Run("tilt -1\nframes 30\ntilt 0");
            Assert.Equal(5, game.State);
            Assert.Equal(1, game.Manager.GetCameraTraction());
            Assert.Equal(50 - 20.5f * 3, game.InGame.ui_lifePanel.clipRange.x);
            // The race is waited on in steps of 20 frames, up to 600 frames (12 s), until traction
            // returns to 0. The loop ends early once it does.
            for (int i = 0; i < 30 && game.Manager.GetCameraTraction() != 0; i++) game.Run("frames 20");
            Assert.Equal(0, game.Manager.GetCameraTraction());
            Assert.False(game.Car.isEngineStoped());
            Assert.True(game.Car.transform.position.z > Camera.main.transform.position.z);
        }

        [Fact]
        public void EscapePausesAndResumesTheRace()
        {
            using Game game = new Game();
            game.Race().NoCrash();
            game.Run("key Escape");
            Assert.Equal(2, game.State);
            // timeScale 0 makes each frame's deltaTime 0. That is why the time label stays the
            // same over the next 20 frames.
            Assert.Equal(0, Time.timeScale);
            Assert.True(game.InGame.ui_gamePausePanel.gameObject.active);
            Assert.False(game.Car.sounds[3].isPlaying);
            Assert.Contains("activity: ShowSildeAd()", game.Output);
            string time = game.InGame.ui_time.text;
            game.Run("frames 20");
            Assert.Equal(time, game.InGame.ui_time.text);
            game.Run("click OnClickResume\nframes 20");
            Assert.Equal(5, game.State);
            Assert.True(game.Car.sounds[3].isPlaying);
            Assert.NotEqual(time, game.InGame.ui_time.text);
            // Two presses in one command batch pause and then resume, so the race ends back in
            // state 5.
            game.Run("key Escape\nkey Escape");
            Assert.Equal(5, game.State);
        }

        [Fact]
        public void ReplaySavesTheRecordAndRacesAgain()
        {
            using Game game = new Game();
            game.Race();
            // OnCameraUpdate is called directly with distances past 800 and 1600, instead of
            // driving that far, before the crash at 829.
            game.Manager.OnCameraUpdate(801);
            game.Manager.OnCameraUpdate(1601);
            game.Run("frames 50");
            game.Place(game.RoadCars[0], 0, 6);
            game.Run("frames 2\nclick OnClickReplay\nframes 1");
            Assert.Equal(1, game.State);
            Assert.Equal("0", game.InGame.ui_score.text);
            Assert.True(PlayerPrefs.GetInt("BestScorePoint", 0) > 0);
            game.Run("frames 15");
            Assert.Equal(5, game.State);
            // After the replay the road starts again with two road cars, even though the earlier
            // calls had passed 1600.
            Assert.Equal(2, game.RoadCars.Length);
        }

        [Fact]
        public void MainMenuLeavesTheRaceAndKeepsTheScore()
        {
            using Game game = new Game();
            game.Race().NoCrash();
            game.Run("frames 50\nkey Escape\nclick OnClickMainMenu\nframes 1");
            // Leaving the race gives state 7, not the 0 seen at launch. Every road car is gone or
            // inactive, since RoadCars counts only active ones.
            Assert.Equal(7, game.State);
            Assert.True(game.Manager.ui_menus.active);
            Assert.False(game.Manager.ui_ingame.active);
            Assert.Empty(game.RoadCars);
            // The best score must also be the first entry of the stored score list.
            Assert.Equal(RecordData.BestScorePoint(null), RecordData.GetScoreList()[0]);
            Assert.True(RecordData.BestScorePoint(null) > 0);
        }

        [Fact]
        public void TheShopShowsAndTurnsTheSelectedCar()
        {
            using Game game = new Game(() => PlayerPrefs.SetInt("GoldCount", 123));
            game.Run("click OnClickSelectCar\nframes 30");
            Assert.Equal(8, game.State);
            ExhibirStatus shop = game.Manager.GetExhibirView();
            // The 123 gold stored before load is shown in the shop at once.
            Assert.Equal("123", shop.selfCoinObj.text);
            Assert.False(shop.carLockSprit[0].enabled);
            Assert.True(shop.carLockSprit[1].enabled);
            GameObject exhibit = GameObject.Find("/World/ExhibirCars/RacingCar0(Clone)");
            Assert.True(exhibit.GetComponent<ExhibirControl>() != null);
            // After 30 frames the shown car rests at a yaw between 25 and 35 degrees.
            Assert.InRange(exhibit.transform.eulerAngles.y, 25, 35);
            Assert.True(GameObject.Find("ExhibirCamera").camera.enabled);
            game.Run("click OnExhibirNextCar\nframes 20");
            Assert.Equal("5000", shop.unlockCoinObj.text);
            // The expected clip x is -19 * (5 - 3) = -38.
            Assert.Equal(-19 * (5 - 3), shop.carAttributes[1].clipRange.x);
            Assert.Equal(0, shop.buyTweenObj.transform.localPosition.x);
            // After 20 frames the tweens have finished: the buy button is at x 0 and the play
            // button is moved out to -200. Selecting car 0 brings the play button back to 0.
            Assert.Equal(-200, shop.playTweenObj.transform.localPosition.x);
            game.Run("click OnSelectExhibirCar 0\nframes 20\nclick OnExhibirBack");
            Assert.Equal(0, shop.playTweenObj.transform.localPosition.x);
            Assert.Equal(7, game.State);
            // Going back returns to state 7 and makes the shown car inactive.
            Assert.False(exhibit.active);
        }

        [Fact]
        public void BuyingUnlocksTheCarAndRacesWithIt()
        {
            using Game game = new Game(() => PlayerPrefs.SetInt("GoldCount", 6000));
            // All three clicks run with no frame in between, so buying takes effect at once: 6000
            // minus the 5000 shown as car 1's price leaves 1000.
            game.Run("click OnClickSelectCar\nclick OnExhibirNextCar\nclick OnBuyExhibirCar");
            Assert.Equal(1000, RecordData.GoldCount(null));
            Assert.True(RecordData.IsCarUnlock(1));
            Assert.False(game.Manager.GetExhibirView().carLockSprit[1].enabled);
            game.Run("click OnExhibirStart\nframes 15");
            game.NoCrash();
            game.Run("touch on\nframes 100");
            Assert.Equal(1, RecordData.SelectCarIdx(null));
            // After 100 frames (2 s) at full throttle, car 1 shows 150, where car 0 showed 140
            // after 150 frames.
            Assert.Equal("150", game.InGame.ui_speedLabel.text);
            Assert.Equal(50 - 20.5f * 3, game.InGame.ui_lifePanel.clipRange.x);
            // The fire trail's material colour must come from CarStatus.TrailColorGroup; the cast
            // compares it as a Color.
            Assert.Equal((Color)CarStatus.TrailColorGroup[0][2], game.Car.trailFireSides[0].trailFire[2].GetComponent<MeshRenderer>().material.GetColor("_Color"));
        }

        [Fact]
        public void TheScoreListShowsTheBestScoresHighestFirst()
        {
            using Game game = new Game(() => PlayerPrefs.SetString("ScoreList", "10|50|30"));
            game.Run("click OnClickScore\nframes 1");
            Assert.Equal(10, game.State);
            // All returns components in the order their objects were made, so row order here
            // follows the order the view made its rows in.
            UIScoreElem[] rows = Game.All<UIScoreElem>();
            Assert.Equal(new[] { "50", "30", "10" }, rows.Select(r => r.ui_score.text));
            Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r.ui_order.text));
            Assert.All(game.Manager.ui_score.orderIcon, icon => Assert.True(icon.enabled));
        }

        [Fact]
        public void TheSoundButtonFlipsAndStoresTheSetting()
        {
            using Game game = new Game();
            // The second word names the button the click comes from. Turning sound off sets
            // AudioListener.volume to 0 and stores false.
            game.Run("click OnClickSound SoundButton");
            Assert.Equal(0, AudioListener.volume);
            Assert.Equal("sound_off", GameObject.Find("/UI Root/Menus/SoundButton/Background").GetComponent<UISprite>().spriteName);
            Assert.False(RecordData.EnableSound(null));
            // The in-game sound button reads and flips the same setting, turning the volume back
            // to 100 and showing sound_on.
            game.Race().Run("click OnClickSound SoundButton");
            Assert.Equal(100, AudioListener.volume);
            Assert.Equal("sound_on", GameObject.Find("/UI Root/InGame/SoundButton/Background").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void TheRecordIsReadAtTheNextStart()
        {
            string file;
            using (Game first = new Game())
            {
                file = first.PrefsFile;
                // The message adds 70 gold, and the click turns sound off. Both must survive into
                // the next Game.
                first.Run("message AndroidNotifier earnedTapPoints 70\nclick OnClickSound SoundButton");
                first.Race().NoCrash();
                first.Run("frames 60\nkey Escape\nclick OnClickMainMenu");
                // Disposing the first Game deletes its prefs file, so a copy is kept and moved
                // back afterwards.
                File.Copy(file, file + ".kept");
            }
            File.Move(file + ".kept", file);
            using Game second = new Game(prefsFile: file);
            Assert.Equal(70, RecordData.GoldCount(null));
            Assert.False(RecordData.EnableSound(null));
            Assert.True(RecordData.BestScorePoint(null) > 0);
            // Exactly one score is listed, from the single race.
            Assert.Equal(1, RecordData.GetScoreList().length);
        }

        [Fact]
        public void MenuButtonsCallTheActivity()
        {
            using Game game = new Game();
            // onClickTutorial calls no activity. Its name only has to appear in the output.
            game.Run("click OnClickMore\nclick OnClickFreeCoin\nclick OnClickRate\nclick OnClickShare\nclick onClickTutorial\nclick ShowSelfMoreGame");
            // LogToAndorid is called directly and must reach the activity as LogOutput(hello).
            game.Manager.LogToAndorid("hello");
            game.Race().Run("frames 20\nclick OnClickShareScore");
            foreach (string call in new[] { "ShowMoreGames()", "ShowOfferWal()", "LoadSelfMarket()", "ShowShareFromCover()", "LogOutput(hello)" })
                Assert.Contains("activity: " + call, game.Output);
            // The shared score must be the current score at the time of the click.
            Assert.Contains("activity: ShowShareFromScore(" + game.InGame.GetCurScorePoint() + ")", game.Output);
            Assert.Contains("onClickTutorial", game.Output);
            // Only OnClickMore produces ShowMoreGames here. ShowSelfMoreGame does so only with
            // ACTIVITY_CLASS set, as the next test shows.
            Assert.Single(Regex.Matches(game.Output, "ShowMoreGames"));
        }

        [Fact]
        public void ShowSelfMoreGameReachesTheAppsOwnActivity()
        {
            string source = File.ReadAllText(Game.Source("MenuItemHandler.cs"));
            // The class name is taken from the last FindClass("...") argument in the game's
            // source, not written into the test.
            string appClass = Regex.Matches(source, "FindClass\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value).Last();
            Environment.SetEnvironmentVariable("ACTIVITY_CLASS", appClass);
            // The Game is created inside the try, so it is disposed before ACTIVITY_CLASS is
            // cleared. Clearing it keeps the setting out of the tests that follow.
            try
            {
                using Game game = new Game();
                game.Run("click ShowSelfMoreGame");
                Assert.Contains("activity: ShowMoreGames()", game.Output);
            }
            finally { Environment.SetEnvironmentVariable("ACTIVITY_CLASS", null); }
        }

        [Fact]
        public void ActivityMessagesAddGoldAndShowTheFreeCoinView()
        {
            using Game game = new Game();
            // 50 earned plus 5 from updateTapPoints make 55. The shop label changes without a
            // frame being run.
            game.Run("click OnClickSelectCar\nmessage AndroidNotifier earnedTapPoints 50\nmessage AndroidNotifier updateTapPoints 5");
            Assert.Equal(55, RecordData.GoldCount(null));
            ExhibirStatus shop = game.Manager.GetExhibirView();
            Assert.Equal("55", shop.selfCoinObj.text);
            game.Run("message AndroidNotifier updateFreeCoinView 1");
            Assert.True(shop.freeCoinObj.active);
            game.Run("message AndroidNotifier updateFreeCoinView 0");
            Assert.False(shop.freeCoinObj.active);
            // Back in the menu, the same message turns on the menu's free-coin animation instead
            // of the shop's view.
            game.Run("click OnExhibirBack\nmessage AndroidNotifier updateFreeCoinView 1");
            Assert.True(game.Manager.ui_menus.GetComponent<MenuStatus>().freeCoinAmin.active);
        }

        [Fact]
        public void EscapeInTheMenuSavesAndQuits()
        {
            using Game game = new Game();
            // Gold is set directly before Escape, so the check at the end shows the value is saved
            // on quit.
            RecordData.GoldCount(40);
            game.Run("key Escape");
            Assert.True(Engine.QuitRequested);
            Assert.True(game.Player.Stopped);
            Assert.Equal(40, PlayerPrefs.GetInt("GoldCount", 0));
        }

        [Fact]
        public void ScenePiecesRunTheirEffects()
        {
            using Game game = new Game();
            game.Run("frames 100");
            // Frames advance only game time, while realtimeSinceStartup follows a stopwatch. The
            // sleep lets more than a second of real time pass before the next frame, so the FPS
            // text is updated.
            Thread.Sleep(1100);
            game.Run("frames 1");
            Assert.EndsWith("FPS", GameObject.Find("FPS Display").guiText.text);

            CameraControl_ control = Camera.main.GetComponent<CameraControl_>();
            control.enableImageEffects = false;
            game.Run("frames 1");
            Assert.False(control.ImageEffects[0].enabled);

            Particle[] cloud = GameObject.Find("Cloud").particleEmitter.particles;
            Assert.NotEmpty(cloud);
            VolumetriccloudScript script = GameObject.Find("Cloud").GetComponent<VolumetriccloudScript>();
            // Nearly every cloud particle has been recoloured from white.
            Assert.True(cloud.Count(p => p.color.Equals(Color.white)) <= 1);
            Particle old = cloud.First(p => !p.color.Equals(Color.white));
            // The green channel must match, to 2 decimal places, a lerp from CloudColor to
            // CloudHighlight by (y - 60) / 60 - 0.2. For example, a particle at y 90 gives 0.5 -
            // 0.2 = 0.3.
            Assert.Equal(Color.Lerp(script.CloudColor, script.CloudHighlight, (old.position.y - 60) / 60 - 0.2f).g, old.color.g, 2);

            RainsplashManager rain = GameObject.Find("Rain").GetComponent<RainsplashManager>();
            RainsplashBox[] boxes = Game.All<RainsplashBox>();
            // Assert.Same checks reference equality, so every splash box must use the one
            // pre-generated mesh, not a copy.
            Assert.All(boxes, box => Assert.Same(rain.GetPreGennedMesh(), box.GetComponent<MeshFilter>().sharedMesh));
            Assert.True(boxes[0].enabled);
            // Boxes come in the order they were made: the first is enabled and the fourth is not.
            Assert.False(boxes[3].enabled);
        }
    }
}
