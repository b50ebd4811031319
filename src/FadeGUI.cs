/*
 * Fades the alpha of a GUITexture between alphaMin and alphaMax over fadeLength seconds. StartFade
 * sets the colour and the starting alpha and arms the fade. Update must then be called once per
 * frame to move a 0-to-1 progress value, measured with scaled frame time or, when ignoreTimeScale
 * is set, with real time since startup. The class is not a component, so its owner has to call
 * Start, StartFade and Update.
 */
using UnityEngine;

public class FadeGUI
{
	private bool isFading;
	public bool setStartAlpha = true;
	public FadeGUI.FadeType fadeType;
	public float fadeLength = 1f;
	public GUITexture gui;
	public Color guiColor = new Color(0.32156864f, 0.5019608f, 0.8666667f, 1f);
	public bool ignoreTimeScale;
	private float lastUpdateTime;
	public float alphaMax = 1f;
	public float alphaMin;
	private float percent;
	public bool dontUseColor;

	public void Start()
	{
		gui.color = guiColor;
	}

	public void StartFade(GUITexture guiText, Color color, float length, FadeGUI.FadeType type, bool ignoreTime)
	{
		gui = guiText;
		guiColor = color;
		fadeLength = length;
		fadeType = type;
		ignoreTimeScale = ignoreTime;
		this.StartFade();
	}

	public void StartFade()
	{
		this.isFading = true;
		if (!dontUseColor)
		{
			this.gui.color = this.guiColor;
		}
		if (this.setStartAlpha)
		{
			// With setStartAlpha off, the texture's alpha is left alone and percent keeps its
			// previous value, so the first Update sets alpha from that leftover value.
			Color color = this.gui.color;
			switch (this.fadeType)
			{
				case FadeGUI.FadeType.FADE_ON:
					color.a = this.alphaMin;
					this.percent = 0f;
					break;

				case FadeGUI.FadeType.FADE_OFF:
					color.a = this.alphaMax;
					this.percent = 1f;
					break;
			}
			this.gui.color = color;
		}
		if (this.ignoreTimeScale)
		{
			// The real-time baseline is taken here so the first Update counts only the time since
			// the fade began.
			this.lastUpdateTime = Time.realtimeSinceStartup;
		}
	}

	public void Update()
	{
		if (this.isFading)
		{
			Color color = this.gui.color;
			switch (this.fadeType)
			{
				case FadeGUI.FadeType.FADE_ON:
					if (this.ignoreTimeScale)
					{
						// Example: 0.1 s of real time between Updates with fadeLength 2 adds 0.05
						// to percent.
						this.percent += (Time.realtimeSinceStartup - this.lastUpdateTime) / this.fadeLength;
						this.lastUpdateTime = Time.realtimeSinceStartup;
					}
					else
					{
						this.percent += Time.deltaTime / this.fadeLength;
					}
					// Clamping at 1 ends the fade exactly at alphaMax and stops further updates.
					if (this.percent >= 1f)
					{
						this.isFading = false;
						this.percent = 1f;
					}
					break;

				case FadeGUI.FadeType.FADE_OFF:
					if (this.ignoreTimeScale)
					{
						this.percent -= (Time.realtimeSinceStartup - this.lastUpdateTime) / this.fadeLength;
						this.lastUpdateTime = Time.realtimeSinceStartup;
					}
					else
					{
						this.percent -= Time.deltaTime / this.fadeLength;
					}

					// Clamping at 0 ends a fade-off exactly at alphaMin.
					if (this.percent <= 0f)
					{
						this.isFading = false;
						this.percent = 0f;
					}
					break;
			}
			// Percent maps linearly onto alpha: with alphaMin 0.2, alphaMax 1 and percent 0.5,
			// alpha is 0.6.
			color.a = this.percent * (this.alphaMax - this.alphaMin) + this.alphaMin;
			this.gui.color = color;
		}
	}

	public enum FadeType
	{
		FADE_ON,
		FADE_OFF
	}
}
