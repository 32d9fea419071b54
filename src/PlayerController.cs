using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on "ScriptManager". The scene sets SelectedPlayer (zero-based), CurrentPlayer and the two
/// buttons; PlayerCollisionDetector stores the Door and Car, and BlastCar the CurrentBombedCar.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public int SelectedPlayer;
    public GameObject CurrentPlayer;
    public GameObject Door, GateButton, Car, CurrentBombedCar;
    public Button SwitchingButton;
}
