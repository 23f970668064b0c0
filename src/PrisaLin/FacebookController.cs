/*
 * Thin wrapper over FBData, which it builds from the backend service and player data. InitFacebook
 * forwards the callback to FBData's Facebook initialization, and InitSocial calls FBData's Init
 * with the same two services.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public class FacebookController : IFacebookController
    {
        private FBData fbData;

		private readonly IPlayerData _playerData;
		private readonly IBackendService _backendService;

        public FacebookController(IBackendService backendService, IPlayerData playerData)
        {
            this._playerData = playerData;
            this._backendService = backendService;
            fbData = new FBData(_backendService, _playerData);
        }

        public void InitFacebook(System.Action p)
        {
            fbData.InitFaceBook(p);
        }

        public void InitSocial()
        {
            fbData.Init(_backendService, _playerData);
        }

       
    }
}
