/*
 * Declares the read-only colours a visual style supplies for drawing: backgrounds, light, normal,
 * highlighted and disabled fills, sliders, captions, text, text borders and borders, most with a
 * separate disabled variant.
 */
using System.Drawing;


namespace Pelravik.Windows.Forms
{
	public interface IVisualStyle
	{
		Color cBackground { get; }
		Color cDisabledBackground { get; }
		Color cLightLightFill { get; }
		Color cLightFill { get; }

		Color cNormalFill { get; }
		Color cNormalFillDark { get; }
		Color cHighlightedFill { get; }
		Color cHighlightedFillDark { get; }
		Color cDisabledFill { get; }
		Color cDisabledFillDark { get; }

		Color cSlider { get; }
		Color cSliderDisabled { get; }

		Color cCaption { get; }
		Color cText { get; }
		Color cTextBorder { get; }

		Color cDisabledText { get; }
		Color cDisabledTextBorder { get; }
		Color cDisabledCaption { get; }
		Color cBorder { get; }
		Color cDisabledBorder { get; }
		Color cToolFormBorder { get; }

	}
}
