using UnityEngine;

/// <summary>
/// Only exposes the gauge panel assigned in the Inspector.
/// </summary>
public class TimerPanelController : MonoBehaviour
{
	[SerializeField] GaugePanelController panelGauge;
	
	public GaugePanelController GetPanelGauge()
	{
		return panelGauge;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
