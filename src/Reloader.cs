/*
 * Calls Reload on each listed TriggerAudio; ScreenManager calls this on back navigation.
 */
using UnityEngine;

public class Reloader : MonoBehaviour {
	public TriggerAudio[] triggerAudios;

	public void Reload()
	{
		for (int i = 0; i < triggerAudios.Length; i++) {
			triggerAudios [i].Reload ();
		}
	}
}
