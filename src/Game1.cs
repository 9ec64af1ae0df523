/*
 * Runs a first-person wireframe tank game for the phone touch screen: the player drives across a
 * grid of cubes with two side sliders, taps to shoot an enemy tank, and above 10000 points also
 * faces a homing missile, while a wandering saucer flattens the cubes it crosses. Update and Draw
 * both switch on the shared mode field (0 menu, 1 play, 2 instructions, 3 marketplace, 4 options,
 * 5 credits), and all game state lives in fields of this one class. On deactivation the score,
 * lives and positions go into the phone session state and the high score goes to isolated storage
 * as a 4-byte integer. When the app starts by Activate, Initialize reads that state back before
 * base.Initialize runs LoadContent, whose setupGame call applies it. Within a play frame, input,
 * player, enemy, shots, saucer and missile are updated before the camera, so some checks use the
 * previous frame's view and tank boxes.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.IO;
using System.Linq;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework.Media;
#endregion

namespace CyberTanks
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        //sceneObjs
        Model missile;
        Vector3 refpos = new Vector3(0, 10, 0);
        Vector3 refrot = new Vector3(MathHelper.ToRadians(-90), 0, 0);
        /// <summary>
        /// Used only for the view built in setupGame, which is also the frustum the first tank
        /// spawn is tested against; during play UpdateCamera replaces the view every frame.
        /// </summary>
        Vector3 cameraPosition = new Vector3(0.0f, 100.0f, 200.0f);// Stores world position of the camera.
        Vector3 cameraLookat = new Vector3(0.0f, 0.0f, 0.0f);      // Stores camera look at direction.
        /// <summary>
        /// Given in degrees and converted with MathHelper.ToRadians wherever the projection is
        /// built.
        /// </summary>
        float cameraFOV = 45f; //fixed field of view of the camera.
        Matrix view;//the camera
        Matrix projection;//the projection of the camera
        /// <summary>
        /// Rebuilt from view * projection in setupGame and UpdateCamera; setupTank rejects spawn
        /// points that fall inside it, so a new tank does not appear in plain sight.
        /// </summary>
        BoundingFrustum frusto;//frustrum

        /// <summary>
        /// Reset to +Z on each UpdateCamera call and rotated by the player's yaw, pitch and roll to
        /// give the look direction, so forward for the camera matches forward in UpdatePosition.
        /// </summary>
        Vector3 cameraReference = new Vector3(0, 0, 1);  // Default Camera Look At Direction Relative To The Player And Always Pointing Forward By Default.
        /// <summary>
        /// Also serves as the spawn point offset for the player's bullet and the centre of the
        /// player's 6-unit collision box in updatePlayer.
        /// </summary>
        Vector3 avatarHeadOffset = new Vector3(0, 10, 0);// Defines How High Above The Avatars Position The Camera Should Be.
        /// <summary>
        /// Uniform scale shared by the missile and both bullet models in drawModel.
        /// </summary>
        Vector3 scale = new Vector3(1, 1f, 1);

        #region controls
        //Touch controls
        Vector2 position = new Vector2();
        /// <summary>
        /// Top-left corner of the left slider sprite; the right slider's corner is computed in
        /// LoadContent from the 800-pixel screen width.
        /// </summary>
        Vector2 leftslidepos = new Vector2(0, 0);
        /// <summary>
        /// Vertical offset of the last touch on the left slider from screen row 240, so roughly
        /// -240 at the top to +240 at the bottom; it keeps its value after the finger lifts and is
        /// cleared only on death and on New Game.
        /// </summary>
        float leftpos;
        float rightpos;
        #endregion

        #region player
        //vars for player
        Vector3 playerpos = new Vector3(-50, 0, -50);
        /// <summary>
        /// X is pitch, Y is yaw, Z is roll, matching the CreateFromYawPitchRoll calls in
        /// UpdateCamera and drawModel; killPlayer spins all three.
        /// </summary>
        Vector3 playerrot = new Vector3(0);
        Vector3 playoldrot;
        /// <summary>
        /// Distance moved per update along the yaw heading; a negative value reverses, and each
        /// cube or tank bump multiplies it by -1.1.
        /// </summary>
        float playerspeed = 0;
        #endregion

        #region gameVars
        int score;
        /// <summary>
        /// Score read back after a fast resume; setupGame uses it when above zero and then clears
        /// it.
        /// </summary>
        int tempscore;
        /// <summary>
        /// Loaded from isolated storage in Initialize and raised only at game over in killPlayer.
        /// </summary>
        int highScore;
        /// <summary>
        /// True while the death animation runs; updatePlayer calls killPlayer every frame until it
        /// clears this after 100 frames.
        /// </summary>
        bool playershot = false;
        int playerlives;
        int templives;
        /// <summary>
        /// These four hold the positions and rotations read back from session state until setupGame
        /// copies them into the live fields.
        /// </summary>
        Vector3 tempplaypos;
        Vector3 tempplayrot;
        Vector3 temptankpos;
        Vector3 temptankrot;
        /// <summary>
        /// Counts frames of the death animation in killPlayer.
        /// </summary>
        int playertimer = 0;
        /// <summary>
        /// True while a missile is in flight; in play mode Update calls setupMissile as soon as it
        /// is false and the score is above 10000, so a lost missile is replaced on the next frame.
        /// </summary>
        bool missileFired = false;
        Vector3 missilpos;
        Vector3 missilerot;
        Vector3 tscale = new Vector3(1.5f);
        /// <summary>
        /// Frames the missile has left to fly, set to 1000 by setupMissile.
        /// </summary>
        int missileTimer = 0;
        /// <summary>
        /// Reused for two distances in updateMissile: first missile to player, then missile to the
        /// player's bullet.
        /// </summary>
        float missilerange;
        /// <summary>
        /// These flags with missileLEVEL drive the missile's altitude: climb when a cube lies 40
        /// units ahead, dive once above 30, level out once below 24.
        /// </summary>
        bool missileUP = false;
        bool missileDOWN = false;
        /// <summary>
        /// setupGame sets this to 10000 before play, so the initializer value is not what play
        /// starts with. A life is granted when score exceeds extralife - 1000, then the threshold
        /// rises by 50000; e.g. at 10000 the first bonus comes above 9000 and the next above 59000.
        /// </summary>
        int extralife = 8000;
        /// <summary>
        /// Name of the isolated storage file holding the high score.
        /// </summary>
        string SAVEFILENAME = "Hiscore";
        bool missileLEVEL = true;
        /// <summary>
        /// Selects the screen handled by Update and drawn by Draw; 3 lasts a single update before
        /// returning to 0.
        /// </summary>
        int mode = 0;
        /// <summary>
        /// False while a paused game can be resumed; the menu shows and accepts the resume button
        /// only then.
        /// </summary>
        bool newGame = true;
        string teststuff = "false";
        /// <summary>
        /// Edge gate for menu taps: set true on any frame with no touch and cleared after a gated
        /// button acts, so holding a finger on options, instructions, credits or a volume half acts
        /// once.
        /// </summary>
        bool menuchange = true;
        /// <summary>
        /// True from a fast-resume start in Initialize until setupGame applies the restored values.
        /// </summary>
        bool restored = false;
        #endregion

        #region fonts
        //Fonts
        SpriteFont font;
        SpriteFont gameFont;
        #endregion


        #region images
        //Images
        Texture2D splashscreen;//splashscreen image
        Texture2D slider;
        Texture2D reticle;
        Texture2D reticleOnT;
        /// <summary>
        /// Texture drawn as the reticle this frame; updateShots swaps to reticleOnT while the aim
        /// ray crosses the tank.
        /// </summary>
        Texture2D retToshow;
        Texture2D cyberT;
        Texture2D speaker;
        Texture2D volcontrol;
        Texture2D instructs;
        Texture2D resume;
        Texture2D radar;
        Texture2D radfrust;
        Texture2D buybutton;
        /// <summary>
        /// Its width and height set the size and spacing of every menu button rectangle in
        /// setupGame.
        /// </summary>
        Texture2D genebutt;
        Vector3 tankscale = new Vector3(1f);
        Model ufo;
        /// <summary>
        /// Placeholder until setupUfo moves it; the saucer keeps Y at 30 because ufoVect has no Y
        /// component.
        /// </summary>
        Vector3 ufopos = new Vector3(-1000, 10, -1000);
        Vector3 uforot = new Vector3(MathHelper.ToRadians(90), 0, 0);
        /// <summary>
        /// Per-update saucer velocity; updateUfo negates a component when the saucer passes ±1200
        /// on that axis.
        /// </summary>
        Vector3 ufoVect = new Vector3(0.5f, 0, 0.5f);

        #endregion


        #region buttons

        //buttons for touch pad areas
        Rectangle lsliderRec;
        Vector2 rightslidepos;
        Rectangle rslideRec;
        /// <summary>
        /// Centres the reticle texture on the 800 × 480 landscape screen, matching the
        /// screen-centre point used for the aim ray.
        /// </summary>
        Vector2 reticlepos;
        Rectangle newbutt;
        Rectangle insbutt;
        Rectangle unpause;
        Rectangle buybutt;
        Rectangle optsbutt;
        Rectangle creditbutt;
        Rectangle speakrec;
        Rectangle volconrec;
        /// <summary>
        /// Strip between the two sliders; a touch there fires the player's gun.
        /// </summary>
        Rectangle playscreen;
        /// <summary>
        /// louder and quieter are the right and left halves of the volume control image, set up in
        /// setupGame.
        /// </summary>
        Rectangle louder;
        Rectangle quieter;
        Color reticolor;
        #endregion

        #region radar
        /// <summary>
        /// Rotation of the radar sprite: the player's yaw minus the bearing from the player to the
        /// tank.
        /// </summary>
        float radarAng = 0;
        /// <summary>
        /// Same as radarAng but toward the missile; drawn only while a missile is in flight.
        /// </summary>
        float radarMissAng = 0;
        /// <summary>
        /// Point the radar sprites rotate around, since they are drawn with origin (32, 32).
        /// </summary>
        Vector2 radarPos;
        Vector2 radfruspos;
        Rectangle radarRec;
        #endregion


        #region sceneobjects
        
        /// <summary>
        /// Green normally and red while the player is dying; killPlayer sets it back to green on
        /// respawn.
        /// </summary>
        Color gridcolor;

        //tank obj
        Model tank;
        /// <summary>
        /// Spawned at Y 9; only a hit tank rises above that, which setupGame uses to detect a tank
        /// restored mid-tumble.
        /// </summary>
        Vector3 tankpos;
        Vector3 tankrot;
        /// <summary>
        /// Units per update along tankrot.Y; set by score tier in setupTank and negated when a cube
        /// lies ahead.
        /// </summary>
        float tankspeed = 0;
        /// <summary>
        /// Extra radians per update added to the base turn rate of 0.02.
        /// </summary>
        float tankturnrate = 0;
        /// <summary>
        /// Half-size 5 box the player's bullet must hit; tankcolbox is the half-size 10 box the
        /// player bumps into.
        /// </summary>
        BoundingBox tankbox;
        /// <summary>
        /// Box around the tank's shell, recomputed while a shell flies.
        /// </summary>
        BoundingBox tbulletbox;
        BoundingBox tankcolbox;
        /// <summary>
        /// True from the moment a bullet hits until the tumble ends and setupTank respawns the
        /// tank.
        /// </summary>
        bool tankhit;
        bool tankturning;
        /// <summary>
        /// Absolute yaw gap between target bearing and tank heading at the last re-aim; turning
        /// starts when it exceeds 0.01.
        /// </summary>
        float tankAim;
        /// <summary>
        /// Frames of the hit tumble; the tank respawns once it passes 40.
        /// </summary>
        int tanktimer = 0;
        /// <summary>
        /// Counts up to the next re-aim at 81, stepping by two above 9000 points.
        /// </summary>
        int tankturntimer = 0;
        /// <summary>
        /// Bearing toward the player kept between re-aims, wrapped into [-π, π]; tankrot.Y steps
        /// toward it.
        /// </summary>
        Vector3 targAng;
        
        //tank bullet
        Vector3 ttbulletpos;
        Vector3 ttbulletrot;
        /// <summary>
        /// Frames left for the tank's shell, starting at 100.
        /// </summary>
        int ttbulletTimer = 0;
        bool tankfired;
        Model bullet;
        #endregion

        #region player bullet
        /// <summary>
        /// Parked at Y -15 when no bullet is flying, so its box stays clear of cubes, tank and
        /// missile.
        /// </summary>
        Vector3 playerbulletpos;
        Vector3 playerbulletrot;
        /// <summary>
        /// Frames left for the bullet, set to 100 on firing; a new shot is accepted only when it is
        /// below 1.
        /// </summary>
        int playerbulletTimer = 0;
        /// <summary>
        /// One-frame request from handleInput; updateShots consumes it by placing the bullet at the
        /// player's head.
        /// </summary>
        bool playerfired = false;
        #endregion

        #region sound effects
        //sound effects
        SoundEffect fireshell;
        SoundEffect buttonclick;
        SoundEffect crash;
        SoundEffect explode;
        SoundEffectInstance expl;
        /// <summary>
        /// Shared by every sound call; options moves it in 0.1 steps, clamped to 0–1.
        /// </summary>
        float volume = 1;
        int tempvol = 0;
        #endregion

        #region xna 4.0 new shite
        
        //xna 4.0 player explosion
        static int numDebris = 50;
        /// <summary>
        /// One debris piece: Spos moves by VelVec each update and Epos is kept 0.3 above it, giving
        /// a short vertical stroke when drawn as a line.
        /// </summary>
        struct debris
        {
            public Vector3 Spos;
            public Vector3 Epos;
            public Vector3 VelVec;
            public bool ToDraw;
        }
        /// <summary>
        /// Reused by every explosion; setupP_Explosion overwrites all 50 entries, so a new
        /// explosion replaces one still running.
        /// </summary>
        debris[] explosion = new debris[numDebris];
        Color debrisCol;
        /// <summary>
        /// Chooses debris drawn as lines (true, set by cube hits) or small boxes (false, set by
        /// tank hits); a missile hit leaves it as the previous explosion set it.
        /// </summary>
        bool deboxes = false;
        /// <summary>
        /// True while the debris animation runs; it is set by bullet hits on cubes, tanks and
        /// missiles, not by the player's own death.
        /// </summary>
        bool playersexplosion = false;
        /// <summary>
        /// Frames of the current debris animation; it ends after 180.
        /// </summary>
        int playerExpltimer;

        #endregion

        #region cubes
        //set up cubes
        static int numCubes = 100;
        /// <summary>
        /// A scene cube: pos is its centre, scale.Y its height, and bbox the box used for both
        /// collisions and drawing.
        /// </summary>
        struct wireObjs
        {
            public Vector3 pos;
            public Vector3 rot;
            public Vector3 scale;
            public BoundingBox bbox;
        }

        /// <summary>
        /// Filled by setupCubes and shrunk in place by updateUfo.
        /// </summary>
        wireObjs[] sceneCubes = new wireObjs[numCubes];
        #endregion

        #region trial version stuff

        bool trialgame;
        /// <summary>
        /// True when a trial game is past 12000 points, where hits stop adding score.
        /// </summary>
        bool shownag;

        #endregion
        /// <summary>
        /// Sets up full-screen landscape graphics, hooks the lifecycle events that save state and
        /// the high score, and fixes the update rate.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.IsFullScreen = true;
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
            graphics.ApplyChanges();
            PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
            Activated += new EventHandler<EventArgs>(Game1_Activated);
            Deactivated += new EventHandler<EventArgs>(Game1_Deactivated);
            Exiting += Game1_Closing;
            // 333333 ticks of 100 ns is about 33.3 ms, so roughly 30 updates per second; every
            // per-frame speed and timer in the class counts these updates, e.g. a 100-frame bullet
            // lives about 3.3 seconds.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
        }
        /// <summary>
        /// Saves the live game into session state for Initialize to read back on a fast resume,
        /// then writes the high score to storage; the high score only includes games that already
        /// ended.
        /// </summary>
        protected void Game1_Deactivated(object sender, EventArgs e)
        {
            //store player lives and score
            PhoneApplicationService.Current.State["score"] = score;
            PhoneApplicationService.Current.State["newGame"] = false;
            PhoneApplicationService.Current.State["lives"] = playerlives;
            PhoneApplicationService.Current.State["playerpos"] = playerpos;
            PhoneApplicationService.Current.State["playerrot"] = playerrot;
            PhoneApplicationService.Current.State["tankpos"] = tankpos;
            PhoneApplicationService.Current.State["tankrot"] = tankrot;
            //store highscore
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream file = store.CreateFile(SAVEFILENAME))
                {
                    if (file != null)
                    {
                        // BitConverter gives 4 bytes in machine byte order, matching the ToInt32
                        // read in Initialize.
                        byte[] hiscore = System.BitConverter.GetBytes(highScore);
                        file.Write(hiscore, 0, hiscore.Length);
                    }
                }
            }
         }

          /// <summary>
          /// Empty because restoring happens in Initialize, which reads the session state on an
          /// Activate start.
          /// </summary>
          protected void Game1_Activated(object sender, EventArgs e)
          {
          }

        /// <summary>
        /// Writes the high score on exit the same way as on deactivation; no session state is kept
        /// here.
        /// </summary>
        void Game1_Closing(object sender, EventArgs e)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream file = store.CreateFile(SAVEFILENAME))
                {
                    if (file != null)
                    {
                        byte[] hiscore = System.BitConverter.GetBytes(highScore);
                        file.Write(hiscore, 0, hiscore.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Trial status is checked again every menu frame in Update, so a purchase made while
            // running is picked up.
            if (Guide.IsTrialMode)
            {
                trialgame = true;
            }
            else
            {
                trialgame = false;
            }
            //phone gaming stuff
            //test to see if fast resumed
            if (PhoneApplicationService.Current.StartupMode == StartupMode.Activate)
            {
                // A resumed app opens on the menu, where the resume button is shown because
                // newGame becomes false.
                mode = 0;
                // Reads the entries written by Game1_Deactivated; the casts match the types stored
                // there.
                tempscore = (int)PhoneApplicationService.Current.State["score"];
                templives = (int)PhoneApplicationService.Current.State["lives"];
                tempplaypos = (Vector3)PhoneApplicationService.Current.State["playerpos"];
                tempplayrot = (Vector3)PhoneApplicationService.Current.State["playerrot"];
                temptankpos = (Vector3)PhoneApplicationService.Current.State["tankpos"];
                temptankrot = (Vector3)PhoneApplicationService.Current.State["tankrot"];
                // restored tells setupGame, run from LoadContent, to use these values instead of a
                // fresh start.
                newGame = false;
                restored = true;


            }
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(SAVEFILENAME))
                {
                    using (IsolatedStorageFileStream file = store.OpenFile(SAVEFILENAME, FileMode.Open))
                    {
                        if (file != null)
                        {
                            // A file shorter than 4 bytes leaves the unread bytes at zero before
                            // conversion.
                            byte[] hiscore = new byte[4];
                            int read = file.Read(hiscore, 0, 4);
                            if (read > 0)
                            {
                                highScore = System.BitConverter.ToInt32(hiscore, 0);
                            }
                        }
                    }
                }
                else
                {
                    // No saved file means no high score yet.
                    highScore = 0;
                }
            }

            if (restored == true)
            {
                teststuff = "true";
            }
            // base.Initialize runs LoadContent, so the restored values above are in place before
            // setupGame applies them.
            base.Initialize();
        }


        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            Viewport viewport = GraphicsDevice.Viewport;
            // Screen centre used by CalculateCursorRay, so the aim ray passes through the drawn
            // reticle.
            position.X = viewport.X + viewport.Width / 2;
            position.Y = viewport.Y + viewport.Height / 2;
            // Must happen before any frame adds shapes, since the grid, cubes and debris are all
            // drawn through DebugShapeRenderer.
            DebugShapeRenderer.Initialize(GraphicsDevice);


            TouchPanel.EnabledGestures =
            GestureType.Tap | GestureType.VerticalDrag | GestureType.Flick;
            spriteBatch = new SpriteBatch(GraphicsDevice);
            splashscreen = Content.Load<Texture2D>(@"graphics\newSplash");
            cyberT = Content.Load<Texture2D>(@"graphics\cybertanks");
            font = Content.Load<SpriteFont>(@"fonty");
            gameFont = Content.Load<SpriteFont>(@"fonty2");
            


            //Texture Stuff
            slider = Content.Load<Texture2D>(@"graphics\slider");
            reticle = Content.Load<Texture2D>(@"graphics\reticleL");
            reticleOnT = Content.Load<Texture2D>(@"graphics\reticleLT");
            speaker = Content.Load<Texture2D>(@"graphics\speaker");
            volcontrol = Content.Load<Texture2D>(@"graphics\volcontrol");
            genebutt = Content.Load<Texture2D>(@"graphics\genericbutt");
            // The splash image is reused as the background for the instructions, options and
            // credits screens.
            instructs = Content.Load<Texture2D>(@"graphics\newSplash");
            radar = Content.Load<Texture2D>(@"graphics\radar1");
            radfrust = Content.Load<Texture2D>(@"graphics\frustrum");
            missile = Content.Load<Model>(@"models\homer1");
            retToshow = reticle;
            tank = Content.Load<Model>(@"models\T2");
            ufo = Content.Load<Model>(@"models\saucer1");
            bullet = Content.Load<Model>(@"models\shortround");

            // Set player sliders position to (0,0).
            lsliderRec = new Rectangle(0, 0, slider.Width, slider.Height);
            // Sets Position of the right slider 
            rightslidepos = new Vector2(800 - slider.Width, 0);
            // Slider, reticle and play-area positions assume an 800 × 480 landscape screen rather
            // than reading the viewport.
            rslideRec = new Rectangle(800 - slider.Width, 0, slider.Width, slider.Height);
            reticlepos = new Vector2(400 - reticle.Width / 2, 240 - reticle.Height / 2);
            // Example: a 100-pixel-wide slider leaves a 600 × 480 firing area starting at x 100.
            playscreen = new Rectangle(slider.Width, 0, 800 - (slider.Width * 2), 480);
            reticolor = Color.Green;
            //sound stuff
            fireshell = Content.Load<SoundEffect>(@"sounds\Whoosh0");
            buttonclick = Content.Load<SoundEffect>(@"sounds\UI_Misc16");
            crash = Content.Load<SoundEffect>(@"sounds\Body_Hit_35");
            explode = Content.Load<SoundEffect>(@"sounds\Explo3");
            expl = explode.CreateInstance();
            expl.Volume = volume;
            gridcolor = Color.Green;
            // setupGame needs the button, speaker, volume and radar textures to size its
            // rectangles, so it must follow the loads above.
            setupGame();
            setupUfo();
            // The cube layout comes last; setupTank's spawn test inside the setupGame call above
            // runs before cubes are placed.
            setupCubes();

        }
        /// <summary>
        /// Fixed start point; the saucer's height of 30 never changes afterwards.
        /// </summary>
        private void setupUfo()
        {
            ufopos = new Vector3(-800, 30, -600);
        }
        /// <summary>
        /// Lays out the menu and radar from viewport and texture sizes, then resets player, score,
        /// lives, camera and tank for a new game. When restored is set, the saved values replace
        /// the fresh ones and are then cleared. Called from LoadContent and from the New Game
        /// button.
        /// </summary>
        private void setupGame()
        {
            GraphicsDevice device = graphics.GraphicsDevice;
            //reposition buttons
            newbutt = new Rectangle(0, graphics.GraphicsDevice.Viewport.Height - genebutt.Height,
                                       genebutt.Width, genebutt.Height);
            // Instructions button sits in the bottom-right corner, 10 pixels wider than the
            // texture.
            insbutt = new Rectangle(graphics.GraphicsDevice.Viewport.Width - genebutt.Width - 10,
                                       GraphicsDevice.Viewport.Height - genebutt.Height,
                                       genebutt.Width + 10, genebutt.Height);
            // Options sits next to New Game at the bottom, 30 pixels to its right.
            optsbutt = new Rectangle(genebutt.Width + 30, graphics.GraphicsDevice.Viewport.Height - genebutt.Height,
                                       genebutt.Width, genebutt.Height);
            // Credits sits directly above the instructions button with a 10-pixel gap.
            creditbutt = new Rectangle(graphics.GraphicsDevice.Viewport.Width - genebutt.Width, graphics.GraphicsDevice.Viewport.Height - genebutt.Height - genebutt.Height - 10,
                                       genebutt.Width, genebutt.Height);
            // Resume sits directly above New Game in the bottom-left corner.
            unpause = new Rectangle(0, graphics.GraphicsDevice.Viewport.Height - genebutt.Height - genebutt.Height - 10,
                                       genebutt.Width, genebutt.Height);
            speakrec = new Rectangle(0 + 100, 0 + 80, speaker.Width, speaker.Height);
            volconrec = new Rectangle(0 + 100 + speaker.Width + 50, 0 + 80, volcontrol.Width, volcontrol.Height);
            // Splits the volume image in two: e.g. a 200-pixel image at x 150 gives quieter at
            // 150–250 and louder at 250–350.
            louder = new Rectangle(volconrec.X + volconrec.Width / 2, volconrec.Y, volconrec.Width / 2, volconrec.Height);
            quieter = new Rectangle(volconrec.X, volconrec.Y, volconrec.Width / 2, volconrec.Height);

            // Buy sits to the left of the instructions button, 30 pixels further in.
            buybutt = new Rectangle(graphics.GraphicsDevice.Viewport.Width - genebutt.Width * 2 - 30, GraphicsDevice.Viewport.Height - genebutt.Height,
                                       genebutt.Width, genebutt.Height);

            // For an 800 × 480 viewport this is (400, 80), top centre.
            radarPos = new Vector2((graphics.GraphicsDevice.Viewport.Width / 2),
                                   (GraphicsDevice.Viewport.Height / 4) - 40);
            // Centres the frustum wedge on the radar's rotation point, so both sprites share the
            // same centre.
            radfruspos = new Vector2(((graphics.GraphicsDevice.Viewport.Width / 2) - (radfrust.Width / 2)),
                                   (GraphicsDevice.Viewport.Height / 4) - 40 - radfrust.Height / 2);
            radarAng = 0;

            radarRec = new Rectangle(0, 0, radar.Width, radar.Height);

            //setup game values


            playerpos = new Vector3(-50, 0, -50);
            playerrot = new Vector3(0);
            playerspeed = 0;
            shownag = false;
            // A saved score carries over into the setupGame call after a fast resume only: it is
            // cleared with the other restored values once they are applied.
            if (tempscore > 0)
            {
                score = tempscore;
            }
            else 
            {
                score = 0;
            }
            playershot = false;

            // The player values set here hold; the tank values are overwritten by setupTank below.
            if (restored)
            {
                playerlives = templives;
                playerpos = tempplaypos;
                playerrot = tempplayrot;
                tankpos = temptankpos;
                tankrot = temptankrot;
            }
            else
            {
                playerlives = 3;
            }

            // Reset on each new game so the first bonus life again comes above 9000 points.
            extralife = 10000;
            playertimer = 0;
            missileFired = false;
            gridcolor = Color.Green;

            // Starting camera from cameraPosition toward the origin; it also sets the frustum
            // setupTank uses for the first spawn.
            view = Matrix.CreateLookAt(cameraPosition, cameraLookat, new Vector3(0, 1, 0));
            projection = Matrix.CreatePerspectiveFieldOfView
                    (MathHelper.ToRadians(cameraFOV), device.Viewport.AspectRatio, 1, 100000);
            // Depth range runs from 1 to 100000 units.
            frusto = new BoundingFrustum(view * projection);
            // Picks a random tank spawn and sets the tank's speed and turn rate from the current
            // score.
            setupTank();

            // setupTank has just replaced tankpos and tankrot with a random spawn, so the restored
            // values are applied again and only then cleared.
            if (restored)
            {
                playerlives = templives;
                playerpos = tempplaypos;
                playerrot = tempplayrot;
                tankpos = temptankpos;
                // A spawned tank sits at Y 9, so anything higher means it was saved while
                // tumbling; marking it hit lets it finish the tumble and respawn.
                if (tankpos.Y > 9)
                {
                    tankhit = true;
                }
                tankrot = temptankrot;
                // Clearing these makes the next New Game start at score 0 with three lives.
                tempscore = 0;
                restored = false;
            }else
            playerlives = 3;
        }

        /// <summary>
        /// Places all cubes from a fixed seed, so the layout is the same each time it is built.
        /// </summary>
        private void setupCubes()
        {
            //set up cubes  random posns using seed
            Random rndgen = new Random(3511);

            for (int j = 0; j < numCubes; j++)
            {
                // X and Z are whole numbers from -1000 to 999.
                sceneCubes[j].pos = new Vector3(rndgen.Next(2000) - 1000, 0,
                                           rndgen.Next(2000) - 1000);
                sceneCubes[j].rot = new Vector3(0f);
                // Height is 15, 30 or 45.
                int scale = (rndgen.Next(3) + 1) * 15;
                // Integer half height puts the base on the ground: height 30 gives Y 15 and a box
                // from 0 to 30, while 45 gives Y 22 and a box from -0.5 to 44.5.
                sceneCubes[j].pos.Y = scale / 2;
                // Each cube is 15 wide and deep with its chosen height.
                sceneCubes[j].bbox = generateBBox3(sceneCubes[j].pos, new Vector3(15, scale, 15));
                // Only scale.Y is used later, when updateUfo shrinks the cube.
                sceneCubes[j].scale = new Vector3(1f,scale,1f);
            }

        }
        /// <summary>
        /// Picks random spawn points until one touches no cube and lies outside the current view,
        /// then sets speed and turn rate by score tier.
        /// </summary>
        private void setupTank()
        {
            Random rndgen = new Random();
            bool colcheck = true;
            while (colcheck)
            {
                // X and Z fall between -500 and 499; Y 9 keeps collisionCheck's ground rule from
                // rejecting the point.
                tankpos = new Vector3(rndgen.Next(1000) - 500, 9, rndgen.Next(1000) - 500);
                // Starting yaw is a whole number of radians: 0, 1 or 2.
                tankrot = new Vector3(0, rndgen.Next(3), 0);
                // Tests a box reaching 10 units each way from the spawn point against every cube.
                colcheck = collisionCheck(ref tankpos, new Vector3(10f, 10f, 10f));
                // A point is either inside the frustum or not, so Contains means the spawn would
                // be visible and is retried.
                ContainmentType tankcontain = frusto.Contains(tankpos);
                if(tankcontain == ContainmentType.Contains)colcheck = true;
            }
            // Tiers by score: 12000 gives speed 0.8 and turn rate 0.02, 16000 gives 0.8 and 0.04,
            // 20000 gives 1.4 and 0.04.
            tankspeed = 0.2f;
            tankfired = false;
            if (score > 9000 ) tankspeed = 0.8f;
            if (score > 18000) tankspeed = 1.4f;
            tankturntimer = 0;
            tankturnrate = 0;
            if (score > 9000) tankturnrate = 0.02f;
            if (score > 15000) tankturnrate = 0.04f;
        }

        /// <summary>
        /// Launches a missile from one of the four corners at ±1000, 10 units up, level and heading
        /// +Z, with 1000 frames of flight.
        /// </summary>
        private void setupMissile()
        {
            Random rndgen = new Random();
            int where = rndgen.Next(4);
            switch (where)
            {
                case 0: missilpos = new Vector3(1000f, 10f, 1000f);
                    break;
                case 1: missilpos = new Vector3(-1000f, 10f, 1000f);
                    break;
                case 2: missilpos = new Vector3(-1000f, 10f, -1000f);
                    break;
                case 3: missilpos = new Vector3(1000f, 10f, -1000f);
                    break;
            }
            missilerot = new Vector3(0f);
            // 1000 updates is about 33 seconds at the fixed update rate.
            missileTimer = 1000;
            missileFired = true;
            missileUP = false;
            missileDOWN = false;
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {

            GamePadState gstate = GamePad.GetState(PlayerIndex.One);
            GraphicsDevice device = graphics.GraphicsDevice;
            // Each mode runs its own input handling; only mode 1 advances the world.
            switch (mode)
            {
                //main screen
                case 0:
                    if (Guide.IsTrialMode)
                    {
                        trialgame = true;
                    }
                    else
                    {
                        trialgame = false;
                    }
                    // Resetting shownag here clears the trial nag before the next game frame
                    // recomputes it.
                    shownag = trialgame;

                    handlestartInp();
                    //can we exit yet?
                    GamePadState pad = GamePad.GetState(PlayerIndex.One);
                    GamePadButtons buttons = pad.Buttons;
                    if (buttons.Back == ButtonState.Pressed)
                    {
                        Exit();
                    }
                    break;
                //game state
                case 1:
                    // Input first so firing and steering take effect this frame; updatePlayer
                    // checks the tank and shell boxes left by the previous updateEnemy.
                    handleInput();
                    updatePlayer();
                    updateEnemy();
                    updateShots();
                    updateUfo();
                    // Above 10000 points a missile is launched whenever none is flying, including
                    // the frame after one is shot down or expires.
                    if (score > 10000 && missileFired == false)
                    {
                        setupMissile();
                    }
                    if (missileFired == true)
                    {
                        updateMissile();
                    }
                    if (playersexplosion)
                    {
                        updateExplo();
                    }
                    UpdateCamera();
                    // Recomputed each frame from the current viewport aspect ratio.
                    projection = Matrix.CreatePerspectiveFieldOfView
                        (MathHelper.ToRadians
                        (cameraFOV), device.Viewport.AspectRatio, 1, 100000);


                    #region back button
                    // Back pauses by returning to the menu with newGame false, so the resume
                    // button appears.
                    if (gstate.Buttons.Back == ButtonState.Pressed)
                    {
                        buttonclick.Play(volume, 0.0f, 0.0f);
                        mode = 0;
                        newGame = false;
                    }
                    #endregion
                    break;
                case 2:
                    //instructions page
                    handleinstucts();
                    break;
                case 3:
                    // The marketplace is only shown for a trial and when the guide is not already
                    // up; an already-visible guide exception is ignored.
                    if (Guide.IsTrialMode && Guide.IsVisible == false)
                    {
                        try
                        {
                            Guide.ShowMarketplace(PlayerIndex.One);
                        }
                        catch (GuideAlreadyVisibleException)
                        { }
                    }

                    // Mode 3 lasts one update and then returns to the menu.
                    mode = 0;
                    break;
                case 4:
                    //change options
                    handleoptions();
                    break;
                case 5:
                    //credits page
                    handleinstucts();
                  
                    break;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Updates the missile's radar bearing, steers it toward the player, climbs over cubes
        /// ahead, moves it, and handles its expiry, its hit on the player and the player's bullet
        /// hitting it.
        /// </summary>
        private void updateMissile()
        {
            Vector3 angle = new Vector3(0);
            //working out the angle from player to missile for radar
            calcAngle(ref angle, playerpos, missilpos);

            // Same radar rule as the tank: player yaw minus the bearing from player to missile.
            radarMissAng = playerrot.Y - angle.Y;
            missilerange = Vector3.Distance(missilpos, playerpos);

            #region homing missile
            Vector3 mangle = new Vector3(0);
            // Bearing from the missile toward the player, in (0, 2π] as calcAngle returns it.
            calcAngle(ref mangle, missilpos, playerpos);
            // The yaw steps 0.03 rad per update toward the wrapped bearing; e.g. a bearing of 3π/2
            // wraps to -π/2 and the missile turns toward that.
            if (missilerot.Y > WrapAngle(mangle.Y))
            {
                missilerot.Y -= 0.03f;
            }
            if (missilerot.Y < WrapAngle(mangle.Y))
            {
                missilerot.Y += 0.03f;
            }
            #endregion
            #region missile angle control
            // Probes a point 40 units ahead on the flat heading with a half-size 10 box to spot
            // cubes before reaching them.
            Vector3 newpos = missilpos;
            UpdatePosition(ref newpos, missilerot, 40);
            BoundingBox nbb = generateBBox(newpos, 10);
            for (int i = 0; i < numCubes; i++)
            {
                if (nbb.Intersects(sceneCubes[i].bbox))
                {
                    // Any cube ahead starts a climb and drops the level state.
                    missileUP = true;
                    missileLEVEL = false;
                }
            }
            if (missileUP == true)
            {
                // Negative pitch raises the missile, because UpdatePosition3D subtracts tan(X)
                // from the vertical motion.
                missilerot.X -= 0.05f;
            }
            // Above 30 the climb ends and a dive starts.
            if (missilpos.Y > 30)
            {
                missileUP = false;
                missileDOWN = true;
            }
            if (missileDOWN == true)
            {
                missilerot.X += 0.05f;
            }
            // Below 24 and not climbing, the missile returns to level flight.
            if (missilpos.Y < 24 && missileUP == false)
            {
                missileDOWN = false;
                missileLEVEL = true;
            }
            // Levelling removes positive (diving) pitch 0.1 rad at a time.
            if (missileLEVEL == true && missileUP == false && missilerot.X > 0)
            {
                missilerot.X -= 0.1f;
            }
            // A leftover climb pitch below -0.04 snaps straight to level.
            if (missileLEVEL == true)
            {
                if (missilerot.X < -0.04f)
                {
                    missilerot.X = 0;
                }
            }


            // Flying into the ground ends the missile; Update launches a new one on the next
            // frame.
            if (missilpos.Y < 0)
            {
                missileFired = false;
            }
            #endregion

            // Moves 4 units per update including altitude: a pitch of -0.3 gives a vertical
            // component of about 0.31 before normalizing, so the missile climbs about 1.18 units
            // per update.
            UpdatePosition3D(ref missilpos, missilerot, 4);

            missileTimer--;
            if (missileTimer < 1)
            {
                missileFired = false;
            }
            // Within 15 units the missile kills the player; playershot keeps updatePlayer calling
            // killPlayer on later frames.
            if (missilerange < 15)
            {
                playershot = true;
                explode.Play(volume, 0.0f, 0.0f);
                gridcolor = Color.Red;//meh turn grid red - dont realy care
                killPlayer();
                missileFired = false;
            }
            //check for player bullet hit missile
            if (playerbulletTimer > 0)
            {
                // Only checked while the player's bullet is flying; the parked bullet at Y -15 is
                // skipped.
                missilerange = Vector3.Distance(missilpos, playerbulletpos);

                if (missilerange < 5)
                {
                    // A trial game over 12000 points stops scoring; the hit still explodes and
                    // relaunches the missile.
                    if ((trialgame == true)&&(score > 12000))
                    {
                        shownag = true;
                    }
                    else
                    {
                        shownag = false;
                    }
                    if (shownag == false)
                    {
                        score += 3000;
                    }
                    
                    debrisCol = Color.Red;
                    // The explosion starts at the bullet's position, so it must be set up before
                    // the bullet is parked below.
                    setupP_Explosion();

                    explode.Play(volume, 0.0f, 0.0f);
                    // Same bonus-life rule as a tank kill, with three clicks as the cue.
                    if (score > extralife-1000)
                    {
                        playerlives++;
                        extralife += 50000;
                        for(int lifes = 0; lifes < 3;lifes++)
                        {
                        buttonclick.Play(volume, 0.0f, 0.0f);
                        }
                    }
                    playersexplosion = true;
                    playerbulletTimer = 0;
                    playerbulletpos = playerpos;
                    playerbulletpos.Y = -15;
                    // The shot-down missile is replaced at once from a random corner.
                    missileFired = false;
                    setupMissile();
                }
            }
        }
        /// <summary>
        /// Moves the saucer in a bouncing path inside ±1200, spins it, and lowers every cube its
        /// box overlaps.
        /// </summary>
        private void updateUfo()
        {
            ufopos += ufoVect;
            // At 0.5 units per update the flipped saucer is back inside the bound on the next
            // frame.
            if (ufopos.X > 1200 || ufopos.X < -1200)
            {
                ufoVect.X *= -1;
            }
            if (ufopos.Z > 1200 || ufopos.Z < -1200)
            {
                ufoVect.Z *= -1;
            }
            // Spin only affects drawing; the saucer's box is an axis-aligned cube that ignores
            // rotation.
            uforot.Y += 0.02f;

            //generate bounding box for ufo and shrink the cubes it hits

            BoundingBox ufobb = generateBBox(ufopos, 22);


            // The saucer box spans Y 8 to 52, so a cube stops shrinking once its top falls below
            // 8.
            for (int i = 0; i < numCubes; i++)
            {
                if (ufobb.Intersects(sceneCubes[i].bbox))
                {
                    // Each overlapping frame moves the centre down 0.75 and cuts height by 1.25,
                    // so the top drops 1.375 and the base 0.125; a 30-high cube stops after about
                    // 17 frames at a height of about 8.75.
                    sceneCubes[i].pos.Y -= 0.75f;
                    sceneCubes[i].scale.Y -= 1.25f;
                    sceneCubes[i].bbox = generateBBox3(sceneCubes[i].pos, new Vector3(15f,sceneCubes[i].scale.Y,15));
                }
            }
        }
        /// <summary>
        /// Advances the shared debris: each piece moves by its velocity, gravity takes 0.1 per
        /// update, and pieces below ground bounce back at 60% speed; the animation ends after 180
        /// updates, about 6 seconds.
        /// </summary>
        private void updateExplo()
        {
            // The timer is 1 only on the second update, so a second explosion sound follows the
            // one played at the hit.
            if ((playerExpltimer > 0) && (playerExpltimer < 2))
            {
                explode.Play(volume, 0.0f, 0.0f);
            }
            for (int x = 0; x < numDebris; x++)
            {
                explosion[x].Spos += explosion[x].VelVec;
                explosion[x].Epos += explosion[x].VelVec;
                // Gravity applies to VelVec, which moves Spos and Epos alike, so each line keeps
                // its 0.3 height.
                explosion[x].VelVec.Y -= 0.1f;
                // Reversing and damping Y makes pieces hop off the ground; e.g. a downward speed
                // of -2 becomes 1.2 upward.
                if (explosion[x].Spos.Y < 0)
                {
                    explosion[x].VelVec.Y *= -0.6f;
                }
            }
            // Reaching 181 ends the animation and resets the timer for the next explosion.
            playerExpltimer++;
            if (playerExpltimer > 180)
            {
                
                    playerExpltimer =0;
                    playersexplosion = false;
            }
        }
        /// <summary>
        /// Moves the player after bouncing off cubes and the tank, and starts or continues the
        /// death sequence when a tank shell hits.
        /// </summary>
        private void updatePlayer()
        {
            BoundingBox bbox;
            //test for collision
           
            BoundingBox bb = generateBBox(playerpos + avatarHeadOffset, 6);
            // Cube bumps are skipped while dying so the rising wreck is not bounced.
            if (!playershot)
            {
                // Probes 2 units ahead with a half-size 2 box, plus the half-size 6 box at head
                // height, against every cube.
                Vector3 newpos = playerpos;
                UpdatePosition(ref newpos, playerrot, 2);
                bbox = generateBBox(newpos, 2);
                for (int i = 0; i < numCubes; i++)
                {
                    if (bbox.Intersects(sceneCubes[i].bbox) || bb.Intersects(sceneCubes[i].bbox))
                    {
                        // Reverses and grows speed by 10%: moving at 4 becomes -4.4, throwing the
                        // tank back from the cube.
                        playerspeed *= -1.1f;
                        crash.Play(volume, 0f, 0f);
                    }
                }
            }
            // Uses the tank's box from the previous updateEnemy, and also applies while dying.
            if (bb.Intersects(tankcolbox))
            {
                playerspeed *= -1.1f;
                crash.Play(volume, 0f, 0f);
            }
            // Moves along the yaw heading; UpdatePosition adds vertical motion only from the roll
            // angle, which is zero unless dying.
            UpdatePosition(ref playerpos, playerrot, playerspeed);
            // The shell hit requires a flying shell as well as box overlap.
            if (tankfired && bb.Intersects(tbulletbox))
            {
                explode.Play(volume, 0.0f, 0.0f);
                playershot = true;
                gridcolor = Color.Red;
            }
            // Runs one frame of the death sequence each update while playershot holds.
            if (playershot == true)
            {
                killPlayer();
            }
            
        }
        /// <summary>
        /// Runs one frame of the death sequence; after 100 frames it respawns the player at the
        /// origin with one fewer life, and with none left it ends the game on the menu.
        /// </summary>
        void killPlayer()
        {
            playertimer++;
            playerspeed = 0f;
            // Spins 0.04 rad per update on each axis and rises 1 unit, so the wreck climbs about
            // 100 units before respawn.
            playerrot.X += 0.04f;
            playerpos.Y += 1f;
            playerrot.Z += 0.04f;
            playerrot.Y += 0.04f;
            // About 3.3 seconds after death the player returns.
            if (playertimer > 100)
            {
                playershot = false;
                playertimer = 0;
                playerlives--;
                // Clearing the missile makes Update launch a fresh one from a corner on the next
                // frame when the score is above 10000.
                missileFired = false;
                // Respawn is at the origin, not the new-game start of (-50, 0, -50).
                playerpos = new Vector3(0);
                playerrot = new Vector3(0);
                leftpos = 0;
                rightpos = 0;
                gridcolor = Color.Green;
                // Game over saves the high score only in memory here. It is written to disk on
                // deactivation and on exit.
                if (playerlives < 1)
                {
                    // Game over returns to the menu and keeps the high score in memory; score
                    // resets to zero for the next game.
                    mode = 0;
                    if (score > highScore)
                    {
                        highScore = score;
                    }
                    score = 0;
                    newGame = true;
                    
                }
                
            }
            
        }
        
        /// <summary>
        /// Sets the reticle from the aim ray, launches or moves the player's bullet, and resolves
        /// its hits on cubes and on the tank.
        /// </summary>
        void updateShots()
        {
            // Overrides the green set in LoadContent, so the reticle is drawn yellow during play.
            reticolor = Color.Yellow;
            retToshow = reticle;
            BoundingBox bbox;
            // Aim test uses a half-size 10 box around the tank, larger than the 5-unit box a
            // bullet must hit.
            BoundingBox tempbox = generateBBox(tankpos, 10f);
            Ray ray = CalculateCursorRay(projection, view);
            float? intersection;

            // Uses the view from the previous frame's UpdateCamera, as the camera updates later in
            // the frame.
            ray.Intersects(ref tempbox, out intersection);
            if (intersection.HasValue)
            {
                retToshow = reticleOnT;
            }
            // The bullet starts at head height with the player's current rotation and keeps that
            // heading.
            if (playerfired)
            {
               
                playerbulletpos = playerpos + avatarHeadOffset;
                playerbulletrot = playerrot;
                playerfired = false;
                fireshell.Play(volume, 0f, 0f);
            }
            // Travels 4 units per update for up to 100 updates, at most 400 units.
            if (playerbulletTimer > 0)
            {
                UpdatePosition(ref playerbulletpos, playerbulletrot, 4);
                playerbulletTimer--;
            }
            else
            {
                // Parking below ground keeps the spent bullet's box from triggering hits.
                playerbulletpos.Y = -15;
            }
            //check for collisions T1 bullet
            bbox = generateBBox(playerbulletpos, 1);
            // A cube hit ends the bullet with a white line-debris explosion at its position.
            for (int i = 0; i < numCubes; i++)
            {
                if (bbox.Intersects(sceneCubes[i].bbox))
                {
                    playersexplosion = true;
                    setupP_Explosion();

                    debrisCol = Color.White;
                    deboxes = true;
                    explode.Play(volume, 0.0f, 0.0f);
                    playerbulletTimer = 0;
                    playerbulletpos = playerpos;
                    playerbulletpos.Y = -15;
                }
            }
            // The bullet is checked against the tank's smaller 5-unit box, not its 10-unit
            // collision box, and only while the tank is not already hit and tumbling.
            if ((tankhit == false) && bbox.Intersects(tankbox))
            {
                // Marking the hit makes updateEnemy start the tumble and stop moving the tank's
                // boxes.
                tankhit = true;
                if ((trialgame == true) && (score >12000))
                {
                    shownag = true;
                }
                else
                {
                    shownag = false;
                }
                if (shownag == false)
                {
                    score += 1000;
                }
                // Tank kills get small yellow-green debris boxes.
                playersexplosion = true;
                setupP_Explosion();
                debrisCol = Color.YellowGreen;
                deboxes = false;
                //tanks get a bit smarter and harder to hit
                //give stupid player extra life
                if (score > extralife-1000)
                {
                    playerlives++;
                    extralife += 50000;
                    for (int lifes = 0; lifes < 3; lifes++)
                    {
                        buttonclick.Play(volume, 0.0f, 0.0f);
                    }
                }
                // Parks the bullet under the player so it cannot hit again.
                playerbulletTimer = 0;
                playerbulletpos = playerpos;
                playerbulletpos.Y = -15;
            }
        }
        /// <summary>
        /// Starts an explosion at the player's bullet position: each piece gets a random
        /// whole-number velocity from -5 to 4 per axis and a short stroke 0.3 above its start.
        /// </summary>
        void setupP_Explosion()
        {
            Random rndgen = new Random();
            for (int i = 0; i < numDebris; i++)
            {
                explosion[i].Spos = playerbulletpos;
                // E.g. draws of 7, 2 and 5 give an offset of (2, -3, 0), which becomes that
                // piece's velocity.
                explosion[i].Epos = explosion[i].Spos + new Vector3(rndgen.Next(10) - 5,
                                                                  rndgen.Next(10) - 5,
                                                                  rndgen.Next(10) - 5);
                explosion[i].ToDraw = true;
                // The random offset is turned into velocity before Epos is reset to a short
                // vertical stroke.
                explosion[i].VelVec = explosion[i].Epos - explosion[i].Spos;
                explosion[i].Epos = explosion[i].Spos + new Vector3(0, 0.3f, 0);
            }
        }

        private void createCube(BoundingBox bbox)
        {
            DebugShapeRenderer.AddBoundingBox(bbox, Color.Green);
        }
        /// <summary>
        /// Updates the tank's radar bearing, re-aims at the player on a timer, turns toward that
        /// bearing, fires when aligned, moves the shell, turns back from cubes, and runs the hit
        /// tumble and respawn.
        /// </summary>
        void updateEnemy()
        {

            //getangle to player
            Vector3 targetAngle = new Vector3(0);
            //working out the angle from player to Raider for the radar
            calcAngle(ref targetAngle, playerpos, tankpos);
            // E.g. player yaw 0 and tank bearing π/2 rotate the radar sprite by -π/2.
            radarAng = playerrot.Y - targetAngle.Y;
            // Above 9000 points the counter gains 2 per update, so re-aiming comes about every 40
            // updates instead of 80.
            tankturntimer++;
            if (score > 9000)
            {
                tankturntimer++;
            }
            // The bearing is fixed here until the next re-aim, so the tank turns toward where the
            // player was.
            if (tankturntimer > 80)
            {
                calcAngle(ref targAng, tankpos, playerpos);
                // Wrapping keeps the bearing in [-π, π] so the turn goes the short way for
                // headings in that range.
                targAng.Y = WrapAngle(targAng.Y);
                tankAim = Math.Abs(targAng.Y - tankrot.Y);
                if (tankAim > 0.01f) tankturning = true;
                // Restores forward motion if a cube bounce left the speed negative.
                if (tankspeed <0)tankspeed *= -1;
                tankturntimer = 0;
                
            }
            // Turns 0.02 rad per update plus the score-based extra rate toward the stored bearing.
            if (tankturning)
            {
                if (targAng.Y < tankrot.Y)
                {
                    tankrot.Y -= (0.02f + tankturnrate);
                }
                if (targAng.Y > tankrot.Y)
                {
                    tankrot.Y += (0.02f + tankturnrate);
                }
            }
            // Within 0.05 rad the tank counts as aimed: it stops turning and fires if no shell is
            // out.
            if (Math.Abs(targAng.Y - tankrot.Y) < 0.05f)
            {
                tankturning = false;
                #region bullet stuff
                // One shell at a time, starting at the tank with the tank's heading and 100
                // updates of life.
                if (tankfired == false)
                {
                    ttbulletrot = tankrot;
                    ttbulletpos = tankpos;
                    ttbulletTimer = 100;
                    tankfired = true;
                }
                #endregion
            }
            if (tankfired)
            {
                
                // Shell flies 4 units per update along the heading it was fired with.
                UpdatePosition(ref ttbulletpos, ttbulletrot, 4);
                if (ttbulletpos.Y < 0)
                {
                    tankfired = false;
                    ttbulletTimer = 0;
                    // Y 1000 parks the shell far above play so its stale box cannot meet the
                    // player.
                    ttbulletpos.Y = 1000;
                }
                // The box is recomputed only while a shell is flying. The last box stays in place
                // after that, so updatePlayer checks it only while a shell is flying.
                tbulletbox = generateBBox(ttbulletpos, 1);
                for(int i = 0;i < numCubes;i++)
                {
                    if (tbulletbox.Intersects(sceneCubes[i].bbox))
                    {
                        tankfired = false;
                        ttbulletTimer = 0;
                        ttbulletpos.Y = 1000;
                    }
                }
                // The timer ends the shell after about 100 updates if nothing else did.
                ttbulletTimer--;
                if (ttbulletTimer < 0)
                {
                    tankfired = false;
                    ttbulletpos.Y = 1000;
                }
            }
            //only move tank if it wont collide with cubes
            Vector3 npos = tankpos;
            // Probes 10 units ahead with a half-size 10 box; any cube there reverses the tank and
            // starts a turn.
            UpdatePosition(ref npos, tankrot, 10);
            BoundingBox nobb = generateBBox(npos,10);
            for(int i = 0; i < numCubes; i++)
            {
                // Each touching cube negates the speed again, so two cubes on one frame leave it
                // unchanged.
                if(nobb.Intersects(sceneCubes[i].bbox))
                {
                    tankspeed *= -1;
                    tankturning = true;
                }
            }
            // The hit boxes only follow a live tank; while tumbling they stay where the tank was
            // hit.
            if (!tankhit)
            {
                UpdatePosition(ref tankpos, tankrot, tankspeed);
                tankbox = generateBBox(tankpos, 5);
                tankcolbox = generateBBox(tankpos, 10);
            }
            // While hit the tank stops driving and spins as it rises.
            if (tankhit)
            {
                // Roll 1 gives tan(1) ≈ 1.56 of vertical motion with yaw 0, so after normalizing
                // the tank rises about 1.0 and moves about 0.65 along +Z each update.
                UpdatePosition(ref tankpos, new Vector3(0f, 0f, 1f), 1.2f);
                tankrot.X += 0.1f;
                tankrot.Z += 0.05f;
                tanktimer++;

            }
            // The sound plays on the first tumble update only.
            if ((tanktimer > 0)&& (tanktimer<2))
            {
                explode.Play(volume, 0f, 0f);
            }    
            // After 41 tumble updates, about 50 units up, the tank resets and respawns out of
            // view.
            if (tanktimer > 40)
            {
                tankhit = false;
                tankrot = new Vector3(0f);
                tanktimer = 0;
                tankturning = false;
                setupTank();
            }


            //end
        }
        /// <summary>
        /// Reads every touch point: touches on the sliders set the steering values, and a touch in
        /// the middle strip fires if no bullet is flying; then it turns and sets speed from the
        /// sliders.
        /// </summary>
        void handleInput()
        {
            Rectangle touchRec;
            TouchCollection touchcoll = TouchPanel.GetState();
            if (touchcoll.Count > 0)//if the screen detects a touch
            {
                for (int i = 0; i < touchcoll.Count; i++)
                {
                    TouchLocation touch = touchcoll[i];
                    // A 2 × 2 box around the touch point is tested against the screen areas.
                    touchRec = new Rectangle((int)touch.Position.X - 1, (int)touchcoll[i].Position.Y - 1, 2, 2);
                    if (touchRec.Intersects(lsliderRec))
                    {
                        // E.g. a touch at Y 100 gives -140 and one at Y 360 gives 120.
                        leftpos = touchcoll[i].Position.Y - 240;
                    }
                    if (touchRec.Intersects(rslideRec))
                    {
                        rightpos = touchcoll[i].Position.Y - 240;
                    }
                    if (touchRec.Intersects(playscreen))
                    {

                        // Holding a finger refires as soon as the previous bullet's 100 updates
                        // run out.
                        if (playerbulletTimer < 1)
                        {
                            playerfired = true;
                            playerbulletTimer = 100;
                        }
                    }
                }
            }


            // Steering and speed stay frozen while dying.
            if (playershot == false)
            {
                // The two sliders turn in opposite senses: left at the top (-240) alone gives
                // about -0.033 rad per update, and both at the top cancel out.
                playerrot.Y -= (MathHelper.ToRadians(rightpos) / 128);
                playerrot.Y += (MathHelper.ToRadians(leftpos) / 128);
                
                // Speed changes only when both sliders are past ±1 on the same side, otherwise the
                // last speed holds; both at the top give 4 forward, both at Y 360 give -2.
                if ((leftpos > 1) && (rightpos > 1))
                {
                    playerspeed = -2 * ((leftpos / 240) + (rightpos / 240));
                }
                if ((leftpos < -1) && (rightpos < -1))
                {
                    playerspeed = -2 * ((leftpos / 240) + (rightpos / 240));
                }
            }
            playoldrot = playerrot;

        }

        /// <summary>
        /// Returns to the menu on Back; used by both the instructions and the credits screens.
        /// </summary>
        private void handleinstucts()
        {
            GamePadState pad = GamePad.GetState(PlayerIndex.One);

            if ((pad.Buttons.Back == ButtonState.Pressed))
            {
                buttonclick.Play(volume, 0.0f, 0.0f);
                mode = 0;
            }
        }

        /// <summary>
        /// Options screen: Back returns to the menu, and a fresh tap on either half of the volume
        /// image moves the volume by 0.1 and plays a click at the new level.
        /// </summary>
        private void handleoptions()
        {
            Rectangle touchRec;
            GamePadState pad = GamePad.GetState(PlayerIndex.One);

            if ((pad.Buttons.Back == ButtonState.Pressed))
            {
                buttonclick.Play(volume, 0.0f, 0.0f);
                mode = 0;
            }

            TouchCollection touchcoll = TouchPanel.GetState();
            // Releasing every finger re-arms the volume buttons.
            if (touchcoll.Count < 1)
            {
                menuchange = true;
            }
            if (touchcoll.Count > 0)//if the screen detects a touch
            {

                // Only the first touch point is read.
                TouchLocation touch = touchcoll[0];
                touchRec = new Rectangle((int)touch.Position.X - 1, (int)touchcoll[0].Position.Y - 1, 2, 2);
                // Ten steps from 1 reach about zero; any small negative float result is clamped to
                // 0.
                if ((touchRec.Intersects(quieter)) && (menuchange == true))
                {
                    volume -= 0.1f;
                    if (volume < 0f)
                    {
                        volume = 0f;
                    }
                    // The click plays at the new volume so the change can be heard.
                    buttonclick.Play(volume, 0.0f, 0.0f);
                    menuchange = false;
                }
                if (touchRec.Intersects(louder) && (menuchange == true))
                {
                    volume += 0.1f;
                    if (volume > 1f)
                    {
                        volume = 1f;
                    }
                    buttonclick.Play(volume, 0.0f, 0.0f);
                    menuchange = false;
                }
                volume *= 1.0f;
            }

        }

        /// <summary>
        /// Menu input from the first touch point: starts, resumes, or opens the instructions,
        /// options, credits or marketplace screens.
        /// </summary>
        private void handlestartInp()
        {
            Rectangle touchRec;

            TouchCollection touchcoll = TouchPanel.GetState();
            // No touch re-arms the gated buttons.
            if (touchcoll.Count < 1)
            {
                menuchange = true;
            }
            if (touchcoll.Count > 0)//if the screen detects a touch
            {

                // Buttons are tested in order, so a touch in several rectangles sets mode from the
                // last match.
                TouchLocation touch = touchcoll[0];
                touchRec = new Rectangle((int)touch.Position.X - 1, (int)touchcoll[0].Position.Y - 1, 2, 2);
                // New game and resume are not gated by menuchange, so they act on every frame the
                // finger stays on the button.
                if (touchRec.Intersects(newbutt))
                {
                    buttonclick.Play(volume, 0.0f, 0.0f);
                    // Fresh game: setupGame resets the player, score and tank, and the slider
                    // values are cleared so the tank starts still.
                    setupGame();
                    
                    leftpos = 0;
                    rightpos = 0;
                    mode = 1;
                }
                if ((touchRec.Intersects(insbutt) && (menuchange == true)))
                {
                    buttonclick.Play(volume, 0.0f, 0.0f);
                    mode = 2;
                    menuchange = false;
                }

                // Resume only acts while a paused game exists, matching when Draw shows its
                // button.
                if ((newGame == false) && (touchRec.Intersects(unpause)))
                {
                    buttonclick.Play(volume, 0.0f, 0.0f);
                    mode = 1;

                }
                // The buy button is active only in a trial, matching when Draw shows it.
                if ((trialgame == true)&&(touchRec.Intersects(buybutt)))
                {
                    buttonclick.Play(volume, 0.0f, 0.0f);
                    mode = 3;
                }
                if (touchRec.Intersects(optsbutt) && (menuchange == true))
                {
                    buttonclick.Play(volume, 0.0f, 0.0f);
                    mode = 4;
                    menuchange = false;
                }
                if (touchRec.Intersects(creditbutt) && (menuchange == true))
                {
                    buttonclick.Play(volume, 0.0f, 0.0f);
                    mode = 5;
                    menuchange = false;
                }
            }
        }


        /// <summary>
        /// Places a first-person camera at the player's head looking one unit along the player's
        /// rotated forward, then rebuilds the frustum used for tank spawns.
        /// </summary>
        private void UpdateCamera()
        {
            //Add Rotation To The Cameras Position Based On The Avatars Rotation
            Vector3 playerheadpos = playerpos + avatarHeadOffset;
            // Reset each call so the rotation is applied to +Z, not added to the previous result.
            cameraReference = new Vector3(0, 0, 1);
            Matrix rotationMatrix = Matrix.CreateFromYawPitchRoll(playerrot.Y,
                                                                  playerrot.X,
                                                                  playerrot.Z);
            // The same yaw, pitch and roll as drawModel, so a dying player's view tumbles with the
            // spin.
            Vector3 transformedReference = Vector3.Transform(cameraReference, rotationMatrix);
            // Calculates The Position And Look At Target Of The Camera Relative To The Player
            cameraLookat = playerheadpos + transformedReference;

            // Up stays +Y even when the player rolls.
            view = Matrix.CreateLookAt(playerheadpos, cameraLookat, new Vector3(0, 1, 0));

            // Uses the projection from the previous update, which has the same settings.
            frusto = new BoundingFrustum(view * projection);
        }

        #region movement
        /// <summary>
        /// Moves a position by speed along the yaw heading: yaw 0 is +Z and yaw π/2 is +X. Vertical
        /// motion comes from tan of the roll angle, and pitch is ignored.
        /// </summary>
        void UpdatePosition(ref Vector3 position, Vector3 angles, float speed)
        {
            Vector3 motion = new Vector3();
            // Sine for X and cosine for Z match calcAngle, so a bearing from calcAngle used as yaw
            // points at its target.
            motion.X += (float)Math.Sin(angles.Y);
            motion.Y += (float)Math.Tan(angles.Z);//nothing
            motion.Z += (float)Math.Cos(angles.Y);
            // Normalizing makes speed the full distance moved, including any vertical part.
            motion.Normalize();
            position = position + (motion * speed);
        }

        /// <summary>
        /// Same as UpdatePosition but with altitude from pitch: negative X pitch moves up.
        /// </summary>
        void UpdatePosition3D(ref Vector3 position, Vector3 angles, float speed)
        {
            Vector3 motion = new Vector3();
            motion.X += (float)Math.Sin(angles.Y);
            // E.g. X = -0.3 gives tan ≈ -0.31, so 0.31 of upward motion before normalizing.
            motion.Y -= (float)Math.Tan(angles.X);
            motion.Z += (float)Math.Cos(angles.Y);
            motion.Normalize();
            position = position + (motion * speed);
        }
        #endregion
        /// <summary>
        /// Brings an angle into [-π, π] by whole turns; e.g. 4 becomes about -2.28.
        /// </summary>
        private static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }
        /// <summary>
        /// Builds an axis-aligned cube reaching boxlenght in every direction: (10, 9, 0) with 5
        /// gives (5, 4, -5) to (15, 14, 5).
        /// </summary>
        private BoundingBox generateBBox(Vector3 newpos, float boxlenght)
        {
            BoundingBox bb;
            Vector3 vMin = new Vector3();
            Vector3 vMax = new Vector3();
            vMin.X = newpos.X - boxlenght;
            vMin.Y = newpos.Y - boxlenght;
            vMin.Z = newpos.Z - boxlenght;

            vMax.X = newpos.X + boxlenght;
            vMax.Y = newpos.Y + boxlenght;
            vMax.Z = newpos.Z + boxlenght;
            bb = new BoundingBox(vMin, vMax);
            return bb;
        }


        /// <summary>
        /// Builds a box whose full size is boxsize, half on each side of the centre.
        /// </summary>
        private BoundingBox generateBBox3(Vector3 newpos, Vector3 boxsize)
        {
            BoundingBox bb;
            Vector3 vMin = new Vector3();
            Vector3 vMax = new Vector3();
            vMin.X = newpos.X - boxsize.X * 0.5f;
            vMin.Y = newpos.Y - boxsize.Y * 0.5f;
            vMin.Z = newpos.Z - boxsize.Z * 0.5f;

            vMax.X = newpos.X + boxsize.X *0.5f;
            vMax.Y = newpos.Y + boxsize.Y*0.5f;
            vMax.Z = newpos.Z + boxsize.Z*0.5f;
            bb = new BoundingBox(vMin, vMax);
            return bb;
        }

        /// <summary>
        /// Reports whether a box with these half-sizes hits any cube or sits on or below the
        /// ground; the position is passed by ref but left unchanged.
        /// </summary>
        private bool collisionCheck(ref Vector3 newpos,Vector3 boxlength)
        {
            bool incollision = false;
            BoundingBox nbb;
            Vector3 vMin = new Vector3();
            Vector3 vMax = new Vector3();
            vMin.X = newpos.X - boxlength.X;
            vMin.Y = newpos.Y - boxlength.Y;
            vMin.Z = newpos.Z - boxlength.Z;

            vMax.X = newpos.X + boxlength.X;
            vMax.Y = newpos.Y + boxlength.Y;
            vMax.Z = newpos.Z + boxlength.Z;
            nbb = new BoundingBox(vMin, vMax);
            for (int i = 0; i < numCubes; i++)
            {
                if (nbb.Intersects(sceneCubes[i].bbox))
                {
                    incollision = true;
                }
            }
            // Any point with Y at or below 0 counts as a collision.
            if (newpos.Y <= 0)
            {
                incollision = true;
            }
            return incollision;
        }
        
        /// <summary>
        /// Builds a world-space ray through the screen point in position, the screen centre, by
        /// unprojecting it at the near (0) and far (1) depth planes.
        /// </summary>
        public Ray CalculateCursorRay(Matrix projectionMatrix, Matrix viewMatrix)
        {
            // create 2 positions in screenspace using the cursor position. 0 is as
            // close as possible to the camera, 1 is as far away as possible.
            Vector3 nearsource = new Vector3(position, 0f);
            Vector3 farsource = new Vector3(position, 1f);

            // use Viewport.Unproject to tell what those two screen space positions
            // would be in world space. we'll need the projection matrix and view
            // matrix. We also need a world matrix, which can just be identity.
            Vector3 nearPoint = this.GraphicsDevice.Viewport.Unproject(nearsource,
                projectionMatrix, viewMatrix, Matrix.Identity);

            Vector3 farPoint = this.GraphicsDevice.Viewport.Unproject(farsource,
                projectionMatrix, viewMatrix, Matrix.Identity);
            // find the direction vector that goes from the nearPoint to the farPoint
            // and normalize it….
            Vector3 direction = farPoint - nearPoint;
            // Normalizing gives the ray a unit direction, so the distance reported by Intersects
            // is in world units.
            direction.Normalize();

            // and then create a new ray using nearPoint as the source.
            return new Ray(nearPoint, direction);
        }

        /// <summary>
        /// Sets only angle.Y: the bearing from gun toward target, in (0, 2π], in the convention
        /// UpdatePosition uses. Adding π to atan2 of gun minus target flips it to point at the
        /// target; e.g. gun at the origin and target at (0, 0, 10) give atan2(0, -10) = π, so 2π, a
        /// heading of +Z.
        /// </summary>
        private void calcAngle(ref Vector3 angle, Vector3 gun, Vector3 target)
        {
            float diffX = gun.X - target.X;
            float diffZ = gun.Z - target.Z;
            // X and Z of the passed vector are left as they were.
            angle.Y = MathHelper.Pi + (float)Math.Atan2(diffX, diffZ);

        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {

            // Each screen draws from a cleared black frame.
            GraphicsDevice.Clear(Color.Black);

            // SpriteBatch changes these device states, so opaque blending, culling, depth testing
            // and wrap sampling are restored before any 3D drawing.
            GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            // Mode 3 has no case and shows only the cleared frame for its single update.
            switch (mode)
            {
                case 0:
                    Rectangle destination = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width,
                                                               graphics.GraphicsDevice.Viewport.Height);
                    spriteBatch.Begin();
                    spriteBatch.Draw(splashscreen, destination, Color.White);
                    // The title image fills the full width less 30 pixels and the top quarter of
                    // the screen less 10.
                    destination = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width - 30, (graphics.GraphicsDevice.Viewport.Height / 4) - 10);
                    spriteBatch.Draw(cyberT, destination, Color.White);
                    spriteBatch.Draw(genebutt, newbutt, Color.White);
                    spriteBatch.DrawString(gameFont, "new game", new Vector2(newbutt.X + 20, newbutt.Y + 20), Color.RoyalBlue);
                    spriteBatch.Draw(genebutt, optsbutt, Color.White);
                    spriteBatch.DrawString(gameFont, "options", new Vector2(optsbutt.X + 30, optsbutt.Y + 20), Color.White);
                    spriteBatch.DrawString(gameFont, "high score " + highScore, new Vector2(320, 150), Color.White);
                    spriteBatch.Draw(genebutt, insbutt, Color.White);
                    spriteBatch.DrawString(gameFont, "instructions", new Vector2(insbutt.X + 10, insbutt.Y + 20), Color.RoyalBlue);
                    spriteBatch.Draw(genebutt, creditbutt, Color.White);
                    spriteBatch.DrawString(gameFont, "credits", new Vector2(creditbutt.X + 30, creditbutt.Y + 20), Color.White);
                    // Resume appears only for a paused game and buy only in a trial, matching the
                    // input rules.
                    if (newGame == false)
                    {
                        spriteBatch.Draw(genebutt, unpause, Color.White);
                        spriteBatch.DrawString(gameFont, "resume", new Vector2(unpause.X + 30, unpause.Y + 20), Color.White);
                    }
                    if (trialgame == true)
                    {
                        spriteBatch.Draw(genebutt, buybutt, Color.White);
                        spriteBatch.DrawString(gameFont, "buy game", new Vector2(buybutt.X + 20, buybutt.Y + 20), Color.Red);
                    }
                    spriteBatch.End();

                    break;
                case 1:
                    {
                        // The grid, cubes and DebugShapeRenderer output go first, then the models,
                        // then the 2D overlay on top.
                        drawGrid();
                        drawCubes();
                        DebugShapeRenderer.Draw(gameTime, view, projection);

                        // The tank is drawn in every state, including its tumble.
                        drawModel(tank, tankpos, tankrot, tankscale);
                        drawModel(ufo, ufopos, uforot, new Vector3(3, 3, 3));

                        if (missileFired == true)
                        {
                            drawModel(missile, missilpos, missilerot, scale);
                        }
                        drawShots();
                        if (playersexplosion)
                        {
                            drawExplo();
                        }

                        // The overlay uses default SpriteBatch states, which are replaced again at
                        // the start of the next Draw.
                        spriteBatch.Begin();
                        drawSliders();
                        spriteBatch.DrawString(gameFont, "score " + score, new Vector2(200, 20), Color.Green);
                        spriteBatch.DrawString(gameFont, " lives " + playerlives, new Vector2(500, 20), Color.Green);
                        // The nag text appears only with shownag set and a score over 12000, where
                        // a trial game stops scoring.
                        if ((shownag == true) && (score > 12000))
                        {
                            spriteBatch.DrawString(gameFont, "buy game to keep scoring", new Vector2(220, 200), Color.Yellow);
                        }
                        spriteBatch.End();
                    }
                    break;
                case 2:
                    Rectangle destination1 = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width,
                                                               graphics.GraphicsDevice.Viewport.Height);
                    spriteBatch.Begin();
                    spriteBatch.Draw(instructs, destination1, Color.White);
                    // The instructions radar uses whatever radarAng was left from the last play
                    // frame.
                    spriteBatch.Draw(radar, radarPos, null, Color.Yellow, radarAng, new Vector2(32, 32), 1, SpriteEffects.None, 0);
                    spriteBatch.Draw(radfrust, radfruspos, Color.Yellow);
                    spriteBatch.DrawString(gameFont, "use radar to locate enemy", new Vector2(240, 5), Color.Yellow);
                    spriteBatch.DrawString(gameFont, "slide fingers on arrows to steer and move", new Vector2(120, 150), Color.Yellow);
                    spriteBatch.DrawString(gameFont, "tap anywhere else to fire", new Vector2(250, 300), Color.Yellow);
                    spriteBatch.DrawString(gameFont, "back button to pause", new Vector2(270, 350), Color.Yellow);
                    spriteBatch.End();

                    break;
                case 4:

                    Rectangle destination2 = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width,
                                                               graphics.GraphicsDevice.Viewport.Height);
                    spriteBatch.Begin();
                    spriteBatch.Draw(instructs, destination2, Color.White);
                    spriteBatch.DrawString(gameFont, "options", new Vector2(350, 30), Color.CornflowerBlue);
                    spriteBatch.Draw(speaker, speakrec, Color.White);
                    spriteBatch.Draw(volcontrol, volconrec, Color.White);
                    // The volume shows to one decimal place, e.g. 0.7.
                    spriteBatch.DrawString(gameFont, "Vol  "+volume.ToString("0.#"), new Vector2(volconrec.X +volcontrol.Width + 30, volconrec.Y + 40), Color.CornflowerBlue);

                    spriteBatch.End();

                    break;
                case 5:

                    Rectangle destination3 = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width,
                                                               graphics.GraphicsDevice.Viewport.Height);
                    spriteBatch.Begin();
                    spriteBatch.Draw(instructs, destination3, Color.White);
                    spriteBatch.DrawString(gameFont, "credits", new Vector2(350, 30), Color.Blue);
                    spriteBatch.DrawString(gameFont, "a lanletec production", new Vector2(80, 70), Color.CornflowerBlue);
                    spriteBatch.DrawString(gameFont, "developed by", new Vector2(80, 100), Color.Blue);
                    spriteBatch.DrawString(gameFont, "dana holloway", new Vector2(80, 140), Color.CornflowerBlue);
                    spriteBatch.DrawString(gameFont, "tech support @", new Vector2(80, 280), Color.Blue);
                    spriteBatch.DrawString(gameFont, "support.example/games/", new Vector2(80, 320), Color.CornflowerBlue);
                    spriteBatch.DrawString(gameFont, "version", new Vector2(80, 360), Color.Blue);
                    spriteBatch.DrawString(gameFont, "1.0", new Vector2(80, 400), Color.CornflowerBlue);
                    spriteBatch.End();

                    break;
            }
            base.Draw(gameTime);

        }



        #region drawing
        /// <summary>
        /// Draws each debris piece as a line from Spos to Epos or as a box of half-size 0.5 in
        /// debrisCol, chosen by deboxes.
        /// </summary>
        private void drawExplo()
        {
            for (int i = 0; i < numDebris; i++)
            {
                // Every piece is drawn while the animation runs, including ones bouncing below
                // ground.
                if (deboxes)
                {
                    DebugShapeRenderer.AddLine(explosion[i].Spos, explosion[i].Epos, Color.White);
                }
                else
                {
                    BoundingBox ubox = generateBBox(explosion[i].Spos, 0.5f);
                    DebugShapeRenderer.AddBoundingBox(ubox, debrisCol);
                }
            }

        }
        /// <summary>
        /// Draws every cube as a gray box from its bbox, so the saucer's shrinking shows directly.
        /// </summary>
        private void drawCubes()
        {
            for (int i = 0; i < numCubes; i++)
            {
                DebugShapeRenderer.AddBoundingBox(sceneCubes[i].bbox, Color.Gray);
            }

        }
        /// <summary>
        /// Draws the player's bullet while its timer is above 1 and the tank's shell while it is
        /// flying.
        /// </summary>
        private void drawShots()
        {
           
 
            // The bullet is hidden on its last update, when the timer is 1.
            if (playerbulletTimer > 1)
            {
                drawModel(bullet, playerbulletpos, playerbulletrot, scale);
            }

            if (tankfired == true)
            {

                
                drawModel(bullet, ttbulletpos, ttbulletrot, scale);
            }

        }
        /// <summary>
        /// Draws the ground grid: lines every 100 units from -2000 to 2000, 41 each way, in
        /// gridcolor so it turns red while the player dies.
        /// </summary>
        private void drawGrid()
        {
            //draw grid
            for (int i = -2000; i < 2001; i+=100)
            {
                DebugShapeRenderer.AddLine(new Vector3(i, 0, -2000), new Vector3(i, 0, 2000), gridcolor);
                DebugShapeRenderer.AddLine(new Vector3(-2000, 0, i), new Vector3(2000, 0, i), gridcolor);
            }
        }
        /// <summary>
        /// Draws the HUD sprites: both sliders, the reticle, and the radar with its frustum wedge,
        /// all rotated about the radar point.
        /// </summary>
        void drawSliders()
        {
            spriteBatch.Draw(slider, leftslidepos, Color.White);
            spriteBatch.Draw(slider, rightslidepos, Color.White);
            spriteBatch.Draw(retToshow, reticlepos, reticolor);
            spriteBatch.Draw(radar, radarPos, null, Color.Yellow, radarAng, new Vector2(32, 32), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(radfrust, radfruspos, Color.Yellow);
            // The missile's pointer is drawn red and slightly smaller over the tank's pointer.
            if (missileFired == true)
            {
                spriteBatch.Draw(radar, radarPos, null, Color.Red, radarMissAng, new Vector2(32, 32), 0.9f, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Draws a model at a position, rotation and scale with fixed lighting, using the current
        /// view and projection.
        /// </summary>
        void drawModel(Model mod, Vector3 modpos, Vector3 modrot,Vector3 scale)
        {
            // Bone transforms place each mesh within the model before the model's own scale,
            // rotation and position apply.
            Matrix[] transforms = new Matrix[mod.Bones.Count];
            mod.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh modMesh in mod.Meshes)
            {
                // Each mesh effect must be a BasicEffect, as the foreach casts every effect to
                // that type.
                foreach (BasicEffect effect in modMesh.Effects)
                {
                    // Order is scale, then bone, then yaw-pitch-roll, then translation, so the
                    // model turns about its own origin before moving into place.
                    effect.World = Matrix.CreateScale(scale) * transforms[modMesh.ParentBone.Index] * Matrix.CreateFromYawPitchRoll(modrot.Y, modrot.X, modrot.Z) * Matrix.CreateTranslation(modpos);
                    effect.Projection = projection;
                    effect.View = view;
                    effect.Alpha = 1.0f;
                    effect.DiffuseColor = new Vector3(0.75f, 0.75f, 0.75f);
                    effect.SpecularColor = new Vector3(0.25f, 0.25f, 0.25f);
                    effect.SpecularPower = 0.1f;
                    effect.AmbientLightColor = new Vector3(0.75f, 0.75f, 0.75f);
                    effect.LightingEnabled = true;
                }
                modMesh.Draw();
            }
        }
        #endregion
    }

}
