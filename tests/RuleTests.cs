// The rules that the jobs rest on: the record's lists, the level table and thresholds, the shop's
// checks, the car's speed and multiplier timing, the road cars' lanes, turns and speed matching,
// and the back key in each game state.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        [Fact]
        public void TheScoreListKeepsTheTenHighestAndTheUnlockListSkipsTheFirstCar()
        {
            using Game game = new Game();
            // Twelve scores from 10 to 120 go in first, so the ten highest are 120 down to 30. The
            // second 30 and the 0 below must leave that list unchanged.
            for (int score = 10; score <= 120; score += 10) RecordData.UpdateScoreList(score);
            RecordData.UpdateScoreList(30);
            RecordData.UpdateScoreList(0);
            int[] expected = { 120, 110, 100, 90, 80, 70, 60, 50, 40, 30 };
            Assert.Equal(expected, RecordData.GetScoreList().Cast<int>());
            // Unlock entry 2 is set directly on the live list; nothing is written to prefs until
            // SaveRecord runs.
            RecordData.GetUnlockList()[2] = 1;
            RecordData.SaveRecord();
            Assert.Equal(string.Join("|", expected), PlayerPrefs.GetString("ScoreList"));
            // The saved string has three fields for entries 1, 2 and 3, with entry 0 left out.
            // That is why the entry set at index 2 shows as the second field.
            Assert.Equal("0|1|0", PlayerPrefs.GetString("CarUnlockList"));
            // Clearing the in-memory list proves that LoadRecord rebuilds it from the saved prefs
            // string.
            RecordData.GetScoreList().Clear();
            RecordData.LoadRecord();
            Assert.Equal(expected, RecordData.GetScoreList().Cast<int>());
            // Car 0 reads as unlocked even though its entry is never saved.
            Assert.True(RecordData.IsCarUnlock(0) && RecordData.IsCarUnlock(2) && !RecordData.IsCarUnlock(1));
        }

        [Fact]
        public void ALevelCopiesOnlyTheCountsItHolds()
        {
            Level level = new Level();
            // Level 1 is copied first so that any field CopyFrom failed to overwrite would still
            // hold level 1's values. The asserts then show only level 0's values.
            level.CopyFrom(Levels.ALL_LEVELS[1]);
            level.CopyFrom(Levels.ALL_LEVELS[0]);
            Assert.Equal(new[] { 1, 1, 1, 1 }, level.carCount);
            Assert.Equal(0.1f, level.turnProbability);
            Assert.Equal(60, level.minVelocity);
        }

        [Fact]
        public void LevelsRiseEvery800UpTo4800ThenEvery500AndStopAfterFourteen()
        {
            using Game game = new Game();
            game.Race();
            // Each distance sits just past a threshold, or just short of one, paired with the road
            // car count at that point. For example, 799 still gives 2 cars and 801 gives 4. The
            // last three distances all give 17, which shows the count stops rising.
            int[] travel = { 799, 801, 1599, 1601, 2401, 3201, 4001, 4801, 5299, 5301, 5801, 6301, 6801, 7301, 7801, 8301, 8801, 9301, 9801 };
            int[] cars = { 2, 4, 4, 5, 6, 7, 8, 9, 9, 10, 11, 12, 13, 14, 15, 16, 17, 17, 17 };
            for (int i = 0; i < travel.Length; i++)
            {
                // Only travel distance drives the level change, with no frames run in between.
                game.Manager.OnCameraUpdate(travel[i]);
                Assert.Equal(cars[i], game.RoadCars.Length);
            }
        }

        [Fact]
        public void TheRoadHoleComesBeforeEachNewRoadTypeWithTheNextLightColour()
        {
            using Game game = new Game();
            game.Race();
            RoadHoleObj hole = null;
            System.Collections.Generic.List<Color> colours = new System.Collections.Generic.List<Color>();
            // Camera travel moves forward in steps of 5 so no hole can appear and disappear
            // between two checks.
            for (int travel = 0; travel < 15000; travel += 5)
            {
                game.Manager.GetRoadPieceMng().OnCameraMove(travel);
                GameObject shown = GameObject.Find("hole");
                // A colour is recorded only on the step a hole first appears, so each hole adds
                // one entry, not one per step it stays visible.
                if (shown != null && hole == null)
                    colours.Add(shown.GetComponent<RoadHoleObj>().hole_light_renderer.material.GetColor("_Color"));
                hole = shown == null ? null : shown.GetComponent<RoadHoleObj>();
            }
            // Two holes within 15000 units of travel, each with its own light colour, in this
            // order.
            Assert.Equal(new[] { new Color(0.1333333f, 0.784313f, 0.239215f, 1f), new Color(0.145098f, 0.431372f, 0.917647f, 1f) }, colours);
        }

        [Fact]
        public void BuyingWithTooLittleGoldOrStartingALockedCarDoesNothing()
        {
            using Game game = new Game(() => PlayerPrefs.SetInt("GoldCount", 4999));
            // Selects the next car, tries to buy it with 4999 gold, then tries to start it. The 20
            // frames give any start time to take effect.
            game.Run("click OnClickSelectCar\nclick OnExhibirNextCar\nclick OnBuyExhibirCar\nclick OnExhibirStart\nframes 20");
            Assert.Equal(4999, RecordData.GoldCount(null));
            Assert.False(RecordData.IsCarUnlock(1));
            // The state stays 8 and no car is running, so the locked car was not started.
            Assert.Equal(8, game.State);
            Assert.Null(game.Manager.GetCarMng().GetRunningCar());
        }

        [Fact]
        public void TheMultiplierClimbsAfter2_3_5And6SecondsOfTouchUpTo5()
        {
            using Game game = new Game();
            game.Race().NoCrash();
            game.Run("touch on");
            // Long spans alternate with 10-frame spans, so the factor is read just before and just
            // after each threshold. For example, 95 frames still show 1, and 10 frames more show
            // 2.
            int[] frames = { 95, 10, 140, 10, 240, 10, 290, 10, 100 };
            string[] factor = { "1", "2", "2", "3", "3", "4", "4", "5", "5" };
            for (int i = 0; i < frames.Length; i++)
            {
                game.Run("frames " + frames[i]);
                Assert.Equal(factor[i], game.InGame.ui_pointFactor.text);
                Assert.InRange(game.Car.GetVelocity().z, 90, 140);
            }
            Assert.Equal(140, game.Car.GetVelocity().z);
        }

        [Fact]
        public void RoadCarsTakeTheEmptiestLaneTurnWithTheirLightsAndMatchSpeedsWhenClose()
        {
            CarManager lanes = new CarManager();
            lanes.UpdateRoadCarCount(0, 2);
            lanes.UpdateRoadCarCount(1, 1);
            lanes.UpdateRoadCarCount(2, 3);
            // With lane counts of 2, 1 and 3, lane 1 holds the fewest road cars.
            Assert.Equal(1, lanes.GetMinRoadCarLane(2));
            lanes.UpdateRoadCarCount(1, -1);
            Assert.Equal(2, lanes.GetMinRoadCarLane(2));

            using Game game = new Game();
            game.Race().NoCrash();
            // Holding the touch for 350 frames runs the race on so road cars are spread over lanes
            // before the checks.
            game.Run("touch on\nframes 350\ntouch off\nframes 1");
            // Only a car in lane 1 or higher has a lane to its left to turn into.
            RoadCar turning = game.RoadCars.First(r => r.getTrafficLane() >= 1);
            int lane = turning.getTrafficLane();
            turning.turnLeft();
            Assert.True(turning.lightObjects[0].active);
            game.Run("frames 150");
            Assert.Equal(lane - 1, turning.getTrafficLane());
            // Within 4 units of the new lane's x, with state 1 and the light off, shows the turn
            // has finished.
            Assert.InRange(turning.transform.position.x - game.Manager.GetCarMng().GetTrafficLaneX(lane - 1), -4, 4);
            Assert.Equal(1, turning.getState());
            Assert.False(turning.lightObjects[0].active);

            // Finds a car whose lane holds at least one other road car, so a pair in one lane can
            // be placed.
            RoadCar front = game.RoadCars.First(r => game.RoadCars.Count(o => o.getTrafficLane() == r.getTrafficLane()) > 1);
            RoadCar rear = game.RoadCars.First(r => r != front && r.getTrafficLane() == front.getTrafficLane());
            float x = game.Manager.GetCarMng().GetTrafficLaneX(front.getTrafficLane());
            game.Place(front, x, 150);
            // The rear car is 8 units behind and 10 faster. Three frames later the gap in speed
            // must be under 10.
            game.Place(rear, x, 142);
            front.setSpeed(80);
            rear.setSpeed(90);
            game.Run("frames 3");
            Assert.True(rear.getSpeed() - front.getSpeed() < 10);
        }

        [Fact]
        public void TheBackKeyActsByGameState()
        {
            using Game game = new Game();
            game.Run("click OnClickSelectCar\nkey Escape");
            Assert.Equal(7, game.State);
            game.Run("click OnClickScore\nkey Escape");
            Assert.Equal(7, game.State);
            // Escape during play moves to state 1, unlike the menus above, where it gives 7.
            game.Run("click onClickPlay\nkey Escape");
            Assert.Equal(1, game.State);
            game.Run("frames 15");
            // Puts the first road car at x 0 and z 6 before Escape is pressed.
            game.Place(game.RoadCars[0], 0, 6);
            game.Run("frames 2\nkey Escape");
            Assert.Equal(7, game.State);
            // The first Escape leaves the player running; only the second one stops it.
            Assert.False(game.Player.Stopped);
            game.Run("key Escape");
            Assert.True(game.Player.Stopped);
        }
    }
}
