/*
 * Holds scene-wide references to the world panel and the screen fade, reachable through a static
 * instance set in Awake.
 */
using UnityEngine;

public class RootPanelController : MonoBehaviour
{
    private static RootPanelController instance;
    [SerializeField]
		WorldPanelController panelWorld;
    [SerializeField]
        ScreenFade screenFade;
		
    public static RootPanelController Get()
    {
        return instance;
    }
	
		public WorldPanelController GetWorldPanel()
		{
			return panelWorld;
		}
		
    public ScreenFade GetScreenFade()
    {
        return screenFade;
    }

    public float GetTutorialHighlightDepth()
    {
        // Places the highlight at 100 less than the fade's local z.
        return screenFade.transform.localPosition.z - 100.0f;
    }

    void Awake()
    {
        instance = this;
    }

	void Update()
	{
	}
}
