/*
 * Links the local player profile to Facebook. InitFaceBook initializes the SDK when needed, then
 * either logs in with public_profile, email and user_friends or, if already logged in, goes
 * straight to the profile query. A successful login stores the returned token and user id in the
 * player's temporary fields, saves the player through the backend and logs an analytics event.
 * GetFBUserName then reads id and name from the Graph API, fetches the profile picture, writes it
 * to avatar.png and only after that calls the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace PrisaLin
{
    public class FBData
    {
        private IBackendService _dataServer;
        private IPlayerData _player;

        public FBData(IBackendService dataServer, IPlayerData player)
        {
            _player = player;
            _dataServer = dataServer;
        }

        /// <summary>
        /// Starts the Facebook flow only when the player already has a stored token, passing a
        /// completion callback that does nothing.
        /// </summary>
        public void Init(IBackendService dataServer, IPlayerData player)
        {

            if (!string.IsNullOrEmpty(_player.FacebookToken))
            {
                InitFaceBook(() => { });
            }
        }

        void InitEditorFB()
        {
        }

        public void InitFaceBook(Action done)
        {
            // Every branch that reaches GetFBUserName ends there, and that method is what
            // eventually calls done. An uninitialized SDK is initialized first, and the login is
            // attempted from its init callback.
            if (!FB.IsInitialized)
            {
                FB.Init(delegate ()
                {
                    if (!FB.IsLoggedIn)
                    {
                        FB.LogInWithReadPermissions(new List<string>()
                        {
                            "public_profile",
                            "email",
                            "user_friends"
                        }, result =>
                        {
                            // HandleResult runs first so that a fresh token is already in
                            // FacebookTokenTmp when GetFBUserName picks its token.
                            HandleResult(result);
                            GetFBUserName(done);
                            FriendsManager.Create();
                        });

                        UtilsMono.Wait(1, delegate(int pr) { InitEditorFB(); });
                    }
                    else
                    {
                        // Already logged in, so no login result is handled and the query uses
                        // whatever token the player already holds.
                        GetFBUserName(done);
                    }
                });
            }
            else
            {
                FB.LogInWithReadPermissions(new List<string>()
                {
                    "public_profile",
                    "email",
                    "user_friends"
                }, result =>
                {
                    HandleResult(result);
                    GetFBUserName(done);
                    FriendsManager.Create();
                });

                UtilsMono.Wait(1, delegate(int pr) { InitEditorFB(); });
            }
        }

        /// <summary>
        /// An empty token throws before any request. Otherwise callback is called immediately when
        /// there is no player, after logging on a Graph error, or half a second after the picture
        /// request returns.
        /// </summary>
        private void GetFBUserName(Action callback)
        {
            if (_player == null)
            {
                callback();
                return;
            }

            // The temporary token from the latest login wins over the stored one whenever it is
            // not empty.
            string token = _player.FacebookTokenTmp != string.Empty ? _player.FacebookTokenTmp : _player.FacebookToken;
            if (string.IsNullOrEmpty(token))
            {
                throw new UnityException("Invalid token!" + token);
            }
            FB.API("/me?fields=id,name&access_token=" + token, HttpMethod.GET, graphResult =>
            {
                if (!string.IsNullOrEmpty(graphResult.Error))
                {
                    Debug.LogError("ERROR : " + graphResult.Error);
                    callback();
                }
                else
                {
                    string id = graphResult.ResultDictionary["id"] as string;
                    _player.UserName = graphResult.ResultDictionary["name"] as string;
                    _player.FacebookID = id;

                    // The picture request is issued only after id and name are stored, and the
                    // avatar is written before the callback is scheduled.
                    FB.API("/me/picture?access_token=" + token, HttpMethod.GET, rs =>
                    {
                        ProfilePhotoCallback(rs);
                        UtilsMono.Wait(0.5f, delegate(int p) { callback(); });
                    });
                }
            });
        }

        /// <summary>
        /// Only the branch with no error, no cancellation and a non-empty raw result changes state;
        /// errors and cancellations leave the player untouched.
        /// </summary>
        private void HandleResult(IResult result)
        {
            if (result == null)
                return;

            if (!string.IsNullOrEmpty(result.Error))
            {
            }
            else if (result.Cancelled)
            {
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                // These values go into the Tmp fields and are persisted via UpdatePlayer before
                // the analytics event records the id.
                _player.FacebookTokenTmp = (string)result.ResultDictionary["access_token"];
                _player.FacebookIDTmp = result.ResultDictionary["user_id"].ToString();
                _dataServer.UpdatePlayer();

                Dictionary<string, object> param = new Dictionary<string, object>()
                {
                    {"location", "profile"},
                    {"fb_id", _player.FacebookIDTmp.ToString()}
                };
                AnalyticsComponent.TrackEvent("login_facebook", param);
            }
            else
            {
            }
        }

        /// <summary>
        /// FileMode.Create replaces any earlier avatar.png, so the file holds the latest picture; a
        /// missing texture leaves the existing file as it is.
        /// </summary>
        private void ProfilePhotoCallback(IGraphResult result)
        {
            if (result != null && result.Texture != null)
            {
                string fileName = Application.persistentDataPath + "/avatar.png";

                byte[] bytes = result.Texture.EncodeToPNG();
                using (FileStream SourceStream = new FileStream(fileName, FileMode.Create))
                {
                    SourceStream.Write(bytes, 0, bytes.Length);
                    SourceStream.Flush();
                    SourceStream.Close();
                }
            }
        }
    }
}
