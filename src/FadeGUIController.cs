/*
 * A component that copies its inspector settings into a FadeGUI in Start and calls its Update
 * every frame. The fade starts immediately when autoFade is set, or when triggerObject enters this
 * object's trigger collider.
 */
using UnityEngine;

public class FadeGUIController : GameScript, Resettable
{
	private bool isFading;
	public bool autoFade;
	public FadeGUI.FadeType fadeType;
	public float fadeLength = 1f;
	public GUITexture gui;
	public Color guiColor = Color.white;
	public GameObject triggerObject;
	public bool dontUseColor;
	private FadeGUI fader;
	private bool readyToFade = true;
	public bool setStartAlpha = true;

	private void Start()
	{
		this.fader = new FadeGUI();
		this.fader.gui = this.gui;
		this.fader.setStartAlpha = this.setStartAlpha;
		this.fader.fadeType = this.fadeType;
		this.fader.fadeLength = this.fadeLength;
		this.fader.dontUseColor = this.dontUseColor;
		this.fader.guiColor = this.guiColor;
		this.fader.Start();
		if (this.autoFade)
		{
			this.fader.StartFade();
		}
	}

	private void Update()
	{
		// The FadeGUI has no Update of its own, so the fade only advances through this call.
		this.fader.Update();
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only the configured triggerObject starts the fade; when no triggerObject is set, trigger
		// entries are ignored.
		if ((this.readyToFade && triggerObject != null) && ((other.gameObject == this.triggerObject) && !this.isFading))
		{
			this.fader.StartFade();
		}
	}

	/// <summary>
	/// Reports success without changing any fade state.
	/// </summary>
	public bool Reset()
	{
		return true;
	}
}
