/*
 * A tween that flips a GUI object. It shrinks the horizontal or vertical scale to zero over the
 * first half of the tween and grows it back to the target over the second half. Past the midpoint
 * it swaps the button's or sprite's atlas and textures, so the object seems to turn over to a new
 * face. Start looks for a Button, or else a Sprite, on the same object and preloads the target
 * texture. Start and update events carry their source tween, and each handler ignores events from
 * other tweens.
 */
using UnityEngine;

[AddComponentMenu("GUI/Triggers/Flip Tween")]
public class FlipGUIObject : TweenGUIObject
{
	public enum FlipType
	{
		HORIZONTAL,
		VERTICAL
	}

	public FlipGUIObject.FlipType m_flipType;
	public string atlasTo = string.Empty;
	public string textureTo = string.Empty;
	public string offTextureTo = string.Empty;
	public string downTextureTo = string.Empty;
	public string upTextureTo = string.Empty;
	public string overTextureTo = string.Empty;
	private Texture m_textureTo;
	private Texture m_offTextureTo;
	private Texture m_overTextureTo;
	private Texture m_downTextureTo;
	private Texture m_upTextureTo;
	public Sprite m_sprite;
	public Button m_button;
	private bool hasChanged;
	private bool isInitialized;
	private Vector2 scale = Vector2.zero;

	protected override void Start()
	{
		// The isInitialized guard lets both Init and Unity's own Start call this without
		// preloading or running the base Start twice.
		if (!this.isInitialized)
		{
			m_button = base.GetComponent<Button>();
			if (m_button == null)
			{
				m_sprite = base.GetComponent<Sprite>();
			}
			this.PreloadTextures();
			base.Start();
			this.isInitialized = true;
		}
	}

	public void Init()
	{
		this.Start();
	}

	private void PreloadTextures()
	{
		// With an atlas target only the atlas is preloaded; textureTo is preloaded only when no
		// atlas is given.
		if (this.atlasTo.Length > 0)
		{
			Utils.PreloadTexture(this.atlasTo);
		}
		else
		{
			this.m_textureTo = Utils.PreloadTexture(this.textureTo);
		}
	}

	protected override void StopOtherTweens()
	{
		for (int i = 0; i < TweenGUIObject.tweenGUIList.Count; i++)
		{
			if (TweenGUIObject.tweenGUIList[i] == null)
			{
				// Decrementing i after RemoveAt keeps the loop from skipping the entry that shifts
				// into the removed slot.
				TweenGUIObject.tweenGUIList.RemoveAt(i--);
			}
			else if (TweenGUIObject.tweenGUIList[i] is FlipGUIObject)
			{
				FlipGUIObject tween = (FlipGUIObject)TweenGUIObject.tweenGUIList[i];
				// Only playing flips on this same GameObject and axis are stopped; a flip on the
				// other axis keeps running.
				if (tween != null && tween.gameObject == base.gameObject && tween.IsPlaying && tween.m_flipType == this.m_flipType)
				{
					tween.Stop();
				}
			}
		}
	}

	protected override void OnGUITweenStart(object source)
	{
		if (this != source)
		{
			return;
		}
		// A pending start flag is consumed here and the tween is marked as playing.
		if (m_pendingStart)
		{
			m_pendingStart = false;
			IsPlaying = true;
		}
		if (!IsPlaying)
		{
			return;
		}
		scale = guiObject.Scale;
		if (m_flipType == FlipType.HORIZONTAL)
		{
			// With m_useCurrentValue the flip begins from the object's current scale; otherwise
			// the object is snapped to m_propertyFrom on that axis before the first update.
			if (m_useCurrentValue)
			{
				m_propertyFrom.x = guiObject.Scale.x;
			}
			else
			{
				scale.x = m_propertyFrom.x;
			}
		}
		else if (m_flipType == FlipType.VERTICAL)
		{
			if (m_useCurrentValue)
			{
				m_propertyFrom.y = guiObject.Scale.y;
			}
			else
			{
				scale.y = m_propertyFrom.y;
			}
		}
		guiObject.Scale = scale;

		// Notifies components on this GameObject that the animation has begun, passing Name; a
		// missing receiver is not an error.
		SendMessage("OnAnimStart", Name, SendMessageOptions.DontRequireReceiver);
	}

