using UnityEngine;


//################################################################################
/// <summary>
/// A pause trigger
/// </summary>
[AddComponentMenu("GUI/Triggers/Toggle Pause")]
public class TogglePauseGUITrigger : GUITrigger
{
    // Activating a trigger pauses the game. Activating it again unpauses the game
    private static bool isPaused = false;

    private bool isEnabled = true;

    public GameObject HUD;

    // the cached timeScale
    private static float timeScaleAtPause = 1f;

    protected override void Awake()
    {
        base.Awake();
        // Awake clears the shared flag and publishes it, so every newly loaded instance starts
        // unpaused.
        isPaused = false;
        GlobalVars.SetVariable("isPaused", isPaused);
    }

    // Activate the trigger
    protected override void OnActivate()
    {
        if (isEnabled)
        {
            // isPaused is static, so all instances share one state and activating any enabled
            // instance flips the pause for every one of them.
            isPaused = !isPaused;
            RefreshPause();
        }
    }

    // Pause/Resume the game
    protected void RefreshPause()
    {
        // If we are supposed to be paused
        if (isPaused)
        {
            // The device may sleep while paused. During play the screen is kept awake.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;

            // cache the timeScale in case it was paused
            timeScaleAtPause = Time.timeScale;

            // Pause the tweens and time scale                        
            Time.timeScale = 0.0f;
            // iTween.Pause stops every tween. The HUD and its children are resumed so the pause
            // menu keeps animating while time is frozen.
            iTween.Pause();
            if (HUD != null)
            {
                iTween.Resume(HUD, true);
            }
        }
        // We are not supposed to be paused 
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // set the timeScale to the cached value in case it was paused
            Time.timeScale = timeScaleAtPause;

            // Remove the pause from the timescale
            iTween.Resume();
        }

        GlobalVars.SetVariable("isPaused", isPaused);
    }

    // Destroy
    void OnDestroy()
    {
        // Reset
        isPaused = false;

        // refresh
        RefreshPause();
    }
}
