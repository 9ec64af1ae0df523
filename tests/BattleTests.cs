/*
 * Battle tests drive a real Game1 through Play: most tap the new-game button, move things by
 * writing the game's private fields by name, run whole frames, then read fields back or look for
 * colours in the last back buffer. Each test builds its own Play, but the stored high score is
 * shared, so the test that checks it writes 0 first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace CyberTanks.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// A 64-pixel square centred on x = 400 (368 + 32), the middle of the 800-wide screen,
        /// where the radar's colours are looked for.
        /// </summary>
        static readonly Rectangle radarArea = new Rectangle(368, 48, 64, 64);

        [Fact]
        public void NewGameShowsTheBattlefield()
        {
            var play = new Play();
            play.NewGame();
            Assert.Equal(1, play.Get<int>("mode"));
            Assert.Equal(3, play.Get<int>("playerlives"));
            // Green in the lower band, grey anywhere in the 640-wide middle, and yellow in a
            // 24-pixel square centred on the screen's middle (400, 240).
            Assert.True(play.Shows(new Rectangle(80, 300, 640, 180), c => c == Color.Green));
            Assert.True(play.Shows(new Rectangle(80, 0, 640, 480), c => c == Color.Gray));
            Assert.True(play.Shows(new Rectangle(388, 228, 24, 24), c => c == Color.Yellow));
            Assert.True(play.Shows(radarArea, c => c.R > 200 && c.G > 200 && c.B < 60));
        }

        [Fact]
        public void DebugShapeRendererDrawsWhatIsQueuedOnce()
        {
            var play = new Play();
            var view = Matrix.CreateLookAt(new Vector3(0, 0, 10), Vector3.Zero, Vector3.Up);
            var projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 800f / 480f, 1, 100);
            var screen = new Rectangle(0, 0, 800, 480);
            // The renderer is static, so a Play only supplies the graphics device; Shows reads the
            // back buffer without running a frame.
            play.Game.GraphicsDevice.Clear(Color.Black);
            // A cube from -1 to 1 seen from 10 along +Z lies inside the 45-degree view, so its
            // twelve red edges reach the screen.
            DebugShapeRenderer.AddBoundingBox(new BoundingBox(new Vector3(-1), new Vector3(1)), Color.Red);
            DebugShapeRenderer.Draw(new GameTime(), view, projection);
            Assert.True(play.Shows(screen, c => c == Color.Red));
            play.Game.GraphicsDevice.Clear(Color.Black);
            // Draw emptied the queue the first time, so this call draws nothing.
            DebugShapeRenderer.Draw(new GameTime(), view, projection);
            Assert.False(play.Shows(screen, c => c == Color.Red));
        }

        [Fact]
        public void TheSlidersTurnAndDrive()
        {
            var play = new Play();
            play.NewGame();
            // Tap presses, runs a frame, releases and runs another frame.
            play.Tap(40, 440);
            // The left strip alone turns without driving; the trailing 4 is the number of decimal
            // places compared.
            Assert.Equal(2 * MathHelper.ToRadians(200) / 128, play.Get<Vector3>("playerrot").Y, 4);
            Assert.Equal(0f, play.Get<float>("playerspeed"));
            play.Tap(760, 440);
            Assert.Equal(-2 * (200 / 240f + 200 / 240f), play.Get<float>("playerspeed"), 4);
            Vector3 before = play.Get<Vector3>("playerpos");
            play.Frames();
            Assert.NotEqual(before, play.Get<Vector3>("playerpos"));
        }

        [Fact]
        public void OppositeSlidersTurnTighterAndKeepTheSpeed()
        {
            var play = new Play();
            play.NewGame();
            play.Tap(40, 440);
            play.Tap(760, 440);
            float speed = play.Get<float>("playerspeed");
            float turn = play.Get<Vector3>("playerrot").Y;
            // A tap at the top of the left strip, with both strips set, turns the other way and
            // keeps the speed exactly.
            play.Tap(40, 40);
            Assert.Equal(speed, play.Get<float>("playerspeed"));
            Assert.Equal(turn - 2 * MathHelper.ToRadians(400) / 128, play.Get<Vector3>("playerrot").Y, 4);
        }

        [Fact]
        public void CubesAndTheTankBounceThePlayerBack()
        {
            var play = new Play();
            play.NewGame();
            // Cube 0 is 12 ahead along +Z at speed 1; one frame later the speed is reversed and
            // grown by a tenth, 1 becoming -1.1.
            Vector3 cube = play.Cube(0);
            play.Set("playerpos", new Vector3(cube.X, 0, cube.Z - 12));
            play.Set("playerspeed", 1f);
            play.Frames();
            Assert.Equal(-1.1f, play.Get<float>("playerspeed"), 4);
            play.Set("playerpos", new Vector3(-50, 0, -50));
            play.Set("playerspeed", 1f);
            // The enemy tank 12 ahead on Z and 9 up bounces the player the same way.
            play.Set("tankpos", new Vector3(-50, 9, -38));
            play.Frames(2);
            Assert.Equal(-1.1f, play.Get<float>("playerspeed"), 4);
        }

        [Fact]
        public void AShotScoresOnTheTankInTheCrosshairAndTheTankTumblesAndRespawns()
        {
            var play = new Play();
            play.NewGame();
            // New games start the player at Z = -50, so the tank is 30 straight ahead; one frame
            // lets the crosshair switch to its on-target texture.
            play.Set("tankpos", new Vector3(-50, 9, -20));
            play.Frames();
            Assert.Same(play.Get<Texture2D>("reticleOnT"), play.Get<Texture2D>("retToshow"));
            play.ShootTankAhead();
            // A hit scores 1000, marks the tank and lifts it above its ground height of 9.
            Assert.Equal(1000, play.Get<int>("score"));
            Assert.True(play.Get<bool>("tankhit"));
            Assert.True(play.Get<Vector3>("tankpos").Y > 9);
            // A second shot at the tumbling tank must not score; 45 more frames bring it back
            // unhit at height 9.
            play.Tap(400, 240);
            play.Frames(8);
            Assert.Equal(1000, play.Get<int>("score"));
            play.Frames(45);
            Assert.False(play.Get<bool>("tankhit"));
            Assert.Equal(9f, play.Get<Vector3>("tankpos").Y);
        }

        [Fact]
        public void OnlyTheStripBetweenTheSlidersFiresAndOneShellAtATime()
        {
            var play = new Play();
            play.NewGame();
            play.Tap(40, 240);
            Assert.Equal(0, play.Get<int>("playerbulletTimer"));
            play.Tap(400, 240);
            // A second tap while the first shell is out must not launch another; the timer reads
            // 96 after both.
            play.Tap(400, 240);
            Assert.Equal(96, play.Get<int>("playerbulletTimer"));
        }

        [Fact]
        public void AShotOnACubeShowsWhiteDebris()
        {
            var play = new Play();
            play.NewGame();
            Vector3 cube = play.Cube(0);
            // Thirty short of cube 0 along Z, in the line of a shot from the centre.
            play.Set("playerpos", new Vector3(cube.X, 0, cube.Z - 30));
            play.Tap(400, 240);
            play.Frames(6);
            Assert.True(play.Get<bool>("playersexplosion"));
            Assert.True(play.Get<bool>("deboxes"));
            Assert.Equal(Color.White, play.Get<Color>("debrisCol"));
            Assert.Equal(0, play.Get<int>("playerbulletTimer"));
        }

        [Fact]
        public void TheTankTurnsToThePlayerAndItsHitTakesALife()
        {
            var play = new Play();
            play.NewGame();
            // The tank is 150 to +X of the player, turned away, with no shell out and the turn
            // timer at 80, so it must turn and fire.
            play.Set("tankpos", new Vector3(100, 9, -50));
            play.Set("tankrot", new Vector3(0, -1.2f, 0));
            play.Set("tankfired", false);
            play.Set("tankturntimer", 80);
            int frames = 0;
            while (!play.Get<bool>("playershot") && frames++ < 300) play.Frames();
            Assert.True(play.Get<bool>("playershot"));
            // Facing the player on its -X side means a yaw within 0.1 of -π/2.
            Assert.Equal(-MathHelper.PiOver2, play.Get<Vector3>("tankrot").Y, 0.1);
            // 101 frames let the hit play out: three lives become two.
            play.Frames(101);
            Assert.Equal(2, play.Get<int>("playerlives"));
        }

        [Fact]
        public void TheLastLifeEndsTheGameOnTheMenuAndRaisesTheHighScore()
        {
            // The stored best is set to 0 so that 5000 beats it.
            MenuTests.WriteHighScore(0);
            var play = new Play();
            play.NewGame();
            play.Set("score", 5000);
            play.Set("playerlives", 1);
            // Last life with a hit pending: the same 101 frames end on the menu with the best
            // raised and nothing to resume.
            play.Set("playershot", true);
            play.Frames(101);
            Assert.Equal(0, play.Get<int>("mode"));
            Assert.Equal(5000, play.Get<int>("highScore"));
            Assert.True(play.Get<bool>("newGame"));
        }

        [Fact]
        public void ASpentTankShellKillsNobody()
        {
            var play = new Play();
            play.NewGame();
            // The tank is moved far off; its shell sits 4 behind the player, 10 up, unturned, with
            // its timer run out.
            play.Set("tankpos", new Vector3(500, 9, 500));
            play.Set("ttbulletpos", new Vector3(-50, 10, -54));
            play.Set("ttbulletrot", Vector3.Zero);
            play.Set("ttbulletTimer", 0);
            play.Set("tankfired", true);
            play.Frames(2);
            Assert.False(play.Get<bool>("playershot"));
        }

        [Theory]
        [InlineData(9000, 0.2f, 0f)]
        [InlineData(10000, 0.8f, 0.02f)]
        [InlineData(16000, 0.8f, 0.04f)]
        [InlineData(19000, 1.4f, 0.04f)]
        public void TheTankGetsFasterAndTurnsQuickerWithTheScore(int score, float speed, float turnRate)
        {
            var play = new Play();
            play.Set("score", score);
            // No battle runs; setupTank is called by reflection on the game left on its menu.
            play.Call("setupTank");
            Assert.Equal(speed, play.Get<float>("tankspeed"));
            Assert.Equal(turnRate, play.Get<float>("tankturnrate"));
        }

        [Fact]
        public void AboveTenThousandAMissileHomesInShowsOnTheRadarAndKills()
        {
            var play = new Play();
            play.NewGame();
            // Above 10000 one frame fires the missile, and a reddish pixel must show on the radar.
            play.Set("score", 11000);
            play.Frames();
            Assert.True(play.Get<bool>("missileFired"));
            Assert.True(play.Shows(radarArea, c => c.R > 100 && c.G < 40 && c.B < 40));
            // Put 200 to +X and 10 up, the missile's range must be under 180 after 60 frames, so
            // it closed in.
            play.Set("missilpos", play.Get<Vector3>("playerpos") + new Vector3(200, 10, 0));
            play.Set("missilerot", Vector3.Zero);
            play.Frames(60);
            Assert.True(play.Get<float>("missilerange") < 180);
            play.Set("missilpos", play.Get<Vector3>("playerpos") + new Vector3(0, 0, 10));
            play.Frames();
            Assert.True(play.Get<bool>("playershot"));
        }

        [Fact]
        public void ShootingTheMissileScoresAndGivesTheExtraLife()
        {
            var play = new Play();
            play.NewGame();
            play.Set("score", 11000);
            play.Frames();
            // 80 ahead of the player on Z, turned half a circle, in line with a centre shot.
            play.Set("missilpos", new Vector3(-50, 10, 30));
            play.Set("missilerot", new Vector3(0, MathHelper.Pi, 0));
            play.Tap(400, 240);
            play.Frames(8);
            // 11000 plus 3000 for the missile, and three lives become four.
            Assert.Equal(14000, play.Get<int>("score"));
            Assert.Equal(4, play.Get<int>("playerlives"));
        }

        [Fact]
        public void TheMissileClimbsOverACube()
        {
            var play = new Play();
            play.NewGame();
            Vector3 cube = play.Cube(0);
            // The player 200 past cube 0 on +Z and the missile 45 before it at height 10 put the
            // cube between them.
            play.Set("playerpos", new Vector3(cube.X, 0, cube.Z + 200));
            play.Call("setupMissile");
            play.Set("missilpos", new Vector3(cube.X, 10, cube.Z - 45));
            play.Frames(5);
            Assert.True(play.Get<bool>("missileUP"));
            Assert.True(play.Get<Vector3>("missilpos").Y > 10);
        }

        [Fact]
        public void TheMissileStartsFromAllFourCorners()
        {
            var play = new Play();
            var corners = new HashSet<Vector3>();
            // 100 setupMissile calls on one game must give exactly four distinct start points.
            for (int i = 0; i < 100; i++)
            {
                play.Call("setupMissile");
                corners.Add(play.Get<Vector3>("missilpos"));
            }
            Assert.Equal(4, corners.Count);
        }

        [Fact]
        public void TheUfoDriftsAndFlattensTheCubesItPassesThrough()
        {
            var play = new Play();
            play.NewGame();
            Vector3 cube = play.Cube(0);
            float height = play.Cube(0, "scale").Y;
            play.Set("ufopos", new Vector3(cube.X, 30, cube.Z));
            play.Frames();
            // One frame moves the UFO 0.5 along X and Z and shortens the cube under it by 1.25 on
            // Y.
            Assert.Equal(new Vector3(cube.X + 0.5f, 30, cube.Z + 0.5f), play.Get<Vector3>("ufopos"));
            Assert.Equal(height - 1.25f, play.Cube(0, "scale").Y);
        }

        [Fact]
        public void AKillReachingTenThousandGivesALife()
        {
            var play = new Play();
            play.NewGame();
            play.Set("score", 9000);
            play.ShootTankAhead();
            Assert.Equal(4, play.Get<int>("playerlives"));
            // 9000 plus the 1000 kill reaches 10000: a fourth life, and extralife moves to 60000.
            Assert.Equal(60000, play.Get<int>("extralife"));
        }

        [Fact]
        public void AKillShortOfTenThousandGivesNoLife()
        {
            var play = new Play();
            play.NewGame();
            play.Set("score", 8000);
            play.ShootTankAhead();
            // 8000 plus 1000 stops short of 10000, so no life is added.
            Assert.Equal(9000, play.Get<int>("score"));
            Assert.Equal(3, play.Get<int>("playerlives"));
        }
    }
}
