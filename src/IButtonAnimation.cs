/*
 * Declares a bool check and a getter that returns a UnityEngine.UI Image.
 */
using UnityEngine.UI;

public interface IButtonAnimation {

	bool CheckNowAnimationProc();

	Image GetImageComponent();
}
