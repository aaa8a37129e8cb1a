/*
 * Talks to the Parse backend for analytics, remote configuration and per-track race records. Start
 * records the data path, reports an app-open event, begins fetching the remote config and starts a
 * 15-second timer. ShowAnnouncement can be called repeatedly, and it shows a popup once, after the
 * config has arrived and the timer has passed. Race records live in one class per track, named
 * after the track enum value. Each user's rows are keyed by parentId, the user's object id, and by
 * bike class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Parse;
using Managers;
using Extensions;

namespace Modules
{
    public class ParseModule : MonoBehaviour
    {
        private string persistantDataPath;
        private bool hasConfig;
        /// <summary>
        /// This is set only once Show finds both announcement strings, so a missing key leaves it
        /// false and later calls look again.
        /// </summary>
        private bool wasShown;
        private bool hasTimeExpired;

        /// <summary>
        /// Seconds after Start before an announcement may appear.
        /// </summary>
        private float delay = 15.0f;
        private float expireTime;
        private ParseConfig config;

        public string PersistantDataPath
        {
            get
            {
                return persistantDataPath;
            }
        }

        private void Start()
        {
            persistantDataPath = Application.persistentDataPath;
            SendAppOpened();
            GetConfig();
            // Example: if Start runs at Time.time 2.0, expireTime is 17.0, so a call at 16.9 does
            // nothing and a call at 17.1 sets hasTimeExpired.
            expireTime = Time.time + delay;
        }

        public void ShowAnnouncement()
        {
            if (Time.time > expireTime)
            {
                hasTimeExpired = true;
            }

            // hasConfig is set in the config task's continuation, so nothing is shown before that
            // task completes, whatever the timer says.
            if (hasConfig && hasTimeExpired && !wasShown)
            {
                Show();
            }
        }

        /// <summary>
        /// Looks up the first record for this user and bike class in the track's class. An existing
        /// record has timeSecs set to seconds whatever it held before, and a missing one is
        /// created. A current user is required, because its ObjectId is read before the query runs.
        /// </summary>
        public void SendRaceResult(UIGlobals.TrackLocation trackEnum, UIGlobals.BikeClass bikeEnum, float seconds)
        {
            string trackName = trackEnum.ToString();
            string bikeClass = bikeEnum.ToString();
            var query = ParseObject.GetQuery(trackName).WhereEqualTo("parentId", ParseUser.CurrentUser.ObjectId).WhereEqualTo("bikeClass", bikeClass);
            query.FirstAsync().ContinueWith(task =>
            {
                if (task.IsCanceled)
                {
                    Manager.Debug.Display("Parse - Save Was Cancelled", MessageType.Error);
                }
                else if (task.IsFaulted)
                {
                    var ex = task.Exception;
                    // Only "no record yet" makes a new one; another failure would duplicate it.
                    if (((ParseException)ex.InnerExceptions[0]).Code != ParseException.ErrorCode.ObjectNotFound)
                    {
                        Manager.Debug.Display("Parse - Save Was Faulted", MessageType.Error);
                        return;
                    }
                    Manager.Debug.Display("Parse - Save New Record", MessageType.Message);
                    // A new record copies the racing name and country from the current user at
                    // this moment. A later name change reaches it through SendNewRacingName.
                    ParseObject newRace = new ParseObject(trackName);
                    newRace["parentId"] = ParseUser.CurrentUser.ObjectId;
                    newRace["racingName"] = ParseUser.CurrentUser["playerName"];
                    newRace["bikeClass"] = bikeClass;
                    newRace["countryCode"] = ParseUser.CurrentUser["playerCountry"];
                    newRace["timeSecs"] = seconds;
                    // The save result is not observed here.
                    newRace.SaveAsync();
                }
                else
                {
                    Manager.Debug.Display("Parse - Update Current Record", MessageType.Message);
                    ParseObject currentRace = task.Result;
                    currentRace["timeSecs"] = seconds;
                    currentRace.SaveAsync();
                }
                return;
            });
        }

        /// <summary>
        /// Starts three independent queries, one per track, in no fixed order. Every record of the
        /// user on each track, for any bike class, gets the current playerName.
        /// </summary>
        public void SendNewRacingName()
        {
            UpdateNewRacingName(UIGlobals.TrackLocation.Malaysia);
            UpdateNewRacingName(UIGlobals.TrackLocation.Indonesia);
            UpdateNewRacingName(UIGlobals.TrackLocation.Japan);
        }

        /// <summary>
        /// Removes all of the current user's race records on the three tracks for every bike class,
        /// with a separate query per track.
        /// </summary>
        public void DeleteRacingName()
        {
            DeleteRacingName(UIGlobals.TrackLocation.Malaysia);
            DeleteRacingName(UIGlobals.TrackLocation.Indonesia);
            DeleteRacingName(UIGlobals.TrackLocation.Japan);
        }

        private void UpdateNewRacingName(UIGlobals.TrackLocation track)
        {
            string trackName = track.ToString();
            var query = ParseObject.GetQuery(trackName).WhereEqualTo("parentId", ParseUser.CurrentUser.ObjectId);
            query.FindAsync().ContinueWith(task =>
            {
                if (task.IsCanceled)
                {
                    Manager.Debug.Display("Parse - Save Was Cancelled", MessageType.Error);
                }
                else if (task.IsFaulted)
                {
                    Manager.Debug.Display("Parse - Save Was Faulted", MessageType.Message);
                }
                else
                {
                    Manager.Debug.Display("Parse - Update Current Records", MessageType.Message);
                    IEnumerable<ParseObject> list = task.Result;
                    // An empty result leaves nothing to save.
                    foreach (ParseObject result in list)
                    {
                        result["racingName"] = ParseUser.CurrentUser["playerName"];
                        result.SaveAsync();
                    }
                }
                return;
            });
        }

        private void DeleteRacingName(UIGlobals.TrackLocation track)
        {
            string trackName = track.ToString();
            var query = ParseObject.GetQuery(trackName).WhereEqualTo("parentId", ParseUser.CurrentUser.ObjectId);
            query.FindAsync().ContinueWith(task =>
            {
                if (task.IsCanceled)
                {
                    Manager.Debug.Display("Parse - Save Was Cancelled", MessageType.Error);
                }
                else if (task.IsFaulted)
                {
                    Manager.Debug.Display("Parse - Save Was Faulted", MessageType.Message);
                }
                else
                {
                    Manager.Debug.Display("Parse - Deleting Records", MessageType.Message);
                    IEnumerable<ParseObject> list = task.Result;
                    foreach (ParseObject result in list)
                    {
                        // Deletions are started without waiting, so this continuation ends before
                        // they finish.
                        result.DeleteAsync();
                    }
                }
                return;
            });
        }

        private void SendAppOpened()
        {
            Manager.Debug.Display("Sending Analytics - App Opened", MessageType.Message);
            ParseAnalytics.TrackAppOpenedAsync().ContinueWith(task =>
            {
                if (task.IsCanceled || task.IsFaulted)
                {
                    Manager.Debug.Display("Send App opened event failed", MessageType.Warning);
                }
                else
                {
                    Manager.Debug.Display("Send App opened event", MessageType.Success);
                }
                return;
            });
        }

        /// <summary>
        /// Sends a named custom event with string dimensions, and a failure is only logged as a
        /// warning.
        /// </summary>
        private void SendAnalytics(string name, Dictionary<string, string> info)
        {
            Manager.Debug.Display("Sending Analytics - " + name, MessageType.Message);
            ParseAnalytics.TrackEventAsync(name, info).ContinueWith(task =>
            {
                if (task.IsCanceled || task.IsFaulted)
                {
                    Manager.Debug.Display("Send Analytics event failed", MessageType.Warning);
                }
                else
                {
                    Manager.Debug.Display("Send Analytics event", MessageType.Success);
                }
                return;
            });
        }

        private void GetConfig()
        {
            Manager.Debug.Display("Getting Config", MessageType.Message);
            // A failed fetch falls back to the cached CurrentConfig. hasConfig is set in both
            // branches, so ShowAnnouncement does not wait forever after a failure.
            ParseConfig.GetAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    Manager.Debug.Display("Failed to fetch. Using Cached Config.", MessageType.Warning);
                    config = ParseConfig.CurrentConfig;
                }
                else
                {
                    Manager.Debug.Display("Config retrieved", MessageType.Success);
                    config = task.Result;
                }
                hasConfig = true;
                return;
            });
        }

        private void Show()
        {
            string header = string.Empty;
            string message = string.Empty;
            // English uses the English keys and every other language uses the Bahasa keys. Header
            // and message must both exist, or the method returns before wasShown is set.
            if (Manager.Language.CurrentLanguage == UIGlobals.Vernacular.English)
            {
                if (!config.TryGetValue("announceHeaderEnglish", out header))
                {
                    return;
                }

                if (!config.TryGetValue("announceMessageEnglish", out message))
                {
                    return;
                }
            }
            else
            {
                if (!config.TryGetValue("announceHeaderBahasa", out header))
                {
                    return;
                }

                if (!config.TryGetValue("announceMessageBahasa", out message))
                {
                    return;
                }
            }
            wasShown = true;
            // The popup's answer is passed to Callback.
            Manager.Canvas.ShowPopup(header, message, "Now", Callback);
        }

        private void Callback(bool confirm)
        {
            // Only a confirmed popup opens a link, and only when the config holds announceLink;
            // otherwise nothing happens.
            if (confirm)
            {
                string link = string.Empty;
                if (!config.TryGetValue<string>("announceLink", out link))
                {
                    return;
                }
                Application.OpenURL(link);
            }
        }
    }
}
