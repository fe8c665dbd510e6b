using UnityEngine;
using System.Collections;
using Prime31;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;

public class CarDynamicData : MonoBehaviour {

	public static CarDynamicData carDynamicData;
	
	
	public _DynamicCarProperties[] DynamicCars;

	
	public JSONNode carDynamic_Data;
	public JSONNode root_values;
	
	string rootjsonstring;
	
	string json_carDynamic_Data_string;
	public List<_DynamicCarProperties>SortedDynamicCars = new List<_DynamicCarProperties> ();
	
	void OnEnable(){
	}
	void OnDisable () 
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	}
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log (	"billingNotSupportedEvent: " + error);
	}
	void Awake(){
        if (carDynamicData == null)
        {
            DontDestroyOnLoad(gameObject);
            carDynamicData = this;
        }
        else if (carDynamicData != this)
        {
            Destroy(gameObject);
        }
	}
	
	void Start () {
		if(RALVENIXGameConstants.isCarsDynamicDataLoaded == false)
		{
			#if UNITY_EDITOR
			
			LoadValuesOffline ();
			
			#else
			if(Application.internetReachability!=NetworkReachability.NotReachable)
			{
				LoadValuesOffline ();
				StartCoroutine ("LoadValuesOnline");
			} else {
				LoadValuesOffline ();
			}

			#endif
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator LoadValuesOnline ()
	{
		
		WWW rootwww = new WWW(RALVENIXGameConstants.dynamicDataLink);
		yield return rootwww;
		
		if(rootwww.error == null)
			
		{
			Debug.Log("Loaded following JSON string" + rootwww.text);
			rootjsonstring = rootwww.text;
			
		} else {
			Debug.Log("ERROR: " + rootwww.error);
			// Without the root data there is no car data url; the bundled values stay.
			yield break;
		}
		
		root_values = JSON.Parse(rootjsonstring);
		
		
		RALVENIXGameConstants.CarDataURL= root_values["result"]["extras"]["car_dynamic_data_url"];
		
		Debug.Log("car_dynamic_data_url "+RALVENIXGameConstants.CarDataURL);
		
		
		WWW www_CD = new WWW(RALVENIXGameConstants.CarDataURL);
				
		yield return www_CD;
		
		if(www_CD.error == null)
			
		{
			Debug.Log("Loaded following JSON string" + www_CD.text);
			
			json_carDynamic_Data_string = 	www_CD.text;
			
			Debug.Log("car_dynamic_data_url string "+json_carDynamic_Data_string);
			
		} else {
			Debug.Log("ERROR: " + www_CD.error);
			
			
			TextAsset jsonString = (TextAsset)Resources.Load("Car_Data_Stunts_1_0", typeof(TextAsset));
			json_carDynamic_Data_string = jsonString.text;
			
		}
		
		
		 PopulateValues ();
		RALVENIXGameConstants.isCarsDynamicDataLoaded = true;
	}
	void LoadValuesOffline ()
	{
		TextAsset jsonString = (TextAsset)Resources.Load("Car_Data_Stunts_1_0", typeof(TextAsset));
		json_carDynamic_Data_string = jsonString.text;
		
		Debug.Log(jsonString);
		
		PopulateValues ();
    }
	
	void PopulateValues()
	{
		carDynamic_Data = JSON.Parse(json_carDynamic_Data_string);
		
		Debug.Log("carDynamic_Data "+carDynamic_Data.Count);
		Debug.Log("carDynamic_Data "+carDynamic_Data["Version"].AsFloat);
		Debug.Log("carDynamic_Data "+RALVENIXGameConstants.dynamicVersionCarData);
		
		
		if(carDynamic_Data["Version"].AsFloat > RALVENIXGameConstants.dynamicVersionCarData)
		{
			RALVENIXGameConstants.dynamicVersionCarData = carDynamic_Data["Version"].AsFloat;

			LoadTargetsDynamicCars();
			
		}
		else
		{
			GenerateDynamicCarList();
		}
	
	}
	
	#region
	
	
	void LoadTargetsDynamicCars()
	{
		List<string> CarName = new List<string>(); 
		List<int> CarNumbInGarage = new List<int>(); 
		List<int>  Health = new List<int>(); 
		List<int> Speed = new List<int>(); 
		List<string>  CarType = new List<string>(); 
		List<string>  ColorOption = new List<string>(); 
		List<string>  PalleteColor_1 = new List<string>(); 
		List<string>  PalleteColor_2 = new List<string>(); 
		List<string>  PalleteColor_3 = new List<string>(); 
		List<string>  PalleteColor_4 = new List<string>(); 
		List<int> SelectedColor = new List<int>(); 
		List<bool> IsCarUnlocked = new List<bool>(); 
		List<bool> UnlockByCoin = new List<bool>(); 
		List<bool> UnlockByIAP = new List<bool>(); 
		List<string> IAP_id = new List<string>(); 
		List<string> IAPValue = new List<string>(); 
		List<int>  CoinValue = new List<int>(); 
		List<bool> IsAssetBundle = new List<bool>(); 
		List<int>  MaxSpeed1 = new List<int>(); 
		List<int> MaxSpeed2 = new List<int>(); 
		List<int> EngineTorque1 = new List<int>(); 
		List<int>  EngineTorque2 = new List<int>(); 
		List<float> GearShiftDelay1 = new List<float>(); 
		List<float> GearShiftDelay2 = new List<float>(); 
		List<int>  LowestEngineRPM1 = new List<int>(); 
		List<int> LowestEngineRPM2 = new List<int>(); 
		List<int>  HighestEngineRPM1 = new List<int>(); 
		List<int>  HighestEngineRPM2 = new List<int>(); 
		List<int> BrakeTorque1 = new List<int>(); 
		List<int>  BrakeTorque2 = new List<int>(); 
		List<int> DownForce1 = new List<int>(); 
		List<int> DownForce2 = new List<int>(); 
		List<int>  SteerAngle1 = new List<int>(); 
		List<int>  SteerAngle2 = new List<int>(); 
		List<int> HighspeedsteerAngle1 = new List<int>(); 
		List<int>  HighspeedsteerAngle2 = new List<int>(); 
		List<float> Grip1 = new List<float>(); 
		List<float> Grip2 = new List<float>(); 
		List<int>  SpeedCost1 = new List<int>(); 
		List<int> SpeedCost2 = new List<int>(); 
		List<int>  BrakesCost1 = new List<int>(); 
		List<int> BrakesCost2 = new List<int>(); 
		List<int> HandlingCost1 = new List<int>(); 
		List<int>  HandlingCost2 = new List<int>(); 
		List<int>  RepairCost = new List<int>(); 
		List<float> MaxDamage = new List<float>(); 
		List<float> HealthBonus = new List<float>(); 
		List<float> UpgradeBonus = new List<float>(); 
		List<int>  Fuel = new List<int>(); 
		
		
		
		
		for(int i=1;i<carDynamic_Data.Count;i++)
		{
			CarName.Add(carDynamic_Data[i.ToString()]["CarName"]); 
			CarNumbInGarage.Add(carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt); 
			Health.Add(carDynamic_Data[i.ToString()]["Health"].AsInt); 
			Speed.Add(carDynamic_Data[i.ToString()]["Speed"].AsInt); 
			CarType.Add(carDynamic_Data[i.ToString()]["CarType"]); 
			ColorOption.Add(carDynamic_Data[i.ToString()]["ColorOption"]); 
			PalleteColor_1.Add(carDynamic_Data[i.ToString()]["PalleteColor_1"]); 
			PalleteColor_2.Add(carDynamic_Data[i.ToString()]["PalleteColor_2"]); 
			PalleteColor_3.Add(carDynamic_Data[i.ToString()]["PalleteColor_3"]); 
			PalleteColor_4.Add(carDynamic_Data[i.ToString()]["PalleteColor_4"]); 
			SelectedColor.Add(carDynamic_Data[i.ToString()]["SelectedColor"].AsInt); 
			IsCarUnlocked.Add(carDynamic_Data[i.ToString()]["IsCarUnlocked"].AsBool); 
			UnlockByCoin.Add(carDynamic_Data[i.ToString()]["UnlockByCoin"].AsBool); 
			UnlockByIAP.Add(carDynamic_Data[i.ToString()]["UnlockByIAP"].AsBool); 
			IAP_id.Add(carDynamic_Data[i.ToString()]["IAP_id"]); 
			IAPValue.Add(carDynamic_Data[i.ToString()]["IAPValue"]); 
			CoinValue.Add(carDynamic_Data[i.ToString()]["CoinValue"].AsInt); 
			IsAssetBundle.Add(carDynamic_Data[i.ToString()]["IsAssetBundle"].AsBool); 
			MaxSpeed1.Add(carDynamic_Data[i.ToString()]["MaxSpeed1"].AsInt); 
			MaxSpeed2.Add(carDynamic_Data[i.ToString()]["MaxSpeed2"].AsInt); 
			EngineTorque1.Add(carDynamic_Data[i.ToString()]["EngineTorque1"].AsInt); 
			EngineTorque2.Add(carDynamic_Data[i.ToString()]["EngineTorque2"].AsInt); 
			GearShiftDelay1.Add(carDynamic_Data[i.ToString()]["ShiftDelay1"].AsFloat); 
			GearShiftDelay2.Add(carDynamic_Data[i.ToString()]["ShiftDelay2"].AsFloat); 
			LowestEngineRPM1.Add(carDynamic_Data[i.ToString()]["LowestEngineRPM1"].AsInt); 
			LowestEngineRPM2.Add(carDynamic_Data[i.ToString()]["LowestEngineRPM2"].AsInt); 
			HighestEngineRPM1.Add(carDynamic_Data[i.ToString()]["HighestEngineRPM1"].AsInt); 
			HighestEngineRPM2.Add(carDynamic_Data[i.ToString()]["HighestEngineRPM2"].AsInt); 
			BrakeTorque1.Add(carDynamic_Data[i.ToString()]["BrakeTorque1"].AsInt); 
			BrakeTorque2.Add(carDynamic_Data[i.ToString()]["BrakeTorque2"].AsInt); 
			DownForce1.Add(carDynamic_Data[i.ToString()]["DownForce1"].AsInt); 
			DownForce2.Add(carDynamic_Data[i.ToString()]["DownForce2"].AsInt); 
			SteerAngle1.Add(carDynamic_Data[i.ToString()]["SteerAngle1"].AsInt); 
			SteerAngle2.Add(carDynamic_Data[i.ToString()]["SteerAngle2"].AsInt); 
			HighspeedsteerAngle1.Add(carDynamic_Data[i.ToString()]["HighspeedsteerAngle1"].AsInt); 
			HighspeedsteerAngle2.Add(carDynamic_Data[i.ToString()]["HighspeedsteerAngle2"].AsInt); 
			Grip1.Add(carDynamic_Data[i.ToString()]["Grip1"].AsFloat); 
			Grip2.Add(carDynamic_Data[i.ToString()]["Grip2"].AsFloat); 
			SpeedCost1.Add(carDynamic_Data[i.ToString()]["SpeedCost1"].AsInt); 
			SpeedCost2.Add(carDynamic_Data[i.ToString()]["SpeedCost2"].AsInt); 
			BrakesCost1.Add(carDynamic_Data[i.ToString()]["BrakesCost1"].AsInt); 
			BrakesCost2.Add(carDynamic_Data[i.ToString()]["BrakesCost2"].AsInt); 
			HandlingCost1.Add(carDynamic_Data[i.ToString()]["HandlingCost1"].AsInt); 
			HandlingCost2.Add(carDynamic_Data[i.ToString()]["HandlingCost2"].AsInt); 
			RepairCost.Add(carDynamic_Data[i.ToString()]["RepairCost"].AsInt); 
			MaxDamage.Add(carDynamic_Data[i.ToString()]["MaxDamage"].AsFloat); 
			HealthBonus.Add(carDynamic_Data[i.ToString()]["HealthBonus"].AsFloat); 
			UpgradeBonus.Add(carDynamic_Data[i.ToString()]["UpgradeBonus"].AsFloat); 
			Fuel.Add(carDynamic_Data[i.ToString()]["Fuel"].AsInt); 
			
		}
		
		
		
		PlayerPrefsX.SetStringArray("CarName",CarName.ToArray());
		PlayerPrefsX.SetIntArray("CarNumbInGarage",CarNumbInGarage.ToArray());
		PlayerPrefsX.SetIntArray("Health",Health.ToArray());
		PlayerPrefsX.SetIntArray("Speed",Speed.ToArray());
		PlayerPrefsX.SetStringArray("CarType",CarType.ToArray());
		PlayerPrefsX.SetStringArray("ColorOption",ColorOption.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_1",PalleteColor_1.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_2",PalleteColor_2.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_3",PalleteColor_3.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_4",PalleteColor_4.ToArray());	
		PlayerPrefsX.SetIntArray("SelectedColor",SelectedColor.ToArray());
		PlayerPrefsX.SetBoolArray("IsCarUnlocked",IsCarUnlocked.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByCoin",UnlockByCoin.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByIAP",UnlockByIAP.ToArray());	
		PlayerPrefsX.SetStringArray("IAP_id",IAP_id.ToArray());
		PlayerPrefsX.SetStringArray("IAPValue",IAPValue.ToArray());
		PlayerPrefsX.SetIntArray("CoinValue",CoinValue.ToArray());
		PlayerPrefsX.SetBoolArray("IsAssetBundle",IsAssetBundle.ToArray());
		PlayerPrefsX.SetIntArray("MaxSpeed1",MaxSpeed1.ToArray());
		PlayerPrefsX.SetIntArray("MaxSpeed2",MaxSpeed2.ToArray());
		PlayerPrefsX.SetIntArray("EngineTorque1",EngineTorque1.ToArray());
		PlayerPrefsX.SetIntArray("EngineTorque2",EngineTorque2.ToArray());	
		PlayerPrefsX.SetFloatArray("ShiftDelay1",GearShiftDelay1.ToArray());
		PlayerPrefsX.SetFloatArray("ShiftDelay2",GearShiftDelay2.ToArray());
		PlayerPrefsX.SetIntArray("LowestEngineRPM1",LowestEngineRPM1.ToArray());
		PlayerPrefsX.SetIntArray("LowestEngineRPM2",LowestEngineRPM2.ToArray());
		PlayerPrefsX.SetIntArray("HighestEngineRPM1",HighestEngineRPM1.ToArray());
		PlayerPrefsX.SetIntArray("HighestEngineRPM2",HighestEngineRPM2.ToArray());
		PlayerPrefsX.SetIntArray("BrakeTorque1",BrakeTorque1.ToArray());
		PlayerPrefsX.SetIntArray("BrakeTorque2",BrakeTorque2.ToArray());
		PlayerPrefsX.SetIntArray("DownForce1",DownForce1.ToArray());
		PlayerPrefsX.SetIntArray("DownForce2",DownForce2.ToArray());
		PlayerPrefsX.SetIntArray("SteerAngle1",SteerAngle1.ToArray());
		PlayerPrefsX.SetIntArray("SteerAngle2",SteerAngle2.ToArray());
		PlayerPrefsX.SetIntArray("HighspeedsteerAngle1",HighspeedsteerAngle1.ToArray());	
		PlayerPrefsX.SetIntArray("HighspeedsteerAngle2",HighspeedsteerAngle2.ToArray());
		PlayerPrefsX.SetFloatArray("Grip1",Grip1.ToArray());
		PlayerPrefsX.SetFloatArray("Grip2",Grip2.ToArray());
		PlayerPrefsX.SetIntArray("SpeedCost1",SpeedCost1.ToArray());
		PlayerPrefsX.SetIntArray("SpeedCost2",SpeedCost2.ToArray());
		PlayerPrefsX.SetIntArray("BrakesCost1",BrakesCost1.ToArray());
		PlayerPrefsX.SetIntArray("BrakesCost2",BrakesCost2.ToArray());
		PlayerPrefsX.SetIntArray("HandlingCost1",HandlingCost1.ToArray());
		PlayerPrefsX.SetIntArray("HandlingCost2",HandlingCost2.ToArray());
		PlayerPrefsX.SetIntArray("RepairCost",RepairCost.ToArray());
		PlayerPrefsX.SetFloatArray("MaxDamage",MaxDamage.ToArray());
		PlayerPrefsX.SetFloatArray("HealthBonus",HealthBonus.ToArray());
		PlayerPrefsX.SetFloatArray("UpgradeBonus",UpgradeBonus.ToArray());
		PlayerPrefsX.SetIntArray("Fuel",Fuel.ToArray());
		
		
		CarName.Clear();
		CarNumbInGarage.Clear();
		Health.Clear();
		Speed.Clear();
		CarType.Clear();
		ColorOption.Clear();
		PalleteColor_1.Clear();
		PalleteColor_2.Clear();
		PalleteColor_3.Clear();
		PalleteColor_4.Clear();
		SelectedColor.Clear();
		IsCarUnlocked.Clear();
		UnlockByCoin.Clear();
		UnlockByIAP.Clear();
		IAP_id.Clear();
		IAPValue.Clear();
		CoinValue.Clear();
		IsAssetBundle.Clear();
		MaxSpeed1.Clear();
		MaxSpeed2.Clear();
		EngineTorque1.Clear();
		EngineTorque2.Clear();
		GearShiftDelay1.Clear();
		GearShiftDelay2.Clear();
		LowestEngineRPM1.Clear();
		LowestEngineRPM2.Clear();
		HighestEngineRPM1.Clear();
		HighestEngineRPM2.Clear();
		BrakeTorque1.Clear();
		BrakeTorque2.Clear();
		DownForce1.Clear();
		DownForce2.Clear();
		SteerAngle1.Clear();
		SteerAngle2.Clear();
		HighspeedsteerAngle1.Clear();
		HighspeedsteerAngle2.Clear();
		Grip1.Clear();
		Grip2.Clear();
		SpeedCost1.Clear();
		SpeedCost2.Clear();
		BrakesCost1.Clear();
		BrakesCost2.Clear();
		HandlingCost1.Clear();
		HandlingCost2.Clear();
		RepairCost.Clear();
		MaxDamage.Clear();
		HealthBonus.Clear();
		UpgradeBonus.Clear();
		Fuel.Clear();
		
		GenerateDynamicCarList ();
	}	

	public void GenerateDynamicCarList()
	{
		string[] CarName = PlayerPrefsX.GetStringArray("CarName");
		int[] CarNumbInGarage = PlayerPrefsX.GetIntArray("CarNumbInGarage");
		int[] Health = PlayerPrefsX.GetIntArray("Health");
		int[] Speed = PlayerPrefsX.GetIntArray("Speed");
		string[] CarType = PlayerPrefsX.GetStringArray("CarType");
		string[] ColorOption = PlayerPrefsX.GetStringArray("ColorOption");
		string[] PalleteColor_1 = PlayerPrefsX.GetStringArray("PalleteColor_1");
		string[] PalleteColor_2 = PlayerPrefsX.GetStringArray("PalleteColor_2");
		string[] PalleteColor_3 = PlayerPrefsX.GetStringArray("PalleteColor_3");
		string[] PalleteColor_4 = PlayerPrefsX.GetStringArray("PalleteColor_4");
		int[] SelectedColor = PlayerPrefsX.GetIntArray("SelectedColor");
		bool[] IsCarUnlocked = PlayerPrefsX.GetBoolArray("IsCarUnlocked");
		bool[] UnlockByCoin = PlayerPrefsX.GetBoolArray("UnlockByCoin");
		bool[] UnlockByIAP = PlayerPrefsX.GetBoolArray("UnlockByIAP");
		string[] IAP_id = PlayerPrefsX.GetStringArray("IAP_id");
		string[] IAPValue = PlayerPrefsX.GetStringArray("IAPValue");
		int[] CoinValue = PlayerPrefsX.GetIntArray("CoinValue");
		bool[] IsAssetBundle = PlayerPrefsX.GetBoolArray("IsAssetBundle");
		int[] MaxSpeed1 = PlayerPrefsX.GetIntArray("MaxSpeed1");
		int[] MaxSpeed2 = PlayerPrefsX.GetIntArray("MaxSpeed2");
		int[] EngineTorque1 = PlayerPrefsX.GetIntArray("EngineTorque1");
		int[] EngineTorque2 = PlayerPrefsX.GetIntArray("EngineTorque2");
		float[] GearShiftDelay1 = PlayerPrefsX.GetFloatArray("ShiftDelay1");
		float[] GearShiftDelay2 = PlayerPrefsX.GetFloatArray("ShiftDelay2");
		int[] LowestEngineRPM1 = PlayerPrefsX.GetIntArray("LowestEngineRPM1");
		int[] LowestEngineRPM2 = PlayerPrefsX.GetIntArray("LowestEngineRPM2");
		int[] HighestEngineRPM1 = PlayerPrefsX.GetIntArray("HighestEngineRPM1");
		int[] HighestEngineRPM2 = PlayerPrefsX.GetIntArray("HighestEngineRPM2");
		int[] BrakeTorque1 = PlayerPrefsX.GetIntArray("BrakeTorque1");
		int[] BrakeTorque2 = PlayerPrefsX.GetIntArray("BrakeTorque2");
		int[] DownForce1 = PlayerPrefsX.GetIntArray("DownForce1");
		int[] DownForce2 = PlayerPrefsX.GetIntArray("DownForce2");
		int[] SteerAngle1 = PlayerPrefsX.GetIntArray("SteerAngle1");
		int[] SteerAngle2 = PlayerPrefsX.GetIntArray("SteerAngle2");
		int[] HighspeedsteerAngle1 = PlayerPrefsX.GetIntArray("HighspeedsteerAngle1");
		int[] HighspeedsteerAngle2 = PlayerPrefsX.GetIntArray("HighspeedsteerAngle2");
		float[] Grip1 = PlayerPrefsX.GetFloatArray("Grip1");
		float[] Grip2 = PlayerPrefsX.GetFloatArray("Grip2");
		int[] SpeedCost1 = PlayerPrefsX.GetIntArray("SpeedCost1");
		int[] SpeedCost2 = PlayerPrefsX.GetIntArray("SpeedCost2");
		int[] BrakesCost1 = PlayerPrefsX.GetIntArray("BrakesCost1");
		int[] BrakesCost2 = PlayerPrefsX.GetIntArray("BrakesCost2");
		int[] HandlingCost1 = PlayerPrefsX.GetIntArray("HandlingCost1");
		int[] HandlingCost2 = PlayerPrefsX.GetIntArray("HandlingCost2");
		int[] RepairCost = PlayerPrefsX.GetIntArray("RepairCost");
		float[] MaxDamage = PlayerPrefsX.GetFloatArray("MaxDamage");
		float[] HealthBonus = PlayerPrefsX.GetFloatArray("HealthBonus");
		float[] UpgradeBonus = PlayerPrefsX.GetFloatArray("UpgradeBonus");
		int[] Fuel = PlayerPrefsX.GetIntArray("Fuel");

		DynamicCars = new _DynamicCarProperties[CarName.Length];
		
			
			
		for(int i=0;i<PlayerPrefsX.GetStringArray("CarName").Length;i++)
				{
			
					DynamicCars[i]._CarName =CarName[i];
					DynamicCars[i]._CarNumbInGarage =CarNumbInGarage[i];
					DynamicCars[i]._Health = Health[i];
					DynamicCars[i]._CarType = CarType[i];
					DynamicCars[i]._ColorOption = ColorOption[i];
					DynamicCars[i]._PalleteColor_1 = hexToColor(PalleteColor_1[i]);
					DynamicCars[i]._PalleteColor_2 = hexToColor(PalleteColor_2[i]);
					DynamicCars[i]._PalleteColor_3 = hexToColor(PalleteColor_3[i]);
					DynamicCars[i]._PalleteColor_4 = hexToColor(PalleteColor_4[i]);
					DynamicCars[i]._Speed = Speed[i];
					DynamicCars[i]._SelectedColor = SelectedColor[i];
					DynamicCars[i]._IsCarUnlocked = IsCarUnlocked[i];
					DynamicCars[i]._UnlockByCoin = UnlockByCoin[i];
					DynamicCars[i]._UnlockByIAP = UnlockByIAP[i];
					DynamicCars[i]._IAP_id = IAP_id[i];
					DynamicCars[i]._IAPValue = IAPValue[i];
					DynamicCars[i]._CoinValue = CoinValue[i];
					DynamicCars[i]._IsAssetBundle = IsAssetBundle[i];
					DynamicCars[i]._MaxSpeed1 = MaxSpeed1[i];
					DynamicCars[i]._MaxSpeed2 = MaxSpeed2[i];
					DynamicCars[i]._EngineTorque1 = EngineTorque1[i];
					DynamicCars[i]._EngineTorque2 = EngineTorque2[i];
					DynamicCars[i]._GearShiftDelay1 = GearShiftDelay1[i];
					DynamicCars[i]._GearShiftDelay2 = GearShiftDelay2[i];
					DynamicCars[i]._LowestEngineRPM1 = LowestEngineRPM1[i];
					DynamicCars[i]._LowestEngineRPM2 = LowestEngineRPM2[i];
					DynamicCars[i]._HighestEngineRPM1 = HighestEngineRPM1[i];
					DynamicCars[i]._HighestEngineRPM2 = HighestEngineRPM2[i];
					DynamicCars[i]._BrakeTorque1 = BrakeTorque1[i];
					DynamicCars[i]._BrakeTorque2 = BrakeTorque2[i];	
					DynamicCars[i]._DownForce1 = DownForce1[i];
					DynamicCars[i]._DownForce2 = DownForce2[i];
					DynamicCars[i]._SteerAngle1 = SteerAngle1[i];
					DynamicCars[i]._SteerAngle2 = SteerAngle2[i];
					DynamicCars[i]._HighspeedsteerAngle1 = HighspeedsteerAngle1[i];	
					DynamicCars[i]._HighspeedsteerAngle2 = HighspeedsteerAngle2[i];
					DynamicCars[i]._Grip1 = Grip1[i];
					DynamicCars[i]._Grip2 = Grip2[i];
					DynamicCars[i]._SpeedCost1 = SpeedCost1[i];
					DynamicCars[i]._SpeedCost2 = SpeedCost2[i];
					DynamicCars[i]._BrakesCost1 = BrakesCost1[i];
					DynamicCars[i]._BrakesCost2 = BrakesCost2[i];
					DynamicCars[i]._HandlingCost1 = HandlingCost1[i];
					DynamicCars[i]._HandlingCost2 = HandlingCost2[i];
					DynamicCars[i]._RepairCost = RepairCost[i];
					DynamicCars[i]._MaxDamage = MaxDamage[i];
					DynamicCars[i]._HealthBonus = HealthBonus[i];
					DynamicCars[i]._UpgradeBonus = UpgradeBonus[i];
					DynamicCars[i]._Fuel = Fuel[i];
					
					
				}
		SortedDynamicCars.Clear ();
		for(int i=0;i<DynamicCars.Length;i++)
		{
			SortedDynamicCars.Add(carDynamicData.DynamicCars[i]);
		}

		SortedDynamicCars = SortedDynamicCars.OrderBy (x => x._CarNumbInGarage).ToList<_DynamicCarProperties> ();
		
		Debug.Log( "IS billingSupportedEvent" );
		// Removed first, as the list is made again after the online data comes.
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
	}
	static public Color hexToColor(string hex)
	{
		if(hex!="NULL"){
			hex = hex.Replace ("0x", "");//in case the string is formatted 0xFFFFFF
			hex = hex.Replace ("#", "");//in case the string is formatted #FFFFFF
			byte a = 255;//assume fully visible unless specified in hex
			byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
			//Only use alpha if the string has enough characters
			if(hex.Length == 8){
				a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
			}
			return new Color32(r,g,b,a);
		}
		return new Color32(0,0,0,0);
		
		
		
	}
	
	static public string currencycode = "";
	
	#endregion   
	
}
