/*
 * Bridge dispatches action messages to native services and returns a JavaScript statement that
 * reports each outcome. Action reads the action name and id from the JSON text, then re-parses the
 * same text into the typed model its case needs. It awaits the matching service: launcher,
 * purchase, game center, ads, logger or analytics. It then formats a reply with status 'done',
 * 'unknown' or 'error'. The reply is wrapped in a call to a callback function whose name can carry
 * the action name as a suffix. The services sit in static settable properties shared by every
 * call.
 */
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.LatestVersion;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Constants = MobileWrapping.Constants;

namespace MobileWrapping
{
    public static class Bridge
    {
        /// <summary>
        /// Action reads these service properties on every call, so an implementation set here is
        /// used from then on. Their initializers run once, when the class is first touched.
        /// </summary>
        public static ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;
        public static IGameCenter GameCenter { get; set; } = DependencyService.Get<IGameCenter>();
        public static IAdInterstitial AdInterstitial { get; set; } = new AdInterstitial();
        public static IAdRewarded AdRewarded { get; set; } = new AdRewarded();
        public static IMobileEvent MobileEvent { get; set; } = MobileWrapping.MobileEvent.Instance;
        /// <summary>
        /// Each of these helpers deserializes the whole message into one typed model. Action calls
        /// ParseActionBase and then one of the others on the same string, so a message is parsed
        /// twice. Fields absent from the JSON keep their defaults, so Data can be null.
        /// </summary>
        public static ActionBaseModel ParseActionBase(string json)
        {
            return JsonConvert.DeserializeObject<ActionBaseModel>(json);
        }
        public static ActionOpenExternalLinkModel GetActionOpenExternalLinkModel(string json)
        {
            return JsonConvert.DeserializeObject<ActionOpenExternalLinkModel>(json);
        }
        public static ActionAppCenterTrackEventModel GetActionAppCenterTrackEventModel(string json)
        {
            return JsonConvert.DeserializeObject<ActionAppCenterTrackEventModel>(json);
        }
        public static ActionLoggerModel GetActionLoggerModel(string json)
        {
            return JsonConvert.DeserializeObject<ActionLoggerModel>(json);
        }

        public static GameCenterSubmitAchievementRequestModel GetGameCenterSubmitAchievementModel(string json)
        {
            return JsonConvert.DeserializeObject<GameCenterSubmitAchievementRequestModel>(json);
        }

        public static GameCenterSubmitScoreRequestModel GetGameCenterSubmitScoreModel(string json)
        {
            return JsonConvert.DeserializeObject<GameCenterSubmitScoreRequestModel>(json);
        }

        public static GameCenterShowLeaderBoardRequestModel GetGameCenterShowLeaderBoardModel(string json)
        {
            return JsonConvert.DeserializeObject<GameCenterShowLeaderBoardRequestModel>(json);
        }

        public static PaymentResultRequestModel GetPaymentResultRequestModel(string json)
        {
            return JsonConvert.DeserializeObject<PaymentResultRequestModel>(json);
        }

        public static GameCenterRateMePopupResultRequestModel GetGameCenterRateMePopupResultModel(string json)
        {
            return JsonConvert.DeserializeObject<GameCenterRateMePopupResultRequestModel>(json);
        }

        /// <summary>
        /// Overwrites the request model's data fields with the popup outcome and returns the same
        /// instance. model.Data must be non-null, otherwise this throws.
        /// </summary>
        public static GameCenterRateMePopupResultRequestModel SetGameCenterRateMePopupResultModel(GameCenterRateMePopupResultRequestModel model, AppRatingResult appRatingResult)
        {
            model.Data.Init(appRatingResult);
            return model;
        }

        /// <summary>
        /// Counts any connection as access, including local-only and constrained ones. None,
        /// Unknown and any other value fall to default and give false.
        /// </summary>
        static bool CheckNetworkAccess()
        {
            switch (Connectivity.NetworkAccess)
            {
                case NetworkAccess.ConstrainedInternet:
                    return true;
                case NetworkAccess.Local:
                    return true;
                case NetworkAccess.Internet:
                    return true;
                default:
                    return false;
            }
        }

