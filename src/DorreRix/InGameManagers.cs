using System;
using ExitGames.Client.Photon;
using UnityEngine;

namespace DorreRix
{
    public class BackgroundManager : Singleton<BackgroundManager>
    {
        public void Init(UI_SCREEN_CODE screenCode) { throw new NotImplementedException("issue 8"); }
    }

    public class SyncTimeControl : Singleton<SyncTimeControl>
    {
        public void SendPing() { throw new NotImplementedException("issue 8"); }
        public void HandlePing(OperationResponse operationResponse) { throw new NotImplementedException("issue 8"); }
    }

    public class TouchManager : MonoBehaviour
    {
        public static TouchManager Instance;

        public void SetActive(bool isActive) { throw new NotImplementedException("issue 8"); }
        public void ChangeAuto(bool isAuto) { throw new NotImplementedException("issue 8"); }
        public void ClearFishTarget() { throw new NotImplementedException("issue 8"); }
    }
}
