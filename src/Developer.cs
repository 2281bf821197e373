using UnityEngine;

public class Developer : MonoBehaviour {
    int file = 0;
    
	// Use this for initialization
	void Start () {
	}
    
    public void ShowID()
    {
    }

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.J))
        {
            Variable.Killed = 150;
            Variable.Loop++;
        }
		
		if (Input.GetKeyDown(KeyCode.I))
        {
            Variable.Killed = 150;
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().positionIndex = 32;
            Variable.Loop++;
        }

		if (Input.GetKeyDown(KeyCode.Insert))
		{
            PlayerPrefs.SetInt("EndlessModeUnlocked", 1);
            PlayerPrefs.Save();
            PlayerPrefs.SetInt("City2Unlocked", 1);
            PlayerPrefs.Save();
			PlayerPrefs.SetInt("City3Unlocked", 1);
            PlayerPrefs.Save();
			PlayerPrefs.SetInt("City4Unlocked", 1);
            PlayerPrefs.Save();            
			PlayerPrefs.SetInt("City5Unlocked", 1);
            PlayerPrefs.Save();
			print("All levels unlocked!");
        }

        if (Input.GetKeyDown(KeyCode.Delete))
		{
			PlayerPrefs.DeleteAll();
			print("All prefs deleted");
        }

        if (Input.GetKeyDown(KeyCode.Delete))
        {
            PlayerPrefs.DeleteAll();
            print("All PlayerPrefs Deteted!");
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            file++;
            // The counter gives each capture a new file name, and the final argument renders the
            // shot at four times the screen resolution.
            Application.CaptureScreenshot("D:\\MyScreenshots\\" + file + ".png", 4);
        }
    }
}
