// Stand-in for Google sign-in and Play Games. Sign-in takes the device's Google account (the
// DEVICE_ACCOUNT setting): silently once the app has been granted it, else through the sign-in
// activity; with no account there is nothing to sign in. Submitted scores and achievement steps are
// kept per leaderboard and achievement, and the show calls give the Games UI's intents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;

namespace Android.Gms.Common.Apis
{
    public class ApiException : Exception
    {
        public ApiException(int statusCode) : base("Status code " + statusCode) { StatusCode = statusCode; }
        public int StatusCode { get; }
    }

    public static class CommonStatusCodes
    {
        public const int SignInRequired = 4;
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    using Android.Gms.Common.Apis;

    public class GoogleSignInAccount
    {
        internal GoogleSignInAccount(string email) { Email = email; }
        public string Email { get; }
        /// <summary>
        /// The name is the part of the email before the '@', where Google gives the profile's
        /// display name.
        /// </summary>
        public string DisplayName => Email.Split('@')[0];
        /// <summary>
        /// The id is the first 16 hex digits of a SHA-1 of the email; real Google account and
        /// player ids come from Google's servers.
        /// </summary>
        public string Id => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Email)))[..16];
    }

    public class GoogleSignInOptions
    {
        public static GoogleSignInOptions DefaultGamesSignIn { get; } = new GoogleSignInOptions();

        public class Builder
        {
            public Builder(GoogleSignInOptions options) { }
            /// <summary>
            /// The options that are passed in are ignored, and this always returns
            /// DefaultGamesSignIn.
            /// </summary>
            public GoogleSignInOptions Build() => DefaultGamesSignIn;
        }
    }

    public class GoogleSignInResult
    {
        internal GoogleSignInResult(GoogleSignInAccount account) { SignInAccount = account; }
        public GoogleSignInAccount SignInAccount { get; }
        public bool IsSuccess => SignInAccount != null;
    }

    public static class GoogleSignIn
    {
        const string SignInAction = "com.google.android.gms.auth.GOOGLE_SIGN_IN";
        static string GrantFile => Path.Combine(Emulator.DataFolder, "google-sign-in.txt");
        internal static string DeviceAccount => Emulator.Setting("DEVICE_ACCOUNT");

        public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options) => new GoogleSignInClient();

        /// <summary>The account the app was granted, while it is still on the device.</summary>
        public static GoogleSignInAccount GetLastSignedInAccount(Context context) =>
            File.Exists(GrantFile) && File.ReadAllText(GrantFile) == DeviceAccount ? new GoogleSignInAccount(DeviceAccount) : null;

        /// <summary>The sign-in activity: the user picks the device's account, if it has one.</summary>
        internal static Intent SignInIntent() => new Intent(SignInAction, null)
        {
            Answer = () =>
            {
                Emulator.Print("google sign-in: " + (DeviceAccount ?? "no account on the device"));
                if (DeviceAccount == null)
                    return null;
                File.WriteAllText(GrantFile, DeviceAccount);
                return new Intent(SignInAction, null).PutExtra("account", DeviceAccount);
            }
        };
    }

    public class GoogleSignInClient
    {
        public Intent SignInIntent => GoogleSignIn.SignInIntent();

        public Task<GoogleSignInAccount> SilentSignInAsync()
        {
            var account = GoogleSignIn.GetLastSignedInAccount(null);
            return account != null ? Task.FromResult(account) : Task.FromException<GoogleSignInAccount>(new ApiException(CommonStatusCodes.SignInRequired));
        }
    }
}

namespace Android.Gms.Auth.Api
{
    using Android.Gms.Auth.Api.SignIn;

    public static class Auth
    {
        public static class GoogleSignInApi
        {
            public static GoogleSignInResult GetSignInResultFromIntent(Intent data)
            {
                var email = data?.Extras.GetString("account");
                return new GoogleSignInResult(email == null ? null : new GoogleSignInAccount(email));
            }
        }
    }
}

namespace Android.Gms.Games
{
    using Android.Gms.Auth.Api.SignIn;

    public interface IPlayer
    {
        string DisplayName { get; }
        string PlayerId { get; }
    }

    public static class GamesClass
    {
        /// <summary>
        /// Scores and steps are static and in memory only, so every signed-in account shares them
        /// and they are lost when the process ends; Play Games keeps them per player on its
        /// servers.
        /// </summary>
        internal static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        internal static readonly Dictionary<string, int> Steps = new Dictionary<string, int>();

        public static PlayersClient GetPlayersClient(Activity activity, GoogleSignInAccount account) => new PlayersClient(account);
        public static LeaderboardsClient GetLeaderboardsClient(Activity activity, GoogleSignInAccount account) => new LeaderboardsClient();
        public static AchievementsClient GetAchievementsClient(Activity activity, GoogleSignInAccount account) => new AchievementsClient();
    }

    public class PlayersClient
    {
        readonly GoogleSignInAccount account;
        internal PlayersClient(GoogleSignInAccount account) { this.account = account; }
        public Task<IPlayer> GetCurrentPlayerAsync() => Task.FromResult<IPlayer>(new Player(account));

        class Player : IPlayer
        {
            readonly GoogleSignInAccount account;
            public Player(GoogleSignInAccount account) { this.account = account; }
            public string DisplayName => account.DisplayName;
            public string PlayerId => account.Id;
        }
    }

    public class LeaderboardsClient
    {
        /// <summary>The best (highest) score stays.</summary>
        public void SubmitScore(string leaderboardId, long score) =>
            GamesClass.Scores[leaderboardId] = Math.Max(score, GamesClass.Scores.GetValueOrDefault(leaderboardId, long.MinValue));

        public Task<Intent> GetLeaderboardIntentAsync(string leaderboardId) => Task.FromResult(
            new Intent("com.google.android.gms.games.VIEW_LEADERBOARD_SCORES", null).PutExtra("leaderboard", leaderboardId)
                .PutExtra("score", GamesClass.Scores.TryGetValue(leaderboardId, out var score) ? score.ToString() : "none"));
    }

    public class AchievementsClient
    {
        /// <summary>Steps only rise, to 100 at most; true once the achievement is unlocked.</summary>
        public Task<bool> SetStepsImmediateAsync(string achievementId, int steps)
        {
            // The cap is a fixed 100 here, but an incremental Play Games achievement unlocks at
            // its own total step count.
            var kept = GamesClass.Steps[achievementId] = Math.Min(100, Math.Max(steps, GamesClass.Steps.GetValueOrDefault(achievementId)));
            return Task.FromResult(kept == 100);
        }

        public Task<Intent> GetAchievementsIntentAsync()
        {
            var intent = new Intent("com.google.android.gms.games.VIEW_ACHIEVEMENTS", null);
            foreach (var step in GamesClass.Steps)
                intent.PutExtra(step.Key, step.Value + "%");
            return Task.FromResult(intent);
        }
    }
}
