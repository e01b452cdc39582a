using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// Sits on the UI root. It makes the popup panel with its PopupView; the screens set the
    /// views they open.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        public PopupView PopupView;
        public LobbyView LobbyView;
        public InGameView InGameView;

        private void Awake()
        {
            GameObject popupPanel = Instantiate(PrefabControl.PopupPanel, transform);
            popupPanel.name = PrefabControl.PopupPanel.name;
            PopupView = popupPanel.GetComponent<PopupView>();
        }

        public bool CheckInGameView()
        {
            return InGameView != null;
        }
    }
}
