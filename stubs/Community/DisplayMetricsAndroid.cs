// Stand-in for DisplayMetricsAndroid (community script): off Android its values stay 0, as in the script.
public static class DisplayMetricsAndroid
{
	public static int WidthPixels;
	public static int HeightPixels;
	public static float XDPI;
	public static float YDPI;
}
