/*
 * Turns a press inside this button's screen rectangle into a lane switch for one car, only while
 * the game is in the PLAYING state. The object named ButtonBlue drives the blue car, and any other
 * name drives the red car.
 */
using UnityEngine;

public class TouchScreen : MonoBehaviour
{
    public GameObject carBlue;
    public GameObject carRed;
    bool isBlue;
    
    void Start()
    {
        if(this.gameObject.name == "ButtonBlue") {
            isBlue = true;
        } else {
            isBlue = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(GamePlayController.getInstance() == null || GamePlayController.getInstance().getState() != GamePlayController.PLAYING) {
            return;
        }
         // if mouse clicked
        if (Input.GetMouseButtonDown (0))
        {
            // Check if the mouse was clicked over a UI element
            if (RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform> (), Input.mousePosition, Camera.main))
            {
               
               // GetMouseButtonDown is true only on the frame a press begins, so each press
               // switches lanes once.
               if(isBlue) {
                    carBlue.GetComponent<BlueCarController>().BlueButton();
               } else {
                    carRed.GetComponent<RedCarController>().RedButton();
               }
            }
        }
    }
}
