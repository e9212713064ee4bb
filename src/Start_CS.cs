/*
 * Splash loader. On Android, OnGUI checks for the main expansion OBB file and sets expansion_ok if
 * it exists. Otherwise it starts the Play download and a coroutine that polls until the file
 * appears and then loads it as an asset bundle. Update loads Home once, on the first frame with
 * the 1.5 s counter run out and expansion_ok set.
 */
using UnityEngine;
using System.Collections;

public class Start_CS : MonoBehaviour {
	
	private bool expansion_ok;
    private string expPath;
	
	float counter = 1.5f;
	
	private bool downloadStarted;
	
	private bool fetch_started;
	
	private bool home_loaded;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(counter > 0){
			counter -= Time.deltaTime;
		}
		
		if(counter <= 0 && expansion_ok && !home_loaded){
				
				home_loaded = true;
				
				Application.LoadLevel("Home");
		}
	}
	
	void OnGUI () {
		
		if (!GooglePlayDownloader.RunningOnAndroid())
            return;

        // Get path to expansion file using .apk version.
        expPath = GooglePlayDownloader.GetExpansionFilePath();

        // No expansion path means there is nothing to check yet, so it waits.
        if (expPath == null)
        {
            return;
        }
		
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

        // If we don't have the .obb file, start download.
        if (mainPath == null) {
			
			// OnGUI runs several times a frame: the download and its polling start only once.
			if (fetch_started) return;
			fetch_started = true;
			GooglePlayDownloader.FetchOBB();
			StartCoroutine(loadLevel());
		}
        else {
			expansion_ok = true;
		}
	}
	
	protected IEnumerator loadLevel() {

        string mainPath;
        do {
            // Polls every 0.5 s until the download has produced the file.
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        } while (mainPath == null);

        // Only the first coroutine to get here loads the bundle; any later one just sets the flag.
        if (!downloadStarted)
        {
            downloadStarted = true;

            // Load the main expansion asset bundle.
            string uri = "file://" + mainPath;
            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;

            // A null error means the bundle loaded, so the splash may go on to Home.
            if (www.error == null) {
				expansion_ok = true;
            }
        } else {
			expansion_ok = true;
        }
    }
}
