/*
 * Warning dialog with a Yes button that runs OnConfirm, if anything subscribed, and then destroys
 * the dialog; the inherited Back button closes it without confirming.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UiConfirmDialogPanel : Assets.Scripts.UI.MainMenuControllers.UiWarningDialogPanel {
    public Assets.Scripts.UI.MainMenuControllers.UiMenuButton YesButton;
    public UILabel TitleLabel;

    public System.Action OnConfirm;

    public override void Init(Dictionary<string, object> param = null) {
        base.Init(param);

        UIEventListener.Get(YesButton.gameObject).onClick = YesButtonClicked;
    }

    void YesButtonClicked(GameObject go) {
        if(OnConfirm != null) {
            OnConfirm();
        }
        UnityEngine.Object.Destroy(gameObject);
    }
}
