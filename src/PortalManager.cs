/*
 * Holds up to 50 mission portals. Every five seconds it activates each registered portal whose
 * show time has passed and deactivates the rest. The pass is skipped while a mission is in play.
 * LevelManager writes each level's show time into portalShowtimer when its mission ends.
 */
using UnityEngine;

public class PortalManager : MonoBehaviour
{
	public static PortalManager instance;

	public Material difficulty_Portal_1;

	public Material difficulty_Portal_2;

	public Material difficulty_Portal_3;

	public Material difficulty_Portal_4;

	public Material difficulty_Portal_5;

	public Material difficulty_Cube_1;

	public Material difficulty_Cube_2;

	public Material difficulty_Cube_3;

	public Material difficulty_Cube_4;

	public Material difficulty_Cube_5;

	public float[] portalShowtimer;

	public SelectMission[] allPortals;

	private void Awake()
	{
		instance = this;
		// Both arrays are indexed by level number minus one. Unset times stay 0, so those portals
		// show on the first check.
		portalShowtimer = new float[50];
		allPortals = new SelectMission[50];
		// The first check runs five seconds after Awake, then every five seconds.
		InvokeRepeating("CheckAllPortals", 5f, 5f);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void CheckAllPortals()
	{
		// Any loaded LevelManager forces the flag on; LevelManager.OnDisable clears it again.
		if (UnityEngine.Object.FindObjectOfType<LevelManager>() != null)
		{
			RALVENIXGameConstants.isPlayingMission = true;
		}
		if (RALVENIXGameConstants.isPlayingMission)
		{
			return;
		}
		for (int i = 0; i < allPortals.Length; i++)
		{
			// Empty slots are skipped.
			if (allPortals[i] != null && Time.time > portalShowtimer[i])
			{
				allPortals[i].gameObject.SetActive(true);
			}
			else if (allPortals[i] != null)
			{
				allPortals[i].gameObject.SetActive(false);
			}
		}
	}
}
