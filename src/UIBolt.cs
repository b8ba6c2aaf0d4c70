/*
 * After 0.5 to 3 random seconds, plays the parent's sound and its own animation, then is destroyed
 * 2 seconds later.
 */
using UnityEngine;

public class UIBolt : MonoBehaviour
{
	void Start()
	{
		Invoke("Kill", Random.Range(0.5f, 3f));
	}
	
	void Kill()
	{
		transform.parent.GetComponent<AudioSource>().Play();
		GetComponent<Animation>().Play();
		Destroy(gameObject, 2);
	}
}
