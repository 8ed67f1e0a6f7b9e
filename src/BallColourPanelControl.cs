/*
 * An empty component marking the ball colour panel, with no behaviour of its own.
 */
using UnityEngine;

public class BallColourPanelControl : MonoBehaviour
{
}
