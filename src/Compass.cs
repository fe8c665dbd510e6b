using UnityEngine;

public class Compass : MonoBehaviour {
	public Transform target;
    Vector3 lookPoint;

    public CarCameras cam;
	public UnityEngine.UI.Text distance;
    float _distance;
	// Use this for initialization
	void Start () {
        // Overrides the placement from the scene with a fixed local offset and a scale of 1.5.
        transform.localPosition = new Vector3(0, 0.47f, 1.885f);
        transform.localScale = Vector3.one * 1.5f;
        // The compass is hidden in License mode.
        if(RALVENIXGameConstants.GameMode=="License")
        {
            gameObject.SetActive(false);
        }
    }
	// Update is called once per frame
	// Turns flat toward the target and shows the distance to it in whole metres.
	void Update () {
        if (target != null)
        {
            lookPoint = new Vector3(target.position.x, transform.position.y, target.position.z);
            transform.LookAt(lookPoint);
            _distance = (target.position - transform.position).magnitude;
            distance.text = Mathf.FloorToInt(_distance).ToString();
        }
	}
}
