/*
 * Holds the game scene's car and camera templates; on Start it calls MultiplayerController.Play
 * once, but only when multiplayerReload was set.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
	public Transform[]	cars;
	public Transform	sscamera;
	public Camera		sscam;
	public bool			looseCalled;
	public static bool	multiplayerReload;

	void Start()
	{
		if (multiplayerReload)
		{
			multiplayerReload = false;
			GetComponent<MultiplayerController>().Play();
		}
	}
}
