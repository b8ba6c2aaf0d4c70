/*
 * Holds a static multiplayer flag, plus each car's permission to move and its lane value.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public static bool	multiplayer;
	public bool			canMove;
	public float		lane;
}
