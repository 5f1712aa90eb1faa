/*
 * Forwards restart and exit requests from the finish panel to GameManager.
 */
using UnityEngine;

public class FinishPanelController : MonoBehaviour {

	
	private void Restart() 
	{
		GameManager.Get().Restart();
	}

	private void Exit() 
	{
		GameManager.Get().Exit();
	}

}
