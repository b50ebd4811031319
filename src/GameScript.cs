using UnityEngine;


public class GameScript : MonoBehaviour
{
    public bool isScriptActive = true; // the game scripts with this variable equal to false will not make any action.

    /// <summary>
    /// These only set the flag. Each script that reads it decides what to skip.
    /// </summary>
    public void Activate()
    {
        this.isScriptActive = true;
    }
    public void Deactivate()
    {
        this.isScriptActive = false;
    }
}
