using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    /// <summary>
    /// A player of the room: name, balance and how many fish of each type they caught.
    /// </summary>
    public class ProfilePopup : BasePopup
    {
        private Text textName;
        private Text textBalance;
        private Transform listFish;

        private void Awake()
        {
            textName = Utils.FindChildByName<Text>(gameObject, "textName");
            textBalance = Utils.FindChildByName<Text>(gameObject, "textBalance");
            listFish = transform.Find("ListFish");
            Utils.FindChildByName<Button>(gameObject, "btnClose").onClick.AddListener(BaseHide);
        }

        /// <summary>
        /// Each fish type caught shows as ListFish/Fish{type} with its number; profileFish may be
        /// null (none caught) or hold null slots.
        /// </summary>
        public void Show(ActorProperties actor, ProfileFishModel[] profileFish)
        {
            BaseShow();
            textName.text = actor.NickName;
            textBalance.text = Utils.formatMoney(actor.Balance);
            foreach (Transform fish in listFish)
            {
                fish.gameObject.SetActive(false);
            }
            foreach (ProfileFishModel fish in profileFish ?? new ProfileFishModel[0])
            {
                if (fish != null)
                {
                    Text number = Utils.FindChildByName<Text>(listFish.gameObject, "Fish" + fish.fishType + "/textNumber");
                    number.text = fish.value;
                    number.transform.parent.gameObject.SetActive(true);
                }
            }
        }
    }
}
