using UnityEngine;

/// <summary>
/// A car with a bomb. Activated stays true until GameManager.BombDiffused defuses it. When the player
/// reaches the car it becomes PlayerController.CurrentBombedCar.
/// </summary>
public class BlastCar : MonoBehaviour
{
    public bool Activated = true;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            GameObject.Find("ScriptManager").GetComponent<PlayerController>().CurrentBombedCar = gameObject;
        }
    }
}
