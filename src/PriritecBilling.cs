/*
 * Bridges in-app purchases to an Android Java billing object and mirrors purchased items into save
 * data. Initialize, run from Start, creates the Java object and checks entitlements;
 * RequestBilling and RequestRestore mark a check as pending, and the next focus gain runs
 * CheckEntitledItem once. That method joins the entitled item ids into m_item and reads the point
 * balance into m_point, then EntitledItemProc sets a purchased flag per known id and refreshes the
 * menu's shop. Every public method except SetUseEntitled, GetUseEntitled and EntitledItemProc
 * returns at once when PriritecLicence.m_licence_crack is set.
 */
using UnityEngine;
using System.Diagnostics;

[DisallowMultipleComponent]
public class PriritecBilling : SingletonMonoBehaviour<PriritecBilling> {
	AndroidJavaObject m_priritec_billing;
	int m_point;
	string m_item;
	bool m_need_entitled;
	bool m_use_entitled;
	/// <summary>
	/// These counters are only passed to the menu's debug text.
	/// </summary>
	int m_foucs_true_count;
	int m_foucs_false_count;
	int m_entitled_count;
	int m_focus_entitled;

	static readonly string[] ITEM_IDS = new string[]{"kemcoit01350001",
													"kemcoit01350002",
													"kemcoit01350003",
													"kemcoit01350004"  };

	void Awake() {
		CheckInstance();
		m_point = 0;
		m_item = string.Empty;
		m_need_entitled = false;
		m_use_entitled = false;
		m_entitled_count = 0;
		m_foucs_true_count = 0;
		m_foucs_false_count = 0;
		m_focus_entitled = 0;
	}

	void Start() {
		Initialize();
	}

	public void RequestBilling() {
		//	クラック
		if( PriritecLicence.m_licence_crack ){
			return;
		}

		// Leaving the flag set makes the next focus gain rerun the entitlement check; until focus
		// returns it stays pending.
		m_need_entitled = true;	//	onApplicationFocus後にCheckEntitledItemを強制的に呼ばせる
		if(m_priritec_billing != null){
			m_priritec_billing.Call("requestBilling", (object)JavaArrayFromCS(ITEM_IDS)  );
		}
	}

	public void RequestRestore() {
		//	クラック
		if( PriritecLicence.m_licence_crack ){
			return;
		}

		m_need_entitled = true;	//	onApplicationFocus後にCheckEntitledItemを強制的に呼ばせる
		if(m_priritec_billing != null){
			m_priritec_billing.Call("requestRestore");
		}
	}

	public void Initialize()  {
		//	クラック
		if( PriritecLicence.m_licence_crack ){
			return;
		}

		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        m_priritec_billing = new AndroidJavaObject("game.priritec.billing.PriritecBilling", activity, 0, 13000, false, true);
		int _max = m_priritec_billing.Call<int>("setMaxPoint",16000);
        int _max2 = m_priritec_billing.Call<int>("getMaxPoint");

		// Runs the check right after setup, so save-data flags match purchases at startup.
		CheckEntitledItem();

	}

	void OnApplicationFocus(bool hasFocus) {

		//	クラック
		if( PriritecLicence.m_licence_crack ){
			return;
		}

		if(hasFocus){
			m_foucs_true_count++;
		}
		else{
			m_foucs_false_count++;
		}
		// Only a focus gain with a pending request triggers a check; clearing the flag first
		// limits it to one check per request.
		if(hasFocus){
			if(!m_need_entitled){	//	要求中じゃない場合は何もしない
				return;
			}
			 m_need_entitled = false;	//	要求終了

			m_focus_entitled++;
			CheckEntitledItem();
		}
	}

	public void SetUseEntitled(bool _active){
		m_use_entitled = _active;
	}

	public bool GetUseEntitled(){
		return m_use_entitled;
	}

