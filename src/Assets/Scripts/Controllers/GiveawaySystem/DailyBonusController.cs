using UnityEngine;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
    /// <summary>
    /// One day of the daily bonus panel: its day and gift, the get button while it is today's, and
    /// the taken mark.
    /// </summary>
    public class DailyBonusController : MonoBehaviour
    {
        public UILabel DayLabel;
        public UILabel GiftLabel;
        public GameObject GetBonusButton;
        public GameObject GetBonusBg;
        public GameObject TakedMark;

        public void Init(DailyBonusModel model)
        {
            DayLabel.text = Localization.Get("ui-day") + " " + model.Day;
            GiftLabel.text = model.Gift.ToString();
            GetBonusButton.SetActive(model.State == DailyBonusState.Now);
            TakedMark.SetActive(model.State == DailyBonusState.Taked);
        }

        public void StartGetBonusAnimation()
        {
            GetBonusButton.SetActive(false);
            TakedMark.SetActive(true);
        }
    }
}
