/*
 * Shows one message line on screen for about three seconds. ShowLogText sets the label and starts
 * a countdown, and Update blanks the text once the countdown runs out.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ConsoleLogger : MonoBehaviour
    {
        private static ConsoleLogger _instance;
        public UILabel ConsoleOutput;

        private float _textShowTime;

        public static ConsoleLogger Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Looked up once by its scene object name and then cached, so that object must
                    // exist and carry this component.
                    _instance = GameObject.Find("ConsoleOutput").GetComponent<ConsoleLogger>();
                }

                return _instance;
            }
        }

        public void ShowLogText(string text)
        {
            if (ConsoleOutput == null)
                return;

            ConsoleOutput.text = text;
            ConsoleOutput.enabled = true;

            _textShowTime = 3;
        }

        void Update()
        {
            if (_textShowTime > 0)
            {
                _textShowTime -= Time.deltaTime;
            }
            else
            {
                ConsoleOutput.text = string.Empty;
            }
        }
    }
}
