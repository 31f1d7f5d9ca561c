// Stand-in for the Beautify image effect (namespace BeautifyEffect): a component with no state, since the game only holds a reference to it.
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
    }
}
