using DorreRix;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
    /// <summary>
    /// The mini poker's rules: the hands from the best down and how the jackpot is won.
    /// </summary>
    public class HelpMiniPokerView : MonoBehaviour
    {
        private void Awake()
        {
            MiniGameUtils.FindChild<Button>(gameObject, "ButtonClose").onClick.AddListener(Hide);
            MiniGameUtils.FindChild<Text>(gameObject, "PanelMask/Content/TextHelp").text = MyLocalization.GetText("MINI_POKER_HELP");
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
