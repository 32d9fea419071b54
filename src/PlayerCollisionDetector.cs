/*
 * While the player's trigger overlaps a "Door" or "Car", stores that object on the ScriptManager's
 * PlayerController and shows the matching button. Leaving any trigger hides both buttons, even if
 * another overlap is still active. The stored Door and Car references are not cleared on exit.
 */
using UnityEngine;

public class PlayerCollisionDetector : MonoBehaviour
{

    public GameObject myWeapon;
    public GameObject MyLeftHand;

    
    private void OnTriggerStay(Collider col)
    {
         
       // OnTriggerStay repeats every physics step, so the reference and button are set again on
       // each step of the overlap.
       if(col.tag=="Door")
       {
            GameObject.Find("ScriptManager").GetComponent<PlayerController>().Door = col.gameObject;
            GameObject.Find("ScriptManager").GetComponent<PlayerController>().GateButton.SetActive(true);
       }

        if (col.tag == "Car")
        {
            GameObject.Find("ScriptManager").GetComponent<PlayerController>().Car = col.gameObject;
            GameObject.Find("ScriptManager").GetComponent<PlayerController>().SwitchingButton.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        GameObject.Find("ScriptManager").GetComponent<PlayerController>().GateButton.SetActive(false);
        GameObject.Find("ScriptManager").GetComponent<PlayerController>().SwitchingButton.gameObject.SetActive(false);
    }

}
