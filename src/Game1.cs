/*
 * Runs a single-screen maze game in which a green circle is steered to a blue goal past walls,
 * moving lines, blinking lines, flipping boxes and ghosts, across five worlds of twenty levels,
 * with a level-select tour, a timed run per world, how-to pages and scrolling credits. Update
 * reads pad or keyboard input to move the circle, advances the frame counters that animate
 * hazards, and runs the trial clock. Draw picks a screen from the gametype string and the gamemode
 * number, and each hazard method both draws itself and tests the circle against it inside the
 * sprite batch. A hit calls resetcircle, which sends the circle home, zeroes every hazard offset
 * and starts a short rumble, while reaching a goal advances gamemode. Unlock progress and best
 * times are kept as small text files in a storage container, read and written synchronously
 * through the Guide storage selector.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
#endregion

namespace WindowsGame1
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// greencircle is the player's token and bluecircle the goal; both are drawn as 30x30
        /// squares, centred on the logical point for the player and for endpoint's X,Y, but from
        /// the top-left corner for the fleeing goal.
        /// </summary>
        Texture2D greencircle;
        Texture2D bluecircle;
        /// <summary>
        /// Line textures come in h/v pairs: red for the fixed walls of hline and vline, green for
        /// the clock-driven lines, white for the lines driven by player movement, and blue with
        /// white-dash for the blinking lines.
        /// </summary>
        Texture2D redlineh;
        Texture2D redlinev;
        Texture2D whitelineh;
        Texture2D whitelinev;
        Texture2D greenlineh;
        Texture2D greenlinev;
        Texture2D bluelineh;
        Texture2D bluelinev;
        Texture2D whitedashlineh;
        Texture2D whitedashlinev;
        /// <summary>
        /// tripping fills each trippybox rectangle, lvlcomplete is the backdrop of the time trial
        /// menu, and splain1 to splain3 are drawn as the three how-to pages.
        /// </summary>
        Texture2D tripping;
        Texture2D lvlcomplete;
        Texture2D pausescreen;
        Texture2D failscreen;
        Texture2D border;
        Texture2D splain1;
        Texture2D splain2;
        Texture2D splain3;
        Texture2D yellowlock;
        Texture2D lvlbox;
        Texture2D selectedlvlbox;
        /// <summary>
        /// ghost is drawn for the chasing and static ghosts, greenghost for the ghost that follows
        /// waypoints.
        /// </summary>
        Texture2D ghost;
        Texture2D greenghost;
        Texture2D mainmenuscreen;
        Texture2D worldtourscreen;
        
        //general variables
        float greencircleX = 15;
        /// <summary>
        /// With greencircleX above, the centre of the player's circle in the 800x600 logical frame;
        /// every collision test treats the circle as a box reaching 15 pixels either way from this
        /// point.
        /// </summary>
        float greencircleY = 15;
        int endscene = 20;
        /// <summary>
        /// gamemode carries several meanings: 0-19 is the level index within the current world
        /// while playing, 20 means no level is running (menus, credits, success screens), 100-102
        /// are the how-to pages, 222 is the time trial failure screen and -1 tells Draw to start a
        /// trial run.
        /// </summary>
        int gamemode = 20;
        /// <summary>
        /// Frames of rumble left; resetcircle sets it to 20 and Update turns the motors off when it
        /// reaches 0.
        /// </summary>
        int vibrationcount = 20;
        /// <summary>
        /// Column (x) and row (y) of the cursor on the 10x10 world tour grid, each wrapped to 0-9.
        /// </summary>
        int selectorpositionx = 0;
        int selectorpositiony = 0;
        /// <summary>
        /// Cycles 0, 1, 2 once per playing frame in Update and picks which of three looks a live
        /// blinking line is drawn with.
        /// </summary>
        int electric = 0;
        /// <summary>
        /// Highest level number the player may start from the world tour grid, counted across
        /// worlds so world w level n is (w-1)*20+n; 101 is written after the last world, and
        /// lvlunlock/20 is the highest world offered in time trial.
        /// </summary>
        int lvlunlock=1;
        /// <summary>
        /// Index into waypoints of the target WayPointGhost is heading for; resetcircle zeroes it.
        /// </summary>
        int currentwaypoint;
        /// <summary>
        /// World tour fail count shown on the HUD; zeroed when a level is picked from the grid.
        /// </summary>
        int fails = 0;
        /// <summary>
        /// Targets for WayPointGhost; the level code rewrites the first few entries every frame
        /// before the call, and only the first numofwaypoints entries are visited.
        /// </summary>
        Vector2[] waypoints = new Vector2[25];

        //AI and credit variables
        float AImove;
        /// <summary>
        /// Y position of the first credits line; it drops by one each credits frame and goes back
        /// to 605, just below the 600-pixel frame, when the credits goal is reached.
        /// </summary>
        int creditmove = 605;
        /// <summary>
        /// Offsets of the first chasing ghost from the spawn point its level passes to ClockGhost;
        /// resetcircle zeroes them, which puts the ghost back on its spawn.
        /// </summary>
        int ghostx;
        int ghosty;
        /// <summary>
        /// Offsets of the waypoint ghost from its spawn point, kept and reset the same way.
        /// </summary>
        int wayghostx;
        int wayghosty;
        /// <summary>
        /// Offsets for ClockGhost2, kept apart from ghostx and ghosty so one level can run two
        /// chasers.
        /// </summary>
        int twoghostx;
        int twoghosty;
        /// <summary>
        /// Offsets of the fleeing goal from its start point, shared by fleeingendpoint and
        /// fleeingendpointunbound.
        /// </summary>
        int fleeingendpointx;
        int fleeingendpointy;
        /// <summary>
        /// Decides whether each movement step raises or lowers AImove, the float that positions
        /// every white line; AIvline and AIhline set it to '+' at their low limit and '-' at their
        /// high one, and any other value, the default included, counts down.
        /// </summary>
        char AIdirection;
        /// <summary>
        /// Direction clockmove counts in; Clockvline and Clockhline flip it at their limits.
        /// </summary>
        char clockmovedirection = '+';
        /// <summary>
        /// Elapsed real time since gameclockoffset, recomputed each Update; it is the trial time
        /// and the phase of the blinking lines.
        /// </summary>
        TimeSpan gameclock;
        /// <summary>
        /// Real time at which the current trial run began, pushed later by the length of each
        /// pause.
        /// </summary>
        TimeSpan gameclockoffset;
        /// <summary>
        /// Trial time captured when a world's last goal is reached, used by the high score check
        /// and the success screen.
        /// </summary>
        TimeSpan compare;
        /// <summary>
        /// Real times at which a pause began and ended; their difference is added to
        /// gameclockoffset on unpause.
        /// </summary>
        TimeSpan pausestart;
        TimeSpan pauseend;
        TimeSpan randomtime;
        string gameclocktext = "0 : 0";
        /// <summary>
        /// Frame counter that positions every green line; Update steps it by one in
        /// clockmovedirection while a level runs, and resetcircle zeroes it.
        /// </summary>
        int clockmove;
        /// <summary>
        /// Best time for the selected world as minutes and seconds read from that world's file; set
        /// to 99 and 99 when the world has no file.
        /// </summary>
        int highscoremins;
        string[] credits = new string[104];
        

        /// <summary>
        /// Latch for the four-button best-time reset on the trial menu.
        /// </summary>
        bool keyspressed = false;
        /// <summary>
        /// True once the trial menu has read the selected world's best time; it stops that read
        /// repeating every frame, and highscores compares and saves only while it is set.
        /// </summary>
        bool repeat = false;
        /// <summary>
        /// True while a world tour or trial level is paused; Update then skips movement and Draw
        /// lays the pause screen over the level.
        /// </summary>
        bool pausemode = false;
        /// <summary>
        /// Start latch for the pause toggle, cleared only when Start is released, so a held button
        /// toggles once.
        /// </summary>
        bool pausekeyspressed = false;
        /// <summary>
        /// lpadpressed and the flags below are edge latches: each is set when its D-pad direction,
        /// stick direction or A is first seen held, the action runs once, and the flag clears on
        /// release; the stick flags use a 0.5 deflection threshold.
        /// </summary>
        bool lpadpressed = false;

        bool abuttonpressed = false;
        bool upressed = false;
        bool dpressed = false;
        bool lpressed = false;
        bool rpressed = false;
        bool upadpressed = false;
        bool dpadpressed = false;
        bool rpadpressed = false;
        /// <summary>
        /// Current world, 1-5; it also picks the trial world, its best-time file and its song.
        /// </summary>
        int world = 1;
        /// <summary>
        /// Frames during which Start cannot pause and resetcircle counts no fail; Update counts it
        /// down only while a level is running unpaused or the credits play.
        /// </summary>
        int pausedelay = 0;
        int highscoresecs = 0;
        /// <summary>
        /// Highlighted item, shared by the main menu (0-4) and the trial menu (0-2); each menu
        /// wraps it to its own range, so entering the trial menu with 3 or 4 sends it to 0.
        /// </summary>
        int menupos = 0;
        /// <summary>
        /// Screen state, always compared as a string; the values this code assigns are control
        /// screen, main menu, world tour, time trial, credits, time trial success and world tour
        /// success.
        /// </summary>
        string gametype = "control screen";
        SoundEffect winnoise;
        SoundEffect pausenoise;
        Song toursong;
        Song titlesong;
        Song creditsong;
        /// <summary>
        /// Indexed by world number 1-5; slot 0 is not loaded.
        /// </summary>
        Song[] worldsong = new Song[6];
        int currentsong = 1;
        bool songchanging = false;
        /// <summary>
        /// Set after the startup attempt to read saved progress, whether or not a device was
        /// chosen, so that read runs at most once.
        /// </summary>
        bool loadedprogress = false;
        /// <summary>
        /// Message line drawn at the bottom of every frame; hazards write what hit the player,
        /// menus write hints, and the main menu clears it.
        /// </summary>
        string dialoguetext = " ";
        /// <summary>
        /// Name used in messages; stays "you" until the control screen finds a signed-in gamer on
        /// the chosen pad.
        /// </summary>
        string gamer = "you";
        /// <summary>
        /// Pad whose input is read; the control screen sets it to whichever of the four pads
        /// pressed Start.
        /// </summary>
        PlayerIndex player = PlayerIndex.One;

        /// <summary>
        /// Transforms handed to SpriteBatch.Begin; combomatrix is the one in use, and trippybox and
        /// endpoint swap it between the plain and the flipped product.
        /// </summary>
        Matrix zoommatrix;
        Matrix locationmatrix;
        Matrix flipmatrix;
        Matrix combomatrix;
        

        public Game1()
            : base()
        {
            // Guide and SignedInGamer, used below for storage selection, gamertags and the
            // marketplace, need this component registered with the game.
            Components.Add(new GamerServicesComponent(this));
            graphics = new GraphicsDeviceManager(this);
            // The game is laid out for XNA's default 800x600 back buffer.
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            //Credits
            credits[0] = "D.O.T.S";
            // Entries are drawn in index order at creditmove + 30*index, so blank and all-space
            // entries make the gaps between sections.
            credits[1] = "                                   ";
            credits[2] = "Game Concept-          Jordan Pike";
            credits[3] = "Lead Programmer-       Jordan Pike";
            credits[4] = "------------Level Design-----------";
            credits[5] = "Jordan Pike";
            credits[6] = "Dana Moss";
            credits[7] = "Erin Lowe";
            credits[8] = "Casey Hart";
            credits[9] = "------------Game Testers-----------";
            credits[10] = "Robin Pike";
            credits[11] = "Lee Pike";
            credits[12] = "Sam Pike";
            credits[13] = "Morgan Vale";
            credits[14] = "Dana Moss";
            credits[15] = "Erin Lowe";
            credits[16] = "Chris Ford";
            credits[17] = "Pat Reed";
            credits[18] = "Kim Shaw";
            credits[19] = "Casey Hart";
            credits[20] = "Jamie Cole";
            credits[21] = "Riley Stone";
            credits[22] = "Avery Lane";
            credits[23] = "Quinn Marsh";
            credits[24] = "Reese Marsh";
            credits[25] = "-----------------------------------";
            credits[26] = "Idiot-Proofer         Quinn Marsh";
            credits[27] = "Dubber of Toast       Noodles";
            credits[28] = "Set Design            Ned Brook";
            credits[29] = "Caterer               Ned Brook";
            credits[30] = "Costumes              Ned Brook";
            credits[31] = "Screenwriter          Ned Brook";
            credits[32] = "Assistant Director    Ned Brook";
            credits[33] = "Assistant Manager     Ned Brook";
            credits[34] = "Caddy                 Ned Brook";
            credits[35] = "Pyrotechnics          Ned Brook";
            credits[36] = "Studmuffin            Ned Brook";
            credits[37] = "Great Guy             Ned Brook";
            credits[38] = "Call Ned at           555-010-0199";
            credits[39] = "You Won't Regret it!";
            credits[40] = "";
            credits[41] = "----------------Music---------------";
            credits[42] = "";
            credits[43] = "Title Song - ''Online''";
            credits[44] = "               by Unctuous";
            credits[45] = "Credits - ''Polarity''";
            credits[46] = "               by Unctuous";
            credits[47] = "";
            credits[48] = "----------Time Trial Music----------";
            credits[49] = "                                    ";
            credits[50] = "All time trial music courtesy of";
            credits[51] = "            www.ocremix.org";
            credits[52] = "";
            credits[53] = "World 1 - ''Dark Matter''";
            credits[54] = "               by Prototype Raptor";
            credits[55] = "World 2 - ''Eat this, bLiNd''";
            credits[56] = "               by Strike911";
            credits[57] = "World 3 - ''Jade Catacombs''";
            credits[58] = "               by bLiNd";
            credits[59] = "World 4 - ''G-Storm''";
            credits[60] = "               by bLiNd";
            credits[61] = "World 5 - ''Fading Entity''";
            credits[62] = "               by bLiNd and Leifo";
            credits[63] = "";
            credits[64] = "----------World Tour Music----------";
            credits[65] = "";
            credits[66] = "World Tour music courtesy of";
            credits[67] = "     Multiple Artists - www.ocremix.org";
            credits[68] = "     Lou Fenn - www.artist-site.example";
            credits[69] = "";
            credits[70] = "''Taking back time''";
            credits[71] = "         by Unctuous";
            credits[72] = "''White Skies''";
            credits[73] = "         by bLiNd";
            credits[74] = "''I Remember You''";
            credits[75] = "         by Unctuous";
            credits[76] = "''Inline''";
            credits[77] = "         by Unctuous";
            credits[78] = "''Endless Skies''";
            credits[79] = "         by Prototype Raptor";
            credits[80] = "''One More Time, Just Once!''";
            credits[81] = "         by Prototype Raptor";
            credits[82] = "''From Brindstar to bLiNd''";
            credits[83] = "         by Jewbei";
            credits[84] = "''Unknown Origin''";
            credits[85] = "         by K-Wix";
            credits[86] = "";
            credits[87] = "------------------------------------";
            // credits[88] and credits[94] name the gamer, so the control screen builds them once
            // the gamertag is known.
            credits[89] = "";
            credits[90] = "You are watching this, right?";
            credits[91] = "";
            credits[92] = "Right.......";
            credits[93] = "";
            credits[95] = "";
            credits[96] = "Watch out for the toast, dude!";
            credits[97] = "";
            credits[98] = "";
            credits[99] = "";
            credits[100] = "";
            credits[101] = "";
            credits[102] = "";
            credits[103] = "D.O.T.S. Copyright 2010 by Jordan Pike";

            // MediaPlayer volume runs from 0 to 1, so every song plays at 30 percent.
            MediaPlayer.Volume = .3f;

            // Scale is applied before translation: a point (x, y) maps to (0.8x+80, 0.8y+60), so
            // the 800x600 frame lands on 80-720 by 60-540 with equal margins.
            locationmatrix = Matrix.CreateTranslation(80, 60, 0);
            zoommatrix = Matrix.CreateScale(.8f);
            // Rotating by pi about the origin and then moving by (800, 600) turns the frame upside
            // down; chained after the other two, a point maps to (720-0.8x, 540-0.8y), filling the
            // same area rotated half a turn.
            flipmatrix = Matrix.CreateRotationZ(MathHelper.Pi) * Matrix.CreateTranslation(800, 600, 0);
            // Plain transform, in use until a trippybox swaps it.
            combomatrix = zoommatrix * locationmatrix;

            // The base call runs LoadContent, so textures, sounds and songs are loaded before the
            // first Update.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Names are content asset names; every draw below passes a fixed destination
            // rectangle, so each texture is stretched to that size whatever its own size.
            greencircle = Content.Load<Texture2D>("green circle");
            bluecircle = Content.Load<Texture2D>("blue circle");
            redlineh = Content.Load<Texture2D>("red lineh");
            redlinev = Content.Load<Texture2D>("red linev");
            whitelineh = Content.Load<Texture2D>("white lineh");
            whitelinev = Content.Load<Texture2D>("white linev");
            lvlcomplete = Content.Load<Texture2D>("lvlcomplete");
            ghost = Content.Load<Texture2D>("ghost");
            greenghost = Content.Load<Texture2D>("greenghost");
            greenlineh = Content.Load<Texture2D>("green lineh");
            greenlinev = Content.Load<Texture2D>("green linev");
            bluelineh = Content.Load<Texture2D>("blue lineh");
            bluelinev = Content.Load<Texture2D>("blue linev");
            whitedashlineh = Content.Load<Texture2D>("white dash lineh");
            whitedashlinev = Content.Load<Texture2D>("white dash linev");
            pausescreen = Content.Load<Texture2D>("pause");
            failscreen = Content.Load<Texture2D>("fail");
            splain1 = Content.Load<Texture2D>("controls");
            splain2 = Content.Load<Texture2D>("explanation1");
            splain3 = Content.Load<Texture2D>("explanation2");
            border = Content.Load<Texture2D>("border");
            tripping = Content.Load<Texture2D>("tripping");
            yellowlock = Content.Load<Texture2D>("lock");
            lvlbox = Content.Load<Texture2D>("lvlbox");
            selectedlvlbox = Content.Load<Texture2D>("selectedlvlbox");
            mainmenuscreen = Content.Load<Texture2D>("mainmenu");
            worldtourscreen = Content.Load<Texture2D>("worldtour");
            // winnoise plays on trial and tour success; pausenoise is the click for the pause
            // toggle, menu moves and trial restarts.
            winnoise = Content.Load<SoundEffect>("Udopia-Richard_-4314_hifi");
            pausenoise = Content.Load<SoundEffect>("Electro_-S_Bainbr-7955_hifi");
            titlesong = Content.Load<Song>("Online");
            creditsong = Content.Load<Song>("Polarity");
            // Slots 1-5 line up with world numbers so the trial menu can play worldsong[world].
            worldsong[1] = Content.Load<Song>("Kirby_64_Dark_Matter_OC_ReMix");
            worldsong[2] = Content.Load<Song>("Eat_This_bLiNd");
            worldsong[3] = Content.Load<Song>("Bonus_Jade_Catacombs");
            worldsong[4] = Content.Load<Song>("Gstorm");
            worldsong[5] = Content.Load<Song>("Fading_Entity");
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
            // Saved progress is read once, after the control screen has found a gamertag; while
            // gamer is still "you" this is skipped.
            if (!loadedprogress && gamer!= "you")
            {
                // End right after Begin makes the call wait until the selector closes; the device
                // is checked for null and connection before use.
                IAsyncResult result = Guide.BeginShowStorageDeviceSelector(player, null, null);
                StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                if (device != null && device.IsConnected)
                {
                    StorageContainer container = device.OpenContainer("WindowsGame1");
                    string filepath = Path.Combine(container.Path, "lvlunlock.txt");

                    if (File.Exists(filepath))
                    {
                        StreamReader Read = new StreamReader(filepath);
                        // The file's first line must be an integer, as int.Parse requires; it
                        // becomes the unlock level.
                        lvlunlock = int.Parse(Read.ReadLine());
                        Read.Close();
                    }
                    else
                    {
                        lvlunlock = 1;
                    }
                    // Disposing the container ends this access to the storage device.
                    container.Dispose();
                }
                loadedprogress = true;
            }
            // TotalRealTime keeps running through pauses; the pause handling in Draw moves
            // gameclockoffset forward to take them back out.
            gameclock = gameTime.TotalRealTime - gameclockoffset;
            if (gametype == "time trial")
            {
                // A trial run reaching one hour switches to the failure screen, gamemode 222;
                // Hours is tested because the Minutes component wraps at 60.
                if (gameclock.Hours >= 1)
                    gamemode = 222;
            }
            // Movement runs while a level is active and not paused, and also during the credits,
            // whose goal is reached by steering too.
            if (((gamemode >= 0 && gamemode < 20) && !pausemode)||gametype=="credits")
            {
                if (pausedelay > 0)
                    pausedelay--;
                int sprint;
                // Holding A or left Shift adds 4 pixels to every movement step this frame; AImove
                // is not affected by it.
                if (GamePad.GetState(player).Buttons.A == ButtonState.Pressed || Keyboard.GetState(player).IsKeyDown(Keys.LeftShift))
                    sprint = 4;
                else
                    sprint = 0;
                // The D-pad and arrow keys take priority over the stick on each side; each step of
                // 2 pixels (6 with sprint) also moves AImove by one unit in AIdirection.
                if (GamePad.GetState(player).DPad.Left == ButtonState.Pressed||Keyboard.GetState(player).IsKeyDown(Keys.Left))
                {
                    greencircleX -= (2+sprint);
                    if (AIdirection == '+')
                        AImove++;
                    else
                        AImove--;
                }
                else if (GamePad.GetState(player).ThumbSticks.Left.X < -.1f)
                {
                    // Stick steps scale with deflection: at X = -0.5 with sprint held, the circle
                    // moves 0.5*2 + 4 = 5 pixels left and AImove changes by 0.5.
                    greencircleX -= GamePad.GetState(player).ThumbSticks.Left.X * (-2)+sprint;
                    if (AIdirection == '+')
                        AImove += GamePad.GetState(player).ThumbSticks.Left.X * -1;
                    else
                        AImove -= GamePad.GetState(player).ThumbSticks.Left.X * -1;
                }
                // The left and right blocks are independent, so pressing both cancels the circle's
                // motion but still moves AImove twice.
                if (GamePad.GetState(player).DPad.Right == ButtonState.Pressed||Keyboard.GetState(player).IsKeyDown(Keys.Right))
                {
                    greencircleX += (2+sprint);
                    if (AIdirection == '+')
                        AImove++;
                    else
                        AImove--;
                }
                else if (GamePad.GetState(player).ThumbSticks.Left.X > .1f)
                {
                    greencircleX += GamePad.GetState(player).ThumbSticks.Left.X * (2)+sprint;
                    if (AIdirection == '+')
                        AImove += GamePad.GetState(player).ThumbSticks.Left.X;
                    else
                        AImove -= GamePad.GetState(player).ThumbSticks.Left.X;
                }
                // Stick Y is positive upward, so on this axis an upward push lowers greencircleY;
                // the vertical blocks otherwise repeat the horizontal pattern.
                if (GamePad.GetState(player).DPad.Up == ButtonState.Pressed||Keyboard.GetState(player).IsKeyDown(Keys.Up))
                {
                    greencircleY -= (2+sprint);
                    if (AIdirection == '+')
                        AImove++;
                    else
                        AImove--;
                }
                else if (GamePad.GetState(player).ThumbSticks.Left.Y > .1f)
                {
                    greencircleY -= GamePad.GetState(player).ThumbSticks.Left.Y * (2)+sprint;
                    if (AIdirection == '+')
                        AImove += GamePad.GetState(player).ThumbSticks.Left.Y;
                    else
                        AImove -= GamePad.GetState(player).ThumbSticks.Left.Y;
                }
                if (GamePad.GetState(player).DPad.Down == ButtonState.Pressed||Keyboard.GetState(player).IsKeyDown(Keys.Down))
                {
                    greencircleY += (2+sprint);
                    if (AIdirection == '+')
                        AImove++;
                    else
                        AImove--;
                }
                else if (GamePad.GetState(player).ThumbSticks.Left.Y < -.1f)
                {
                    greencircleY += GamePad.GetState(player).ThumbSticks.Left.Y * (-2)+sprint;
                    if (AIdirection == '+')
                        AImove += GamePad.GetState(player).ThumbSticks.Left.Y * -1;
                    else
                        AImove -= GamePad.GetState(player).ThumbSticks.Left.Y * -1;
                }
                // clockmove changes once per playing frame whatever the input, so green lines
                // glide at a steady speed pixels per frame.
                if (clockmovedirection == '+')
                {
                    clockmove++;
                }
                else
                {
                    clockmove--;
                }
                electric++;
                if (electric == 3)
                    electric = 0;
                // Leaving the frame by 15 pixels brings the circle back 14 pixels beyond the
                // opposite edge: at x = -15 it jumps to 814, where the next test (814 >= 815) does
                // not fire.
                if (greencircleX <= -15)
                    greencircleX = graphics.GraphicsDevice.Viewport.Width + 14;
                if (greencircleX >= graphics.GraphicsDevice.Viewport.Width + 15)
                    greencircleX = -14;
                if (greencircleY <= -15)
                    greencircleY = graphics.GraphicsDevice.Viewport.Height + 14;
                if (greencircleY >= graphics.GraphicsDevice.Viewport.Height + 15)
                    greencircleY = -14;
                
            }
            if (gametype == "time trial")
            {
                if (gamemode == 222)
                {
                    // Restarting keeps the world and begins again at level index 0 with a zeroed
                    // clock.
                    if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed)
                    {
                        pausenoise.Play();
                        gamemode = 0;
                        // The run starts again, so the clock does too.
                        gameclockoffset = gameTime.TotalRealTime;
                        resetcircle();
                    }
                }
            }
            // resetcircle starts the pad's vibration for 20 frames.
            if (vibrationcount > 0)
            {
                vibrationcount--;
                if (vibrationcount == 0)
                    GamePad.SetVibration(player, 0, 0);
            }
            
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            // The trial menu's Start leaves gamemode at -1: the run and its clock begin here.
            if (gametype == "time trial" && gamemode == -1)
            {
                // The clock is zeroed on the first frame of the run, after the trial menu's A
                // release left gamemode at -1.
                gameclockoffset = gameTime.TotalRealTime;
                resetcircle();
                gamemode = 0;
            }
            // The 800x600 frame is drawn shrunk into the title-safe area (see Initialize).
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, combomatrix);
            // Active world tour or trial level: pause handling, unlock saving, the level's
            // hazards, the player and the HUD.
            if ((gametype == "world tour" || gametype == "time trial") && (gamemode >= 0 && gamemode < 20))
            {
                // Start toggles the pause on its press, once until it is released.
                if (!pausekeyspressed)
                {
                    // pausedelay is non-zero during the grace frames after a mode is entered (50)
                    // or a fail is counted (30), and Start does nothing then.
                    if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed && pausedelay == 0)
                    {
                        pausekeyspressed = true;
                        pausenoise.Play();
                        pausemode = !pausemode;
                        // The trial clock leaves the pause out.
                        if (pausemode)
                        {
                            pausestart = gameTime.TotalRealTime;
                        }
                        else
                        {
                            pauseend = gameTime.TotalRealTime;
                            // Example: paused at 40 s and resumed at 55 s, the offset grows by 15
                            // s, so the clock carries on from 40 s.
                            gameclockoffset += pauseend - pausestart;
                        }
                    }
                }
                if (pausekeyspressed)
                {
                    if (GamePad.GetState(player).Buttons.Start == ButtonState.Released)
                    {
                        pausekeyspressed = false;
                    }
                }
                // Reaching a level opens it on the world tour grid from then on.
                if (gametype == "world tour" && (world - 1) * 20 + gamemode + 1 > lvlunlock)
                {
                    // Example: starting world 2 level index 4 gives (2-1)*20 + 4 + 1 = 25, so
                    // level 25 opens at once and lvlunlock.txt is replaced with that number.
                    lvlunlock = (world - 1) * 20 + gamemode + 1;
                    IAsyncResult result = Guide.BeginShowStorageDeviceSelector(player, null, null);
                    StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                    if (device != null && device.IsConnected)
                    {
                        StorageContainer container = device.OpenContainer("WindowsGame1");
                        StreamWriter Write = new StreamWriter(File.Open(Path.Combine(container.Path, "lvlunlock.txt"), FileMode.Create));
                        Write.WriteLine(lvlunlock);
                        Write.Close();
                        container.Dispose();
                    }
                }
                // Reset each frame so the first trippybox of a level can clear the flip, while a
                // later box cannot undo a flip set by an earlier one in the same frame.
                bool inabox = false;
                // level draws and tests the level's hazards, which may reset the circle or advance
                // gamemode before the circle itself is drawn.
                level(ref inabox);
                // The circle is drawn after the hazards so it shows on top of them; the border
                // then goes over the whole play area.
                spriteBatch.Draw(greencircle, new Rectangle((int)greencircleX - 15, (int)greencircleY - 15, 30, 30), Color.White);
                spriteBatch.Draw(border, new Rectangle(0, 0, 800, 600), Color.White);
                if (gametype == "time trial")
                {
                    // Seconds are not padded, so 1 minute 5 seconds reads "1 : 5".
                    gameclocktext = gameclock.Minutes + " : " + gameclock.Seconds;
                    // ContentManager caches assets by name, so loading the font every frame
                    // returns the font already loaded.
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), gameclocktext, new Vector2(360, 5), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Fails - " + fails, new Vector2(340, 5), Color.White);
                }
                if (pausemode)
                {
                    spriteBatch.Draw(pausescreen, new Rectangle(0, 0, 800, 600), Color.White);
                    // B quits to the main menu, which starts its own song.
                    if (GamePad.GetState(player).Buttons.B == ButtonState.Pressed)
                    {
                        pausemode = false;
                        MediaPlayer.Stop();
                        // Returns the circle and hazards to their start before leaving; in world
                        // tour this also counts a fail when pausedelay is 0, and fails is zeroed
                        // when the next level is picked.
                        resetcircle();
                        // gamemode 20 is outside the playing range, so the menu screens take over
                        // from the next frame.
                        gamemode = 20;
                        gametype = "main menu";
                    }
                }
            }
            else if (gamemode >= 100 && gamemode <= 102)
            {
                // How to play: three pages, A steps on when released, then the main menu.
                switch (gamemode)
                {
                    case 100:
                        spriteBatch.Draw(splain1, new Rectangle(0, 0, 800, 600), Color.White);
                        break;
                    case 101:
                        spriteBatch.Draw(splain2, new Rectangle(0, 0, 800, 600), Color.White);
                        break;
                    case 102:
                        spriteBatch.Draw(splain3, new Rectangle(0, 0, 800, 600), Color.White);
                        break;
                }
                // A is latched on press and acted on at release, so one press turns one page.
                if (!abuttonpressed)
                {
                    if (GamePad.GetState(player).Buttons.A == ButtonState.Pressed)
                    {
                        abuttonpressed = true;
                    }
                }
                if (abuttonpressed)
                {
                    if (GamePad.GetState(player).Buttons.A == ButtonState.Released)
                    {
                        abuttonpressed = false;
                        pausenoise.Play();
                        // Stepping past page 102 sets gamemode to 20; gametype is still main menu,
                        // so the menu is drawn next frame.
                        gamemode++;
                        if (gamemode > 102)
                            gamemode = 20;
                    }
                }
            }
            else if (gametype == "time trial" && gamemode == 222)
            {
                // Over the hour: Update starts the run again on Start.
                spriteBatch.Draw(failscreen, new Rectangle(0, 0, 800, 600), Color.White);
            }
            else if (gametype == "credits")
            {
                // The credits scroll up a line every 30 pixels while the ghosts chase the circle to
                // the endpoint, which leads back to the control screen.
                creditmove--;
                // Example: after 1000 credits frames creditmove is -395, so entry 13 sits at y =
                // -5, just leaving the top, while entry 103 at 2695 is still far below.
                for (int i = 0; i < credits.Length; i++)
                {
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), credits[i], new Vector2(150, creditmove + i * 30), Color.White);
                }
                // The ghosts chase at speed 1 but cannot reset the circle here, since each skips
                // its hit response while gametype is credits.
                ClockGhost(700, 500, 1);
                ClockGhost2(50, 500, 1);
                // Reaching this goal ends the credits: endpoint resets creditmove and returns to
                // the control screen.
                endpoint(740, 60);
                spriteBatch.Draw(greencircle, new Rectangle((int)greencircleX - 15, (int)greencircleY - 15, 30, 30), Color.White);
            }
            else
            {
                // Every other state, menus, grid and success screens alike, is drawn and driven by
                // endgame.
                endgame();
            }
            // Drawn last in the batch so messages show over any screen.
            spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), dialoguetext, new Vector2(50, 560), Color.White);
            spriteBatch.End();

            base.Draw(gameTime);
        }
        /// <summary>
        /// Draws level gamemode of world and runs its hazards; inabox carries the frame's trippy
        /// boxes.
        /// </summary>
        private void level(ref bool inabox)
        {
            // Each world adds a hazard type: world 1 has fixed red walls, 2 adds green clock lines
            // and white lines driven by the player's movement, 3 adds blinking lines and flipping
            // boxes, 4 adds ghosts, and 5 swaps the fixed goal for a fleeing one on all but its
            // last level.
            switch (world)
            {
                case 1:
                    switch (gamemode)
                    {
                        // Walls are built from 100-pixel segments: vline(300, 200) and vline(300,
                        // 300) make one wall at x = 300 from y = 200 to 400, between the start at
                        // (20, 20) and the goal at (550, 300).
                        case 0:
                            vline(300, 200);
                            vline(300, 300);
                            endpoint(550, 300);
                            break;
                        case 1:
                            hline(200, 300);
                            hline(300, 300);
                            hline(400, 300);
                            hline(500, 300);
                            endpoint(400, 450);
                            break;
                        case 2:
                            vline(400, 0);
                            vline(400, 100);
                            vline(400, 200);
                            vline(400, 300);
                            endpoint(600, 150);
                            break;
                        case 3:
                            hline(500, 300);
                            hline(500, 400);
                            vline(500, 300);
                            endpoint(575, 350);
                            break;
                        case 4:
                            vline(200, 0);
                            vline(200, 100);
                            vline(200, 200);
                            vline(200, 300);
                            vline(450, 200);
                            vline(450, 300);
                            vline(450, 400);
                            vline(450, 500);
                            endpoint(650, 450);
                            break;
                        case 5:
                            hline(200, 150);
                            hline(300, 150);
                            hline(400, 150);
                            hline(500, 150);
                            hline(200, 300);
                            hline(300, 300);
                            hline(400, 300);
                            hline(500, 300);
                            vline(200, 150);
                            vline(200, 200);
                            endpoint(300, 225);
                            break;
                        case 6:
                            vline(150, 100);
                            vline(150, 200);
                            vline(150, 300);
                            vline(450, 300);
                            vline(450, 400);
                            vline(450, 500);
                            hline(150, 400);
                            hline(250, 400);
                            hline(350, 400);
                            endpoint(300, 525);
                            break;
                        case 7:
                            vline(150, 0);
                            vline(150, 100);
                            vline(150, 200);
                            vline(300, 300);
                            vline(300, 400);
                            vline(300, 500);
                            vline(450, 0);
                            vline(450, 100);
                            vline(450, 200);
                            endpoint(375, 150);
                            break;
                        case 8:
                            hline(300, 400);
                            hline(400, 400);
                            vline(300, 200);
                            vline(300, 300);
                            vline(500, 200);
                            vline(500, 300);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            endpoint(400, 300);
                            break;
                        case 9:
                            hline(100, 150);
                            hline(200, 150);
                            hline(300, 150);
                            hline(400, 150);
                            hline(300, 300);
                            hline(400, 300);
                            hline(500, 300);
                            hline(600, 300);
                            hline(100, 450);
                            hline(200, 450);
                            hline(300, 450);
                            hline(400, 450);
                            endpoint(300, 525);
                            break;
                        case 10:
                            vline(250, 150);
                            vline(250, 250);
                            vline(250, 350);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            vline(550, 150);
                            vline(550, 250);
                            hline(350, 450);
                            hline(450, 450);
                            endpoint(400, 300);
                            break;
                        case 11:
                            vline(200, 100);
                            vline(200, 200);
                            vline(200, 300);
                            vline(200, 400);
                            vline(400, 0);
                            vline(400, 100);
                            vline(400, 200);
                            vline(400, 300);
                            vline(600, 100);
                            vline(600, 200);
                            vline(600, 300);
                            vline(600, 400);
                            endpoint(700, 300);
                            break;
                        case 12:
                            hline(150, 100);
                            hline(250, 100);
                            hline(350, 100);
                            hline(450, 100);
                            vline(550, 100);
                            vline(550, 200);
                            vline(550, 300);
                            hline(250, 400);
                            hline(350, 400);
                            hline(450, 400);
                            vline(250, 200);
                            vline(250, 300);
                            endpoint(400, 275);
                            break;
                        case 13:
                            vline(150, 150);
                            vline(150, 250);
                            vline(150, 350);
                            hline(150, 150);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            vline(550, 150);
                            vline(550, 250);
                            hline(150, 300);
                            hline(250, 300);
                            hline(350, 300);
                            endpoint(300, 225);
                            break;
                        case 14:
                            // The horizontal wall has a gap from x = 300 to 400, which leads into
                            // a 100-pixel corridor between the two vertical walls, ending above
                            // the goal at (350, 500).
                            hline(0, 250);
                            hline(100, 250);
                            hline(200, 250);
                            hline(400, 250);
                            hline(500, 250);
                            hline(600, 250);
                            hline(700, 250);
                            vline(300, 250);
                            vline(300, 350);
                            vline(400, 250);
                            vline(400, 350);
                            endpoint(350, 500);
                            break;
                        case 15:
                            vline(100, 150);
                            vline(100, 250);
                            vline(100, 350);
                            vline(200, 0);
                            vline(200, 100);
                            vline(200, 200);
                            vline(300, 150);
                            vline(300, 250);
                            vline(300, 350);
                            vline(400, 0);
                            vline(400, 100);
                            vline(400, 200);
                            endpoint(350, 100);
                            break;
                        case 16:
                            hline(200, 200);
                            hline(300, 200);
                            hline(400, 200);
                            hline(500, 200);
                            hline(200, 400);
                            hline(300, 400);
                            hline(400, 400);
                            hline(500, 400);
                            vline(200, 200);
                            vline(600, 300);
                            endpoint(400, 300);
                            break;
                        case 17:
                            vline(350, 0);
                            vline(350, 100);
                            vline(350, 300);
                            vline(350, 400);
                            vline(350, 500);
                            hline(350, 200);
                            hline(450, 200);
                            hline(550, 200);
                            hline(450, 300);
                            hline(550, 300);
                            hline(650, 300);
                            endpoint(700, 250);
                            break;
                        case 18:
                            vline(200, 100);
                            vline(200, 200);
                            vline(600, 100);
                            vline(600, 200);
                            hline(200, 100);
                            hline(300, 100);
                            hline(400, 100);
                            hline(500, 100);
                            hline(200, 300);
                            hline(300, 300);
                            hline(400, 450);
                            hline(500, 450);
                            endpoint(400, 200);
                            break;
                        case 19:
                            vline(250, 150);
                            vline(250, 250);
                            vline(250, 350);
                            vline(550, 150);
                            vline(550, 250);
                            vline(550, 350);
                            hline(250, 450);
                            hline(350, 450);
                            hline(450, 450);
                            hline(350, 150);
                            hline(450, 150);
                            vline(400, 150);
                            vline(400, 250);
                            endpoint(475, 225);
                            break;
                    }
                    break;
                case 2:
                    switch (gamemode)
                    {
                        case 0:
                            vline(400, 0);
                            vline(400, 500);
                            // Green line at x = 400 whose top moves from y = 100 to 400 and back
                            // at 2 pixels per frame, sweeping the gap between the fixed segments
                            // at 0-100 and 500-600.
                            Clockvline(400, 100, 100, 400, 0, 2);
                            endpoint(600, 300);
                            break;
                        case 1:
                            hline(0, 300);
                            hline(700, 300);
                            Clockhline(100, 300, 100, 600, 0, 2);
                            endpoint(400, 475);
                            break;
                        case 2:
                            vline(300, 0);
                            vline(300, 500);
                            // White line in the same gap, but it moves only while the player does:
                            // its top is 100 + 2*AImove.
                            AIvline(300, 100, 100, 400, 0, 2);
                            endpoint(525, 275);
                            break;
                        case 3:
                            hline(100, 250);
                            hline(200, 250);
                            hline(500, 250);
                            hline(600, 250);
                            hline(700, 250);
                            AIhline(300, 250, 300, 500, 0, 1);
                            endpoint(425, 425);
                            break;
                        case 4:
                            vline(250, 0);
                            vline(250, 500);
                            vline(500, 0);
                            vline(500, 500);
                            Clockvline(250, 100, 100, 400, 0, 2);
                            Clockvline(500, 100, 100, 400, 0, 2);
                            endpoint(675, 275);
                            break;
                        case 5:
                            hline(150, 200);
                            hline(250, 200);
                            hline(350, 200);
                            hline(450, 200);
                            hline(550, 200);
                            hline(150, 350);
                            hline(250, 350);
                            hline(350, 350);
                            hline(450, 350);
                            hline(550, 350);
                            vline(150, 200);
                            vline(150, 250);
                            Clockvline(400, 100, 100, 300, 0, 2);
                            endpoint(575, 275);
                            break;
                        case 6:
                            vline(200, 100);
                            vline(200, 200);
                            vline(200, 300);
                            vline(200, 400);
                            vline(500, 0);
                            vline(500, 100);
                            vline(500, 200);
                            vline(500, 300);
                            Clockhline(200, 300, 200, 400, 0, 2);
                            AIhline(500, 450, 500, 700, 0, 1);
                            endpoint(675, 175);
                            break;
                        case 7:
                            hline(100, 150);
                            hline(200, 150);
                            hline(300, 150);
                            hline(400, 150);
                            hline(500, 150);
                            hline(200, 400);
                            hline(300, 400);
                            hline(400, 400);
                            hline(500, 400);
                            hline(600, 400);
                            AIvline(400, 150, 150, 300, 0, 2);
                            Clockvline(250, 400, 400, 500, 0, 1);
                            endpoint(625, 525);
                            break;
                        case 8:
                            vline(350, 0);
                            vline(350, 100);
                            vline(350, 400);
                            vline(350, 500);
                            vline(550, 0);
                            vline(550, 100);
                            vline(550, 400);
                            vline(550, 500);
                            Clockvline(350, 100, 100, 300, 0, 2);
                            AIvline(550, 100, 100, 300, 0, 2);
                            endpoint(725, 300);
                            break;
                        case 9:
                            hline(150, 300);
                            hline(250, 300);
                            hline(500, 300);
                            hline(600, 300);
                            hline(700, 300);
                            Clockhline(150, 300, 150, 400, 0, 1);
                            AIvline(350, 350, 350, 500, 0, 1);
                            vline(450, 400);
                            vline(450, 500);
                            endpoint(600, 475);
                            break;
                        case 10:
                            vline(200, 100);
                            vline(200, 200);
                            vline(200, 300);
                            vline(400, 200);
                            vline(400, 300);
                            vline(400, 400);
                            vline(400, 500);
                            vline(600, 100);
                            vline(600, 200);
                            vline(600, 300);
                            Clockvline(300, 100, 100, 400, 0, 2);
                            Clockvline(500, 100, 100, 400, 0, 2);
                            endpoint(700, 525);
                            break;
                        case 11:
                            hline(100, 200);
                            hline(200, 200);
                            hline(400, 200);
                            hline(500, 200);
                            hline(600, 200);
                            hline(200, 400);
                            hline(300, 400);
                            hline(400, 400);
                            Clockhline(250, 200, 250, 350, 0, 1);
                            AIhline(500, 400, 500, 600, 0, 1);
                            endpoint(425, 525);
                            break;
                        case 12:
                            vline(250, 150);
                            vline(250, 250);
                            vline(250, 350);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            vline(550, 150);
                            vline(550, 250);
                            vline(550, 350);
                            Clockhline(150, 450, 150, 450, 0, 2);
                            AIvline(400, 200, 200, 350, 0, 1);
                            endpoint(475, 375);
                            break;
                        case 13:
                            // All four green lines share clockmove, so they move together: the top
                            // is 100 + 3*clockmove, reaching 400 after 100 frames and turning
                            // back.
                            Clockvline(200, 100, 100, 400, 0, 3);
                            Clockvline(350, 100, 100, 400, 0, 3);
                            Clockvline(500, 100, 100, 400, 0, 3);
                            Clockvline(650, 100, 100, 400, 0, 3);
                            vline(450, 0);
                            vline(450, 500);
                            endpoint(725, 300);
                            break;
                        case 14:
                            AIhline(100, 150, 100, 600, 0, 2);
                            AIhline(100, 300, 100, 600, 0, 2);
                            AIhline(100, 450, 100, 600, 0, 2);
                            vline(700, 100);
                            vline(700, 200);
                            vline(700, 300);
                            vline(700, 400);
                            endpoint(750, 525);
                            break;
                        case 15:
                            hline(200, 200);
                            hline(300, 200);
                            hline(400, 200);
                            hline(500, 200);
                            hline(200, 400);
                            hline(300, 400);
                            hline(400, 400);
                            hline(500, 400);
                            vline(200, 200);
                            vline(200, 300);
                            Clockvline(600, 150, 150, 350, 0, 2);
                            AIhline(250, 300, 250, 450, 0, 1);
                            endpoint(525, 325);
                            break;
                        case 16:
                            vline(150, 100);
                            vline(150, 200);
                            vline(150, 300);
                            vline(350, 0);
                            vline(350, 100);
                            vline(350, 200);
                            vline(550, 100);
                            vline(550, 200);
                            vline(550, 300);
                            Clockhline(150, 450, 150, 250, 0, 2);
                            Clockhline(350, 100, 350, 450, 0, 2);
                            AIvline(650, 100, 100, 400, 0, 2);
                            endpoint(750, 75);
                            break;
                        case 17:
                            hline(200, 150);
                            hline(300, 150);
                            hline(400, 150);
                            hline(500, 150);
                            hline(200, 450);
                            hline(300, 450);
                            hline(400, 450);
                            hline(500, 450);
                            Clockvline(250, 150, 150, 350, 0, 2);
                            Clockvline(450, 150, 150, 350, 0, 2);
                            AIvline(350, 150, 150, 350, 0, 1);
                            endpoint(700, 300);
                            break;
                        case 18:
                            vline(300, 100);
                            vline(300, 200);
                            vline(300, 300);
                            vline(300, 400);
                            vline(500, 100);
                            vline(500, 200);
                            vline(500, 300);
                            vline(500, 400);
                            hline(300, 100);
                            hline(400, 100);
                            Clockhline(100, 500, 100, 600, 0, 3);
                            AIvline(400, 200, 200, 400, 0, 2);
                            endpoint(400, 150);
                            break;
                        case 19:
                            hline(200, 150);
                            hline(300, 150);
                            hline(400, 150);
                            hline(500, 150);
                            hline(200, 450);
                            hline(300, 450);
                            hline(400, 450);
                            hline(500, 450);
                            vline(200, 150);
                            vline(200, 250);
                            vline(600, 250);
                            Clockvline(400, 150, 150, 350, 0, 2);
                            AIhline(200, 300, 200, 500, 0, 2);
                            endpoint(500, 225);
                            break;
                    }
                    break;
                case 3:
                    switch (gamemode)
                    {
                        case 0:
                            vline(400, 0);
                            vline(400, 100);
                            vline(400, 300);
                            vline(400, 400);
                            vline(400, 500);
                            // Blinking segment completing the wall from y = 200 to 300; with speed
                            // 2 it is live only during even seconds of gameclock.
                            blinkyvline(400, 200, 2);
                            endpoint(600, 275);
                            break;
                        case 1:
                            hline(0, 300);
                            hline(100, 300);
                            hline(200, 300);
                            hline(400, 300);
                            hline(500, 300);
                            hline(600, 300);
                            hline(700, 300);
                            blinkyhline(300, 300, 3);
                            endpoint(350, 475);
                            break;
                        case 2:
                            // While the circle's centre is in this 300x300 box the screen is drawn
                            // upside down from the next frame on; the box itself never resets the
                            // circle.
                            trippybox(250, 150, 300, 300, ref inabox);
                            vline(400, 100);
                            vline(400, 200);
                            endpoint(650, 325);
                            break;
                        case 3:
                            vline(300, 0);
                            vline(300, 100);
                            blinkyvline(300, 200, 2);
                            vline(300, 300);
                            vline(300, 400);
                            vline(300, 500);
                            trippybox(350, 200, 200, 200, ref inabox);
                            endpoint(625, 325);
                            break;
                        case 4:
                            hline(200, 200);
                            hline(300, 200);
                            hline(400, 200);
                            hline(500, 200);
                            hline(200, 400);
                            hline(300, 400);
                            hline(400, 400);
                            hline(500, 400);
                            blinkyvline(400, 200, 2);
                            blinkyvline(400, 300, 3);
                            endpoint(675, 325);
                            break;
                        case 5:
                            vline(200, 100);
                            vline(200, 200);
                            vline(200, 300);
                            vline(200, 400);
                            vline(400, 100);
                            vline(400, 200);
                            vline(400, 300);
                            vline(400, 400);
                            blinkyhline(200, 300, 2);
                            blinkyhline(300, 300, 3);
                            trippybox(200, 100, 200, 200, ref inabox);
                            endpoint(300, 425);
                            break;
                        case 6:
                            vline(300, 0);
                            vline(300, 100);
                            vline(300, 300);
                            vline(300, 400);
                            vline(300, 500);
                            blinkyvline(300, 200, 2);
                            Clockvline(550, 100, 100, 400, 0, 2);
                            endpoint(700, 275);
                            break;
                        case 7:
                            trippybox(100, 100, 600, 400, ref inabox);
                            hline(200, 300);
                            hline(300, 300);
                            hline(400, 300);
                            hline(500, 300);
                            vline(400, 100);
                            vline(400, 200);
                            endpoint(575, 425);
                            break;
                        case 8:
                            hline(200, 200);
                            hline(300, 200);
                            hline(400, 200);
                            hline(500, 200);
                            hline(200, 400);
                            hline(300, 400);
                            hline(400, 400);
                            hline(500, 400);
                            vline(200, 200);
                            vline(200, 300);
                            blinkyvline(600, 200, 2);
                            blinkyvline(600, 300, 2);
                            trippybox(200, 200, 400, 200, ref inabox);
                            endpoint(350, 300);
                            break;
                        case 9:
                            vline(250, 0);
                            vline(250, 100);
                            vline(250, 200);
                            blinkyvline(250, 300, 2);
                            vline(250, 400);
                            vline(250, 500);
                            vline(500, 0);
                            vline(500, 100);
                            blinkyvline(500, 200, 3);
                            vline(500, 300);
                            vline(500, 400);
                            vline(500, 500);
                            AIhline(550, 450, 550, 650, 0, 1);
                            endpoint(675, 125);
                            break;
                        case 10:
                            blinkyhline(100, 200, 2);
                            blinkyhline(200, 200, 3);
                            blinkyhline(300, 200, 2);
                            blinkyhline(400, 200, 3);
                            blinkyhline(500, 200, 2);
                            hline(600, 200);
                            hline(700, 200);
                            endpoint(400, 425);
                            break;
                        case 11:
                            // Two adjacent boxes: since inabox is passed by reference, the second
                            // cannot clear a flip the first set in the same frame.
                            trippybox(200, 0, 200, 600, ref inabox);
                            trippybox(400, 0, 200, 600, ref inabox);
                            vline(400, 100);
                            vline(400, 200);
                            vline(400, 300);
                            vline(400, 400);
                            blinkyhline(200, 300, 2);
                            endpoint(675, 325);
                            break;
                        case 12:
                            vline(150, 150);
                            vline(150, 250);
                            vline(150, 350);
                            hline(150, 150);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            vline(550, 150);
                            vline(550, 250);
                            vline(550, 350);
                            blinkyhline(150, 450, 2);
                            blinkyhline(450, 450, 3);
                            hline(250, 450);
                            hline(350, 450);
                            endpoint(350, 300);
                            break;
                        case 13:
                            vline(300, 100);
                            vline(300, 200);
                            vline(300, 300);
                            vline(300, 400);
                            vline(300, 500);
                            vline(500, 0);
                            vline(500, 100);
                            vline(500, 200);
                            vline(500, 300);
                            vline(500, 400);
                            blinkyvline(300, 0, 2);
                            blinkyvline(500, 500, 2);
                            Clockhline(500, 300, 500, 650, 0, 2);
                            trippybox(300, 0, 200, 600, ref inabox);
                            endpoint(725, 225);
                            break;
                        case 14:
                            hline(0, 350);
                            blinkyhline(100, 350, 3);
                            hline(200, 350);
                            hline(300, 350);
                            hline(400, 350);
                            hline(500, 350);
                            hline(600, 350);
                            hline(700, 350);
                            trippybox(150, 400, 500, 200, ref inabox);
                            Clockvline(450, 400, 400, 500, 0, 1);
                            endpoint(700, 525);
                            break;
                        case 15:
                            vline(200, 0);
                            vline(200, 100);
                            blinkyvline(200, 200, 2);
                            vline(200, 300);
                            vline(200, 400);
                            vline(200, 500);
                            vline(450, 0);
                            vline(450, 100);
                            vline(450, 200);
                            vline(450, 300);
                            blinkyvline(450, 400, 3);
                            vline(450, 500);
                            endpoint(725, 525);
                            break;
                        case 16:
                            trippybox(0, 200, 800, 200, ref inabox);
                            hline(100, 200);
                            hline(200, 200);
                            hline(300, 200);
                            hline(500, 200);
                            hline(600, 200);
                            hline(700, 200);
                            blinkyhline(400, 200, 2);
                            AIvline(300, 250, 250, 300, 0, 1);
                            endpoint(400, 525);
                            break;
                        case 17:
                            vline(250, 150);
                            vline(250, 250);
                            vline(250, 350);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            vline(550, 150);
                            vline(550, 250);
                            blinkyvline(550, 350, 2);
                            hline(250, 450);
                            hline(350, 450);
                            hline(450, 450);
                            hline(250, 300);
                            hline(350, 300);
                            trippybox(250, 150, 300, 300, ref inabox);
                            endpoint(350, 225);
                            break;
                        case 18:
                            hline(100, 200);
                            hline(200, 200);
                            hline(300, 200);
                            hline(400, 200);
                            hline(500, 200);
                            blinkyhline(600, 200, 2);
                            hline(200, 400);
                            hline(300, 400);
                            hline(400, 400);
                            hline(500, 400);
                            hline(600, 400);
                            blinkyhline(100, 400, 3);
                            trippybox(100, 200, 600, 200, ref inabox);
                            endpoint(400, 525);
                            break;
                        case 19:
                            vline(250, 0);
                            vline(250, 100);
                            blinkyvline(250, 200, 2);
                            vline(250, 300);
                            vline(250, 400);
                            vline(250, 500);
                            vline(550, 0);
                            vline(550, 100);
                            vline(550, 200);
                            blinkyvline(550, 300, 3);
                            vline(550, 400);
                            vline(550, 500);
                            trippybox(250, 0, 300, 600, ref inabox);
                            Clockhline(300, 300, 300, 450, 0, 2);
                            endpoint(700, 325);
                            break;
                    }
                    break;
                case 4:
                    switch (gamemode)
                    {
                        case 0:
                            vline(300, 100);
                            vline(300, 200);
                            vline(300, 300);
                            vline(300, 400);
                            StaticGhost(485, 285);
                            endpoint(650, 300);
                            break;
                        case 1:
                            vline(400, 0);
                            vline(400, 100);
                            vline(400, 200);
                            ClockGhost(150, 350, 1);
                            endpoint(600, 125);
                            break;
                        case 2:
                            hline(200, 200);
                            hline(300, 200);
                            hline(400, 200);
                            hline(500, 200);
                            hline(200, 400);
                            hline(300, 400);
                            hline(400, 400);
                            hline(500, 400);
                            waypoints[0] = new Vector2(200, 300);
                            waypoints[1] = new Vector2(600, 300);
                            // Spawned at (185, 285), the ghost's reference point (X+13, Y+13) is
                            // (198, 298); one step of 2 puts it on waypoint 0 at (200, 300), so it
                            // heads for (600, 300) after the first frame and then patrols back and
                            // forth.
                            WayPointGhost(185, 285, 2, 2);
                            endpoint(400, 300);
                            break;
                        case 3:
                            StaticGhost(285, 185);
                            StaticGhost(285, 385);
                            vline(500, 150);
                            vline(500, 250);
                            vline(500, 350);
                            ClockGhost2(450, 50, 1);
                            endpoint(700, 450);
                            break;
                        case 4:
                            hline(200, 300);
                            hline(300, 300);
                            hline(400, 300);
                            hline(500, 300);
                            ClockGhost(450, 500, 1);
                            ClockGhost2(150, 350, 1);
                            endpoint(700, 125);
                            break;
                        case 5:
                            vline(250, 0);
                            vline(250, 100);
                            vline(250, 400);
                            vline(250, 500);
                            Clockvline(250, 200, 200, 300, 0, 2);
                            waypoints[0] = new Vector2(550, 100);
                            waypoints[1] = new Vector2(550, 500);
                            WayPointGhost(535, 85, 1, 2);
                            endpoint(700, 300);
                            break;
                        case 6:
                            StaticGhost(185, 135);
                            StaticGhost(185, 335);
                            StaticGhost(185, 535);
                            StaticGhost(485, 35);
                            StaticGhost(485, 235);
                            StaticGhost(485, 435);
                            endpoint(700, 300);
                            break;
                        case 7:
                            AIhline(100, 300, 100, 500, 0, 2);
                            hline(0, 300);
                            hline(700, 300);
                            ClockGhost(450, 450, 1);
                            endpoint(400, 525);
                            break;
                        case 8:
                            hline(100, 250);
                            hline(200, 250);
                            hline(300, 250);
                            hline(400, 250);
                            hline(500, 250);
                            blinkyhline(600, 250, 2);
                            waypoints[0] = new Vector2(100, 400);
                            waypoints[1] = new Vector2(700, 400);
                            WayPointGhost(85, 385, 2, 2);
                            endpoint(400, 525);
                            break;
                        case 9:
                            trippybox(200, 150, 400, 300, ref inabox);
                            vline(400, 200);
                            vline(400, 300);
                            ClockGhost(150, 350, 1);
                            endpoint(500, 300);
                            break;
                        case 10:
                            vline(300, 100);
                            vline(300, 200);
                            vline(300, 300);
                            vline(300, 400);
                            vline(500, 100);
                            vline(500, 200);
                            vline(500, 300);
                            vline(500, 400);
                            ClockGhost(150, 350, 1);
                            ClockGhost2(700, 300, 1);
                            endpoint(400, 525);
                            break;
                        case 11:
                            hline(300, 150);
                            hline(400, 150);
                            hline(300, 450);
                            hline(400, 450);
                            // Four waypoints make a square loop; WayPointGhost returns to index 0
                            // after the fourth.
                            waypoints[0] = new Vector2(300, 200);
                            waypoints[1] = new Vector2(500, 200);
                            waypoints[2] = new Vector2(500, 400);
                            waypoints[3] = new Vector2(300, 400);
                            WayPointGhost(285, 185, 2, 4);
                            endpoint(400, 300);
                            break;
                        case 12:
                            vline(300, 0);
                            vline(300, 500);
                            vline(500, 0);
                            vline(500, 500);
                            Clockvline(300, 100, 100, 400, 0, 2);
                            Clockvline(500, 100, 100, 400, 0, 2);
                            StaticGhost(385, 85);
                            StaticGhost(385, 485);
                            endpoint(700, 300);
                            break;
                        case 13:
                            vline(300, 0);
                            vline(300, 100);
                            blinkyvline(300, 200, 2);
                            vline(300, 300);
                            vline(300, 400);
                            vline(300, 500);
                            ClockGhost(450, 500, 1);
                            StaticGhost(485, 285);
                            endpoint(650, 125);
                            break;
                        case 14:
                            waypoints[0] = new Vector2(100, 500);
                            waypoints[1] = new Vector2(700, 500);
                            waypoints[2] = new Vector2(700, 100);
                            waypoints[3] = new Vector2(400, 100);
                            WayPointGhost(85, 485, 2, 4);
                            AIvline(400, 200, 200, 350, 0, 1);
                            vline(250, 150);
                            vline(250, 250);
                            vline(250, 350);
                            endpoint(600, 300);
                            break;
                        case 15:
                            hline(200, 300);
                            hline(300, 300);
                            hline(400, 300);
                            hline(500, 300);
                            StaticGhost(385, 235);
                            ClockGhost(450, 550, 1);
                            ClockGhost2(150, 350, 1);
                            endpoint(400, 175);
                            break;
                        case 16:
                            trippybox(0, 200, 800, 200, ref inabox);
                            waypoints[0] = new Vector2(100, 300);
                            waypoints[1] = new Vector2(700, 300);
                            WayPointGhost(85, 285, 2, 2);
                            Clockhline(100, 450, 100, 500, 0, 2);
                            endpoint(400, 525);
                            break;
                        case 17:
                            vline(550, 100);
                            vline(550, 200);
                            vline(550, 300);
                            vline(550, 400);
                            StaticGhost(385, 285);
                            ClockGhost(450, 500, 1);
                            ClockGhost2(450, 50, 1);
                            waypoints[0] = new Vector2(100, 400);
                            waypoints[1] = new Vector2(450, 400);
                            WayPointGhost(85, 385, 2, 2);
                            endpoint(700, 300);
                            break;
                        case 18:
                            vline(200, 100);
                            vline(200, 200);
                            vline(200, 300);
                            hline(200, 100);
                            hline(300, 100);
                            hline(400, 100);
                            hline(500, 100);
                            vline(600, 100);
                            vline(600, 200);
                            vline(600, 300);
                            hline(300, 500);
                            hline(400, 500);
                            hline(500, 500);
                            ClockGhost(150, 350, 1);
                            ClockGhost2(700, 300, 1);
                            endpoint(400, 300);
                            break;
                        case 19:
                            vline(250, 150);
                            vline(250, 250);
                            vline(250, 350);
                            vline(550, 150);
                            vline(550, 250);
                            vline(550, 350);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            blinkyhline(250, 450, 2);
                            hline(350, 450);
                            hline(450, 450);
                            ClockGhost(150, 350, 1);
                            ClockGhost2(700, 300, 1);
                            waypoints[0] = new Vector2(600, 100);
                            waypoints[1] = new Vector2(600, 500);
                            WayPointGhost(585, 85, 2, 2);
                            endpoint(400, 300);
                            break;
                    }
                    break;
                case 5:
                    switch (gamemode)
                    {
                        case 0:
                            // The goal starts with its corner at (385, 285) and backs away from
                            // the circle by 1 pixel per axis per frame, kept inside the frame.
                            fleeingendpoint(385, 285, 1);
                            break;
                        case 1:
                            vline(250, 100);
                            vline(250, 200);
                            vline(250, 300);
                            vline(250, 400);
                            fleeingendpoint(485, 285, 1);
                            break;
                        case 2:
                            hline(200, 200);
                            hline(300, 200);
                            hline(400, 200);
                            hline(500, 200);
                            // Unbound variant: the goal is not kept inside the frame and can be
                            // pushed past any edge.
                            fleeingendpointunbound(385, 285, 1);
                            break;
                        case 3:
                            Clockvline(400, 100, 100, 400, 0, 2);
                            vline(400, 0);
                            vline(400, 500);
                            fleeingendpoint(585, 285, 2);
                            break;
                        case 4:
                            AIhline(100, 300, 100, 500, 0, 2);
                            ClockGhost(150, 350, 1);
                            fleeingendpoint(385, 435, 1);
                            break;
                        case 5:
                            blinkyvline(300, 100, 2);
                            blinkyvline(300, 300, 3);
                            vline(300, 200);
                            trippybox(300, 100, 300, 400, ref inabox);
                            fleeingendpoint(485, 285, 1);
                            break;
                        case 6:
                            StaticGhost(285, 185);
                            StaticGhost(485, 385);
                            StaticGhost(285, 385);
                            StaticGhost(485, 185);
                            fleeingendpointunbound(385, 285, 1);
                            break;
                        case 7:
                            waypoints[0] = new Vector2(100, 300);
                            waypoints[1] = new Vector2(700, 300);
                            WayPointGhost(85, 285, 2, 2);
                            vline(400, 100);
                            vline(400, 200);
                            vline(400, 300);
                            vline(400, 400);
                            fleeingendpoint(585, 435, 2);
                            break;
                        case 8:
                            hline(150, 150);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            hline(550, 150);
                            hline(150, 450);
                            hline(250, 450);
                            hline(350, 450);
                            hline(450, 450);
                            hline(550, 450);
                            Clockhline(150, 300, 150, 550, 0, 2);
                            ClockGhost2(450, 550, 1);
                            fleeingendpoint(385, 285, 1);
                            break;
                        case 9:
                            trippybox(0, 0, 800, 600, ref inabox);
                            vline(300, 200);
                            vline(300, 300);
                            vline(500, 200);
                            vline(500, 300);
                            fleeingendpoint(385, 285, 1);
                            break;
                        case 10:
                            ClockGhost(150, 350, 1);
                            ClockGhost2(700, 300, 1);
                            vline(300, 200);
                            vline(300, 300);
                            fleeingendpointunbound(485, 285, 1);
                            break;
                        case 11:
                            vline(200, 100);
                            vline(200, 200);
                            vline(600, 300);
                            vline(600, 400);
                            AIvline(400, 100, 100, 300, 0, 2);
                            blinkyhline(300, 300, 2);
                            blinkyhline(400, 300, 3);
                            fleeingendpoint(585, 135, 2);
                            break;
                        case 12:
                            Clockvline(200, 100, 100, 400, 0, 2);
                            Clockvline(400, 100, 100, 400, 0, 2);
                            Clockvline(600, 100, 100, 400, 0, 2);
                            StaticGhost(285, 85);
                            StaticGhost(485, 485);
                            fleeingendpoint(685, 285, 2);
                            break;
                        case 13:
                            waypoints[0] = new Vector2(100, 500);
                            waypoints[1] = new Vector2(700, 500);
                            waypoints[2] = new Vector2(700, 200);
                            WayPointGhost(85, 485, 2, 3);
                            ClockGhost(150, 350, 1);
                            hline(200, 300);
                            hline(300, 300);
                            hline(400, 300);
                            hline(500, 300);
                            fleeingendpoint(385, 385, 2);
                            break;
                        case 14:
                            trippybox(200, 100, 400, 400, ref inabox);
                            AIhline(200, 300, 200, 400, 0, 2);
                            ClockGhost2(150, 350, 1);
                            StaticGhost(385, 385);
                            fleeingendpointunbound(485, 185, 1);
                            break;
                        case 15:
                            blinkyvline(250, 100, 2);
                            blinkyvline(250, 300, 3);
                            blinkyvline(550, 100, 3);
                            blinkyvline(550, 300, 2);
                            Clockhline(250, 200, 250, 450, 0, 1);
                            ClockGhost(150, 350, 1);
                            fleeingendpoint(385, 285, 2);
                            break;
                        case 16:
                            hline(150, 200);
                            hline(250, 200);
                            hline(350, 200);
                            hline(450, 200);
                            hline(550, 200);
                            hline(150, 400);
                            hline(250, 400);
                            hline(350, 400);
                            hline(450, 400);
                            hline(550, 400);
                            waypoints[0] = new Vector2(100, 300);
                            waypoints[1] = new Vector2(700, 300);
                            WayPointGhost(85, 285, 2, 2);
                            ClockGhost(450, 550, 1);
                            fleeingendpoint(385, 285, 1);
                            break;
                        case 17:
                            vline(200, 100);
                            vline(200, 200);
                            vline(200, 300);
                            vline(200, 400);
                            vline(600, 100);
                            vline(600, 200);
                            vline(600, 300);
                            vline(600, 400);
                            Clockvline(400, 100, 100, 400, 0, 2);
                            AIhline(250, 500, 250, 450, 0, 2);
                            trippybox(200, 100, 400, 400, ref inabox);
                            ClockGhost(150, 350, 1);
                            fleeingendpointunbound(385, 285, 1);
                            break;
                        case 18:
                            StaticGhost(185, 285);
                            StaticGhost(585, 285);
                            StaticGhost(385, 135);
                            StaticGhost(385, 435);
                            blinkyhline(300, 300, 2);
                            blinkyhline(400, 300, 3);
                            ClockGhost(450, 550, 1);
                            ClockGhost2(150, 350, 1);
                            fleeingendpoint(385, 285, 2);
                            break;
                        case 19:
                            vline(250, 150);
                            vline(250, 250);
                            vline(250, 350);
                            hline(250, 150);
                            hline(350, 150);
                            hline(450, 150);
                            vline(550, 150);
                            vline(550, 250);
                            blinkyvline(550, 350, 2);
                            hline(250, 450);
                            hline(350, 450);
                            hline(450, 450);
                            trippybox(250, 150, 300, 300, ref inabox);
                            ClockGhost(150, 350, 1);
                            waypoints[0] = new Vector2(100, 550);
                            waypoints[1] = new Vector2(700, 550);
                            WayPointGhost(85, 535, 2, 2);
                            // World completion, the 101 unlock and the trial finish happen only in
                            // endpoint, so this fixed goal is what ends world 5.
                            endpoint(400, 225);
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Fixed vertical wall segment 100 pixels tall from (X, Y). The circle's ±15 box hits it
        /// when it overlaps x from X to X+2 and y from Y to Y+100: at Y = 200, a centre at (X+10,
        /// 190) hits, since 175 &lt; 300 and 205 &gt; 200.
        /// </summary>
        private void vline(int X, int Y)
        {
            if (greencircleX - 15 < X + 2 && greencircleX + 15 > X && greencircleY - 15 < Y + 100 && greencircleY + 15 > Y)
            {
                dialoguetext = gamer+" ran into the wall.";
                resetcircle();
            }
            // Drawn 3 pixels wide centred on X; the test comes first, so a hit still draws the
            // wall this frame.
            spriteBatch.Draw(redlinev, new Rectangle(X - 1, Y, 3, 100), Color.White);
        }
        /// <summary>
        /// Horizontal counterpart of vline: a 100-pixel segment from (X, Y) to the right, hit
        /// across y from Y to Y+2 and drawn 3 pixels tall from Y+1.
        /// </summary>
        private void hline(int X, int Y)
        {
            if (greencircleY - 15 < Y + 2 && greencircleY + 15 > Y && greencircleX - 15 < X + 100 && greencircleX + 15 > X)
            {
                dialoguetext = gamer + " ran into the wall.";
                resetcircle();
            }

            spriteBatch.Draw(redlineh, new Rectangle(X, Y + 1, 100, 3), Color.White);
        }
        /// <summary>
        /// Marks a W by H area at (X, Y) that flips the view while the circle's centre is strictly
        /// inside it; the fill texture is drawn whether or not the circle is in it.
        /// </summary>
        private void trippybox(int X, int Y, int W, int H, ref bool inabox)
        {
            if (greencircleY > Y && greencircleY < Y + H && greencircleX > X && greencircleX < X + W)
            {
                inabox = true;
               // While paused the plain transform is kept, so the pause screen is upright; the
               // flip returns on unpause if the circle is still inside.
               if(!pausemode)
                  combomatrix = zoommatrix * locationmatrix*flipmatrix;
               else
                   combomatrix = zoommatrix * locationmatrix;
            }
            else if (!inabox)
            {
                // Outside every box tested so far this frame, the view goes back to upright.
                combomatrix = zoommatrix * locationmatrix;
            }
            // SpriteBatch.Begin already took this frame's matrix, so a change made above shows
            // from the next frame.
            spriteBatch.Draw(tripping, new Rectangle(X, Y, W, H), Color.White);
        }
        /// <summary>
        /// Fixed goal centred at (X, Y), reached when the circle's centre is within 15 pixels on
        /// both axes: for a goal at (550, 300) a centre of (540, 310) reaches it and (535, 300)
        /// does not.
        /// </summary>
        private void endpoint(int X, int Y)
        {
            if (greencircleX+15 > X && greencircleX-15 < X && greencircleY+15 > Y && greencircleY-15 < Y)
            {
                // Reports the 1-based number within the world, so index 4 reads as level 5.
                dialoguetext = gamer + " just beat level " +(gamemode+1);
                gamemode++;
                // Puts the view upright before the next level, which may have no box of its own to
                // do it.
                combomatrix = zoommatrix * locationmatrix;
                // Sends the circle home and zeroes every hazard offset, so the next level's moving
                // parts start from their bases.
                resetcircle();
                // During the credits the same goal ends the credits instead of moving to a level.
                if (gametype == "credits")
                {
                    creditmove = 605;
                    resetcircle();
                    gametype = "control screen";
                    gamemode = 20;
                }
                // The trial ends after the world's twentieth level: the time is captured,
                // highscores decides whether to save it, and gamemode stays 20.
                if (gametype == "time trial" && gamemode>19)
                {
                    compare = gameclock;
                    highscores();
                    gametype = "time trial success";
                    winnoise.Play();
                }
                if (gametype == "world tour")
                {
                    // resetcircle just above counts a fail in world tour when pausedelay was 0;
                    // this decrement offsets it.
                    fails--;
                    if (gamemode > 19)
                    {
                        // After index 19 play carries on into the next world's first level.
                        world++;
                        gamemode = 0;
                    }
                    // Finishing world 5 ends the tour and moves to its success screen.
                    if (world == 6)
                    {
                        gamemode = 20;
                        winnoise.Play();
                        gametype = "world tour success";
                        IAsyncResult result = Guide.BeginShowStorageDeviceSelector(player, null, null);
                        StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                        if (device != null && device.IsConnected)
                        {
                            StorageContainer container = device.OpenContainer("WindowsGame1");
                            string filepath = Path.Combine(container.Path, "lvlunlock.txt");
                            StreamWriter Write = new StreamWriter(File.Open(filepath, FileMode.Create));
                            // 101 is above the highest level number, 100, so every grid cell opens
                            // and lvlunlock/20 = 5 offers all five worlds in time trial.
                            Write.WriteLine("101");
                            Write.Close();
                            container.Dispose();
                        }
                    }
                }
            }
            spriteBatch.Draw(bluecircle, new Rectangle(X-15, Y-15, 30, 30), Color.White);
        }
        /// <summary>
        /// Called on every hit and every goal: puts the circle at (20, 20), zeroes all hazard
        /// offsets and counters so the level restarts from its base layout, and starts 20 frames of
        /// full rumble.
        /// </summary>
        private void resetcircle()
        {
            // Braces matter here: only the nested pausedelay test depends on world tour; the
            // position and hazard resets below run in every mode.
            if(gametype=="world tour")
                if (pausedelay == 0)
                {   
                    // After a counted fail, further resets count nothing until Update has run
                    // pausedelay down from 30 to 0.
                    fails++;
                    pausedelay = 30;
                }
                greencircleX = 20;
                greencircleY = 20;
                ghostx = 0;
                ghosty = 0;
                twoghostx = 0;
                twoghosty = 0;
                wayghostx = 0;
                wayghosty = 0;
                AImove = 0;
                clockmove = 0;
                fleeingendpointy = 0;
                fleeingendpointx = 0;
                vibrationcount = 20;
                currentwaypoint = 0;
                // Both motors at full strength; Update stops them when vibrationcount runs out.
                GamePad.SetVibration(player, 1.0f, 1.0f);
        }
        /// <summary>
        /// Goal that moves away from the circle by speed pixels per axis each frame; it is drawn
        /// from its top-left corner (X, Y) and compares the circle's centre with X+13 and Y+13.
        /// </summary>
        private void fleeingendpoint(int offsetx,int offsety, int speed)
        {
            // Each direction is allowed only while the goal is inside the frame on that side: it
            // may move left while X > 0 and right while X + 30 < 800, so at X = 770 it can no
            // longer move right.
            if (fleeingendpointx+offsetx > 0)
            {
                if (greencircleX > fleeingendpointx + offsetx + 13)
                {
                    fleeingendpointx -=speed;
                }
            }
            if (fleeingendpointx+offsetx +30 < 800)
            {
                if (greencircleX < fleeingendpointx +offsetx + 13)
                {
                    fleeingendpointx += speed;
                }
            }
            if (fleeingendpointy+offsety > 0)
            {
                if (greencircleY > fleeingendpointy+offsety + 13)
                {
                    fleeingendpointy -= speed;
                }
            }
            if (fleeingendpointy+offsety + 30 < 600)
            {
                if (greencircleY < fleeingendpointy+offsety + 13)
                {
                    fleeingendpointy += speed;
                }
            }
            
            int X = fleeingendpointx+offsetx;
            int Y = fleeingendpointy +offsety;
          
            
            // Caught when the circle's centre falls near the goal's 30x30 box: for X = 385 the
            // centre x must be between 368 and 428, and likewise for y.
            if (greencircleX+17 > X && greencircleX-43 < X && greencircleY+17 > Y && greencircleY-43 < Y)
            {
                // Catching only advances the level and resets; no message is set and no world end
                // or trial finish is checked here.
                gamemode++;
                resetcircle();
            }
            spriteBatch.Draw(bluecircle, new Rectangle(X, Y, 30, 30), Color.White);
        }
        /// <summary>
        /// Same as fleeingendpoint without the edge limits, so its offsets keep growing as long as
        /// the circle chases it.
        /// </summary>
        private void fleeingendpointunbound(int offsetx, int offsety, int speed)
        {
            if (greencircleX > fleeingendpointx + offsetx + 13)
            {
                fleeingendpointx -= speed;
            }
            if (greencircleX < fleeingendpointx + offsetx + 13)
            {
                fleeingendpointx += speed;
            }
            if (greencircleY > fleeingendpointy + offsety + 13)
            {
                fleeingendpointy -= speed;
            }
            if (greencircleY < fleeingendpointy + offsety + 13)
            {
                fleeingendpointy += speed;
            }
            
            int X = fleeingendpointx + offsetx;
            int Y = fleeingendpointy + offsety;


            if (greencircleX + 17 > X && greencircleX - 43 < X && greencircleY + 17 > Y && greencircleY - 43 < Y)
            {
                gamemode++;
                resetcircle();
            }
            spriteBatch.Draw(bluecircle, new Rectangle(X, Y, 30, 30), Color.White);
        }
        /// <summary>
        /// Ghost that closes on the circle by speed pixels per axis each frame, using the same
        /// catch window as the fleeing goal; a catch resets the circle except during the credits.
        /// </summary>
        private void ClockGhost(int offsetx, int offsety, int speed)
        {
            // Each axis moves toward the circle's centre from X+13; at speed 1 a ghost 300 pixels
            // away on one axis needs 300 frames to cover it if the circle stands still.
            if (greencircleX > ghostx + offsetx + 13)
            {
                ghostx += speed;
            }
            if (greencircleX < ghostx + offsetx + 13)
            {
                ghostx -=speed;
            }
            if (greencircleY > ghosty+offsety + 13)
            {
                ghosty += speed;
            }
            if (greencircleY < ghosty + offsety + 13)
            {
                ghosty -= speed;
            }
            
            int X = ghostx + offsetx;
            int Y = ghosty + offsety;

            if (greencircleX + 17 > X && greencircleX - 43 < X && greencircleY + 17 > Y && greencircleY - 43 < Y)
            {
                if (gametype != "credits")
                {
                    dialoguetext = gamer + " just got toasted!";
                    resetcircle();
                }
            }
            spriteBatch.Draw(ghost, new Rectangle(X,Y, 30, 30), Color.White);
        }
        /// <summary>
        /// Ghost that walks toward waypoints[currentwaypoint] by speed pixels per axis each frame,
        /// ignoring the circle, and moves on to the next target once it arrives; touching the
        /// circle resets it as the other ghosts do.
        /// </summary>
        private void WayPointGhost(int offsetx, int offsety, int speed, int numofwaypoints)
        {
            {
                if (waypoints[currentwaypoint].X > wayghostx + offsetx + 13)
                {
                    wayghostx += speed;
                }
                if (waypoints[currentwaypoint].X < wayghostx + offsetx + 13)
                {
                    wayghostx -= speed;
                }
                if (waypoints[currentwaypoint].Y > wayghosty + offsety + 13)
                {
                    wayghosty += speed;
                }
                if (waypoints[currentwaypoint].Y < wayghosty + offsety + 13)
                {
                    wayghosty -= speed;
                }
                int X = wayghostx + offsetx;
                int Y = wayghosty + offsety;

                if (greencircleX + 17 > X && greencircleX - 43 < X && greencircleY + 17 > Y && greencircleY - 43 < Y)
                {
                    if (gametype != "credits")
                    {
                        dialoguetext = gamer + " ate burned toast for breakfast";
                        resetcircle();
                    }
                }
                // Arrival means the reference point is strictly within speed pixels of the target
                // on both axes; with speed 2 and a target x of 600, X+13 from 599 to 601 counts.
                if (waypoints[currentwaypoint].X + speed > X + 13 && waypoints[currentwaypoint].X - speed < X + 13 && waypoints[currentwaypoint].Y - speed < Y + 13 && waypoints[currentwaypoint].Y + speed > Y + 13)
                    currentwaypoint++;
                // After the last of numofwaypoints targets, index 0 comes next, so the path loops.
                if (currentwaypoint > numofwaypoints - 1)
                    currentwaypoint = 0;
                spriteBatch.Draw(greenghost, new Rectangle(X, Y, 30, 30), Color.White);
            }
        }
        /// <summary>
        /// Ghost fixed at (offsetx, offsety) with the same catch window as the moving ghosts: at
        /// (485, 285) the circle is caught with its centre inside x 468-528 and y 268-328.
        /// </summary>
        private void StaticGhost(int offsetx, int offsety)
        {
            int X = offsetx;
            int Y = offsety;

            if (greencircleX + 17 > X && greencircleX - 43 < X && greencircleY + 17 > Y && greencircleY - 43 < Y)
            {
                if (gametype != "credits")
                {
                    dialoguetext = "That toast isn't moving, "+gamer;
                    resetcircle();
                }
            }
            spriteBatch.Draw(ghost, new Rectangle(X, Y, 30, 30), Color.White);
        }
        /// <summary>
        /// Same chaser as ClockGhost with its own offsets, twoghostx and twoghosty, and its own
        /// message.
        /// </summary>
        private void ClockGhost2(int offsetx, int offsety, int speed)
        {
            if (greencircleX > twoghostx + offsetx + 13)
            {
                twoghostx += speed;
            }
            if (greencircleX < twoghostx + offsetx + 13)
            {
                twoghostx -= speed;
            }
            if (greencircleY > twoghosty + offsety + 13)
            {
                twoghosty += speed;
            }
            if (greencircleY < twoghosty + offsety + 13)
            {
                twoghosty -= speed;
            }

            int X = twoghostx + offsetx;
            int Y = twoghosty + offsety;

            if (greencircleX + 17 > X && greencircleX - 43 < X && greencircleY + 17 > Y && greencircleY - 43 < Y)
            {
                if (gametype != "credits")
                {
                    dialoguetext = "The ghost toast gotcha, " + gamer + "!";
                    resetcircle();
                }
            }
            spriteBatch.Draw(ghost, new Rectangle(X, Y, 30, 30), Color.White);
        }
        /// <summary>
        /// Green vertical segment at x = X whose top is Y + clockmove*speed + offset; a and b are
        /// the limits of that top, where the shared direction turns.
        /// </summary>
        private void Clockvline(int X, int Y, int a, int b, int offset, int speed)
        {
            Y += clockmove * speed;
            Y += offset;
            // Every green line in a level writes the same clockmovedirection, so whichever reaches
            // a limit first turns them all; the levels pass the base Y as a, so each line starts
            // at its low limit.
            if (Y <= a)
            {
                clockmovedirection = '+';
            }
            if (Y >= b)
            {
                clockmovedirection = '-';
            }
            
            // Tested at the moved position, with the same box test as vline.
            if (greencircleX - 15 < X + 2 && greencircleX + 15 > X && greencircleY - 15 < Y + 100 && greencircleY + 15 > Y)
            {
                dialoguetext = gamer + " just ran into a moving line!";
                resetcircle();
            }
            spriteBatch.Draw(greenlinev, new Rectangle(X - 1, Y, 3, 100), Color.White);
        }
        /// <summary>
        /// White vertical segment whose top is Y + AImove*speed + offset, so it moves only while
        /// the player moves; Y is a float to carry stick deflection.
        /// </summary>
        private void AIvline(int X, float Y,int a, int b, int offset, int speed)
        {
            Y += AImove *speed;
            Y += offset;
            // Limits turn AIdirection, shared by all white lines. Example: speed 2 from base 100
            // with b = 400 turns once AImove reaches 150, which is 150 D-pad steps.
            if (Y <= a)
            {
                AIdirection = '+';
            }
            if (Y >= b)
            {
                AIdirection = '-';
            }
            if (greencircleX - 15 < X + 2 && greencircleX + 15 > X && greencircleY - 15 < Y + 100 && greencircleY + 15 > Y)
            {
                dialoguetext = gamer + " just got destroyed by a white line!";
                resetcircle();
            }
            // The cast truncates the position for drawing; the hit test above used the unrounded
            // value.
            spriteBatch.Draw(whitelinev, new Rectangle(X - 1, (int)Y, 3, 100), Color.White);
        }
        /// <summary>
        /// Horizontal green segment: its left end moves by clockmove*speed between a and b, turning
        /// the shared direction at the limits as Clockvline does.
        /// </summary>
        private void Clockhline(int X, int Y, int a, int b, int offset, int speed)
        {
            X += clockmove * speed;
            X += offset;
            if (X <= a)
            {
                clockmovedirection = '+';
            }
            if (X >= b)
            {
                clockmovedirection = '-';
            }
            
            if (greencircleY - 15 < Y + 2 && greencircleY + 15 > Y && greencircleX - 15 < X + 100 && greencircleX + 15 > X)
            {
                dialoguetext = gamer + " just ran into a moving line!";
                resetcircle();
            }
            spriteBatch.Draw(greenlineh, new Rectangle(X, Y + 1, 100, 3), Color.White);
        }
        /// <summary>
        /// Horizontal white segment: its left end moves by AImove*speed between a and b, turning
        /// AIdirection at the limits as AIvline does.
        /// </summary>
        private void AIhline(float X, int Y, int a, int b, int offset, int speed)
        {
            X += AImove*speed;
            X += offset;
            if (X <= a)
            {
                AIdirection = '+';
            }
            if (X >= b)
            {
                AIdirection = '-';
            }
            if (greencircleY - 15 < Y + 2 && greencircleY + 15 > Y && greencircleX - 15 < X + 100 && greencircleX + 15 > X)
            {
                dialoguetext = gamer + " just got destroyed by a white line!";
                resetcircle();
            }
            spriteBatch.Draw(whitelineh, new Rectangle((int)X, Y + 1, 100, 3), Color.White);
        }
        /// <summary>
        /// Horizontal segment that is live during some whole seconds of gameclock and harmless the
        /// rest of the time.
        /// </summary>
        private void blinkyhline(int X, int Y, int speed)
        {
            // Live when the seconds part of gameclock is a multiple of speed: at 4.5 s a speed-2
            // line is live and a speed-3 line is not; 60 divides by both, so the pattern holds
            // across minutes.
            if (gameclock.Seconds % speed == 0)
            {
                if (greencircleY - 15 < Y + 2 && greencircleY + 15 > Y && greencircleX - 15 < X + 100 && greencircleX + 15 > X)
                {
                    dialoguetext = gamer + " just got electrocuted!";
                    resetcircle();
                }
                // While live the look changes every frame with electric: a thick blue line, a
                // 1-pixel blue line, then the dashed look.
                switch (electric)
                {
                    case 0:
                        spriteBatch.Draw(bluelineh, new Rectangle(X, Y + 1, 100, 3), Color.White);
                        break;
                    case 1:
                        spriteBatch.Draw(bluelineh, new Rectangle(X, Y, 100, 1), Color.White);
                        break;
                    case 2:
                        spriteBatch.Draw(whitedashlineh, new Rectangle(X, Y + 1, 100, 3), Color.White);
                        break;
                }
            }
            else
            {
                // Off phase: drawn dashed, with no hit test.
                spriteBatch.Draw(whitedashlineh, new Rectangle(X, Y + 1, 100, 3), Color.White);
            }
        }
        /// <summary>
        /// Vertical counterpart of blinkyhline with the same timing and looks.
        /// </summary>
        private void blinkyvline(int X, int Y, int speed)
        {
            if (gameclock.Seconds % speed == 0)
            {
                if (greencircleX - 15 < X + 2 && greencircleX + 15 > X && greencircleY - 15 < Y + 100 && greencircleY + 15 > Y)
                {
                    dialoguetext = gamer + " just got electrocuted!";
                    resetcircle();
                }
                switch (electric)
                {
                    case 0:
                        spriteBatch.Draw(bluelinev, new Rectangle(X - 1, Y, 3, 100), Color.White);
                        break;
                    case 1:
                        spriteBatch.Draw(bluelinev, new Rectangle(X, Y, 1, 100), Color.White);
                        break;
                    case 2:
                        spriteBatch.Draw(whitedashlinev, new Rectangle(X - 1, Y, 3, 100), Color.White);
                        break;
                }
            }
            else
            {
                spriteBatch.Draw(whitedashlinev, new Rectangle(X - 1, Y, 3, 100), Color.White);
            }
        }
        /// <summary>
        /// Called from endpoint when a trial world is finished: reads that world's best time and
        /// saves compare over it when the run is faster.
        /// </summary>
        public void highscores()
        {
            if (gametype == "time trial")
            {
                // Runs only while repeat is set; the trial menu sets it on each frame it is shown.
                if (repeat)
                {
                    IAsyncResult result = Guide.BeginShowStorageDeviceSelector(player, null, null);
                    StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                    if (device != null && device.IsConnected)
                    {
                        StorageContainer container = device.OpenContainer("WindowsGame1");
                        // One file per world, named highscore, the world number and .txt.
                        string filepath = Path.Combine(container.Path, "highscore" + world + ".txt");

                        if (File.Exists(filepath))
                        {
                            StreamReader Read = new StreamReader(filepath);
                            // Minutes on the first line and seconds on the second, both integers
                            // as int.Parse requires.
                            highscoremins = int.Parse(Read.ReadLine());
                            highscoresecs = int.Parse(Read.ReadLine());
                            Read.Close();
                        }
                        else
                        {
                            // A world with no file gets 99 and 99, which any run under an hour
                            // beats.
                            highscoremins = 99;
                            highscoresecs = 99;
                        }
                        // Minutes compare first and seconds break ties: with 3:20 stored, 3:15 is
                        // saved and 4:05 is not; an equal time is not saved.
                        if (compare.Minutes < highscoremins || (compare.Minutes == highscoremins && compare.Seconds < highscoresecs))
                        {
                            highscoremins = compare.Minutes;
                            highscoresecs = compare.Seconds;
                            // FileMode.Create replaces the old file with the two new lines.
                            StreamWriter Write = new StreamWriter(File.Open(filepath, FileMode.Create));
                            Write.WriteLine(compare.Minutes.ToString());
                            Write.WriteLine(compare.Seconds.ToString());
                            Write.Close();
                        }
                        container.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Sets currentsong to the last digit of the milliseconds part of gameclock, a value from 0
        /// to 9.
        /// </summary>
        private void startworldtourmusic()
        {
            currentsong = (gameclock.Milliseconds % 10);
        }
        /// <summary>
        /// Draws and runs whichever non-play screen gametype names; the checks are separate ifs in
        /// sequence, so a screen that switches gametype to one checked later in this method hands
        /// over within the same call.
        /// </summary>
        private void endgame()
        {
            // Trial success: the music stops and the run time is shown until Start returns to the
            // trial menu.
            if (gametype == "time trial success")
            {
                MediaPlayer.Stop();
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Congradulations! Your time was...", new Vector2(50, 150), Color.White);
                // Seconds below 10 get a leading zero, so 2 minutes 5 seconds shows as 2 : 05.
                if (compare.Seconds >= 10)
                {
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), (compare.Minutes.ToString() + " : " + compare.Seconds.ToString()), new Vector2(650, 150), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), (compare.Minutes.ToString() + " : 0" + compare.Seconds.ToString()), new Vector2(650, 150), Color.White);
                }
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Press Start To Continue", new Vector2(200, 500), Color.White);
                if (GamePad.GetState(player).Buttons.Start== ButtonState.Pressed)
                    gametype = "time trial";
            }
            // Tour success: Start moves to the credits and starts their song.
            if (gametype == "world tour success")
            {
                MediaPlayer.Stop();
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Congradulations! You've beat all 100 levels!", new Vector2(25, 150), Color.White);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Press Start To Continue", new Vector2(200, 500), Color.White);
                if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed)
                {
                    gametype = "credits";
                    MediaPlayer.Play(creditsong);
                }
                if (gametype == "trial mode success")
                {
                    MediaPlayer.Stop();
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "You have completed world 1!", new Vector2(50, 150), Color.White);
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Unlock the full game to play all 100 levels", new Vector2(50, 200), Color.White);
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Press Y to unlock", new Vector2(200, 490), Color.White);
                    spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Press Start To Exit", new Vector2(200, 540), Color.White);
                    if (GamePad.GetState(player).Buttons.Y == ButtonState.Pressed)
                        Guide.ShowMarketplace(player);

                    if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed)
                        this.Exit();
                }
            }
            // Time trial menu for the selected world.
            if (gametype == "time trial")
            {
                // The best time is read once; repeat then stays true until the World item or How
                // to play clears it.
                if (repeat == false)
                {
                    repeat = true;
                    IAsyncResult result = Guide.BeginShowStorageDeviceSelector(player, null, null);
                    StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                    if (device != null && device.IsConnected)
                    {
                        StorageContainer container = device.OpenContainer("WindowsGame1");
                        string filepath = Path.Combine(container.Path, "highscore" + world + ".txt");
                        if (File.Exists(filepath))
                        {
                            StreamReader Read = new StreamReader(filepath);
                            highscoremins = int.Parse(Read.ReadLine());
                            highscoresecs = int.Parse(Read.ReadLine());
                            Read.Close();
                        }
                        else
                        {

                            highscoremins = 99;
                            highscoresecs = 99;
                        }
                        container.Dispose();
                    }
                }
                // Set again outside the device check, so a missing device also stops further
                // selector prompts.
                repeat = true;
                // The title song plays and loops while the menu is up; the world song started from
                // Start plays on into the run.
                if (MediaPlayer.State != MediaState.Playing)
                {
                    MediaPlayer.Play(titlesong);
                    MediaPlayer.IsRepeating = true;
                }
                // B returns to the main menu straight away.
                if (GamePad.GetState(player).Buttons.B == ButtonState.Pressed)
                {
                    gametype = "main menu";
                    pausenoise.Play();
                }
                // Every item is drawn grey first, then the highlighted one is drawn again over it
                // in its own colour.
                spriteBatch.Draw(lvlcomplete, new Rectangle(0, 0, 800, 600), Color.White);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Start", new Vector2(354, 300), Color.DarkGray);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "World - " + world, new Vector2(320, 340), Color.DarkGray);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Back", new Vector2(354, 380), Color.DarkGray);
                switch (menupos)
                {
                    case 0:
                        spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Start", new Vector2(354, 300), Color.Orange);
                        break;
                    case 1:
                        spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "World - " + world, new Vector2(320, 340), Color.Purple);
                        break;
                    case 2:
                        spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Back", new Vector2(354, 380), Color.BurlyWood);
                        break;
                }
                if (!abuttonpressed)
                {
                    if (GamePad.GetState(player).Buttons.A == ButtonState.Pressed)
                    {
                        abuttonpressed = true;

                        // World advances on the press itself rather than on release, and clearing
                        // repeat makes the new world's best time load next frame.
                        if (menupos == 1)
                        {
                            repeat = false;
                            world++;
                        }
                    }
                }
                if (abuttonpressed)
                {
                    if (GamePad.GetState(player).Buttons.A == ButtonState.Released)
                    {
                        abuttonpressed = false;
                        pausenoise.Play();
                        // The other items act on the release of A.
                        switch (menupos)
                        {
                            case 0:
                                MediaPlayer.Play(worldsong[world]);
                                // gamemode -1 makes the next Draw zero the clock and start level
                                // 0, and pausedelay 50 keeps Start from pausing in the run's first
                                // 50 frames.
                                gamemode = -1;
                                pausedelay = 50;
                                break;
                            case 1:
                                break;
                            case 2:
                                gametype = "main menu";
                                break;
                        }

                    }
                }
                // The D-pad and stick each move the highlight one item per push, each direction
                // with its own latch.
                if (!dpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Down == ButtonState.Pressed)
                    {
                        dpadpressed = true;
                        pausenoise.Play();
                        menupos++;
                    }
                }

                if (dpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Down == ButtonState.Released)
                    {
                        dpadpressed = false;
                    }
                }

                if (!upadpressed)
                {
                    if (GamePad.GetState(player).DPad.Up == ButtonState.Pressed)
                    {
                        upadpressed = true;
                        pausenoise.Play();
                        menupos--;
                    }
                }

                if (upadpressed)
                {
                    if (GamePad.GetState(player).DPad.Up == ButtonState.Released)
                    {
                        upadpressed = false;
                    }
                }
                if (!dpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y < -.5)
                    {
                        dpressed = true;
                        pausenoise.Play();
                        menupos++;
                    }
                }

                if (dpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y >= -.5)
                    {
                        dpressed = false;
                    }
                }

                if (!upressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y > .5)
                    {
                        upressed = true;
                        pausenoise.Play();
                        menupos--;
                    }
                }

                if (upressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y <= .5)
                    {
                        upressed = false;
                    }
                }
                // Wraps the highlight over the three items.
                if (menupos > 2)
                    menupos = 0;
                if (menupos < 0)
                    menupos = 2;
                // Worlds above lvlunlock/20 are not offered: with lvlunlock 45, 45/20 = 2, so
                // choosing world 3 shows the hint and world goes back to 1.
                if (world > lvlunlock / 20)
                    dialoguetext = "Play World Tour to unlock more worlds";
                // A world is offered once lvlunlock reaches 20 times its number, which happens
                // when its twentieth level is reached on the tour; past 5, or past that limit,
                // world returns to 1, which stays selectable in every case.
                if (world > 5 || (world > lvlunlock/20))
                    world = 1;
                
                // Holding X, Y and both shoulder buttons resets this world's best time to 99 and
                // 99, on file and on screen.
                if (!keyspressed)
                {
                    if (GamePad.GetState(player).Buttons.X == ButtonState.Pressed)
                    {
                        if (GamePad.GetState(player).Buttons.Y == ButtonState.Pressed)
                        {
                            if (GamePad.GetState(player).Buttons.LeftShoulder == ButtonState.Pressed)
                            {
                                if (GamePad.GetState(player).Buttons.RightShoulder == ButtonState.Pressed)
                                {
                                    keyspressed = true;
                                }
                            }
                        }
                    }
                }
                // The latch set above is tested and cleared in the same call, so each frame the
                // four buttons are held rewrites the file.
                if (keyspressed)
                {
                    if (GamePad.GetState(player).Buttons.X == ButtonState.Pressed)
                    {
                        if (GamePad.GetState(player).Buttons.Y == ButtonState.Pressed)
                        {
                            if (GamePad.GetState(player).Buttons.LeftShoulder == ButtonState.Pressed)
                            {
                                if (GamePad.GetState(player).Buttons.RightShoulder == ButtonState.Pressed)
                                {
                                    keyspressed = false;
                                    IAsyncResult result = Guide.BeginShowStorageDeviceSelector(player, null, null);
                                    StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                                    if (device != null && device.IsConnected)
                                    {
                                        StorageContainer container = device.OpenContainer("WindowsGame1");
                                        string filepath = Path.Combine(container.Path, "highscore" + world + ".txt");
                                        
                                        highscoremins = 99;
                                        highscoresecs = 99;
                                        StreamWriter Write = new StreamWriter(File.Open(filepath, FileMode.Create));
                                        Write.WriteLine(99);
                                        Write.WriteLine(99);
                                        Write.Close();
                                        container.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }    
            }
            // Best time at the top right and the world number at the top left of the trial menu.
            if (gametype == "time trial" )
            {
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), highscoremins + " : " + highscoresecs, new Vector2(650, 5), Color.White);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), world.ToString(), new Vector2(150, 5), Color.White);
            }
            // Title screen: waits for Start on any pad and makes that pad the player.
            if (gametype == "control screen")
            {
                if (MediaPlayer.State != MediaState.Playing)
                    MediaPlayer.Play(titlesong);
                spriteBatch.Draw(mainmenuscreen, new Rectangle(0, 0, 800, 600), Color.White);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Press Start", new Vector2(310, 340), Color.DarkGray);
                // Checks pads One to Four in order; when several press Start in the same frame,
                // the last one checked wins.
                for (int i = 0; i < 4; i++)
                {
                    GamePadState Input = GamePad.GetState((PlayerIndex)i);
                    if (Input.IsButtonDown(Buttons.Start))
                    {
                        player = (PlayerIndex)i;
                        for (int j = 0; j < 4; j++)
                        {
                            // Looks through the signed-in gamers for the one on the chosen pad;
                            // when none matches, gamer keeps its previous value.
                            if (SignedInGamer.SignedInGamers.Count >= j + 1)
                            {
                                if (SignedInGamer.SignedInGamers[j].PlayerIndex == player)
                                    gamer = SignedInGamer.SignedInGamers[j].Gamertag;
                            }
                        }
                        // Credits entries naming the player are built here, once the gamertag is
                        // known.
                        credits[88] = "Dedicated Player -    " + gamer;
                        credits[94] = "What kind of name is " + gamer+", anyway?";
                        // The main menu block below runs in this same call.
                        gametype = "main menu";
                    }
                }
            }
                
            // Main menu: five items, chosen on the release of A.
            if (gametype == "main menu")
            {
                // Cleared every frame, so a message from a level or the grid does not stay on the
                // menu.
                dialoguetext = "";
                if (MediaPlayer.State != MediaState.Playing)
                    MediaPlayer.Play(titlesong);
                spriteBatch.Draw(mainmenuscreen, new Rectangle(0, 0, 800, 600), Color.White);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "World Tour", new Vector2(300, 300), Color.DarkGray);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Time Trial", new Vector2(310, 340), Color.DarkGray);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "How to play", new Vector2(300, 380), Color.DarkGray);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Credits", new Vector2(335,420), Color.DarkGray);
                spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Quit", new Vector2(354,460), Color.DarkGray);
                switch (menupos)
                {
                    case 0:
                        spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "World Tour", new Vector2(300, 300), Color.Orange);
                        break;
                    case 1:
                        spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Time Trial", new Vector2(310, 340), Color.Purple);
                        break;
                    case 2:
                        spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "How to play", new Vector2(300, 380), Color.Blue);
                        break;
                    case 3:
                        spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Credits", new Vector2(335, 420), Color.Green);
                        break;
                    case 4:
                        spriteBatch.DrawString(Content.Load<SpriteFont>("gamefont"), "Quit", new Vector2(354, 460), Color.BurlyWood);
                        break;
                }
                if (!abuttonpressed)
                {
                    if (GamePad.GetState(player).Buttons.A == ButtonState.Pressed)
                    {
                        abuttonpressed = true;    
                    }
                }
                if (abuttonpressed)
                {
                    if (GamePad.GetState(player).Buttons.A == ButtonState.Released)
                    {
                        abuttonpressed = false;
                        pausenoise.Play();
                        // Each choice plays the click; the pausedelay values give the next screen
                        // a grace period before Start can pause.
                        switch (menupos)
                        {
                            case 0:
                                gametype = "world tour";
                                pausedelay = 50;
                                break;
                            case 1:
                                gametype = "time trial";
                                pausedelay = 50;
                                break;
                            case 2:
                                // gamemode 100 sends Draw to the first how-to page, and clearing
                                // repeat makes the trial menu read the best time again when next
                                // opened.
                                repeat = false;
                                gamemode = 100;
                                break;
                            case 3:
                                gametype = "credits";
                                MediaPlayer.Play(creditsong);
                                pausedelay = 50;
                                break;
                            case 4:
                                this.Exit();
                                break;
                        }

                    }
                }
                // Same latch pattern as the trial menu moves the highlight.
                if (!dpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Down == ButtonState.Pressed)
                    {
                        dpadpressed = true;
                        pausenoise.Play();
                        menupos++;
                    }
                }

                if (dpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Down == ButtonState.Released)
                    {
                        dpadpressed = false;
                    }
                }

                if (!upadpressed)
                {
                    if (GamePad.GetState(player).DPad.Up == ButtonState.Pressed)
                    {
                        upadpressed = true;
                        pausenoise.Play();
                        menupos--;
                    }
                }

                if (upadpressed)
                {
                    if (GamePad.GetState(player).DPad.Up == ButtonState.Released)
                    {
                        upadpressed = false;
                    }
                }
                if (!dpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y < -.5)
                    {
                        dpressed = true;
                        pausenoise.Play();
                        menupos++;
                    }
                }

                if (dpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y >= -.5)
                    {
                        dpressed = false;
                    }
                }

                if (!upressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y > .5)
                    {
                        upressed = true;
                        pausenoise.Play();
                        menupos--;
                    }
                }

                if (upressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y <= .5)
                    {
                        upressed = false;
                    }
                }
                // Wraps the highlight over the five items.
                if (menupos > 4)
                    menupos = 0;
                if (menupos < 0)
                    menupos = 4;  
            }
            // World tour grid: a 10x10 table of levels, two rows per world.
            if (gametype == "world tour")
            {           
                // lvlunlock is read from storage on every frame this screen is shown, so the grid
                // follows the file.
                IAsyncResult result = Guide.BeginShowStorageDeviceSelector(player, null, null);
                StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                    if (device != null && device.IsConnected)
                    {
                        StorageContainer container = device.OpenContainer("WindowsGame1");
                        string filepath = Path.Combine(container.Path, "lvlunlock.txt");

                        if (File.Exists(filepath))
                        {
                            StreamReader Read = new StreamReader(filepath);
                            lvlunlock=int.Parse(Read.ReadLine());
                            Read.Close();
                        }
                        else
                        {
                            lvlunlock = 1;
                        }
                        container.Dispose();
                    }
                // A is acted on at release; a locked cell only sets a hint.
                if (!abuttonpressed)
                {
                    if (GamePad.GetState(player).Buttons.A == ButtonState.Pressed)
                    {
                        abuttonpressed = true;
                    }
                }
                if (abuttonpressed)
                {
                    if (GamePad.GetState(player).Buttons.A == ButtonState.Released)
                    {
                        abuttonpressed = false;
                        pausenoise.Play();
                        // Level number for the selected cell. (selectorpositiony + 2) / 2 is integer
                        // division: rows 0-1 give world 1 and rows 8-9 give world 5. Even rows hold a
                        // world's levels 1-10 and odd rows hold 11-20. Example: row 3, column 4
                        // gives (2-1)*20 + 5 + 10 = 35, which is playable only if lvlunlock >= 35.
                        if (((selectorpositiony + 2) / 2 - 1) * 20 + (selectorpositionx + 1) + (selectorpositiony % 2) * 10 <= lvlunlock)
                        {
                            // Picking a level stops the current song, starts the tour song and
                            // zeroes fails; a gamemode in 0-19 hands the next frame to the play
                            // branch of Draw.
                            MediaPlayer.Stop();
                            toursong = Content.Load<Song>("Inline");
                            MediaPlayer.Play(toursong);
                            fails = 0;
                            // Row 5 gives world (5+2)/2 = 3; being odd, it holds levels 11-20, so
                            // column 4 sets gamemode 14, level number 55.
                            world = (selectorpositiony + 2) / 2;
                            if (selectorpositiony % 2 == 0)
                            {
                                gamemode = selectorpositionx;
                            }
                            else
                            {
                                gamemode = (selectorpositionx + 10);
                            }
                        }
                        else
                        {
                            dialoguetext = "Beat earlier levels to unlock later ones";
                        }
                    }
                }
                // B returns to the main menu at once.
                if (GamePad.GetState(player).Buttons.B == ButtonState.Pressed)
                {
                    pausenoise.Play();
                    gametype = "main menu";
                }
                // The cursor moves one cell per push of the D-pad or stick, each direction with
                // its own latch.
                if (!dpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Down == ButtonState.Pressed)
                    {
                        dpadpressed = true;
                        pausenoise.Play();
                        selectorpositiony++;
                    }
                }

                if (dpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Down == ButtonState.Released)
                    {
                        dpadpressed = false;
                    }
                }

                if (!upadpressed)
                {
                    if (GamePad.GetState(player).DPad.Up == ButtonState.Pressed)
                    {
                        upadpressed = true;
                        pausenoise.Play();
                        selectorpositiony--;
                    }
                }

                if (upadpressed)
                {
                    if (GamePad.GetState(player).DPad.Up == ButtonState.Released)
                    {
                        upadpressed = false;
                    }
                }
                if (!lpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Left == ButtonState.Pressed)
                    {
                        lpadpressed = true;
                        pausenoise.Play();
                        selectorpositionx--;
                    }
                }

                if (lpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Left == ButtonState.Released)
                    {
                        lpadpressed = false;
                    }
                }

                if (!rpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Right == ButtonState.Pressed)
                    {
                        rpadpressed = true;
                        pausenoise.Play();
                        selectorpositionx++;
                    }
                }

                if (rpadpressed)
                {
                    if (GamePad.GetState(player).DPad.Right == ButtonState.Released)
                    {
                        rpadpressed = false;
                    }
                }
                if (!dpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y < -.5)
                    {
                        dpressed = true;
                        pausenoise.Play();
                        selectorpositiony++;
                    }
                }

                if (dpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y >= -.5)
                    {
                        dpressed = false;
                    }
                }

                if (!upressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y > .5)
                    {
                        upressed = true;
                        pausenoise.Play();
                        selectorpositiony--;
                    }
                }

                if (upressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.Y <= .5)
                    {
                        upressed = false;
                    }
                }
                if (!lpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.X < -.5)
                    {
                        lpressed = true;
                        pausenoise.Play();
                        selectorpositionx--;
                    }
                }

                if (lpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.X >= -.5)
                    {
                        lpressed = false;
                    }
                }

                if (!rpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.X > .5)
                    {
                        rpressed = true;
                        pausenoise.Play();
                        selectorpositionx++;
                    }
                }

                if (rpressed)
                {
                    if (GamePad.GetState(player).ThumbSticks.Left.X <= .5)
                    {
                        rpressed = false;
                    }
                }
                // Both axes wrap, so moving past the last row or column comes back at the first.
                if (selectorpositiony > 9)
                    selectorpositiony = 0;
                if (selectorpositiony < 0)
                    selectorpositiony = 9;
                if (selectorpositionx > 9)
                    selectorpositionx = 0;
                if (selectorpositionx < 0)
                    selectorpositionx = 9;
                spriteBatch.Draw(worldtourscreen, new Rectangle(0, 0, 800, 600), Color.White);
                                            
                // i is the column and j the row; each cell is 40x40 on a 50-pixel pitch from (245,
                // 96).
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 10; j++)
                    {
                        spriteBatch.Draw(lvlbox, new Rectangle(245 + (i * 50), 96+(j*50), 40, 40), Color.White);
                        // Same level-number formula as the pick test: with lvlunlock 23, row 2
                        // column 2 is (2-1)*20 + 3 = 23 and open, while column 3 is 24 and locked.
                        if (((j + 2) / 2 - 1) * 20 + (i + 1) + (j % 2) * 10 > lvlunlock)
                        {
                            spriteBatch.Draw(yellowlock, new Rectangle(245 + (i * 50), 96 + (j * 50), 40, 40), Color.White);
                        }
                        else
                        {
                            // Odd rows show 11-20 and even rows 1-10, with one-digit numbers moved
                            // 8 pixels right to sit nearer the middle of the box.
                            if (j % 2 == 1)
                            {
                                spriteBatch.DrawString(Content.Load<SpriteFont>("lvlselectfont"), (11 + i).ToString(), new Vector2(250 + (i * 50), (100 + (j * 50))), Color.White);
                            }
                            else
                            {
                                if (i+1 < 10)
                                {
                                    spriteBatch.DrawString(Content.Load<SpriteFont>("lvlselectfont"), (i + 1).ToString(), new Vector2(258 + (i * 50), (100 + (j * 50))), Color.White);
                                }
                                else
                                {
                                    spriteBatch.DrawString(Content.Load<SpriteFont>("lvlselectfont"), (1+i).ToString(), new Vector2(250 + (i * 50), (100 + (j * 50))), Color.White);
                                }
                            }
                        }
                    }
                }
                // The cursor box is drawn last, over the cell's number or lock.
                spriteBatch.Draw(selectedlvlbox, new Rectangle(245 + (selectorpositionx * 50), 96 + (selectorpositiony * 50), 40, 40), Color.White);
            }
        }
    }
}
