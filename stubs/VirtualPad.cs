// Stand-in for the Xbox 360 pad, which these machines lack: a virtual game controller made with
// SDL2's virtual-joystick calls, which MonoGame's GamePad reads as PlayerIndex.One. Tests call
// VirtualPad straight; started with DOTNET_STARTUP_HOOKS=WindowsGame1, StartupHook attaches it
// to the game and plays the lines of standard input on it (see README).
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace WindowsGame1
{
    public static class VirtualPad
    {
        const string sdl = "libSDL2-2.0.so.0";

        [DllImport(sdl)]
        static extern uint SDL_WasInit(uint flags);
        [DllImport(sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(sdl)]
        static extern IntPtr SDL_JoystickOpen(int deviceindex);
        [DllImport(sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(sdl)]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        // In SDL's button order, so a name's index is its button number.
        static readonly string[] buttons = { "A", "B", "X", "Y", "Back", "Guide", "Start", "LeftStick", "RightStick", "LeftShoulder", "RightShoulder", "Up", "Down", "Left", "Right" };
        static IntPtr joystick;

        /// <summary>
        /// SDL's game controller part is up once the game's constructor has run.
        /// </summary>
        public static bool SdlReady
        {
            get { return SDL_WasInit(0x2000) != 0; }
        }

        public static void Attach()
        {
            if (joystick == IntPtr.Zero)
                joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        public static void Set(string button, bool pressed)
        {
            int index = Array.IndexOf(buttons, button);
            if (index < 0)
                throw new ArgumentException("No such button: " + button);
            SDL_JoystickSetVirtualButton(joystick, index, (byte)(pressed ? 1 : 0));
        }

        /// <summary>
        /// Pushes the left stick: x and y from -1 to 1, y up as in XNA.
        /// </summary>
        public static void Stick(float x, float y)
        {
            SDL_JoystickSetVirtualAxis(joystick, 0, (short)(x * 32767));
            SDL_JoystickSetVirtualAxis(joystick, 1, (short)(-y * 32767));
        }

        /// <summary>
        /// One line of the script: a button's name taps it; "hold" and names presses them until
        /// "release"; "stick x y" pushes the left stick ("stick 0 0" centres it); "wait ms" pauses.
        /// </summary>
        public static void Play(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            switch (words[0])
            {
                case "hold":
                    for (int i = 1; i < words.Length; i++)
                        Set(words[i], true);
                    break;
                case "release":
                    foreach (string button in buttons)
                        Set(button, false);
                    break;
                case "stick":
                    Stick(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "wait":
                    Thread.Sleep(int.Parse(words[1]));
                    break;
                default:
                    // Held for a few frames, then let go long enough to count as released.
                    Set(words[0], true);
                    Thread.Sleep(100);
                    Set(words[0], false);
                    Thread.Sleep(100);
                    break;
            }
        }
    }
}

/// <summary>
/// Loaded by DOTNET_STARTUP_HOOKS before Main: attaches the pad once the game has started SDL,
/// then plays standard input on it line by line.
/// </summary>
internal static class StartupHook
{
    public static void Initialize()
    {
        Thread reader = new Thread(() =>
        {
            while (!WindowsGame1.VirtualPad.SdlReady)
                Thread.Sleep(50);
            WindowsGame1.VirtualPad.Attach();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    WindowsGame1.VirtualPad.Play(line.Trim());
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
        });
        reader.IsBackground = true;
        reader.Start();
    }
}
