/*
 * Chooses the skin's dial color for a breathing step by its runtime type. Any other step type, or
 * a null step, yields Color.clear.
 */
using UnityEngine;

public class Helper {
	public Helper() {

	}

	public static Color colorForActivity(AppSkin skin, WorkoutStep activity) {
		Color color = Color.clear;
		
		if (activity is InhaleActivity) {
			color = skin.dialInhaleColor;
		} else if (activity is InhaleRetainActivity) {
			color = skin.dialInhaleRetainColor;
		} else if (activity is ExhaleActivity) {
			color = skin.dialExhaleColor;
		} else if (activity is ExhaleRetainActivity) {
			color = skin.dialExhaleRetainColor;
		}

		return color;
	}

}
