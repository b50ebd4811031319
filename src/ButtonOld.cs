/*
 * Places the button on screen using older positioning rules. Position may be in percent of the
 * target screen size. It is scaled by the absolute scale and then anchored to an edge or the
 * centre of the UI camera. Half the drawn width and height is taken off, so Position refers to the
 * button's centre.
 */
using UnityEngine;

[AddComponentMenu("GUI/Button (Old)"), ExecuteInEditMode]
public class ButtonOld : Button
{
	protected override void CalculateActualPosition()
	{
		float xValue = Position.x;
		float yValue = Position.y;

		if (PositionUnits == Sprite.PositionUnitTypes.PERCENT)
		{
			// Example: Position.y 25 on a target height of 768 gives 192 before scaling.
			xValue = (Position.x / 100) * TargetScreenSize.x;
			yValue = (Position.y / 100) * TargetScreenSize.y;
		}

		Vector2 Scale = ActualScale;
		xValue *= Mathf.Abs(Scale.x);
		yValue *= Mathf.Abs(Scale.y);

		//  actual width and height
		float height = ScaleMode == ScaleModeTypes.UI_COORDINATES ? Height * Scale.y : Height;
		// Only UI_COORDINATES mode multiplies the size by the signed scale; other modes keep Width
		// and Height as they are.
		float width = ScaleMode == ScaleModeTypes.UI_COORDINATES ? Width * Scale.x : Width;

		if (HorizontalAlignment == GUIObject.HorizontalAlignmentTypes.LEFT)
		{
			xValue -= width / 2;
		}
		else if (HorizontalAlignment == GUIObject.HorizontalAlignmentTypes.CENTER)
		{
			xValue = GUIObject.UICamera.pixelWidth / 2 + xValue - width / 2;
		}
		else if (HorizontalAlignment == GUIObject.HorizontalAlignmentTypes.RIGHT)
		{
			// With RIGHT alignment the offset is counted from the right edge, so increasing
			// Position.x moves the button left.
			xValue = GUIObject.UICamera.pixelWidth - xValue - width / 2;
		}

		if (VerticalAlignment == GUIObject.VerticalAlignmentTypes.BOTTOM)
		{
			yValue -= height / 2;
		}
		else if (VerticalAlignment == GUIObject.VerticalAlignmentTypes.MIDDLE)
		{
			yValue = GUIObject.UICamera.pixelHeight / 2 + yValue - height / 2;
		}
		else if (VerticalAlignment == GUIObject.VerticalAlignmentTypes.TOP)
		{
			// With TOP alignment the offset is counted down from the top edge.
			yValue = GUIObject.UICamera.pixelHeight - yValue - height / 2;
		}

		ActualPosition = new Vector2(xValue, yValue);
	}
}
