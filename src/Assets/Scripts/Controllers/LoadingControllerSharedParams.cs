/*
 * A plain holder with one public GameManager field and no behaviour.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class LoadingControllerSharedParams
    {
        public GameManager GameManager;
    }
}
