using UnityEngine;

public class Sounds_CS : MonoBehaviour{
	
	static Sounds_CS instance = null;

	public static Sounds_CS Instance 
	{
		get { return instance; }
	}
	
	void Awake()
	{
			// Only the "Home" and "Levels" scenes keep this object across loads. In any other
			// scene it removes itself.
			if(Application.loadedLevelName == "Home" || Application.loadedLevelName == "Levels")
			{
			// Ensure that there's only 1 and that it stays in memory
			if (instance != null && instance != this) //already exist
			{
				Destroy (gameObject);
				return;
			}
				else //first one ever
				{
					// Only the first copy becomes Instance. A later copy leaves it pointing at the
					// first.
					instance = this;
				}
			
			DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy (gameObject);
			}
	}
	
	// Use this for initialization
	void Start ()
	{
			if(Application.loadedLevelName == "Home" || Application.loadedLevelName == "Levels")
			{
				//not destroy
			}
			else
			{
				Destroy (gameObject);
				return;
			}
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
