/*
 * Receives Unity's application pause callback and does nothing with it.
 */
using UnityEngine;

public class UtilScene : MonoBehaviour
{
	private void OnApplicationPause( bool pauseStatus )
	{
	}
}
