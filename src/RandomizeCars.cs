/*
 * Spawns one randomly chosen car prefab from Resources/CarsPrefab at this object's position and
 * rotation and parents it under ground.
 */
using UnityEngine;

public class RandomizeCars : MonoBehaviour {

	public Transform camPos;
	public Transform ground;

	// Use this for initialization
	void Start () {

		// Integer Random.Range excludes the upper bound, so index runs 0 to 13, each with a 1 in
		// 14 chance; 5, for example, picks Hummer H3.
		int index = Random.Range(0,14); 
			
		string carName = string.Empty;
		
		if(index == 0)
		{			
			carName = "Bmw_M6_GT3";
		}
		else if(index == 1)
		{			
			carName = "Ferrari_Enzo";
		}
		else if(index == 2)
		{			
			carName = "FordEcosport";
		}
		else if(index == 3)
		{			
			carName = "HindustanAmbassador";
		}
		else if(index == 4)
		{			
			carName = "Honda_acord_phev";
		}
		else if(index == 5)
		{			
			carName = "Hummer H3";
		}
		else if(index == 6)
		{			
			carName = "Hyundai_Santro_Xing";
		}
		else if(index == 7)
		{			
			carName = "Jeep_Compass";
		}
		else if(index == 8)
		{			
			carName = "Lamborghini";
		}
		else if(index == 9)
		{			
			carName = "Mahindra_Scorpio_2009";
		}
		else if(index == 10)
		{			
			carName = "Suzuki_Lingyang_2010";
		}
		else if(index == 11)
		{			
			carName = "Suzuki_Maruti_800_1986";
		}
		else if(index == 12)
		{			
			carName = "Suzuki_Maruti_Ertiga_2012";
		}
		else if(index == 13)
		{			
			carName = "SuzukiMaruti";
		}
		else 
		{				
			carName = "SuzukiMarutiSX4";
		}

		// The name must match a Resources asset exactly, spaces included, or Load returns null.
		GameObject myCar = (GameObject)Instantiate(Resources.Load("CarsPrefab/" + carName) , transform.position, transform.rotation);
		// Setting parent directly keeps the world position just given.
		myCar.transform.parent = ground.transform;
	
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
