/*
 * Keeps the player's data and statistics in sync with a remote document store, with one user
 * document in a per-environment users collection and one in a per-environment statistics
 * collection. Nothing is saved until the start-game event sets isPossibleSave and calls Load. Load
 * fetches the user by UserAccount.UserDbID, or creates both documents when there is no id or the
 * server reports the document missing. Later saves, from the save manager's AfterSaving event or
 * from explicit calls, send the current player JSON and statistics JSON as updates to the existing
 * document ids. Email login, Game Center and Facebook lookups that find an existing user document
 * adopt it through UpdateUserDataFromExist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrisaLin;
using Common;
using com.shephertz.app42.paas.sdk.csharp;
using AssemblyCSharp;
using App42Constants = com.shephertz.app42.paas.sdk.csharp.Constants;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.log;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace PrisaLin
{
  public class BackendServiceApp42 : IBackendService
  {
    private const string apiKey = "YOUR_APP42_API_KEY";
    private const string secretKey = "YOUR_APP42_SECRET_KEY";
    private const string apiKeyProd = "YOUR_APP42_API_KEY_PROD";
    private const string secretKeyProd = "YOUR_APP42_SECRET_KEY_PROD";
    private const string gameDBName = "PRISALIN";
    private const string configsCollection = "configs";

    private readonly IPoolManager _poolManager;
    private readonly IPlayerData _playerData;
    private readonly IStatisticsManager _statisticsManager;
    private readonly IConfigs _configs;
    private readonly IBuildConfig _buildConfig;
    private readonly IStartGame _startGame;
    private readonly ISaveManager _saveManager;
    private ServiceAPI _serviceApi;
    private StorageService _storageService;

    private UploadService _uploadService;
    private LogService _logService;

    private bool isPossibleSave;
    private ProcessingSequenceCommands commandsStatus = new ProcessingSequenceCommands();

    #region Constructor
    public BackendServiceApp42(IPoolManager poolManager, IPlayerData playerData, IConfigs configs, IBuildConfig buildConfig, IStartGame startGame, ISaveManager saveManager, IStatisticsManager statisticsManager)
    {
      _poolManager = poolManager;
      _playerData = playerData;
      _configs = configs;
      _buildConfig = buildConfig;
      _startGame = startGame;
      // OnStartGame enables saving and runs the first Load, so loading waits for this event.
      _startGame.StartEvent += OnStartGame;
      _saveManager = saveManager;
      // Every local save also goes to the server through Save, which does nothing until the game
      // has started.
      _saveManager.AfterSaving += OnAfterSave;
      _statisticsManager = statisticsManager;
      // Builds the storage service that every other method uses, so it must run before any
      // subscribed event can fire.
      Initialize();
    }
    #endregion

    #region properties
    /// <summary>
    /// The build environment's name is appended, so each environment reads and writes its own users
    /// collection.
    /// </summary>
    private string usersCollection
    {
      get
      {
        string env = "users" + _buildConfig.Environment.ToString();
        return env;
      }
    }
    private string playerStaticsCollection
    {
      get
      {
        string sts = "playerstatics" + _buildConfig.Environment.ToString();
        return sts;
      }
    }
    #endregion

    #region Intialize
    private void Initialize()
    {
      _serviceApi = new ServiceAPI(apiKey, secretKey);
      _storageService = _serviceApi.BuildStorageService();
    }
    /// <summary>
    /// Inserts the statistics document first and only starts the user insert inside its success
    /// handler. If the statistics insert fails, the callback still runs but no user document is
    /// created.
    /// </summary>
    private void CreateUser(Action _callback)
    {
      var _responseInsertStatistics = new StorageResponseInsertStatistics(_playerData,
        () =>
        {
          var _response = new StorageInsertResponse(_playerData,
            () =>
            {
              SaveLocal();
              _callback.Invoke();
            },
            (Dictionary<string, object> dic) =>
            {
              SaveLocal();

            });
          if (string.IsNullOrEmpty(_playerData.UserName))
          {
            // The fallback name is a localized prefix plus the current second (0 to 59), for
            // example prefix_42, so two players can get the same name.
            _playerData.UserName = Localization.GetString("player_name") + "_" + System.DateTime.Now.Second.ToString();
          }
          String jsonDoc = _playerData.ToJson();
          _storageService.InsertJSONDocument(gameDBName, usersCollection, jsonDoc, _response);
        },
        (Dictionary<string, object> exception) =>
         {
           _callback.Invoke();
         });
      _storageService.InsertJSONDocument(gameDBName, playerStaticsCollection, _statisticsManager.ToJson(), _responseInsertStatistics);
    }

    #endregion

    #region Load game data
    /// <summary>
    /// With no stored document id a new user is created. Otherwise the stored user document is
    /// fetched, and its statistics document is then fetched by StatisticsID.
    /// </summary>
    public void Load(Action _callback)
    {
      if (string.IsNullOrEmpty(UserAccount.UserDbID))
      {
        CreateUser(_callback);
      }
      else
      {
        var _response = new StorageResponseUser(_poolManager, _playerData,
          () =>
          {
            var _responseStatistics = new StorageResponseStatistics(_playerData, _statisticsManager,
              () =>
              {
              },
              (Dictionary<string, object> dic) =>
              {
              });
            _storageService.FindDocumentById(gameDBName, playerStaticsCollection, _playerData.StatisticsID, _responseStatistics);
            // Runs as soon as the statistics request is issued, without waiting for its response.
            _callback.Invoke();
          },
          (Dictionary<string, object> dic) =>
              {
                if (dic != null)
                {
                  string httpErrorCode = ParseUtils.Parse("httpErrorCode", dic, string.Empty);
                  string apiErrorCode = ParseUtils.Parse("appErrorCode", dic, string.Empty);

                  // The stored id points to a document that no longer exists, so the id and token
                  // are cleared and a fresh user is created. The return stops LoadLocal and a
                  // second callback.
                  if (httpErrorCode == "404" && apiErrorCode == "2600") // NotFoundException
                  {
                    UserAccount.UserDbID = string.Empty;
                    UserAccount.UserDbToken = string.Empty;
                    CreateUser(_callback);
                    return; 
                  }
                } 
                // On any other failure, including a null error dictionary, the locally stored
                // player data is used instead.
                LoadLocal();
                _callback.Invoke();
              });
        _storageService.FindDocumentById(gameDBName, usersCollection, UserAccount.UserDbID, _response);
      }
    }
    #endregion

    #region Save game data
    /// <summary>
    /// Does nothing before OnStartGame. With fromQuit set, the current UTC time is stored as a Unix
    /// timestamp in PrevSeconds.
    /// </summary>
    public void Save(bool force = false, bool fromQuit = false)
    {
      if (!isPossibleSave)
        return;
      if (fromQuit)
        _playerData.PrevSeconds = Utils.ConvertToUnixTimestamp(System.DateTime.UtcNow);
      _playerData.UpdateAt = System.DateTime.UtcNow.ToString();
      currentJsonUserData = _playerData.ToJson();
      SaveUser();
    }
    string currentJsonUserData = string.Empty;
    /// <summary>
    /// Refreshes UpdateAt and the cached player JSON that SaveUser sends, and saves statistics
    /// through the statistics manager. It only logs an error while saving is disabled.
    /// </summary>
    private void SaveLocal()
    {
      
      if (isPossibleSave)
      {
        _playerData.UpdateAt = System.DateTime.UtcNow.ToString();
        currentJsonUserData = _playerData.ToJson();
        _statisticsManager.Save();
      }
      else
      {
        Debug.LogError("isPossibleSave FALSE!!!");
      }
    }
    /// <summary>
    /// Loads the local copy into a pooled PlayerData, then copies its JSON into the live player
    /// data and into the cached payload.
    /// </summary>
    private void LoadLocal()
    {
      var localpd = _poolManager.Create<PlayerData>();
      localpd.Load(null);
      string jsonPlayerData = localpd.ToJson();
      _playerData.Update(jsonPlayerData, true);
      currentJsonUserData = jsonPlayerData;
    }
    /// <summary>
    /// Only updates documents that already exist. With no user id nothing is sent, and statistics
    /// are skipped while StatisticsID is empty. Both responses ignore success and failure.
    /// </summary>
    private void SaveUser()
    {
      SaveLocal();

      StorageResponseSaveUser _response = new StorageResponseSaveUser(() => { }, (Dictionary<string, object> dic) => { });
      StorageResponseSaveUser _response1 = new StorageResponseSaveUser(() => { }, (Dictionary<string, object> dic) => { });
      if (UserAccount.UserDbID != string.Empty)
      {
        _storageService.UpdateDocumentByDocId(gameDBName, usersCollection, UserAccount.UserDbID, currentJsonUserData, _response);
        string statJSON = _statisticsManager.ToJson();
        if (!string.IsNullOrEmpty(_playerData.StatisticsID))
        {
          _storageService.UpdateDocumentByDocId(gameDBName, playerStaticsCollection, _playerData.StatisticsID, statJSON, _response1);
        }
      }
      else
      {
      }
    }

    private void OnException(Dictionary<string, object> exception)
    {

    }
    #endregion

    /// <summary>
    /// Removes only the remote user document. The statistics document and the locally stored id are
    /// left unchanged.
    /// </summary>
    public void Clean()
    {
      if (UserAccount.UserDbID != string.Empty)
      {
        var _response = new StorageResponseRemoveUser();
        _storageService.DeleteDocumentById(gameDBName, usersCollection, UserAccount.UserDbID, _response);
      }
    }

    /// <summary>
    /// Looks for a user document whose FbToken equals the temporary Facebook token. If one is
    /// found, it replaces the local player. If not, the temporary Facebook values become the
    /// player's own.
    /// </summary>
    public void UpdatePlayer()
    {
      CheckExistFBData((bool isExist, string json, string docID) =>
      {
        if (isExist)
        {
          UpdateUserDataFromExist(json, docID);
        }
        else
        {
          AddFBDataToPlayer();
        }
      });
    }

    /// <summary>
    /// status receives a localization key and a flag that is true on the failure messages. done
    /// runs once at the end of each branch.
    /// </summary>
    public void BindEmailOrLoginUser(string mail, string pass, Action done, Action<string, bool> status)
    {
      UserService userDB = _serviceApi.BuildUserService();
      userDB.GetUserByEmailId(mail, new AuthResponse((bool resultGetMail, string userID_0) =>
      {
        if (resultGetMail)
        {
          status("maillogin_user_finded", false);
          userDB.Authenticate(userID_0, pass, new AuthResponse((bool result, string userID) =>
          {
            if (result)
            {
              _storageService.FindDocumentById(gameDBName, usersCollection, userID, new StorageResponseDoc((bool resultFindDoc, string json) =>
              {
                if (resultFindDoc)
                {
                  UpdateUserDataFromExist(json, userID);
                  status("maillogin_user_updated", false);
                }
                done();
              }));
            }
            else
            {
              status("maillogin_invalid_auth", true);
              // A wrong password clears the saved password so it is not reused.
              _playerData.Password = string.Empty;
              Save(true);
              done();
            }
          }));
        }
        else
        {
          // No account exists for this mail, so one is created. The reported message depends only
          // on whether a document id exists.
          if (string.IsNullOrEmpty(UserAccount.UserDbID))
          {
            status("check_inet_failed", true);
          }
          else
          {
            status("maillogin_user_create", false);
          }
          // The account's user name is the player's document id, which ties the email login to
          // that document.
          userDB.CreateUser(UserAccount.UserDbID, pass, mail, new UserResponse((bool resultCreate) =>
          {
            if (resultCreate)
            {
              _playerData.Mail = mail;
              _playerData.Password = pass;
              Save(true);
              status("maillogin_user_created_success", false);
            }
            else
            {
              status("maillogin_user_created_fail", true);
            }
            done();
          }));
        }
      }));
    }

    /// <summary>
    /// Mail and password are cleared and saved whatever the delete result is.
    /// </summary>
    public void LogoutEmail(Action done)
    {
      UserService userDB = _serviceApi.BuildUserService();
      userDB.DeleteUser(UserAccount.UserDbID, new AuthResponse((bool result, string tmp) =>
      {
        _playerData.Password = string.Empty;
        _playerData.Mail = string.Empty;
        Save(true);
        done();
      }));
    }

    /// <summary>
    /// The saved password is cleared whatever the reset result is.
    /// </summary>
    public void ResetEmailPassword(Action done)
    {
      UserService userDB = _serviceApi.BuildUserService();
      userDB.ResetUserPassword(UserAccount.UserDbID, new AuthResponse((bool result, string tmp) =>
      {
        _playerData.Password = string.Empty;
        Save(true);
        done();
      }));
    }

    /// <summary>
    /// Adopts the first document whose gameCentrID matches. done runs whether or not one is found.
    /// </summary>
    public void UpdateUserFromDBByGameCentrID(string gameCentrID, Action done, Action<string, bool> status)
    {
      Query query = QueryBuilder.Build("gameCentrID", gameCentrID, Operator.EQUALS);
      _storageService.FindDocumentsByQuery(gameDBName, usersCollection, query, new UserGCResponse((bool exist, string jdata, string dbID) =>
      {
        if (exist)
        {
		      UpdateUserDataFromExist(jdata, dbID);
        }
        done();
      }));
    }

    void OnAfterSave(object sender, EventArgs e)
    {
      Save();
    }

    /// <summary>
    /// Overwrites the local player with the found document and points UserDbID at it, so later
    /// saves update that document.
    /// </summary>
    void UpdateUserDataFromExist(string json, string docID)
    {
      _playerData.Update(json, true);
      UserAccount.UserDbID = docID;
      UserAccount.UserDbToken = _playerData.Token;
      SaveLocal();
    }

    void CheckExistFBData(Action<bool, string, string> callback)
    {
      Query query = QueryBuilder.Build("FbToken", _playerData.FacebookTokenTmp, Operator.EQUALS);
      _storageService.FindDocumentsByQuery(gameDBName, usersCollection, query, new UserFbResponse(_playerData, callback));
    }

    /// <summary>
    /// Moves the temporary Facebook id and token into the permanent fields and saves. It then asks
    /// the Graph API for "me" to fill in the name and id, and saves again.
    /// </summary>
    void AddFBDataToPlayer()
    {
      // Copied before the temporary fields are cleared, since clearing them first would store
      // empty values.
      _playerData.FacebookID = _playerData.FacebookIDTmp;
      _playerData.FacebookToken = _playerData.FacebookTokenTmp;
      _playerData.FacebookTokenTmp = string.Empty;
      _playerData.FacebookIDTmp = string.Empty;
      Save(true);
      Facebook.Unity.FB.API("me", Facebook.Unity.HttpMethod.GET, (Facebook.Unity.IGraphResult res) =>
      {
        _playerData.UserName = (string)res.ResultDictionary["name"];
        _playerData.FacebookID = (string)res.ResultDictionary["id"];
        Save(true);
      }, new Dictionary<string, string>() { { "user-id", _playerData.FacebookID } });
    }

    #region event handlers
    /// <summary>
    /// Saving is enabled before Load, because the save steps inside the load paths check
    /// isPossibleSave.
    /// </summary>
    void OnStartGame(object sender, EventArgs e)
    {
      isPossibleSave = true;
      Load(() => { });
    }
    #endregion
  }
}
