/*
 * Base window for the UI. Init sets defaults, Show activates Root, and Hide either deactivates
 * Root or destroys the whole object. Subclasses set the protected flags, and views marked single
 * on a side ask the DisplayManager before showing.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI
{
    public class UIView : MonoBehaviour
    {
        public GameObject Root;

        public bool LockMovement { get; protected set; }
        
        public bool Hideable { get; protected set; }

        public bool IsShowing { get; protected set; }

        public bool LeftSideSingle { get; protected set; }

        public bool RightSideSingle { get; protected set; }

        public bool CenterSideSingle { get; protected set; }

        protected GameManager GameManager;

        protected Dictionary<string,object> ShowParams;

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            // Init marks the view as already showing, so a first Show call does not reactivate
            // Root.
            LockMovement = true;
            IsShowing = true;
            CenterSideSingle = false;
            LeftSideSingle = false;
            RightSideSingle = false;
        }

        public virtual bool Show()
        {
            // Only a hideable view that is currently hidden changes state; every other case
            // returns true without touching Root.
            if (Hideable && !IsShowing)
            {
                if (CenterSideSingle || LeftSideSingle || RightSideSingle)
                {
                    if (!GameManager.DisplayManager.CanShow(this))
                    {
                        return false;
                    }
                }

                Root.SetActive(true);
                IsShowing = true;
            }
            return true;
        }

        public virtual bool Show(Dictionary<string, object> showParams)
        {
            // Parameters are stored before showing so that overrides of Show can read them.
            ShowParams = showParams;
            return Show();
        }

        public virtual void Hide()
        {
            if (Hideable)
            {
                if (IsShowing)
                {
                    Root.SetActive(false);
                    IsShowing = false;
                }
            }
            else
            {
                // A view that is not hideable cannot be shown again, since hiding it destroys the
                // GameObject.
                Destroy(gameObject);
            }
        }

        private void Update()
        {
            
        }

    }//End of class
}//End of namespace