        public static async Task<string> Action(string data)
        {
            // This parse runs before the try block. Input that cannot be parsed throws to the
            // caller, which logs it, instead of producing an error reply.
            var action = ParseActionBase(data);

            // Base name of the script callback; Action may append the action name below.
            var callback = "__invokeMobileWrappingActionCallback_";
            // Reply used when no case matches: action 'foo' with id 7 gives
            // {id:7,status:'unknown',data:{}}. Replies are JavaScript object literals with bare
            // keys and single-quoted strings, not strict JSON.
            string result = "{id:" + action.Id + ",status:'unknown',data:{}}";
            string tag = "Bridge";
            try
            {
                // Analytics events log under their own tag, also in the catch block; every other
                // action logs as Bridge.
                if (action.Action == "AppCenterAnalytic_TrackEvent")
                {
                    tag = "Analytics";
                }

                Logger.Trace(tag, "Action Start; name = " + action.Action + "; data = " + data);

                switch (action.Action)
                {
                    case "openExternalLink":
                        // new Uri throws on text that is not an absolute URI, and the catch turns
                        // that into an error reply.
                        await Launcher.OpenAsync(new Uri(GetActionOpenExternalLinkModel(data).Data.Url));
                        result = "{id:" + action.Id + ",status:'done',data:{}}";
                        break;

                    case "backButton":
                        // A JSON true matches and turns handling on. false, 1 or the string "true"
                        // all turn it off. A missing data field leaves Data null, so this call
                        // throws into the error reply.
                        if (action.Data.Equals(true))
                        {
                            MobileEvent.BackButton = true;
                            result = "{id:" + action.Id + ",status:'done',data:{result:{event: 'backButton', status: 'handlingOn'}}}";
                            break;
                        }

                        MobileEvent.BackButton = false;
                        result = "{id:" + action.Id + ",status:'done',data:{result:{event: 'backButton', status: 'handlingOff'}}}";
                        break;

                    case "buyProduct":
                        {
                            var requestData = GetPaymentResultRequestModel(data);
                            // The purchase result object is serialized with Json.NET and embedded
                            // as the result value.
                            var requestResult = await Purchase.PurchaseItem(requestData.Data.ProductId, requestData.Data.Payload, "purchase");
                            result = "{id:" + action.Id + ",status:'done',data:{result:" + JsonConvert.SerializeObject(requestResult) + "}}";
                            break;
                        }

                    case "showRateMePopup":
                        {
                            var model = GetGameCenterRateMePopupResultModel(data);
                            var rsp = await GameCenter.ShowRateMePopup();
                            // The popup's rating, time and flags replace whatever the request
                            // carried in data. requestResult is the same object as model, so the
                            // reply echoes the request's action name. A request without data
                            // throws here.
                            var requestResult = SetGameCenterRateMePopupResultModel(model, rsp);
                            result = "{id:" + action.Id + ",status:'done',data:{result:" + JsonConvert.SerializeObject(requestResult) + "}}";
                            break;
                        }

                    case "GameCenter_SighIn":
                        var playerSighInStatus = GameCenterPlayerSighInStatusEnum.None;
                        // When offline the service is not called and the status stays None. The
                        // enum is sent as its integer value.
                        if(CheckNetworkAccess()) {
                            playerSighInStatus = await GameCenter.SighIn();
                        }
                        result = "{id:" + action.Id + ",status:'done',data:{status:" + (int)playerSighInStatus + "}}";
                        break;

                    case "GameCenter_GetLocalPlayer":
                        // Unlike sign-in, having no network here is an error, and the exception
                        // leads to status 'error'.
                        if (!CheckNetworkAccess()) {
                            throw new Exception("No internet available");
                        }
                        var player = await GameCenter.GetLocalPlayer(signIn: true);
                        result = "{id:" + action.Id + ",status:'done',data:{player:" + JsonConvert.SerializeObject(player) + "}}";
                        break;

                    case "GameCenter_ShowAchievements":
                        var rs = await GameCenter.ShowAchievements();
                        // bool.ToString gives True or False, and lowering it yields a JavaScript
                        // boolean literal; the same holds for the other bool replies.
                        result = "{id:" + action.Id + ",status:'done',data:{result:" + rs.ToString().ToLower() + "}}";
                        break;

                    case "GameCenter_IsPlayerSignedIn":
                        var isPlayerSignedIn = await GameCenter.IsPlayerLoggedIn();
                        result = "{id:" + action.Id + ",status:'done',data:{result:" + isPlayerSignedIn.ToString().ToLower() + "}}";
                        break;

                    case "GameCenter_ResetAchievement":
                        var resetAchivement = await GameCenter.ResetAchievement();
                        result = "{id:" + action.Id + ",status:'done',data:{result:" + resetAchivement.ToString().ToLower() + "}}";
                        break;

                    case "GameCenter_SubmitAchievement":
                        var achievementModel = GetGameCenterSubmitAchievementModel(data);
                        var submitAchievementResult = await GameCenter.SubmitAchievement(achievementModel.Data.Identifier, achievementModel.Data.PercentComplete);
                        result = "{id:" + action.Id + ",status:'done',data:{result:" + JsonConvert.SerializeObject(submitAchievementResult) + "}}";
                        break;
                    case "GameCenter_SubmitScore":
                        var modelSubmitScore = GetGameCenterSubmitScoreModel(data);
                        var submitScoreResult = await GameCenter.SubmitScore(modelSubmitScore.Data.Identifier, modelSubmitScore.Data.Score);
                        result = "{id:" + action.Id + ",status:'done',data:{result:" + submitScoreResult.ToString().ToLower() + "}}";
                        break;

                    case "GameCenter_ShowLeaderBoard":
                        var leaderBoardModel = GetGameCenterShowLeaderBoardModel(data);
                        var showLeaderBoardResult = await GameCenter.ShowLeaderBoard(leaderBoardModel.Data.Identifier);
                        result = "{id:" + action.Id + ",status:'done',data:{result:" + showLeaderBoardResult.ToString().ToLower() + "}}";
                        break;
                    case "logger":
                        var loggerModel = GetActionLoggerModel(data);
                        // An unrecognized type logs nothing but still replies 'done'.
                        switch (loggerModel.Data.Type)
                        {
                            case "trace":
                                Logger.Trace("GAME", loggerModel.Data.Message);
                                break;
                            case "debug":
                                Logger.Debug("GAME", loggerModel.Data.Message);
                                break;
                            case "info":
                                Logger.Info("GAME", loggerModel.Data.Message);
                                break;
                            case "warning":
                                Logger.Warning("GAME", loggerModel.Data.Message);
                                break;
                            case "error":
                                Logger.Error("GAME", loggerModel.Data.Message);
                                break;
                            case "fatal":
                                Logger.Fatal("GAME", loggerModel.Data.Message);
                                break;
                        }
                        result = "{id:" + action.Id + ",status:'done',data:{}}";
                        break;
                    case "AdInterstitial_IsLoaded":
                        var isLoadedAdInterstitial = false;
                        // When offline this reports isLoaded false without asking the ad object;
                        // the rewarded case below does the same.
                        if (CheckNetworkAccess())
                        {
                            isLoadedAdInterstitial = AdInterstitial.IsLoaded();
                        }
                        result = "{id:" + action.Id + ",status:'done',data:{isLoaded:" + isLoadedAdInterstitial.ToString().ToLower() + "}}";
                        break;
                    case "AdInterstitial_Show":
                        await AdInterstitial.ShowAd();
                        result = "{id:" + action.Id + ",status:'done',data:{}}";
                        break;

                    case "AdRewarded_IsLoaded":
                        var isLoadedAdRewarded = false;
                        if (CheckNetworkAccess())
                        {
                            isLoadedAdRewarded = AdRewarded.IsLoaded();
                        }
                        result = "{id:" + action.Id + ",status:'done',data:{isLoaded:" + isLoadedAdRewarded.ToString().ToLower() + "}}";
                        break;
                    case "AdRewarded_Show":
                        var isRewarded = await AdRewarded.ShowAd();
                        result = "{id:" + action.Id + ",status:'done',data:{rewarded:" + isRewarded.ToString().ToLower() + "}}";
                        break;

                    case "AppCenterAnalytic_TrackEvent":
                        {
                            var requestData = GetActionAppCenterTrackEventModel(data);
                            // The event goes through the same fan-out that TrackEvent gives other
                            // callers.
                            TrackEvent(requestData.Data.Name, requestData.Data.Properties);
                            result = "{id:" + action.Id + ",status:'done',data:{}}";
                            break;
                        }
                    case "getPlatform":
                        // Platform codes in the reply are 1 for Android, 2 for iOS and 0 for any
                        // other platform.
                        switch (Device.RuntimePlatform)
                        {
                            case Device.Android:
                                result = "{id:" + action.Id + ",status:'done',data:{runtimePlatform:1}}";
                                break;
                            case Device.iOS:
                                result = "{id:" + action.Id + ",status:'done',data:{runtimePlatform:2}}";
                                break;
                            default:
                                result = "{id:" + action.Id + ",status:'done',data:{runtimePlatform:0}}";
                                break;
                        }
                        break;
                }

                // This runs only when no exception was thrown, so error replies always use the
                // bare base name. A successful getPlatform call goes to
                // __invokeMobileWrappingActionCallback_getPlatform.
                if (IsCallbackNamePart(action.Action))
                {
                    callback += action.Action;
                }

                Logger.Trace(tag, "Action Result name = " + action.Action + "; result = " + result);
            }
            catch (Exception error)
            {
                Logger.Trace(tag, "Action Error name = " + action.Action + "; error = " + error.ToString());
                Crashes.TrackError(error);
                // The exception details stay in the log and the crash report; the reply's
                // exception field is empty.
                result = "{id:" + action.Id + ",status:'error',data:{exception:''}}";
            }
            // Produces one statement, e.g.
            // __invokeMobileWrappingActionCallback_getPlatform({id:3,status:'done',data:{runtimePlatform:1}});
            return callback + "(" + result + ");";
        }

        /// <summary>
        /// Accepts only non-empty names made of letters, digits, '_' and '$', so the appended
        /// suffix stays part of one identifier. A null name or 'a-b' returns false.
        /// </summary>
        private static bool IsCallbackNamePart(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (var c in name)
            {
                if (!(char.IsLetterOrDigit(c) || c == '_' || c == '$'))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends one event to App Center Analytics, then to four dependency-service targets in
        /// order. An exception from any target skips the later ones, and inside Action it becomes
        /// an error reply.
        /// </summary>
        public static void TrackEvent(string name, Dictionary<string, string> properties)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(name, properties);
            DependencyService.Get<IFirebaseAnalytics>().SendEvent(name, properties);
            DependencyService.Get<IFirebaseCrushlytics>().SendEvent(name, properties);
            DependencyService.Get<IAppsFlyerAnalytics>().SendEvent(name, properties);
            DependencyService.Get<IFacebookServiceSDK>().SendEvent(name, properties);
        }
    }
}
