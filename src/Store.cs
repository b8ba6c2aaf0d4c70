/*
 * Runs a swipeable car shop where a stored price of zero marks an owned car. Touch swipes step the
 * selected index and call PrepareCar, which toggles play or buy, while the container eases toward
 * the selected car every frame; Buy pays for the current car and marks it owned.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class Store : MonoBehaviour
{
	public Transform	container;
	public Transform[]	cars;
	public float		dist;
	public GameObject	buyButton;
	public GameObject	playButton;
	public Text			priceText;
	public Shader		grayscale;
	public AudioSource	purchaseSound;
	public AudioSource  swipeSound;
	public AchievementController achievements;
	
	float x;
	int selected;
	public float dampTime = 0.15f;
	Vector3 velocity = Vector3.zero;

	int		lastSelected;
	public Text		carName;
	public string[]	carNames;
	
	public void Start()
	{
		// lastSelected starts equal to selected, so the first PrepareCar plays "Small" then "Big"
		// on the same car.
		selected = lastSelected = Data.s.selected;
		for(int i = 0; i < cars.Length; i++)
			if (Data.s.cars[i].price != 0)
				cars[i].GetComponent<Renderer>().material.shader = grayscale;
		PrepareCar();
	}
	
	void Update()
	{
		// With selected 2 and dist 5 the target x is -10, placing car 2 at the origin; velocity
		// keeps SmoothDamp's state between frames.
		container.localPosition = Vector3.SmoothDamp(container.localPosition, new Vector3(-dist * selected, 0, 0), ref velocity, dampTime);
		if (Input.touches.Length != 0)
		{
			if (Input.touches[0].phase == TouchPhase.Began)
				x = Input.touches[0].position.x;
			if (Input.touches[0].phase == TouchPhase.Ended)
			{
				// A finger lifted more than 80 pixels left of where it went down selects the next
				// car, a rightward one the previous; the index stays within the array.
				if (x - Input.touches[0].position.x > 80)
				{
					x = Input.touches[0].position.x;
					if (selected < cars.Length - 1)
					{
						selected++;
						if (Data.s.sound)
						{
							swipeSound.volume = 0;
							swipeSound.Stop();
							swipeSound.Play();
							swipeSound.volume = 1;
						}
						PrepareCar();
					}
				}
				if (x - Input.touches[0].position.x < -80)
				{
					x = Input.touches[0].position.x;
					if (selected > 0)
					{
						selected--;
						if (Data.s.sound)
							swipeSound.Play();
						PrepareCar();
					}
				}
			}
		}
	}
	
	public void PrepareCar()
	{
		cars[lastSelected].GetComponent<Animation>().Play("Small");
		cars[selected].GetComponent<Animation>().Play("Big");
		lastSelected = selected;
		carName.text = carNames[selected];
		if (Data.s.cars[selected].price == 0)
		{
			playButton.SetActive(true);
			buyButton.SetActive(false);
			Data.s.selected = selected;
		}
		else
		{
			playButton.SetActive(false);
			buyButton.SetActive(true);
			priceText.text = Data.s.cars[selected].price.ToString();
			// A price of 500 has length 3, so x = 34 - 68 - 12 = -46.
			float x = 17 * (priceText.text.Length - 1) - 17 * 4 - 12;
			priceText.rectTransform.anchoredPosition = new Vector2(x, 4);
		}
	}
	
	public void Buy()
	{
		if (Data.s.coins >= Data.s.cars[selected].price)
		{
			Data.s.coins -= Data.s.cars[selected].price;
			// Zero price is what Start and PrepareCar read as owned.
			Data.s.cars[selected].price = 0;
			achievements.CheckBuy(selected);
			playButton.SetActive(true);
			buyButton.SetActive(false);
			Data.s.selected = selected;
			Data.Save();
			cars[selected].GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
			cars[selected].GetComponent<Animation>().Play("OnBuy");
			purchaseSound.Play();
			Data.Save();
		}
	}
}
