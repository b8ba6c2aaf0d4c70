/*
 * Spawns trams here repeatedly: a coin toss may mirror the spawner's x and turn it 180 degrees,
 * then trams appear after 1 to 3 seconds and every 7 to 11 after.
 */
using UnityEngine;

public class TramSpawner : MonoBehaviour
{
	public Transform	tram;
	
	void	Start()
	{
		if (Random.Range(0, 2) == 0)
		{
			Debug.Log("sc pozitia");
			transform.position = new Vector3(-transform.position.x, transform.position.y, transform.position.z);
			transform.Rotate(0, 180, 0);
		}
		Invoke("SpawnTram", Random.Range(1, 4));
	}

	void	SpawnTram()
	{
		Instantiate(tram, transform.position, transform.rotation);
		Invoke("SpawnTram", Random.Range(7, 12));
	}
}
