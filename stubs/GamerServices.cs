// Stand-in for the XNA 3.1 Microsoft.Xna.Framework.GamerServices members Game1 calls, which
// MonoGame lacks: the sign-in service (one gamer signed in on PlayerIndex.One, gamertag from the
// GAMERTAG environment variable, else the user's name), the storage device selector of the Guide
// and the marketplace, which sells nothing here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class SignedInGamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public string Gamertag { get; private set; }

        public static IList<SignedInGamer> SignedInGamers
        {
            get
            {
                string gamertag = Environment.GetEnvironmentVariable("GAMERTAG");
                if (string.IsNullOrEmpty(gamertag))
                    gamertag = Environment.UserName;
                return new[] { new SignedInGamer { PlayerIndex = PlayerIndex.One, Gamertag = gamertag } };
            }
        }
    }

    public static class Guide
    {
        // A test sets this to play a player who backs out of the selector, which then gives no device.
        public static bool StorageDeviceSelectorCancelled;

        // There is one storage device, always connected, so the selector answers at once.
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            Task<StorageDevice> result = Task.FromResult(StorageDeviceSelectorCancelled ? null : new StorageDevice());
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        // Nothing is for sale: the marketplace opens to no purchase.
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
