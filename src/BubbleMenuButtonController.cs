/*
 * Slides a set of GUI menu items up or down by 265 units when the toggle button on the same object
 * is released. If the toggle starts inactive, Start pushes the items down into their closed place.
 * OnRelease picks the direction and starts a timed move. Update then spreads that move over
 * animationTime, applying one share per frame.
 */
using UnityEngine;

[RequireComponent(typeof(ToggleButton))]
public class BubbleMenuButtonController : GameScript
{
    /// <summary>
    /// This is negative, so adding it moves items down and adding its negation moves them back up.
    /// </summary>
    private static float MAX_DISTANCE = -265f;
    
    public GameObject[] menuObjects;
    public float animationTime = 0.25f;
    private bool animating = false;
    private float animMoveDistance = BubbleMenuButtonController.MAX_DISTANCE;
    private float animStartTime = -1f;
    private ToggleButton buttonComponent;

    // Use this for initialization
    void Start()
    {
        this.buttonComponent = this.gameObject.GetComponent<ToggleButton>();
        if(!this.buttonComponent.isActive)
        {
            foreach(GameObject ob in this.menuObjects)
            {
                GUIObject go = ob.GetComponent<GUIObject>();
                Vector2 goPos = go.Position;
                goPos.y += BubbleMenuButtonController.MAX_DISTANCE;
                go.Position = goPos;
            }
        }
    }

    void OnRelease()
    {
        // An active toggle moves the items up by 265 and an inactive one moves them down by 265. A
        // release during a move restarts the timer from wherever the items currently are.
        this.animMoveDistance = (this.buttonComponent.isActive) ? BubbleMenuButtonController.MAX_DISTANCE * -1f : BubbleMenuButtonController.MAX_DISTANCE;
        this.animStartTime = Time.time;
        this.animating = true;
    }
    
    // Update is called once per frame
    void Update()
    {
        if(this.animating)
        {
            float currentTime = Time.time - this.animStartTime;
            // This is the share of animationTime that passed since the last frame, kept within the
            // animation. For example, 0.02 / 0.25 = 0.08, which moves 265 * 0.08 = 21.2 units this
            // frame.
            float easeValue = Mathf.Clamp01(currentTime / this.animationTime) - Mathf.Clamp01((currentTime - Time.deltaTime) / this.animationTime);
            float scrollVal = this.animMoveDistance * easeValue;
            foreach(GameObject ob in this.menuObjects)
            {
                GUIObject go = ob.GetComponent<GUIObject>();
                Vector2 goPos = go.Position;
                goPos.y += scrollVal;
                go.Position = goPos;
            }
            
            // Because the shares are clamped, the frame that passes animationTime only adds what
            // is left of the full fraction before the move stops.
            if(currentTime > this.animationTime)
            {
                this.animating = false;
            }
        }
    }
}
