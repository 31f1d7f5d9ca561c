/*
 * Keeps a UI label floating above a target object. Each frame it projects the target through the
 * player camera and converts screen coordinates into UI-root coordinates. The label is hidden
 * while the target is off screen or behind the camera.
 */
using Assets.Scripts.Controllers;
using UnityEngine;


namespace Assets.Scripts.Models.Animals
{
    public class AnimalTestText : MonoBehaviour
    {
        public GameManager GameManager;
        public GameObject TargetGo;

        private GameManager _gameManager;
        UILabel Label;
        float height;
        float width;
        
        
        
        // Use this for initialization
        void Start () {
            // The Update check tests the public GameManager field, but the calls go through this
            // cached component.
            _gameManager = GameManager.GetComponent<GameManager>();
            Label = GetComponent<UILabel>();
            // Screen size is read only once, so later resolution changes are not reflected.
            width = Screen.width;
            //获取屏幕的宽高
            height = Screen.height;
        }
 
        // Update is called once per frame
        void Update () 
        {
            if (TargetGo != null && GameManager != null && Label != null)
            {
                //取得屏幕宽高比，这里使用的UI Toot的高不变，宽根据屏幕比例自动变化。
                float ratio = width / height;
                Vector3 mVector = _gameManager.LevelManager.Player.PlayerCamera.WorldToScreenPoint(TargetGo.transform.position);
                // A negative z means the point is behind the camera, so its x and y do not
                // describe a visible position.
                if (mVector.x < 0 || mVector.y < 0 || mVector.x > width || mVector.y > height || mVector.z < 0)
                {
                    Label.enabled = false;
                    return;
                }
                Label.enabled = true;
                //计算比例
                float ratioX = mVector.x / width;
                float ratioY = mVector.y / height;
                // Half of the UI root height. Example: activeHeight 720 on a 1920x1080 screen
                // gives rootHeight 360 and rootWidth 640, so a target at screen centre maps to
                // (0,0) before the 100 offset.
                float rootHeight = UIRoot.list[0].activeHeight / 2f;
                float rootWidth = rootHeight * ratio;
                Vector2 tempVector2 = new Vector2(Mathf.Lerp(-rootWidth, rootWidth, ratioX),Mathf.Lerp(-rootHeight,rootHeight,ratioY));
                //在计算出UI坐标的基础上进行一些偏移
                tempVector2 += new Vector2(0, 100);
                Label.gameObject.transform.localPosition = tempVector2;
            }
        }
    }
}
