/*
 * Holds the spider's sprite, string panel and catch sound. Catch plays that sound through the
 * object's AudioSource.
 */
using UnityEngine;

public class SpiderPanelController : MonoBehaviour
{
	[SerializeField] UISprite   spriteSpider;
	
	[SerializeField] UIPanel	panelString;
	
	[SerializeField] AudioClip  catchSE;


	void Appear(Vector3 speedMove, float length)
	{
	}
	
	void Catch()
	{
		audio.clip = catchSE;
		audio.Play();
	}
}
