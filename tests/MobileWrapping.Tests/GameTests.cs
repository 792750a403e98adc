/*
 * Exercises the game-service actions and the app's popups through the launched app.
 * GameCenterTests set DEVICE_ACCOUNT or DEVICE_NETWORK before Launch to choose the sign-in
 * outcome, then check the status and result values in the replies. PopupTests open the rate-me
 * popup with a JSON message, answer it with stars, taps or back, and check the JSON result and any
 * store intent. The last test drives the version-upgrade prompt from STORE_VERSION and a stored
 * snooze time.
 */
using System;
using System.IO;
using Android;
using Xunit;

namespace MobileWrapping.Tests
{
    public class GameCenterTests : DeviceTest
    {
        [Fact]
        public void FirstSignInGoesThroughTheIntentThenItIsSilent()
        {
            // With an account present, the first sign-in goes through the sign-in intent. After a
            // relaunch the second is silent, so "google sign-in" is printed only once.
            Environment.SetEnvironmentVariable("DEVICE_ACCOUNT", "ann@example.com");
            Launch();
            Input("{\"action\":\"GameCenter_SighIn\",\"id\":1}");
            // Finishing the activity and launching again checks that the sign-in lasts across
            // launches.
            Emulator.Top.Finish();
            Launch();
            Input("{\"action\":\"GameCenter_SighIn\",\"id\":2}");
            Input("{\"action\":\"GameCenter_IsPlayerSignedIn\",\"id\":3}");
            Input("{\"action\":\"GameCenter_GetLocalPlayer\",\"id\":4}");
            Assert.Equal(1, Count("google sign-in: ann@example.com"));
            // Both sign-ins report status 1. Without an account the same action reports 3 (next
            // test), and offline it reports 0.
            Assert.Contains("GameCenter_SighIn({id:1,status:'done',data:{status:1}});", Screen.ToString());
            Assert.Contains("GameCenter_SighIn({id:2,status:'done',data:{status:1}});", Screen.ToString());
            Assert.Contains("({id:3,status:'done',data:{result:true}});", Screen.ToString());
            // The local player comes back as a JSON object inside data, and playerName is the part
            // of the account before the @.
            Assert.Contains("{id:4,status:'done',data:{player:{\"status\":1,\"error\":null,\"playerName\":\"ann\"", Screen.ToString());
        }

        [Fact]
        public void SignInWithoutAnAccountNeedsOne()
        {
            Launch();
            Input("{\"action\":\"GameCenter_SighIn\",\"id\":1}");
            // With no signed-in player, SubmitScore still answers done but with result false.
            Input("{\"action\":\"GameCenter_SubmitScore\",\"id\":2,\"data\":{\"identifier\":\"top\",\"score\":5}}");
            Assert.Contains("GameCenter_SighIn({id:1,status:'done',data:{status:3}});", Screen.ToString());
            Assert.Contains("GameCenter_SubmitScore({id:2,status:'done',data:{result:false}});", Screen.ToString());
        }

        [Fact]
        public void OfflineSignInIsNoneAndLocalPlayerIsAnError()
        {
            Environment.SetEnvironmentVariable("DEVICE_NETWORK", "off");
            Launch();
            Input("{\"action\":\"GameCenter_SighIn\",\"id\":1}");
            Input("{\"action\":\"GameCenter_GetLocalPlayer\",\"id\":2}");
            Assert.Contains("GameCenter_SighIn({id:1,status:'done',data:{status:0}});", Screen.ToString());
            // Offline, GetLocalPlayer answers status error with an empty exception instead of a
            // player.
            Assert.Contains("({id:2,status:'error',data:{exception:''}});", Screen.ToString());
        }

        [Fact]
        public void ScoresAndAchievementsAreKeptAndShown()
        {
            Environment.SetEnvironmentVariable("DEVICE_ACCOUNT", "bob@example.com");
            Launch();
            Input("{\"action\":\"GameCenter_SighIn\",\"id\":1}");
            // Scores of 120 and then 80 are sent for the same board. The leaderboard intent shows
            // 120, so the higher score is kept, not the last one.
            Input("{\"action\":\"GameCenter_SubmitScore\",\"id\":2,\"data\":{\"identifier\":\"weekly\",\"score\":120}}");
            Input("{\"action\":\"GameCenter_SubmitScore\",\"id\":3,\"data\":{\"identifier\":\"weekly\",\"score\":80}}");
            Input("{\"action\":\"GameCenter_ShowLeaderBoard\",\"id\":4,\"data\":{\"identifier\":\"weekly\"}}");
            // The achievement's percentComplete of 40 appears in the intent extras as popper=40%.
            Input("{\"action\":\"GameCenter_SubmitAchievement\",\"id\":5,\"data\":{\"identifier\":\"popper\",\"percentComplete\":40}}");
            Input("{\"action\":\"GameCenter_ShowAchievements\",\"id\":6}");
            Assert.Contains("GameCenter_SubmitScore({id:2,status:'done',data:{result:true}});", Screen.ToString());
            Assert.Contains("intent com.google.android.gms.games.VIEW_LEADERBOARD_SCORES extras {leaderboard=weekly, score=120}", Screen.ToString());
            Assert.Contains("GameCenter_SubmitAchievement({id:5,status:'done',data:{result:{\"error\":null}}});", Screen.ToString());
            Assert.Contains("intent com.google.android.gms.games.VIEW_ACHIEVEMENTS extras {popper=40%}", Screen.ToString());
            Assert.Contains("GameCenter_ShowAchievements({id:6,status:'done',data:{result:true}});", Screen.ToString());
        }
    }

