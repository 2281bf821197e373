using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update does nothing yet; the fields are not used.
/// </summary>
public class ScoreCoin : MonoBehaviour {
	public Text score;
	public Text coin;
	public bool showTotals;
	
	// Update is called once per frame
	void Update ()
	{
		if (gameObject.activeSelf) {
		}
	}	
}
