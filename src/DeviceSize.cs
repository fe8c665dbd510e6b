/*
 * Classifies the screen's aspect ratio once on wake and keeps the object alive across scene loads,
 * while a static check estimates the physical diagonal to tell phones from larger devices; both
 * results sit in static fields.
 */
using UnityEngine;

public class DeviceSize : MonoBehaviour {
	
	#region Aspect Ratio Stuff
	
	public enum ScreenAspect
	{
		ASPECT_3_2,
		ASPECT_4_3,
		ASPECT_5_3,
		ASPECT_16_9,
		ASPECT_16_10,
		ASPECT_80_47,
		ASPECT_128_69,
		ASPECT_128_75,
		ASPECT_427_240
	}
	
	static float screenWidth;
	static float screenHeight;
	public static double devSize;
	
	public static ScreenAspect m_curAspectRatio = ScreenAspect.ASPECT_3_2;
	
	/// <summary>
	/// Relative gap between W and aspect times H: at aspect 1.7778, 16:9 gives (16 - 16.0)/9 ≈ 0,
	/// inside the 0.02 tolerance.
	/// </summary>
	private static bool isAspectRatio(int W, int H)
	{
		if (Mathf.Abs((W - Camera.main.aspect * H) / H) <= 0.02f)
			return true;
		
		return false;
	}
	
	private void detectAspectRatio()
	{
		// 0.02f fudge value needed, otherwise aspect ratio won't be correctly detected

		if (isAspectRatio(3, 2))
			m_curAspectRatio = ScreenAspect.ASPECT_3_2;
		if (isAspectRatio(4, 3))
		    m_curAspectRatio = ScreenAspect.ASPECT_4_3;
		if (isAspectRatio(5, 3))
			m_curAspectRatio = ScreenAspect.ASPECT_5_3;
		if (isAspectRatio(16, 9))
			m_curAspectRatio = ScreenAspect.ASPECT_16_9;
		if (isAspectRatio(16, 10))
			m_curAspectRatio = ScreenAspect.ASPECT_16_10;
		if (isAspectRatio(80, 47))
			m_curAspectRatio = ScreenAspect.ASPECT_80_47;
		if (isAspectRatio(128, 69))
			m_curAspectRatio = ScreenAspect.ASPECT_128_69;
		if (isAspectRatio(128, 75))
			m_curAspectRatio = ScreenAspect.ASPECT_128_75;
		if (isAspectRatio(427, 240))
			m_curAspectRatio = ScreenAspect.ASPECT_427_240;

	}
	
	#endregion
	
	public static bool isPhone(){
		screenWidth = DisplayMetricsAndroid.WidthPixels/DisplayMetricsAndroid.XDPI;
		screenHeight = DisplayMetricsAndroid.HeightPixels/DisplayMetricsAndroid.YDPI;

		// Diagonal in inches from width and height over their DPI; 1080 by 1920 pixels at 420 dpi
		// gives about 5.2, so it counts as a phone.
		devSize = Mathf.Sqrt(Mathf.Pow(screenWidth,2) +Mathf.Pow(screenHeight,2));

		if (devSize > 6.5) {
			return false;
		} else {
			return true;
		}
	}
	void Awake(){
		DontDestroyOnLoad(gameObject);
		detectAspectRatio();
	}
	void Start(){
		Debug.Log("Aspect Ratio: " + m_curAspectRatio);
	}
}
