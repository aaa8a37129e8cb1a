/*
 * Signs the device into a Parse user account without player input and mirrors three profile fields
 * between that account and a local ProfileData. On Start the device identifier is hashed into a
 * username, which is hashed again into a password, and then the session is checked. Every outcome
 * goes through HandleEvent, which broadcasts it on the static OnProfile event and then picks the
 * next step. With no session it logs in, a failed login leads to account creation through a cloud
 * function, and a successful login or a present session copies the server fields into Data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;
using Parse;

namespace Modules
{
    /// <summary>
    /// All three fields start as empty strings, matching the empty values sent when the account is
    /// created.
    /// </summary>
    [Serializable]
    public class ProfileData
    {
        private string playerName;
        private string playerNumber;
        private string playerCountryCode;

        public ProfileData()
        {
            playerName = string.Empty;
            playerNumber = string.Empty;
            playerCountryCode = string.Empty;
        }

        public string PlayerName
        {
            get
            {
                return playerName;
            }
            set
            {
                playerName = value;
            }
        }

        public string PlayerNumber
        {
            get
            {
                return playerNumber;
            }
            set
            {
                playerNumber = value;
            }
        }

        public string PlayerCountryCode
        {
            get
            {
                return playerCountryCode;
            }
            set
            {
                playerCountryCode = value;
            }
        }
    }

    public class ProfileModule : MonoBehaviour
    {
        public delegate void ProfileEvent(ProfileActivity action, string code);

        /// <summary>
        /// Static, so subscribers hear events from every ProfileModule instance.
        /// </summary>
        public static event ProfileEvent OnProfile;

        private string uniqueDeviceString;
        /// <summary>
        /// Both credentials are derived only from the device identifier, so the same identifier
        /// yields the same username and password on every run.
        /// </summary>
        private string uniquePasswordString;
        private bool demoMode;
        /// <summary>
        /// Null until ParseUpdateLocal runs, and Save dereferences it, so saving before a local
        /// update throws NullReferenceException.
        /// </summary>
        private ProfileData data;

        public ProfileData Data
        {
            get
            {
                return data;
            }
        }

        private void Start()
        {
            uniqueDeviceString = DeviceIdString(SystemInfo.deviceUniqueIdentifier);
            uniquePasswordString = DevicePasswordString(uniqueDeviceString);
            demoMode = false;
            CheckCurrentSession();
        }

        public void CheckCurrentSession()
        {
            Init();
        }

        public void ParseCreate()
        {
            CloudUserCreate(uniqueDeviceString, uniquePasswordString, AnonEmailString());
        }

        public void ParseLogin()
        {
            Login(uniqueDeviceString, uniquePasswordString);
        }

        public void ParseLogout()
        {
            Logout();
        }

        /// <summary>
        /// This needs a current user, and the country code is read from the server key
        /// playerCountry. A cast to string accepts null but throws InvalidCastException if a field
        /// holds another type.
        /// </summary>
        public void ParseUpdateLocal()
        {
            data = new ProfileData();
            data.PlayerName = (string)ParseUser.CurrentUser["playerName"];
            data.PlayerNumber = (string)ParseUser.CurrentUser["playerNumber"];
            data.PlayerCountryCode = (string)ParseUser.CurrentUser["playerCountry"];
            HandleEvent(ProfileActivity.UserUpdateLocalSuccess);
        }

        public void ParseSave()
        {
            Save();
        }

        private void PublishEvent(ProfileActivity action, string code = "")
        {
            if (OnProfile != null)
            {
                OnProfile(action, code);
            }
        }

        private void HandleEvent(ProfileActivity action, string code = "")
        {
            // Publishing comes before the switch, so subscribers see LoginError before account
            // creation starts. Save, logout and creation results have no case and are only
            // published.
            Managers.Manager.Debug.Display("Handling Event - " + action.ToString() + code.ToString(), Extensions.MessageType.Debug);
            PublishEvent(action, code);
            switch (action)
            {
                case ProfileActivity.LoginSessionCurrent:
                    ParseUpdateLocal();
                    break;
                case ProfileActivity.LoginSessionExpired:
                    ParseLogin();
                    break;
                case ProfileActivity.LoginError:
                    ParseCreate();
                    break;
                case ProfileActivity.LoginSuccess:
                    ParseUpdateLocal();
                    break;
                case ProfileActivity.ServerError:
                    break;
                case ProfileActivity.ConnectionError:
                case ProfileActivity.UnknownConnectionError:
                    break;
                case ProfileActivity.UserUpdateLocalSuccess:
                    break;
                default:
                    break;
            }
        }

        private string DeviceIdString(string deviceId)
        {
            SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider();
            byte[] encodedPassword = new UTF8Encoding().GetBytes(deviceId);
            // SHA-1 gives 20 bytes, which BitConverter writes as 20 hex pairs joined by 19 dashes
            // (59 characters). Removing the dashes leaves 40 uppercase hex characters.
            return BitConverter.ToString(cryptoTransformSHA1.ComputeHash(encodedPassword)).Replace("-", string.Empty);
        }

        /// <summary>
        /// This is the same hashing as DeviceIdString, applied to the already hashed string, so the
        /// password is the hash of the username.
        /// </summary>
        private string DevicePasswordString(string deviceString)
        {
            SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider();
            byte[] encodedPassword = new UTF8Encoding().GetBytes(deviceString);
            return BitConverter.ToString(cryptoTransformSHA1.ComputeHash(encodedPassword)).Replace("-", string.Empty);
        }

        private string AnonEmailString()
        {
            // A GUID's default text form is 32 hex digits plus 4 dashes. The dashes are removed
            // and a fixed domain is appended, and each call makes a new value.
            string str = Guid.NewGuid().ToString().Replace("-", string.Empty);
            str += "@no-reply.com";
            return str;
        }

        /// <summary>
        /// Only the locally cached current user is checked, without contacting the server, so any
        /// cached user counts as a current session.
        /// </summary>
        private void Init()
        {
            if (ParseUser.CurrentUser == null)
            {
                HandleEvent(ProfileActivity.LoginSessionExpired);
            }
            else
            {
                HandleEvent(ProfileActivity.LoginSessionCurrent);
            }
        }

        private void Login(string playerName, string playerPassword)
        {
            // The continuation reports a faulted or cancelled login as LoginError, which
            // HandleEvent answers by creating the account.
            ParseUser.LogInAsync(playerName, playerPassword).ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    HandleEvent(ProfileActivity.LoginError);
                }
                else
                {
                    HandleEvent(ProfileActivity.LoginSuccess);
                }
            });
        }

        private void Logout()
        {
            ParseUser.LogOut();
            HandleEvent(ProfileActivity.LogoutSuccess);
        }

        /// <summary>
        /// The fields are set on the current user before SaveAsync so that they go out in that same
        /// save.
        /// </summary>
        private void Save()
        {
            ParseUser.CurrentUser["playerName"] = data.PlayerName;
            ParseUser.CurrentUser["playerNumber"] = data.PlayerNumber;
            ParseUser.CurrentUser["playerCountry"] = data.PlayerCountryCode;
            ParseUser.CurrentUser.SaveAsync().ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    HandleEvent(ProfileActivity.UserSaveError);
                }
                else
                {
                    HandleEvent(ProfileActivity.UserSaveSuccess);
                }
            });
        }

        /// <summary>
        /// Creates the account through the SignUp cloud function, sending the credentials plus
        /// empty profile fields. On success it logs in with the same credentials.
        /// </summary>
        private void CloudUserCreate(string username, string password, string email)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
            { "username", username },
            { "password", password },
            { "email", email },
            { "playerName", string.Empty },
            { "playerNumber", string.Empty },
            { "playerCountry", string.Empty }};

            ParseCloud.CallFunctionAsync<Dictionary<string, object>>("SignUp", parameters).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    // Only the first inner exception is examined, cast to ParseException. A
                    // message starting with the resolve failure text counts as a connection error,
                    // and anything else as unknown.
                    var e = (ParseException)task.Exception.InnerExceptions[0];
                    if (e.Message.StartsWith("Could not resolve"))
                    {
                        HandleEvent(ProfileActivity.ConnectionError, e.Code.ToString());
                    }
                    else
                    {
                        HandleEvent(ProfileActivity.UnknownConnectionError, e.Code.ToString());
                    }
                }
                else
                {
                    object value;
                    // The call can complete yet report failure through a code entry in its result.
                    // For a code of 5, eventCode becomes Code 5 followed by the matching ErrorCode
                    // name, or by 5 again if no member has that value.
                    if (task.Result.TryGetValue("code", out value))
                    {
                        int intCode = Convert.ToInt32(value);
                        string errorCode = ((ParseException.ErrorCode)intCode).ToString();
                        string eventCode = string.Format("Code {0} {1}", value, errorCode);
                        HandleEvent(ProfileActivity.UserCreateError, eventCode);
                    }
                    else
                    {
                        HandleEvent(ProfileActivity.UserCreateSuccess);
                        Login(username, password);
                    }
                }
            });
        }
    }
}
