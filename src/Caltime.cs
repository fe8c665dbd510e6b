/*
 * Computes a star score once at start from a best time and a damage count, and only logs it.
 */
using UnityEngine;

public class Caltime : MonoBehaviour {
    public int maxTimeInSeconds;
    private int timeRemaining;
    public int currentDamage;
    public int besttime;
    // Use this for initialization
    void Start () {
        timeRemaining = maxTimeInSeconds - besttime;
        float starpoint = 0f;
        // timeRemaining is maxTimeInSeconds - besttime, so timeTook comes back to besttime; it is
        // a float, so the division below is not integer division.
        float timeTook = maxTimeInSeconds - timeRemaining;
        float damage = 3- currentDamage;
        // Example: maxTimeInSeconds 100, besttime 25 and currentDamage 3 give damage 0 and (1 -
        // 0.5) / 1 = 0.5; with currentDamage 1, damage is 2 and the result is 0.5 / 1.7 ≈ 0.29.
        starpoint =  (1-Mathf.Sqrt(timeTook / maxTimeInSeconds)) / (1 + 0.35f * damage);
        
        Debug.Log("ideal time:"+ starpoint);
    }
	
}
