/*
 * InitGameCenter has to run first, since SighIn uses the client it builds. SighIn tries the silent
 * path and, when Google asks for the user, starts the sign-in activity and waits on _signIn until
 * OnActivityResult completes it with the outcome. Every other Play Games call reads Account, the
 * last signed-in account fetched anew on each read, and returns false or an error result when it
 * is null. Leaderboard and achievement screens are started with their own request code, whose
 * results OnActivityResult ignores.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.Gms.Games;

namespace MobileWrapping.Droid.Code.GameCenter
{
    /// <summary>
    /// Play Games over Google sign-in. Sign-in is tried silently first, then through the sign-in
    /// activity, whose result MainActivity hands to OnActivityResult. What Play Games cannot do
    /// keeps the base answer.
    /// </summary>
    public class GameCenterDroid : GameCenterBase
    {
        const int RequestSignIn = 9001;
        const int RequestGamesUi = 9002;

        readonly Activity _activity;
        GoogleSignInClient _signInClient;
        /// <summary>
        /// Pending interactive sign-in; null until SighIn first needs the sign-in activity, so a
        /// result arriving earlier is dropped by the null check in OnActivityResult.
        /// </summary>
        TaskCompletionSource<GameCenterPlayerSighInStatusEnum> _signIn;

        public GameCenterDroid(Activity activity)
        {
            _activity = activity;
        }

        GoogleSignInAccount Account => GoogleSignIn.GetLastSignedInAccount(_activity);

        public override void InitGameCenter()
        {
            _signInClient = GoogleSignIn.GetClient(_activity, new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultGamesSignIn).Build());
        }

        public override async Task<GameCenterPlayerSighInStatusEnum> SighIn()
        {
            try
            {
                // A failed silent sign-in surfaces as ApiException, whose StatusCode picks one of
                // the two catch clauses; other exception types propagate to the caller.
                await _signInClient.SilentSignInAsync();
                return GameCenterPlayerSighInStatusEnum.Done;
            }
            catch (ApiException e) when (e.StatusCode == CommonStatusCodes.SignInRequired)
            {
                // Not granted yet: the sign-in activity asks the user, and its result completes this.
                _signIn = new TaskCompletionSource<GameCenterPlayerSighInStatusEnum>();
                _activity.StartActivityForResult(_signInClient.SignInIntent, RequestSignIn);
                return await _signIn.Task;
            }
            catch (ApiException)
            {
                return GameCenterPlayerSighInStatusEnum.Error;
            }
        }

        public void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode != RequestSignIn)
                return;
            // A cancelled sign-in on a device with no account means an account is needed first.
            var result = Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
            // Any unsuccessful result, not just a cancel, maps to AccountRequired; TrySetResult
            // ignores a result once the task is already completed.
            _signIn?.TrySetResult(result.IsSuccess ? GameCenterPlayerSighInStatusEnum.Done : GameCenterPlayerSighInStatusEnum.AccountRequired);
        }

        public override async Task<bool> IsPlayerLoggedIn()
        {
            return Account != null;
        }

        public override async Task<GameCenterPlayer> GetLocalPlayer(bool signIn = true)
        {
            // The sign-in outcome is not used; Account is read again afterwards, so a user who
            // declines gets the NeedSighIn player.
            if (Account == null && signIn)
                await SighIn();
            if (Account == null)
                return new GameCenterPlayer() { Status = GameCenterPlayerSighInStatusEnum.NeedSighIn, Error = "Player is not signed in" };
            var player = await GamesClass.GetPlayersClient(_activity, Account).GetCurrentPlayerAsync();
            return new GameCenterPlayer() { PlayerName = player.DisplayName, PlayerId = player.PlayerId, Status = GameCenterPlayerSighInStatusEnum.Done };
        }

        public override async Task<bool> SubmitScore(string identifier, long score)
        {
            if (Account == null)
                return false;
            // The submission is not awaited: true means it was handed to the leaderboards client,
            // not that it was accepted.
            GamesClass.GetLeaderboardsClient(_activity, Account).SubmitScore(identifier, score);
            return true;
        }

        public override async Task<bool> ShowLeaderBoard(string identifier)
        {
            if (Account == null)
                return false;
            _activity.StartActivityForResult(await GamesClass.GetLeaderboardsClient(_activity, Account).GetLeaderboardIntentAsync(identifier), RequestGamesUi);
            return true;
        }

        public override async Task<GameCenterSubmitAchivmentResult> SubmitAchievement(string identifier, double percentComplete)
        {
            if (Account == null)
                return new GameCenterSubmitAchivmentResult() { Error = "Player is not signed in" };
            // The percentage is sent as a step count, truncated toward zero: 75.9 becomes 75
            // steps.
            await GamesClass.GetAchievementsClient(_activity, Account).SetStepsImmediateAsync(identifier, (int)percentComplete);
            return new GameCenterSubmitAchivmentResult();
        }

        public override async Task<bool> ShowAchievements()
        {
            if (Account == null)
                return false;
            _activity.StartActivityForResult(await GamesClass.GetAchievementsClient(_activity, Account).GetAchievementsIntentAsync(), RequestGamesUi);
            return true;
        }

        public override async Task<bool> PerformPlatformRateApp()
        {
            // Returns true once the store intent is started; the listing is addressed by the
            // package id.
            _activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Constants.PackageId)));
            return true;
        }
    }
}
