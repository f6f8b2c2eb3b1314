using UnityEngine;



/// <summary>
/// Shows this canvas until GameManager reports cloud data loaded, then hides it and all its child
/// canvases, once only.
/// </summary>
public class LoadingCheck: MonoBehaviour
{
    private bool LoadChecked;
    private Canvas canvas;

	// Use this for initialization
	void Start()
    {
        // Get display canvas
        canvas = GetComponent<Canvas>();
        canvas.enabled = true;
    }
	
	// Update is called once per frame
	void Update()
    {
        if (!LoadChecked && GameManager.Instance.IsCloudDataLoaded)
        {
            if (canvas != null)
            {
                canvas.enabled = false;
                canvas.sortingLayerName = "Default";

                // Disable any child canvases too
                foreach (Canvas childCanvas in GetComponentsInChildren<Canvas>())
                    childCanvas.enabled = false;
            }
            // Set even when no canvas was found, so the check never runs again.
            LoadChecked = true;
        }
    }
}
