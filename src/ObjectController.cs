/*
 * Lets the player drag this object with the mouse unless time is stopped, and holds Points and
 * Description for other scripts to read.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour
{
    
    //access though object script
    public int Points = 100;
    public string Description;
    
    private Vector3 screenPoint;
    private Vector3 offset;

    private void OnMouseDown()
    {
        //creates the spawn position of the object when being dragged
        if (Time.timeScale > 0)
        {
            // Storing the gap between the object and the cursor's world point keeps the object
            // from jumping to centre on the cursor when a drag starts.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    private void OnMouseDrag()
    {

        if (Time.timeScale > 0)
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            transform.position = curPosition;
        }
        
    }
}
