/*
 * Static delegates raised on registry initialization and on unlocks; empty lambda defaults allow
 * raising without subscribers.
 */
using UnityEngine;

public class AchievementsEvents : MonoBehaviour
{
	public static System.Action OnInit = () => { };
	public static System.Action<Achievement, string> OnAchivmentAchived = (Achievement a, string b) => { };


	protected virtual void _onAchivmentAchived(Achievement achivment, string payload)
	{
		OnAchivmentAchived(achivment, payload);
	}
}
