/*
 * One tank card in a selection menu. A first click deselects every card under tanks, stops their
 * rotation and starts this card rotating. A second click loads the level with this tank if it is
 * unlocked, or otherwise tries to buy it with the coins saved in PlayerPrefs. A purchase is stored
 * under a "tank_N_locked" key, where a value above 0 means unlocked. On each click and deselect,
 * the card tweens its scale from a base captured lazily in Init.
 */
using UnityEngine;

public class TankMenu_Tank_CS : MonoBehaviour {
	
	public int tankNum;
	public string tankName;
	public int price;
	
	public bool locked;
	
	Transform tweenTarget;
	/// <summary>
	/// The scale that will be tweened to when something's pressed.
	/// </summary>
	Vector3 pressed = new Vector3 (1.1f,1.1f,1.1f);
	
	
	/// <summary>
	/// The scale that will be tweened to when something's hovered.
	/// </summary>
	Vector3 hover = new Vector3 (1f,1f,1f);
	
	/// <summary>
	/// Tweening duration for the active and hover states.
	/// </summary>
	float duration = 0.2f;
	
	//The starting scale of the widget.
	Vector3 mScale;
	

	/// <summary>
	/// Init runs on the first OnClick or Deselect, so mScale is whatever scale the card has at that
	/// moment.
	/// </summary>
	bool mInitDone = false;
	bool mStarted = false;
	bool mHighlighted = false;
	
	bool selected = false;
	
	Rotate_CS rotate_cs;
	Rotate_CS[] rot;
	
	public Transform tanks;
	TankMenu_Tank_CS[] tankMenu;
	
	void Init(){
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	// Use this for initialization
	void Start () {
		rotate_cs = transform.GetComponentInChildren<Rotate_CS>();
		// Both lists cover every card under tanks, which lets Stop_All reset all of them.
		rot = tanks.GetComponentsInChildren<Rotate_CS>();
		tankMenu = tanks.GetComponentsInChildren<TankMenu_Tank_CS>();
		
		//Check if is locked
		if(locked){
			// A missing key reads as 0, so a tank that was never bought stays locked.
			int l_ck = PlayerPrefs.GetInt("tank_"+tankNum+"_locked");
			if(l_ck > 0){
				locked = false;
				SetUnlocked();
			}
		}
		
		if(!locked)
			SetUnlocked();
		else{
			//Set coins
			UILabel label_locked = transform.GetComponentInChildren<UILabel>();
			label_locked.text = "UNLOCK FOR\n" + price;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick () {
		
		if(!selected){
			GA.API.Design.NewEvent("TanksView - Tank_2 Selected", Time.time);
			// Runs before selected is set, because Deselect on any card, this one included, clears
			// selected and stops rotation.
			Stop_All();
			selected = true;
			rotate_cs.Rotate(true);
		}else{
			if(!locked){
				GA.API.Design.NewEvent("TanksView - Tank_2 Confirmed", Time.time);
				LoadLevels();
			}else{
				GA.API.Design.NewEvent("TanksView - Tank_2 Try To Buy", Time.time);
				BuyTank();
			}
		}		
		// The tween goes to mScale × 1.1 when selected; otherwise hovered or not, it returns to
		// mScale, because hover is (1,1,1).
		if (!mInitDone) Init();
			TweenScale.Begin(tweenTarget.gameObject, duration, selected ? Vector3.Scale(mScale,pressed) : (UICamera.IsHighlighted(gameObject) ? 
				Vector3.Scale(mScale,hover) : mScale)).method = UITweener.Method.EaseInOut;
	}
	
	void BuyTank(){
		int temp_stars = PlayerPrefs.GetInt("coins");
		// With too few coins, the click does nothing.
		if(temp_stars >= price){
			GA.API.Design.NewEvent("TanksView - Tank_2 Buy", Time.time);
			temp_stars -= price;
			PlayerPrefs.SetInt("coins",temp_stars);
			PlayerPrefs.SetInt("tank_"+tankNum+"_locked",1);
			PlayerPrefs.Save();
			// Looks up the coin display by its object name to refresh the shown total.
			GameObject stars = GameObject.Find("Stars");
			TanksViewCoins_CS starsLabels = stars.GetComponent<TanksViewCoins_CS>();
			starsLabels.UpdateCoins();
			SetUnlocked();
		}
	}
	
	void SetUnlocked(){
		locked = false;
		Transform un = transform.FindChild("Label_Unlock");
		if(un)
			Destroy(un.gameObject);
	}
	
	void LoadLevels(){
		// Clamps the field itself, so a card numbered 3 saves and keeps tank 2.
		if(tankNum > 2)
			tankNum = 2;
		PlayerPrefs.SetInt("tank_selected",tankNum);
		PlayerPrefs.SetString("loading_scene", "Levels_1_The_Cave");
		PlayerPrefs.Save();
		Application.LoadLevel("Load_Scene");
	}
	
	public void Deselect () {
		selected = false;
		rotate_cs.Rotate(false);
		if (!mInitDone) Init();
		TweenScale.Begin(tweenTarget.gameObject, duration, selected ? Vector3.Scale(mScale,pressed) : (UICamera.IsHighlighted(gameObject) ? 
			Vector3.Scale(mScale,hover) : mScale)).method = UITweener.Method.EaseInOut;
	}
	
	
	
	void Stop_All(){
		for(int i=0; i < rot.Length; i++){
			rot[i].Rotate(false);
		}
		for(int i=0; i < tankMenu.Length; i++){
			tankMenu[i].Deselect();
		}
	}
}
