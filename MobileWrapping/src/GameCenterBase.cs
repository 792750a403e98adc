/*
 * Declares JSON-mapped result types for leaderboard scores, the signed-in player and achievement
 * submission, plus GameCenterBase, the default IGameCenter registered with DependencyService. Its
 * sign-in, achievement, score and leaderboard methods do no work and return fixed fallbacks such
 * as false, None, an empty result or null. The one method with real behaviour is ShowRateMePopup,
 * which pushes a RateMePopup and suspends the caller until the popup's callback reports a rating
 * result. Every member is virtual so a subclass can supply the actual platform calls.
 */
using Newtonsoft.Json;
using Plugin.LatestVersion;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

[assembly: Dependency(typeof(MobileWrapping.GameCenterBase))]
namespace MobileWrapping
{
    public class LeaderBoardScore
    {
        [JsonProperty("playerName")]
        public string PlayerName;
        [JsonProperty("score")]
        public string Score;
    }

    public class GameCenterPlayer
    {
        [JsonProperty("status")]
        public GameCenterPlayerSighInStatusEnum Status;
        [JsonProperty("error")]
        public string Error;
        [JsonProperty("playerName")]
        public string PlayerName;
        [JsonProperty("playerId")]
        public string PlayerId;
    }

    public class GameCenterSubmitAchivmentResult
    {
        [JsonProperty("error")]
        public string Error;
    }

    public class GameCenterBase:IGameCenter
    {
        public virtual void InitGameCenter()
        {

        }
        public virtual async Task<GameCenterPlayerSighInStatusEnum> SighIn()
        {
            return GameCenterPlayerSighInStatusEnum.None;
        }
        public virtual async Task<bool> SignOut()
        {
            return false;
        }
        /// <summary>
        /// The signIn argument is ignored; the result is always a placeholder player named "test"
        /// with id "0" and status None.
        /// </summary>
        public virtual async Task<GameCenterPlayer> GetLocalPlayer(bool signIn = true)
        {
            return new GameCenterPlayer() { PlayerName = "test", PlayerId = "0", Status = GameCenterPlayerSighInStatusEnum.None };
        }
        public virtual async Task<bool> ResetAchievement()
        {
            return false;
        }
        public virtual async Task<bool> ShowAchievements()
        {
            return false;
        }
        public virtual async Task<GameCenterSubmitAchivmentResult> SubmitAchievement(string identifier, double percentComplete)
        {
            return new GameCenterSubmitAchivmentResult();
        }

        public virtual async Task<bool> SubmitScore(string identifier, long score)
        {
            return false;
        }

        public virtual async Task<bool> ShowLeaderBoard(string identifier)
        {
            return false;
        }

        /*The player score result object with leaderboard and playerName */
        public virtual async Task<List<LeaderBoardScore>> LoadScores(string leaderBoardName)
        {
            // Callers get null rather than an empty list, so they must check for null before
            // iterating.
            return null;
        }

        public virtual async Task<AppRatingResult> ShowRateMePopup()
        {
            // The completion source links the popup's callback to the awaited task: the method
            // does not return after the push, only once the callback fires.
            var tcs = new TaskCompletionSource<AppRatingResult>();
            // TrySetResult means a second callback invocation is ignored instead of throwing; if
            // the callback never runs, the returned task never completes.
            var page = new RateMePopup(new AppRatingResult((r) => { tcs.TrySetResult(r); }));
            await PopupNavigation.Instance.PushAsync(page);
            return await tcs.Task;
        }

        public virtual async Task<bool> PerformPlatformRateApp()
        {
            return false;
        }
        public virtual async Task<bool> IsPlayerLoggedIn()
        {
            return false;
        }
    }
}