    public class PopupTests : DeviceTest
    {
        /// <summary>
        /// Every popup test opens the rate-me popup by sending this message, as the page would.
        /// </summary>
        const string RateMe = "{\"action\":\"showRateMePopup\",\"id\":5,\"data\":{}}";

        [Fact]
        public void FiveStarsRateInTheStore()
        {
            Launch();
            Input(RateMe);
            // Shown confirms the popup is what is on screen now.
            Assert.Contains("label: Do You Enjoy playing this game?", Shown());
            // Five stars rate at once: the result carries rating 5 and isRated true, and the store
            // page opens through a market intent.
            Input("stars 5");
            Assert.Contains("\"rating\":5,", Screen.ToString());
            Assert.Contains("\"isRated\":true", Screen.ToString());
            Assert.Contains("intent android.intent.action.VIEW market://details?id=com.torrarex.torrarex-bubble-shooter", Screen.ToString());
        }

        [Fact]
        public void FewStarsOpenTheFeedbackPopupWhereSendRates()
        {
            Launch();
            Input(RateMe);
            // Two stars open FeedbackPopup instead. The typed text and Send give a result
            // containing the text, with rating 2 and isRated true.
            Input("stars 2");
            Assert.Contains("screen: FeedbackPopup", Shown());
            Input("type Nice game");
            Input("tap Send");
            Assert.Contains("Nice game", Screen.ToString());
            Assert.Contains("\"rating\":2,", Screen.ToString());
            Assert.Contains("\"isRated\":true", Screen.ToString());
        }

        [Fact]
        public void FeedbackCancelIsNotRated()
        {
            Launch();
            Input(RateMe);
            Input("stars 1");
            // Cancel in the feedback popup answers isRated false and leaves the game page showing.
            Input("tap Cancel");
            Assert.Contains("\"isRated\":false", Screen.ToString());
            Assert.Contains("screen: HybridWebViewPage", Shown());
        }

        [Fact]
        public void BackClosesTheOpenPopupNotTheApp()
        {
            Launch();
            Input(RateMe);
            // Back closes the rate-me popup without closing the app, and answers rating 0 with
            // every flag false.
            Input("back");
            Assert.Contains("\"rating\":0,", Screen.ToString());
            Assert.Contains("\"isRated\":false,\"isLater\":false,\"isNever\":false", Screen.ToString());
            Assert.Contains("screen: HybridWebViewPage", Shown());
            Input("{\"action\":\"showRateMePopup\",\"id\":7,\"data\":{}}");
            // Back on the feedback popup also closes it and still answers request 7. The
            // getPlatform reply after it shows the bridge keeps answering.
            Input("stars 2");
            Input("back");
            Assert.Contains("showRateMePopup({id:7,status:'done'", Screen.ToString());
            Input("{\"action\":\"getPlatform\",\"id\":6}");
            Assert.Contains("getPlatform({id:6,status:'done'", Screen.ToString());
        }

        [Fact]
        public void DetachedRatingBarRendererBuildsNothing()
        {
            // A renderer made for CustomRatingBar and then given a null element must keep Element
            // null without throwing.
            var renderer = Xamarin.Forms.Platform.Android.AppCompat.Platform.CreateRendererWithContext(new CustomRatingBar(), new Android.App.Activity());
            renderer.SetElement(null);
            Assert.Null(renderer.Element);
        }

        [Fact]
        public void LaterAndNeverAreAnswered()
        {
            Launch();
            Input(RateMe);
            // Each answer ends the popup it was given to, so the message is sent again for the
            // second answer. Each answer sets only its own flag.
            Input("tap Remind Me Later");
            Input(RateMe);
            Input("tap No, Thanks");
            Assert.Contains("\"isRated\":false,\"isLater\":true,\"isNever\":false", Screen.ToString());
            Assert.Contains("\"isRated\":false,\"isLater\":false,\"isNever\":true", Screen.ToString());
        }

        [Fact]
        public void NewerStoreVersionPromptsUpgradeUntilSnoozed()
        {
            // The store's 2.0 is newer than the installed 1.0 (shown as Installed=1.0), so the
            // upgrade page opens at launch.
            Environment.SetEnvironmentVariable("STORE_VERSION", "2.0");
            Launch();
            Assert.Contains("screen: VersionUpgrade", Shown());
            Input("tap Yes");
            Assert.Contains("AppCenter event: Request_Update_Version_Accept {Installed=1.0}", Screen.ToString());
            Assert.Contains("intent android.intent.action.VIEW market://details?id=com.torrarex.torrarex_bubble_shooter", Screen.ToString());
            Emulator.Top.Finish();

            // Emulator.Launch is called directly because the consent answer from the first Launch
            // is still stored.
            Emulator.Launch(AndroidApp);
            // Declining starts the snooze, so the next launch goes straight to the game page.
            Input("tap No");
            Assert.Contains("AppCenter event: Request_Update_Version_Decline {Installed=1.0}", Screen.ToString());
            Emulator.Top.Finish();
            Emulator.Launch(AndroidApp);
            Assert.Contains("screen: HybridWebViewPage", Shown());
            Emulator.Top.Finish();

            // Two hours later the snooze is over.
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("VersionUpgrade.VersionAcceptSheduleTime", DateTime.UtcNow.AddHours(-1));
            // The snooze end is stored through the settings stub, an hour in the past, so the next
            // launch shows the prompt again. The key must match the one the app reads.
            Emulator.Launch(AndroidApp);
            Assert.Contains("screen: VersionUpgrade", Shown());
        }
    }
}
