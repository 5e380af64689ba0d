using UnityEngine;

/// <summary>
/// The switch button's handler, between the two players' views. FirstPlayer is true while the first
/// player's view is on, as it is when the gameplay scene starts.
/// </summary>
public class SwitchPerson : MonoBehaviour {
    public static bool FirstPlayer;

    void Awake () {
        FirstPlayer = true;
    }

    public void Switch () {
        FirstPlayer = !FirstPlayer;
    }
}
