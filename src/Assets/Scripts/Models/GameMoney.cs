/*
 * Stores the player's money as an encrypted string on the network user. Reads decrypt and parse
 * it, writes encrypt the new amount and notify OnMoneyChanged, and a positive delta is also logged
 * as an in-app transaction.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Network.Models;
using Assets.Scripts.WorkWithFiles;


namespace Assets.Scripts.Models
{
    public class GameMoney
    {
        private GameManager _gameManager;
        public Action<int> OnMoneyChanged;

        public GameMoney(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public int GetMoneyAmount()
        {
            string money = _gameManager.NetworkService.User.Money;
            // A null or empty value counts as 0. Any other value must decrypt to a valid integer,
            // or int.Parse throws.
            return string.IsNullOrEmpty(money) ? 0 : int.Parse(AES.Decrypt(money, "MONEY_KEY_PLACEHOLDER"));
        }

        public void WriteMoney(int newMoneyAmount, int delta)
        {
            ParseUser user = _gameManager.NetworkService.User;
            // Only the user object is updated here; sending it to the server is not done in this
            // method.
            user.Money = AES.Encrypt(newMoneyAmount.ToString(), "MONEY_KEY_PLACEHOLDER");

            if (OnMoneyChanged != null)
            {
                OnMoneyChanged(newMoneyAmount);
            }

            //delta greater then 0 only when player bought something in-app
            if (delta > 0)
            {
                user.LastTransactionId += 1;
                // Records entries such as "4-500" (transaction id, then delta). The id is the one
                // just incremented.
                user.RealInAppAnalytics.Add(_gameManager.NetworkService.User.LastTransactionId + "-" + delta);
                user.BoughtItemsAfterInApp = 0;
            }
        }
    }
}
