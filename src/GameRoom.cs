/*
 * Runs the menu scene between battles: it scales five NGUI panels and the background to the screen
 * ratio, shows coins, stage and upgrade levels kept in define's static fields, and routes button
 * names through OnClickUpGameRun to handlers that change those fields. Upgrade purchases take
 * define._coin, raise a level, refresh the display and save. Coin purchases go through
 * AndroidPurchases, and success_purchase credits them. Panel 0 is the main view, panels 1 and 2
 * are the weapon and passive upgrade lists, and panel 3 is opened by onClickGetMore. m_state stops
 * further scene changes once a level load has begun.
 */
using UnityEngine;

public class GameRoom : MonoBehaviour {
	public UIPanel[] m_panel;
	public UILabel m_stagenum_main;
	public UILabel[] m_upgrad_price_weapon;
	public UILabel[] m_upgrad_price_passive;
	public UILabel[] m_upgrad_lv_passive;
	public UILabel[] m_upgrad_lv_weapon;
	public UILabel[] m_totalgold;
	
	public UIImageButton[] m_butUpgradeWeaponZero;
	public UIImageButton[] m_butUpgradeWeaponLv;
	
	public AudioSource m_bgm;
	public AudioClip[] m_snd;
	
	public UISprite[] m_upgrad_master_wapon;
	public UISprite[] m_upgrad_master_passive;
	
	
	/// <summary>
	/// 0 while the menu accepts navigation; set to 1 once a level load starts, so
	/// onClickStartBattle and onClickBack then ignore clicks.
	/// </summary>
	private int m_state;
	/// <summary>
	/// Zero-based stage picked in the selector; it is shown as m_stageno+1.
	/// </summary>
	private int m_stageno;
	/// <summary>
	/// Upgrade list opened last: 0 for weapons, 1 for passives. onClickBack(2) uses it to reopen
	/// that list, and the master markers show only for the matching list.
	/// </summary>
	private int m_previdx = 0;
	
	/// <summary>
	/// Prices when nothing is owned yet, indexed by get_price type: entries 0-4 apply to a weapon
	/// at level 0, and entry 5 is the bomb price every time. For example, weapon 2 at level 0 costs
	/// 2000.
	/// </summary>
	private int[] m_buyprice = {0,500,2000,8000,32000,3000};
	/// <summary>
	/// Reapplies the fixed resolution and full screen each time the app regains focus.
	/// </summary>
	private void OnApplicationFocus(bool focus)	{
		
		if(focus) 
		{
			Screen.SetResolution(define.screenwidth, define.screenheight, true);
			Screen.fullScreen=true;
		}
	}
	/// <summary>
	/// Runs in Awake, so read_information has filled define before this object's Start reads
	/// define._stageno, define._coin and the levels.
	/// </summary>
	void Awake()
	{
		define.Instance.read_information();
		
		define.Instance.PlayBGM(m_bgm);
	}
	
