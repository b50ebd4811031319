/*
 * Keeps the tweens on the jump and dive buttons in step with what the player can do right now.
 * Start adds a tween trigger to each button, aimed at that button itself. Each frame, Update asks
 * the player controller which moves are available and picks the matching tween name. It plays that
 * tween only when the name changes and the button is not held down.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerButtonController : GameScript
{
    public GameObject jumpButton;
    public GameObject diveButton;
    public GameObject player;

    public string jumpTweenName = string.Empty;
    public string speedFloatTweenName = string.Empty;
    public string glideTweenName = string.Empty;
    public string diveTweenName = string.Empty;
    public string airDiveTweenName = string.Empty;
    
    private SideScrollPlayerController playerController;
    private SideScrollPlayerInput playerInput;
    private PlayTweenGUITrigger jumpButtonTweener;
    private PlayTweenGUITrigger diveButtonTweener;
    
    void Start()
    {
        this.playerController = this.player.GetComponent<SideScrollPlayerController>();
        this.playerInput = this.player.GetComponent<SideScrollPlayerInput>();
        // Each trigger's target list holds only its own button, so playing it animates that button
        // alone.
        this.diveButtonTweener = this.diveButton.AddComponent<PlayTweenGUITrigger>();
        this.diveButtonTweener.targets = new List<GameObject>( new GameObject[]{ this.diveButton } );
        this.jumpButtonTweener = this.jumpButton.AddComponent<PlayTweenGUITrigger>();
        this.jumpButtonTweener.targets = new List<GameObject>( new GameObject[]{ this.jumpButton } );
    }

    void Update()
    {
        if(this.jumpButton != null && this.diveButton != null)
        {
            string tempDiveName = this.diveButtonTweener.tweenName;
            string tempJumpName = this.jumpButtonTweener.tweenName;

            // Air dive takes priority over dive. If neither is possible, the dive button keeps its
            // current tween name.
            if(this.playerController.CanPlayerAirDive())
            {
                tempDiveName = this.airDiveTweenName;
            }
            else if(this.playerController.CanPlayerDive())
            {
                tempDiveName = this.diveTweenName;
            }

            // The priority order is speed float, then jump, then glide. If none is possible, the
            // jump tween name is left as it is.
            if(this.playerController.CanPlayerSpeedFloat())
            {
                tempJumpName = this.speedFloatTweenName;
            }
            else if(this.playerController.CanPlayerJump())
            {
                tempJumpName = this.jumpTweenName;
            }
            else if(this.playerController.CanPlayerGlide())
            {
                tempJumpName = this.glideTweenName;
            }

            // While the button is held, the switch waits. It happens on the first frame after
            // release in which the chosen name still differs.
            if(tempDiveName != this.diveButtonTweener.tweenName && !this.playerInput.isDiveButtonDown)
            {
                this.diveButtonTweener.tweenName = tempDiveName;
                this.diveButtonTweener.PlayTweens();
            }

            if(tempJumpName != this.jumpButtonTweener.tweenName && !this.playerInput.isJumpButtonDown)
            {
                this.jumpButtonTweener.tweenName = tempJumpName;
                this.jumpButtonTweener.PlayTweens();
            }
        }
    }
}
