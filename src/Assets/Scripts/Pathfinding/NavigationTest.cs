/*
 * Sends the movement component on the same object toward one fixed world position as soon as the
 * scene starts.
 */
using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    public class NavigationTest : MonoBehaviour
    {
        AStarAdHocSimpleMovement navMover;

        void Start()
        {
            navMover = GetComponent<AStarAdHocSimpleMovement>();

            navMover.SetNewTargetPosition(new Vector3(-615.3448f, 39f, 125), true);
        }

        void Update()
        {

        }
    }
}
