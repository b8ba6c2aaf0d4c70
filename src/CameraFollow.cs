/*
 * Holds, in one static field shared by every scene, the transform of the car being followed.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public static Transform	player;
}