	private void OnChangeTextures()
	{
		if (m_button != null)
		{
			if (this.atlasTo.Length > 0)
			{
				this.m_button.Atlas = this.atlasTo;
			}
			// The visible texture is matched against the up, down, over and off textures in that
			// order, and the first match that has a replacement is swapped in, so the face changes
			// at once.
			if (this.m_button.upTexture == this.m_button.Texture && this.upTextureTo.Length > 0)
			{
				this.m_button.Texture = this.upTextureTo;
			}
			else if (this.m_button.downTexture == this.m_button.Texture && this.downTextureTo.Length > 0)
			{
				this.m_button.Texture = this.downTextureTo;
			}
			else if (this.m_button.overTexture == this.m_button.Texture && this.overTextureTo.Length > 0)
			{
				this.m_button.Texture = this.overTextureTo;
			} 
			else if (this.m_button.offTexture == this.m_button.Texture && this.offTextureTo.Length > 0)
			{
				this.m_button.Texture = this.offTextureTo;
			}
			// All state textures that have a replacement are then updated, so later up, down, over
			// or off changes show the new face.
			if (this.upTextureTo.Length > 0)
			{
				this.m_button.upTexture = this.upTextureTo;
			}
			if (this.downTextureTo.Length > 0)
			{
				this.m_button.downTexture = this.downTextureTo;
			}
			if (this.overTextureTo.Length > 0)
			{
				this.m_button.overTexture = this.overTextureTo;
			}
			if (this.offTextureTo.Length > 0)
			{
				this.m_button.offTexture = this.offTextureTo;
			}
		}
		else if (m_sprite != null)
		{
			if (this.atlasTo.Length > 0)
			{
				this.m_sprite.Atlas = this.atlasTo;
			}
			if (this.textureTo.Length > 0)
			{
				this.m_sprite.Texture = this.textureTo;
			}
		}
	}

	protected override void OnGUITweenUpdate(object paramArray)
	{
		// paramArray holds the source tween at index 0 and the progress amount at index 1.
		TweenGUIObject source = (TweenGUIObject)((object[])paramArray)[0];
		if (this != source)
		{
			return;
		}
		float amount = (float)((object[])paramArray)[1];
		if (!IsPlaying)
		{
			return;
		}
		scale = guiObject.Scale;
		if (m_flipType == FlipType.HORIZONTAL)
		{
			// Example: amount 0.25 with from-scale 1 gives Lerp(1, 0, 0.5) = 0.5; amount 0.75 with
			// to-scale 1 gives Lerp(0, 1, 0.5) = 0.5.
			if (amount < 0.5f)
			{
				scale.x = Mathf.Lerp(m_propertyFrom.x, 0f, amount * 2f);
			}
			else
			{
				// This runs on every update past the midpoint and reassigns the same target names
				// each time.
				OnChangeTextures();
				scale.x = Mathf.Lerp(0f, m_propertyTo.x, (amount - 0.5f) * 2f);
			}
		}
		else if (m_flipType == FlipType.VERTICAL)
		{
			if (amount < 0.5f)
			{
				scale.y = Mathf.Lerp(m_propertyFrom.y, 0f, amount * 2f);
			}
			else
			{
				OnChangeTextures();
				scale.y = Mathf.Lerp(0f, m_propertyTo.y, (amount - 0.5f) * 2f);
			}
		}
		// Only the flipped axis changes; the other axis keeps the value read from the object this
		// frame.
		guiObject.Scale = scale;
	}
}
