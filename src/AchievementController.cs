/*
 * Reports a bought car as a finished achievement, using that car's entry in buyIds as the
 * achievement id.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour
{
	public string[]	buyIds;

	public void CheckBuy(int car)
	{
		Social.ReportProgress(buyIds[car], 100, _ => { });
	}
}
