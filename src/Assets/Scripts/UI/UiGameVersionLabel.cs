/*
 * On Start, writes the current game version into the label with a V prefix.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI
{
    public class UiGameVersionLabel : MonoBehaviour
    {
        public UILabel VersionLabel;

        private void Start()
        {
            VersionLabel.text = "V" + GameVersionInfo.CurrentVersion;
        }

    }//End of class
}//End of namespace
