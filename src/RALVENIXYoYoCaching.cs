/*
 * Downloads a list of in-game promos from RALVENIXGameConstants.dynamicDataLink. Each promo image
 * is saved as a PNG file in persistentDataPath, with its URLs kept in PlayerPrefs. showYoYo then
 * shows the saved images one after another in a RawImage. The fetch runs at start and after every
 * level load, and showYoYo reads only the saved files, doing nothing until a fetch has set
 * yoyoLoaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

using System.Text;

public class RALVENIXYoYoCaching : MonoBehaviour
{

	public static RALVENIXYoYoCaching yoyo;
	Dictionary<int, byte[]> savedYoYos = new Dictionary<int, byte[]>();
	[SerializeField] RawImage yoyoImage;
	Texture2D yoyoTexture2D;

	public static bool yoyoLoaded;
	public static string yoyoClickURL;

	void Awake()
	{
		if (yoyo == null)
		{
			DontDestroyOnLoad(this.gameObject);
			yoyo = this;
		}
		else if (yoyo != this)
		{
			Destroy(this.gameObject);
		}
	}

	void Start()
	{
		StartCoroutine("FatchDynamicyoyo");
	}

	void OnLevelWasLoaded()
	{
		CheckForYoYo();
	}

	public void CheckForYoYo()
	{
		StartCoroutine("FatchDynamicyoyo");
	}

	IEnumerator FatchDynamicyoyo()
	{
		while (!Caching.ready)
		{
			yield return null;
		}

		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			WWW req = new WWW(RALVENIXGameConstants.dynamicDataLink);

			yield return req;

			if (req.error == null)
			{
				Hashtable reqData = (Hashtable)MiniJSON.jsonDecode(req.text);


				Hashtable result = reqData["result"] as Hashtable;
				if (result != null)
				{
					Hashtable yoyo = result["ingame_multi_promo"] as Hashtable;

					if (yoyo != null)
					{
						// Promo entries are keyed "1" to Count in the JSON but saved under a
						// 0-based index. For example, entry "1" goes to yoyo_image_url0 and
						// yoyoImg_0.yoyo. A slot whose stored image URL is unchanged is not
						// downloaded again.
						for (int i = 0; i < yoyo.Count; i++)
						{
							Hashtable yoyo_ = yoyo[(i + 1).ToString()] as Hashtable;

							if (yoyo_ != null && PlayerPrefs.GetString("yoyo_image_url" + i) != yoyo_["image_url"].ToString())
							{
								WWW www_yoyoImage = new WWW(yoyo_["image_url"].ToString());

								yield return www_yoyoImage;

								WWW www_yoyoClickurl = new WWW(yoyo_["click_url"].ToString());

								yield return www_yoyoClickurl;

								if (!string.IsNullOrEmpty(www_yoyoImage.error))
								{
									// When the image download fails, this slot keeps its earlier
									// prefs and file, and the loop moves on after one frame.
									yield return null;
								}
								else
								{
									yoyoLoaded = true;

									PlayerPrefs.SetInt("yoyoCount", yoyo.Count);

									PlayerPrefs.SetString("yoyo_image_url" + i, yoyo_["image_url"].ToString());

									PlayerPrefs.SetString("yoyo_click_url" + i, yoyo_["click_url"].ToString());

									savedYoYos.Clear();

									savedYoYos.Add(i, www_yoyoImage.texture.EncodeToPNG());


									File.WriteAllBytes(Application.persistentDataPath + "/yoyoImg_" + i + ".yoyo", savedYoYos[i]);

								}
							}
							else
							{
								yoyoLoaded = true;
							}
						}
					}
				}
			}
		}
	}

	public void showYoYo()
	{
		if (yoyoLoaded)
		{
			int currentCount = PlayerPrefs.GetInt("currentyoyocount", 0);

			// Wraps the rotation. With yoyoCount 3, slots 0, 1 and 2 are shown; then a stored
			// count of 3 is past 2 and resets to 0.
			if (currentCount > PlayerPrefs.GetInt("yoyoCount", 0) - 1)
				currentCount = 0;

			byte[] yoyoData = File.ReadAllBytes(Application.persistentDataPath + "/yoyoImg_" + currentCount + ".yoyo");

			// The promo shown before is let go as the next one takes its place.
			Destroy(yoyoTexture2D);
			yoyoTexture2D = new Texture2D(1, 1);
			yoyoTexture2D.LoadImage(yoyoData);

			yoyoImage.texture = yoyoTexture2D;

			currentCount += 1;

			PlayerPrefs.SetInt("currentyoyocount", currentCount);
		}
	}
}
