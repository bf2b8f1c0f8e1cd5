using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Blinker : MonoBehaviour
{
	bool flg = false;
	float interval = 0.8f;
	bool stop = false;
 
	Image image;

	// Do() may come before this object's Start, so the image is taken in Awake
	void Awake()
	{
		image = this.gameObject.GetComponent<Image>();
	}

	public void Do()
	{
        StartCoroutine("Blink");
	}

	public void Stop()
	{
		stop = true;
	}
	
	IEnumerator Blink()
	{
        while(true)
        {
			if (stop)
			{
				break;
			}

			if (image == null)
			{
				break;
			}

            flg = !flg;

            Color c = image.color;
			c.a = flg ? 1.0f : 0.0f;
            image.color = c;

            yield return new WaitForSeconds(interval);
        }
	}
}
