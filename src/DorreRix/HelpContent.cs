/*
 * Drives the help tab: a list of three topics (gun, fish, jackpot), each opening its own content
 * pane, with a back button that returns to the list. Init must run before Show; it binds the
 * buttons, finds one gun price label per room-1 gun config entry and writes each fish multiplier
 * label once. Show only resets the view to the topic list.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniGame;

namespace DorreRix
{
    public class HelpContent : MonoBehaviour
    {
        Button gunBtn;
        Button fishBtn;
        Button jackpotBtn;
        
        GameObject listHelp;

        GameObject helpContent;
        GameObject gunContent;
        GameObject fishContent;
        GameObject jackpotContent;

        Button gunRoom1Btn;
        Button gunRoom2Btn;
        Button gunRoom3Btn;
        Text[] gunValueText;
        
        Button backBtn;
        Text[] fishValueText;

        public void Init()
        {
            gunBtn = Utils.FindChildByName<Button>(gameObject, "ListHelp/Gun/Button");
            gunBtn.onClick.AddListener(OpenGunHelp);
            fishBtn = Utils.FindChildByName<Button>(gameObject, "ListHelp/Fish/Button");
            fishBtn.onClick.AddListener(OpenFishHelp);
            jackpotBtn = Utils.FindChildByName<Button>(gameObject, "ListHelp/Jackpot/Button");
            jackpotBtn.onClick.AddListener(OpenJackpotHelp);

            listHelp = transform.Find("ListHelp").gameObject;

            helpContent = transform.Find("ContentHelp").gameObject;
            gunContent = transform.Find("ContentHelp/Gun").gameObject;
            fishContent = transform.Find("ContentHelp/Fish").gameObject;
            jackpotContent = transform.Find("ContentHelp/Jackpot").gameObject;

            gunRoom1Btn = Utils.FindChildByName<Button>(gameObject, "ContentHelp/Gun/ButtonRoom1");
            gunRoom1Btn.onClick.AddListener(ShowListRoom1);
            gunRoom2Btn = Utils.FindChildByName<Button>(gameObject, "ContentHelp/Gun/ButtonRoom2");
            gunRoom2Btn.onClick.AddListener(ShowListRoom2);
            gunRoom3Btn = Utils.FindChildByName<Button>(gameObject, "ContentHelp/Gun/ButtonRoom3");
            gunRoom3Btn.onClick.AddListener(ShowListRoom3);
            // The number of gun price labels comes from the room-1 gun config, and room 2 fills
            // the same labels by index.
            gunValueText = new Text[GameConfigServer.Instance.gunConfigModelRoom1.Length];

            for(int i = 0; i < GameConfigServer.Instance.gunConfigModelRoom1.Length; i++)
            {
                // Labels are looked up as ContentGun1/Text, ContentGun2/Text and so on, so the
                // layout needs one numbered child for each configured gun.
                gunValueText[i] = Utils.FindChildByName<Text>(gameObject, "ContentHelp/Gun/ContentGun" + (i + 1) + "/Text");
            }

            fishValueText = new Text[GameConfig.Instance.gameData.ListFishConfig.Count];
            for (int i = 0; i < GameConfig.Instance.gameData.ListFishConfig.Count; i++)
            {
                fishValueText[i] = Utils.FindChildByName<Text>(gameObject, "ContentHelp/Fish/textMoneyFish" + (i + 1));
                // Fish labels are set once here, from the config at the time Init runs; a
                // multiplier of 5 shows as "X5".
                fishValueText[i].text = "X" + GameConfig.Instance.gameData.ListFishConfig[i].FishMulti;
            }

            backBtn = Utils.FindChildByName<Button>(gameObject, "ContentHelp/ButtonBack");
            backBtn.onClick.AddListener(Back);
        }

        public void Show()
        {
            // Each time the help tab opens it starts from the topic list, not from the last opened
            // pane.
            Back();
        }

        void OpenGunHelp()
        {
            listHelp.SetActive(false);
            helpContent.SetActive(true);

            gunContent.SetActive(true);
            fishContent.SetActive(false);
            jackpotContent.SetActive(false);

            // The gun pane always opens on room 1 prices.
            ShowListRoom1();
        }

        void OpenFishHelp()
        {
            listHelp.SetActive(false);
            helpContent.SetActive(true);

            gunContent.SetActive(false);
            fishContent.SetActive(true);
            jackpotContent.SetActive(false);
        }

        void OpenJackpotHelp()
        {
            listHelp.SetActive(false);
            helpContent.SetActive(true);

            gunContent.SetActive(false);
            fishContent.SetActive(false);
            jackpotContent.SetActive(true);
        }

        /// <summary>
        /// Disables the selected room button, enables the other two, and writes each gun's bullet
        /// price into its label.
        /// </summary>
        void ShowListRoom1()
        {
            gunRoom1Btn.interactable = false;
            gunRoom2Btn.interactable = true;
            gunRoom3Btn.interactable = true;
            for(int i = 0; i < gunValueText.Length; i ++)
            {
                gunValueText[i].text = GameConfigServer.Instance.gunConfigModelRoom1[i].BulletPrice.ToString();
            }
        }

        void ShowListRoom2()
        {
            gunRoom1Btn.interactable = true;
            gunRoom2Btn.interactable = false;
            gunRoom3Btn.interactable = true;
            for (int i = 0; i < gunValueText.Length; i++)
            {
                gunValueText[i].text = GameConfigServer.Instance.gunConfigModelRoom2[i].BulletPrice.ToString();
            }
        }

        void ShowListRoom3()
        {
            // Room 3 only shows a localized popup. Its button state and the labels are left
            // unchanged, so they still show the last room chosen.
            Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("COMMING_SOON"), null);
        }

        void Back()
        {
            // Leaves the last content pane's active state as it was; each Open method sets all
            // three panes again.
            listHelp.SetActive(true);
            helpContent.SetActive(false);
        }
    }     
}
