/*
 * Draws a localized button on each GUI pass. A click resets the level variables before loading the
 * configured scene, so the new scene starts from reset values.
 */
using UnityEngine;

public class PlayAgainButtonController : GameScript
{
    public string label;
    public GUIStyle style;
    public float width = 100f;
    public float height = 100f;
    public Vector2 position = Vector2.zero;
    public string scene = string.Empty;
    
    void OnGUI()
    {
        if(GUI.Button(new Rect(position.x, position.y, width, height), Localization.TranslateText(label), style))
        {
            // Reset all level variables
            GlobalVars.ResetLevel();
            
            // Reload the game scene!
            Scene.ChangeScene(scene);
        }
    }
}
