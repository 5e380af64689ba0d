using UnityEngine;

/// <summary>
/// Scene 0. mode is the level offset of the campaign chosen: 0 for levels 0 to 4, 5 for levels 5 to 9.
/// </summary>
public class MainMenu : MonoBehaviour {
    public static int mode;

    public void SelectMode (int offset) {
        mode = offset;
        Application.LoadLevel(Application.loadedLevel + 1);
    }
}
