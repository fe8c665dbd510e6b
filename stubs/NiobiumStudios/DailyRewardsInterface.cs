// Stand-in for NiobiumStudios' Daily Rewards asset (DailyRewardsInterface): plain component holding its canvas and close button.
using UnityEngine;

namespace NiobiumStudios
{
	public class DailyRewardsInterface : MonoBehaviour
	{
		public static DailyRewardsInterface instance;

		public Canvas canvas;
		public GameObject buttonCloseGo;

		void Awake()
		{
			instance = this;
		}
	}
}
