/*
 * Pages through a list of tutorial screens and keeps the page at CurrentState active. Next and
 * Back deactivate the current page, move the index and activate the new page. Pressing Next on the
 * last page hides the panel and rewinds to the first page, so the tutorial starts over the next
 * time it is shown.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class TutorialHUDPanel : UIView
    {
        public GameObject NextButton;
        public GameObject BackButton;
        public int CurrentState;
        public List<GameObject> States;
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            // Plain assignment replaces any earlier click handler, so calling Init again does not
            // stack handlers.
            UIEventListener.Get(NextButton).onClick = OnNextClicked;
            UIEventListener.Get(BackButton).onClick = OnBackClicked;
            Hideable = true;
            EnableState();
        }

        private void OnNextClicked(GameObject go)
        {
            // With 3 pages, Next on index 2 hides the panel and returns to 0; on index 0 or 1 it
            // advances by one.
            if (CurrentState == States.Count - 1)
            {
                Hide();
                DisableState();
                CurrentState = 0;
                EnableState();
                return;
            }
            if (CurrentState < States.Count)
            {
                DisableState();
                CurrentState++;
                EnableState();
            }
        }

        private void OnBackClicked(GameObject go)
        {
            if (CurrentState > 0)
            {
                DisableState();
                CurrentState--;
                EnableState();
            }          
        }

        /// <summary>
        /// CurrentState indexes the list directly, so it must lie in 0..Count-1 whenever States has
        /// entries. The null and empty checks only cover a missing or empty list.
        /// </summary>
        private void EnableState()
        {
            if (States != null)
            {
                if (States.Count > 0)
                {
                    States[CurrentState].SetActive(true);
                }
            }
        }

        private void DisableState()
        {
            if (States != null)
            {
                if (States.Count > 0)
                {
                    States[CurrentState].SetActive(false);
                }
            }
        }
    }
}