	// Use this for initialization
	void Start () {
		// The selector starts at define._stageno, which onClickStageRight treats as the highest
		// stage allowed outside debug.
		m_stageno = define._stageno;
		
		// Paired with StopInAppBilling in OnDestroy.
		AndroidPurchases.Load();
		
		GameObject bgobj = GameObject.FindWithTag("background");
		// Start needs at least five entries in m_panel. Each one gets the same ratio scale as the
		// background.
		m_panel[0].transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
		m_panel[1].transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
		m_panel[2].transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
		m_panel[3].transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
		m_panel[4].transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
		
		bgobj.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
		
		set_totalgold(define._coin);
		set_stageno();
		set_upgradeWeapon_display();
		
		// Hides panels 1-4 and their children, leaving the main panel visible.
		set_ngui_active(m_panel[1].gameObject, false);
		set_ngui_active(m_panel[2].gameObject, false);
		set_ngui_active(m_panel[3].gameObject, false);
		set_ngui_active(m_panel[4].gameObject, false);
		
		// Ads are turned on only on Android and only while no purchase is recorded;
		// success_purchase and the debug path of onClickCash set _ispurchase and turn them off.
		if(define._ispurchase == 0 && Application.platform == RuntimePlatform.Android)	{
			AdvertisementHandler.EnableAds();
        }
	}
	void OnDestroy()
	{
		AndroidPurchases.StopInAppBilling();
		if(Application.platform == RuntimePlatform.Android)	{
			AdvertisementHandler.DisableAds();
        }
	}
	void OnGUI()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}
	void failed_purchase(string message)
    {
        
    }
    
    /// <summary>
    /// Compares the product id exactly (CompareTo == 0) and credits 30000, 120000 or 480000 coins.
    /// An id that matches none of them credits nothing, yet still marks the purchase, disables ads
    /// and saves.
    /// </summary>
    void success_purchase(PurchaseInfo info)
    {
        
		define.Instance.PlayWave(audio, m_snd[2]);
      	
      	define._debugtext2 = "success_purchase : "+info.productId;
      	
      	
      	//--------------------------------------------------------------
      	
      	if(info.productId.CompareTo("gz1gold0") == 0)	define._coin += 30000;
      	else if(info.productId.CompareTo("gz1gold01") == 0)	define._coin += 120000;
      	else if(info.productId.CompareTo("gz1gold02") == 0)	define._coin += 480000;
		
		define._ispurchase = 1;
		
		AdvertisementHandler.DisableAds();
      	
      	//--------------------------------------------------------------
      	set_totalgold(define._coin);
      	define.Instance.save_information();
    }
    
	
	/// <summary>
	/// Caps only the displayed number at 9999999; define._coin is left as is. The same text goes to
	/// all three labels.
	/// </summary>
	void set_totalgold(int gold)
	{
		if(gold > 9999999)gold = 9999999;
		m_totalgold[0].text = string.Format("{0}", gold);
		m_totalgold[1].text = string.Format("{0}", gold);
		m_totalgold[2].text = string.Format("{0}", gold);
	}
	
	/// <summary>
	/// SetActiveRecursively also switches every child object, which is how whole panels are shown
	/// or hidden.
	/// </summary>
	void set_ngui_active(GameObject obj, bool active)
	{
		obj.SetActiveRecursively(active);
	}
	void set_stageno()
	{
		// For example, m_stageno 0 is shown as "1".
		m_stagenum_main.text = string.Format("{0}", m_stageno+1);
	}
	/// <summary>
	/// Refreshes weapon widgets only while panel 1 is active and passive widgets only while panel 2
	/// is active; otherwise it hides them. Weapons 1-4 each have two buttons, Zero at index i-1
	/// shown at level 0 and Lv shown after, so weapon 0 has no button toggled here.
	/// </summary>
	void set_upgradeWeapon_display()
	{
		//upgrade weapon
		if(m_panel[1].gameObject.active)
		{
			set_ngui_active(m_butUpgradeWeaponZero[0].gameObject, define._upgradGunLv[1] == 0);
			set_ngui_active(m_butUpgradeWeaponLv[0].gameObject, define._upgradGunLv[1] != 0);
			set_ngui_active(m_butUpgradeWeaponZero[1].gameObject, define._upgradGunLv[2] == 0);
			set_ngui_active(m_butUpgradeWeaponLv[1].gameObject, define._upgradGunLv[2] != 0);
			set_ngui_active(m_butUpgradeWeaponZero[2].gameObject, define._upgradGunLv[3] == 0);
			set_ngui_active(m_butUpgradeWeaponLv[2].gameObject, define._upgradGunLv[3] != 0);
			set_ngui_active(m_butUpgradeWeaponZero[3].gameObject, define._upgradGunLv[4] == 0);
			set_ngui_active(m_butUpgradeWeaponLv[3].gameObject, define._upgradGunLv[4] != 0);
			
			
			// A weapon's level label shows only above 0. The master marker shows once the level
			// passes 30, the cap enforced in onClickUpgradWeapon.
			for(int a = 0;a < 5;a++)
			{
				m_upgrad_lv_weapon[a].text = define._upgradGunLv[a].ToString();
				
				set_ngui_active(m_upgrad_lv_weapon[a].gameObject, define._upgradGunLv[a] > 0);
				m_upgrad_master_wapon[a].gameObject.active = 
					define._upgradGunLv[a] > 30 && m_previdx == 0;
			}
			
			// Six price labels: five weapons plus the bomb at type 5.
			for(int a = 0;a < 6;a++)
			{
				m_upgrad_price_weapon[a].text = get_price(a).ToString();
			}
		}
		else{
			set_ngui_active(m_butUpgradeWeaponZero[0].gameObject, false);
			set_ngui_active(m_butUpgradeWeaponLv[0].gameObject, false);
			set_ngui_active(m_butUpgradeWeaponZero[1].gameObject, false);
			set_ngui_active(m_butUpgradeWeaponLv[1].gameObject, false);
			set_ngui_active(m_butUpgradeWeaponZero[2].gameObject, false);
			set_ngui_active(m_butUpgradeWeaponLv[2].gameObject, false);
			set_ngui_active(m_butUpgradeWeaponZero[3].gameObject, false);
			set_ngui_active(m_butUpgradeWeaponLv[3].gameObject, false);
			for(int a = 0;a < 5;a++)
			{
				
				set_ngui_active(m_upgrad_lv_weapon[a].gameObject, false);
				m_upgrad_master_wapon[a].gameObject.active = false;
			}
		}
		
		//upgrade passive
		if(m_panel[2].gameObject.active)
		{
			// Caps match onClickUpgradWeapon: passives 0 and 1 are maxed above 30, passives 2 and
			// 3 above 3.
			m_upgrad_master_passive[0].gameObject.active = 
				define._upgradStateLv[0] > 30 && m_previdx == 1;
			m_upgrad_master_passive[1].gameObject.active = 
				define._upgradStateLv[1] > 30 && m_previdx == 1;
			m_upgrad_master_passive[2].gameObject.active = 
				define._upgradStateLv[2] > 3 && m_previdx == 1;
			m_upgrad_master_passive[3].gameObject.active = 
				define._upgradStateLv[3] > 3 && m_previdx == 1;
				
			for(int a = 0;a < 4;a++)
			{
				m_upgrad_lv_passive[a].text = define._upgradStateLv[a].ToString();
			}
			
			for(int a = 0;a < 4;a++)
			{
				// Passive i is priced as get_price type i+6.
				m_upgrad_price_passive[a].text = get_price(a+6).ToString();
			}
		}
		else
		{
			m_upgrad_master_passive[0].gameObject.active = false;
			m_upgrad_master_passive[1].gameObject.active = false;
			m_upgrad_master_passive[2].gameObject.active = false;
			m_upgrad_master_passive[3].gameObject.active = false;
		}
	}
	void onClickStageLeft()
	{
		m_stageno--;
		// Clamps at the first stage.
		if(m_stageno < 0 )	m_stageno = 0;
		set_stageno();
	}
	void onClickStageRight()
	{
		// Outside debug the selector cannot pass define._stageno; the clamp at 99 keeps the shown
		// stage at 100 or below.
		if(!define.debug) {
		if(m_stageno >= define._stageno)	return;
		}
		
		m_stageno++;
		if(m_stageno > 99 )	m_stageno = 99;
		set_stageno();
	}
	/// <summary>
	/// Stores the chosen stage in define._stagecu and fades to level 3. Setting m_state to 1 stops
	/// repeated clicks from starting more loads. In debug mode it also overwrites the saved
	/// progress with the chosen stage.
	/// </summary>
	void onClickStartBattle()
	{
		if(m_state == 0)
		{
			define.Instance.PlayWave(audio, m_snd[5]);
			define._stagecu = m_stageno;
			
			if(define.debug)
			{
				define._stageno = m_stageno;
				define.Instance.save_information();
			}
			
			m_state = 1;
			AutoFade.LoadLevel(3, 1.5f, 1.5f, Color.black);
		}
	}	
	/// <summary>
	/// Opens the weapon list together with panel 4 and resets m_previdx to weapons.
	/// </summary>
	void onClickUpgrad()
	{
		set_ngui_active(m_panel[0].gameObject, false);
		set_ngui_active(m_panel[1].gameObject, true);
		set_ngui_active(m_panel[2].gameObject, false);
		set_ngui_active(m_panel[4].gameObject, true);
		m_previdx = 0;
		
		set_upgradeWeapon_display();
	}
	
	/// <summary>
	/// Type 0-4 is a weapon, 5 the bomb, 6-9 the passives. A weapon at level 0 uses m_buyprice;
	/// after that the price grows linearly. For example, type 0 at level 3 costs (3-1)*200+100 =
	/// 500, and type 3 at level 2 costs 800. For passives, lv is the stored level minus one, so max
	/// bullet at stored level 2 costs 1*300+300 = 600. Reload rate and fire rate read their table
	/// by lv, so stored levels 1, 2, 3 and 4 give 10000, 20000, 40000 and 0.
	/// </summary>
	int get_price(int type)
	{
		int ret = 0;
		
		if(type < 5)
		{
			//weapon
			if(define._upgradGunLv[type] == 0)
			{
				ret = m_buyprice[type];
			}else{
				if(type == 0)
				{
					ret = (define._upgradGunLv[type]-1)*200 +100;
				}else if(type == 1)
				{
					ret = define._upgradGunLv[type]*200;
				}else if(type == 2)
				{
					ret = define._upgradGunLv[type]*300;
				}else if(type == 3)
				{
					ret = define._upgradGunLv[type]*400;
				}else if(type == 4)
				{
					ret = define._upgradGunLv[type]*500;
				}
			}
		}else if(type == 5)
		{
			//bomb
			ret = m_buyprice[5];
		}else {
			int[] reloadratearr = {10000,20000,40000,0};
			int[] ratefirearr = {10000,20000,40000,0};
			
			int lv = define._upgradStateLv[type-6]-1;
			//passive
			if(type == 6)	//max bullet
			{
				return lv*300 + 300;
			}else if(type == 7)	//hp
			{
				return lv*200 + 200;
			}else if(type == 8)	//reload rate
			{
				return reloadratearr[lv];
			}else if(type == 9)	//rate of fire
			{
				return ratefirearr[lv];
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Handles every purchase of types 0-9. It first checks the cap (weapons above 30, bombs at 99,
	/// passives 6-7 above 30, passives 8-9 above 3), then the price; either failure plays m_snd[4]
	/// and changes nothing. For example, with 1000 coins, weapon 1 at level 2 costs 400, leaving
	/// 600 coins and level 3. A level of exactly 30 can still be bought once, reaching 31.
	/// </summary>
	void onClickUpgradWeapon(int type)
	{
		bool ismaster = false;
		if(type < 5)
		{
			if(define._upgradGunLv[type] > 30)	ismaster = true;			
			
		}
		else if(type == 5)
		{
			if(define._bombcount >= 99)	ismaster = true;
		}else {
			//passive-------------------------
			int lv = define._upgradStateLv[type-6];
			
			if(type == 6 && lv > 30)	ismaster = true;
			if(type == 7 && lv > 30)	ismaster = true;
			if(type == 8 && lv > 3)	ismaster = true;
			if(type == 9 && lv > 3)	ismaster = true;
		}
		
		if(ismaster)
		{
			define.Instance.PlayWave(audio, m_snd[4]);
			return;
		}
		
		int price = get_price(type);
		
		if(define._coin < price)
		{
			define.Instance.PlayWave(audio, m_snd[4]);
			return;
		}
		// Coins are deducted before the level rises, and saving happens last, after the display is
		// refreshed.
		define._coin -= price;
		if(type < 5)
		{
			define._upgradGunLv[type]++;
		}else if(type == 5)
		{
			define._bombcount++;
		}else define._upgradStateLv[type-6]++;
		
		
		//process upgrad
		
		define.Instance.PlayWave(audio, m_snd[2]);
		
		set_upgradeWeapon_display();
		set_totalgold(define._coin);
		define.Instance.save_information();
	}
	
	/// <summary>
	/// Maps passive buttons 0-3 onto types 6-9.
	/// </summary>
	void onClickUpgradPassive(int type)
	{
		onClickUpgradWeapon(type+6);
	}
	
	void onClickGetMore()
	{
		set_ngui_active(m_panel[0].gameObject, false);
		set_ngui_active(m_panel[1].gameObject, false);
		set_ngui_active(m_panel[2].gameObject, false);
		set_ngui_active(m_panel[3].gameObject, true);
		set_ngui_active(m_panel[4].gameObject, false);
	}
	
	/// <summary>
	/// Type 0 opens the weapon list and any other value opens the passive list, recording the
	/// choice in m_previdx before refreshing.
	/// </summary>
	void onClickUpgradType(int type)
	{
		set_ngui_active(m_panel[0].gameObject, false);
		set_ngui_active(m_panel[3].gameObject, false);
		
		if(type == 0)
		{
			m_previdx = 0;
			set_ngui_active(m_panel[1].gameObject, true);
			set_ngui_active(m_panel[2].gameObject, false);
		}else{
			m_previdx = 1;
			set_ngui_active(m_panel[1].gameObject, false);
			set_ngui_active(m_panel[2].gameObject, true);
		}
		
		set_upgradeWeapon_display();
	}
	
	/// <summary>
	/// Does nothing once a scene load has started. Otherwise it hides all panels and reopens by
	/// type: 0 shows main and fades to level 1, 1 shows main with gold refreshed, 2 goes back from
	/// the cash panel to panel 4 and the list in m_previdx. The final refresh hides upgrade widgets
	/// whose panel was closed.
	/// </summary>
	void onClickBack(int type)
	{
		if(m_state > 0)	return;
		set_ngui_active(m_panel[0].gameObject, false);
		set_ngui_active(m_panel[1].gameObject, false);
		set_ngui_active(m_panel[2].gameObject, false);	
		set_ngui_active(m_panel[3].gameObject, false);
		set_ngui_active(m_panel[4].gameObject, false);
		
		if(type == 0)
		{
			set_ngui_active(m_panel[0].gameObject, true);
			m_state = 1;
			AutoFade.LoadLevel(1, 1.5f, 1.5f, Color.black);
		}
		else if(type == 1)
		{
			set_totalgold(define._coin);
			set_ngui_active(m_panel[0].gameObject, true);
		}
		else if(type == 2)
		{
			set_ngui_active(m_panel[4].gameObject, true);
			if(m_previdx == 0)	set_ngui_active(m_panel[1].gameObject, true);
			else 	set_ngui_active(m_panel[2].gameObject, true);
			
		}
		
		set_upgradeWeapon_display();
	}
	
	
	
	/// <summary>
	/// In debug mode it credits coins at once, as success_purchase does. Otherwise it asks
	/// AndroidPurchases for one of three product ids, and coins arrive only through the
	/// success_purchase callback.
	/// </summary>
	void onClickCash(int type)
    {
		if(define.debug)
		{
			//success_purchase
			define.Instance.PlayWave(audio, m_snd[2]);
	      	
	      	if(type == 0) define._coin += 30000;
	      	else if(type == 1)	define._coin += 120000;
	      	else if(type == 2)	define._coin += 480000;
			
			define._ispurchase = 1;
			
			AdvertisementHandler.DisableAds();
			
	      	set_totalgold(define._coin);
	      	define.Instance.save_information();
		}else
		{
			if(type == 0)
			{
				AndroidPurchases.PurchaseItem("gz1gold0");
			}
			else if(type == 1)
			{
				AndroidPurchases.PurchaseItem("gz1gold01");
			}
			else if(type == 2)
			{
				AndroidPurchases.PurchaseItem("gz1gold02");
			}
		}
    }
    
	
	/// <summary>
	/// Matches the button name exactly; a name that matches none of them does nothing. Both upgrade
	/// lists' back buttons share onClickBack(1).
	/// </summary>
	void OnClickUpGameRun(string type)
	{
		if(type.CompareTo("butStageLeft")==0)
		{
			onClickStageLeft();
		}
		else if(type.CompareTo("butStageRight")==0)
		{
			onClickStageRight();
		}
		else if(type.CompareTo("butStartBattle")==0)
		{
			onClickStartBattle();
		}
		else if(type.CompareTo("butUpgrad")==0)
		{
			onClickUpgrad();
		}
		else if(type.CompareTo("butUpgradWeapon00")==0)
		{
			onClickUpgradWeapon(0);
		}
		else if(type.CompareTo("butUpgradWeapon01")==0)
		{
			onClickUpgradWeapon(1);
		}
		else if(type.CompareTo("butUpgradWeapon02")==0)
		{
			onClickUpgradWeapon(2);
		}
		else if(type.CompareTo("butUpgradWeapon03")==0)
		{
			onClickUpgradWeapon(3);
		}
		else if(type.CompareTo("butUpgradWeapon04")==0)
		{
			onClickUpgradWeapon(4);
		}
		else if(type.CompareTo("butUpgradWeapon05")==0)
		{
			onClickUpgradWeapon(5);
		}
		else if(type.CompareTo("butGetMore")==0)
		{
			onClickGetMore();
		}
		else if(type.CompareTo("butWeapon")==0)
		{
			onClickUpgradType(0);
		}
		else if(type.CompareTo("butPassive")==0)
		{
			onClickUpgradType(1);
		}
		else if(type.CompareTo("butMaxBullet")==0)
		{
			onClickUpgradPassive(0);
		}
		else if(type.CompareTo("butHP")==0)
		{
			onClickUpgradPassive(1);
		}
		else if(type.CompareTo("butReloadRate")==0)
		{
			onClickUpgradPassive(2);
		}
		else if(type.CompareTo("butRateFire")==0)
		{
			onClickUpgradPassive(3);
		}
		else if(type.CompareTo("butBackMain")==0)
		{
			onClickBack(0);
		}
		else if(type.CompareTo("butBackPassive")==0 || type.CompareTo("butBackWeapon")==0)
		{
			onClickBack(1);
		}
		else if(type.CompareTo("butBackCash")==0)
		{
			onClickBack(2);
		}
		else if(type.CompareTo("butCash0")==0)
		{
			onClickCash(0);
		}
		else if(type.CompareTo("butCash1")==0)
		{
			onClickCash(1);
		}
		else if(type.CompareTo("butCash2")==0)
		{
			onClickCash(2);
		}
	}
}
