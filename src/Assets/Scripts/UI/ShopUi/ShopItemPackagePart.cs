/*
 * One item line inside a shop package: Initialize sets the icon sprite by name and writes the
 * amount as plain digits.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI.ShopUi
{
    public class ShopItemPackagePart : MonoBehaviour
    {

        public UISprite Icon;

        public UILabel AmountLabel;

        public void Initialize(string spriteName,int amount)
        {
            Icon.spriteName = spriteName;
            AmountLabel.text = amount.ToString();
        }


    }//End of class
}//End of namespace