	public void CheckEntitledItem() {
		//	クラック
		if( PriritecLicence.m_licence_crack ){
			return;
		}

		// Resetting m_point and m_item first means that without a Java object no items are found,
		// and EntitledItemProc then clears all four purchase flags.
		m_use_entitled = true;
		m_entitled_count++;
    	m_point = 0;
    	m_item = string.Empty;
        if(m_priritec_billing != null){
	        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
	        AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");

			AndroidJavaClass billing = new AndroidJavaClass("game.priritec.billing.PriritecBilling");
			AndroidJavaObject array = billing.CallStatic<AndroidJavaObject>("getEntitledItem", context);
			//	リストの中にあるアイテム情報を文字列で連結させる
			//	ex) pay:kemcoit01350001,*****,****
	        if(array != null){
				// Each id is appended with a leading comma, so two items give pay:,first,second.
				m_item = "pay:";
	            AndroidJavaObject _iter = array.Call<AndroidJavaObject>("iterator");
	            while(_iter.Call<bool>("hasNext")){
	                string _next = "," + _iter.Call<string>("next");
	                m_item += _next;
	            }
	        }
	        m_point = m_priritec_billing.Call<int>("getPoint");
        }

		EntitledItemProc();
	}

	public void EntitledItemProc() {

		//	メニューシーンの購入ボタンを非表示にするか
	    SaveDataManager saveData = SaveDataManager.Instance;
		for (int i = 0; i < ITEM_IDS.Length; i++) {
			// Matching is by substring, so an id only needs to appear anywhere in the joined
			// string.
			int _findindex = m_item.IndexOf(ITEM_IDS[i]);
			//	購入済みか
			bool _bill_enable = (_findindex >= 0);
			//	購入商品のアイテムコード
			int _item_id = 0;
			// The array position picks the item code: ids 0 to 3 map to 17, 19, 21 and 23.
			switch(i){
				case 0: _item_id = 17;		break;
				case 1: _item_id = 19;		break;
				case 2: _item_id = 21;		break;
				case 3: _item_id = 23;		break;

			}

			if(saveData!=null){
				//	購入済みか を GameValue <- saveData
				saveData.Sys_SetBill( _bill_enable, _item_id );
			}
		}


		
        UserSceneManager userSceneManager = UserSceneManager.Instance;
        MapScene _mapScene = userSceneManager.GetScene<MapScene>();

        // The shop refresh happens only when a map scene with a menu scene exists.
        if (_mapScene != null) {
            MenuScene _menuScene = _mapScene.GetMenuScene();

            if (_menuScene != null) {
                _menuScene.Shop_RequestBtnAllUpdate();
                _menuScene.Shop_RequestDebugTextUpdate(m_foucs_true_count, m_foucs_false_count, m_focus_entitled, m_entitled_count, m_item);
            }
        }
		
	}

	/**
	 * ポイントを消費する処理
	 * @param[in] _val　消費
	 */
	public void UsePoint(int _val) {
		//	クラック
		if( PriritecLicence.m_licence_crack ){
			return;
		}

		if(m_priritec_billing != null){
			// The value returned by Java is ignored, and m_point changes only on the next
			// entitlement check.
			m_priritec_billing.Call<int>("usePoint", _val);
		}
	}

	/**
	 * ポイントを追加する処理
	 * @param[in] _val　追加
	 */
	public void AppendPoint(int _val) {
		//	クラック
		if( PriritecLicence.m_licence_crack ){
			return;
		}
		if(m_priritec_billing != null){
			m_priritec_billing.Call<int>("appendPoint", _val);
		}
	}

	private AndroidJavaObject JavaArrayFromCS(string[] _values) {
		AndroidJavaClass arrayClass = new AndroidJavaClass("java.lang.reflect.Array");

		// java.lang.reflect.Array creates a String[] of the same length, and each element is set
		// to a new Java String.
		AndroidJavaObject arrayObject = arrayClass.CallStatic<AndroidJavaObject>("newInstance", new AndroidJavaClass("java.lang.String"), _values.Length );
		for(int i=0 ; i < _values.Length ; ++i)
		{
			arrayClass.CallStatic("set", arrayObject, i, new AndroidJavaObject("java.lang.String", _values[i]));
		}
		return arrayObject;
	}

	[Conditional("BUILD_TYPE_DEBUG")]
	void Log(object _message) {
		UnityEngine.Debug.Log(_message);	
	}
}
