/*
 * Keeps an int only as the string of its value plus DataManager.RandomInt, and subtracts that key
 * on read. With a key of 50, setting 7 stores "57" and reading gives 7 back.
 */
using Assets.Scripts.Controllers.MainManagers;

namespace Assets.Scripts.Controllers.LockedData
{
    public class LockedInt
    {
        private string _value;

        public int Value
        {
            get
            {
                // An unset value reads as 0, and the field is seeded with the key's own string,
                // which also decodes to 0.
                if (string.IsNullOrEmpty(_value))
                {
                    _value = DataManager.RandomInt.ToString();

                    return 0;
                }

                int value = int.Parse(_value) - DataManager.RandomInt;
                return value;
            }
            set
            {
                int newValue = value + DataManager.RandomInt;
                _value = newValue.ToString();
            }
        }
    }
}
