/*
 * Drives colour flashing for registered UI images and buttons. Awake fetches the
 * FlashManagerObject asset, and Start initialises each FlashSetting and sizes ProcColorList to
 * match. Every Update advances each setting's colour ramp, caches the result by index, then paints
 * it onto the images and buttons. Images and buttons live in index-aligned parallel lists, so each
 * add or remove must touch every list at the same index. A kind indexes both SettingList and
 * ProcColorList, so it must be below the number of settings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FlashManager : SingletonMonoBehaviour<FlashManager> {
    private FlashManagerObject SelfData;

    /// <summary>
    /// Kinds (indices into SettingList); 0 is the default kind, the one ImageFlashEntry uses unless set.
    /// </summary>
    public enum eKind
    {
        DEFAULT = 0,
    }

    /// <summary>
    /// ImageList[i] flashes with the colour of kind ImageKindList[i]; the two lists grow and shrink
    /// together.
    /// </summary>
    private List<Image> ImageList = new List<Image>();
	private List<int> ImageKindList = new List<int>();

	/// <summary>
	/// Entry i of ButtonList, ButtonKindList and ButtonEnableList describes one button; ButtonDic
	/// maps that button to the images actually painted, which may be several.
	/// </summary>
	private List<Button> ButtonList = new List<Button>();
    private List<int> ButtonKindList = new List<int>();
    private List<bool> ButtonEnableList = new List<bool>();
    private MultiDictionary<Button, Image> ButtonDic = new MultiDictionary<Button, Image>();

    private Color[] ProcColorList;
	private int SettingListLength;
	
	private void Awake()
	{
		CheckInstance();

		ScriptableObjectList SObjList = Util.GetScriptableObjectList();
		SelfData = SObjList.GetData<FlashManagerObject>();
	}

	private void Start()
	{
		// Initialize must run before the first ProcFlash so the colour ranges exist; Unity runs
		// Start before the first Update, which also guarantees ProcColorList is allocated.
		SettingListLength = SelfData.SettingList.Length;
		for( int n = 0; n < SettingListLength; n++ )
		{
			SelfData.SettingList[n].Initialize();
		}

		ProcColorList = new Color[SettingListLength];
	}

	private void Update()
	{
		for( int n = 0; n < SettingListLength; n++ )
		{
			SelfData.SettingList[n].ProcFlash();
			ProcColorList[n] = SelfData.SettingList[n].GetNowColor();
		}

		if( 0 < ImageList.Count )
        {
            SetImageColor();
		}

        if( 0 < ButtonList.Count )
        {
            SetButtonColor();
        }
	}

	public void AddImage( Image _image, int _kind )
	{
        if( ImageList.Contains( _image ) ) { return; }
		
		ImageList.Add( _image );
		ImageKindList.Add( _kind );
	}

	public void RemoveImage( Image _image )
    {
        // A duplicate AddImage is ignored and keeps its first kind; here the same index leaves
        // both lists, and an unregistered image is a no-op.
        int Key = ImageList.IndexOf( _image );
        if( Key < 0 ) { return; }
        
		ImageList.RemoveAt( Key );
		ImageKindList.RemoveAt( Key );
	}

	public void ClearImage()
	{
		ImageList.Clear();
		ImageKindList.Clear();
	}

    private void SetImageColor()
    {
        int max = ImageList.Count;
        for( int n = 0; n < max; n++ )
        {
            ImageList[n].color = ProcColorList[ImageKindList[n]];
        }
    }

    /// <summary>
    /// Paints one image at once with this frame's colour for its kind, without waiting for Update;
    /// the image must already be registered, since its list index is used directly.
    /// </summary>
    public void SetImageColor( Image _image )
    {
        int key = ImageList.IndexOf( _image );
        ImageList[key].color = ProcColorList[ImageKindList[key]];
    }

	public void AddButton( GameObject _obj, int _kind )
    {
        AddButton( _obj.GetComponent<Button>(), _obj.GetComponent<Image>(), _kind );
    }

    public void AddButton( Button _button, Image _image, int _kind )
    {
        // A new button starts with flashing enabled; a button already listed keeps its first kind
        // and only gains the image, unless ButtonDic.Contains reports that button-image pair
        // already present.
        if( !ButtonList.Contains( _button ) )
        {
            ButtonList.Add( _button );
            ButtonKindList.Add( _kind );
            ButtonEnableList.Add( true );
        }
        else if( ButtonDic.Contains( _button, _image ) )
        {
            return;
        }
        ButtonDic.Add( _button, _image );
    }

    public void RemoveButton( GameObject _obj, bool _can_destroy )
    {
        RemoveButton( _obj.GetComponent<Button>(), _can_destroy );
    }

    public void RemoveButton( Button _button, bool _can_destroy )
    {
        int Key = ButtonList.IndexOf( _button );
        if( Key < 0 ) { return; }

        // When _can_destroy is false the images stay in use, so they are reset to the kind's
        // DefaultColor rather than left at the last flash colour Update gave them.
        if( !_can_destroy )
        {
            int ViewImageMax = ButtonDic.GetValuesCount( _button );
            for( int ViewImageNo = 0; ViewImageNo < ViewImageMax; ViewImageNo++ )
            {
                ButtonDic[_button][ViewImageNo].color = SelfData.SettingList[ButtonKindList[Key]].DefaultColor;
            }
        }

        ButtonList.RemoveAt( Key );
        ButtonKindList.RemoveAt( Key );
        ButtonEnableList.RemoveAt( Key );
        ButtonDic.RemoveKey( _button );
    }

    public void ClearButton()
    {
        ButtonList.Clear();
        ButtonKindList.Clear();
        ButtonEnableList.Clear();
        ButtonDic.Clear();
    }

    public void SetFlashEnable(Button _button,bool _isActive)
    {
        int Key = ButtonList.IndexOf( _button );
        ButtonEnableList[Key] = _isActive;
    }

    private void SetButtonColor()
    {
        int max = ButtonList.Count;
        for( int listno = 0; listno < max; listno++ )
        {
            if( !ButtonEnableList[listno] ) { continue; }

            int ViewImageMax = ButtonDic.GetValuesCount( ButtonList[listno] );
            // Interactable buttons show the flashing colour; non-interactable ones are held at
            // DefaultColor every frame, so flashing resumes as soon as the button becomes
            // interactable again.
            if( ButtonList[listno].interactable )
            {
                for( int ViewImageNo = 0; ViewImageNo < ViewImageMax; ViewImageNo++ )
                {
                    ButtonDic[ButtonList[listno]][ViewImageNo].color = ProcColorList[ButtonKindList[listno]];
                }
            }
            else
            {
                for( int ViewImageNo = 0; ViewImageNo < ViewImageMax; ViewImageNo++ )
                {
                    ButtonDic[ButtonList[listno]][ViewImageNo].color = SelfData.SettingList[ButtonKindList[listno]].DefaultColor;
                }
            }
        }
    }
}

[System.Serializable]
public class FlashSetting {
    [SerializeField] public Color DefaultColor = new Color( 0.5f, 0.5f, 0.5f );
    [SerializeField] public Color MaxColor     = new Color( 0.5f, 0.5f, 0.5f );
    [SerializeField] public Color MinColor     = new Color( 0.5f, 0.5f, 0.5f );

    /// <summary>
    /// Seconds per half-cycle; ProcFlash adds deltaTime / ProcTime to the normalised NowTime, e.g.
    /// 0.1 s frames with ProcTime 0.5 add 0.2, so one ramp takes five frames.
    /// </summary>
    [SerializeField] public float ProcTime = 0.5f;

    private float   NowTime  = 0;
    private Color   NowColor = new Color( 0.5f, 0.5f, 0.5f );
    private int     NowSign  = 1;

    private float RangeR = 0;
    private float RangeG = 0;
    private float RangeB = 0;
    private float RangeA = 0;

    public void Initialize()
    {
        NowColor = DefaultColor;
        NowTime  = 0;

        RangeR = MaxColor.r - MinColor.r;
        RangeG = MaxColor.g - MinColor.g;
        RangeB = MaxColor.b - MinColor.b;
        RangeA = MaxColor.a - MinColor.a;
    }

    public Color GetNowColor()
    {
        return NowColor;
    }
    
    public void ProcFlash()
    {
        NowTime += Time.deltaTime / ProcTime;
        if( NowSign == 1 )
        {
            // Example with MinColor.r 0.2 and MaxColor.r 0.8: RangeR is 0.6, so NowTime 0.5 gives
            // r 0.5 while rising and also 0.5 while falling.
            if( NowTime < 1 )
            {
                NowColor.r = MinColor.r + RangeR * NowTime;
                NowColor.g = MinColor.g + RangeG * NowTime;
                NowColor.b = MinColor.b + RangeB * NowTime;
                NowColor.a = MinColor.a + RangeA * NowTime;
            }
            else
            {
                // At the end the colour snaps exactly to MaxColor, the direction flips and NowTime
                // restarts at 0, dropping any overshoot past 1.
                NowColor = MaxColor;
                NowSign = -1;
                NowTime = 0;
            }
        }
        else
        {
            if( NowTime < 1 )
            {
                NowColor.r = MaxColor.r - RangeR * NowTime;
                NowColor.g = MaxColor.g - RangeG * NowTime;
                NowColor.b = MaxColor.b - RangeB * NowTime;
                NowColor.a = MaxColor.a - RangeA * NowTime;
            }
            else
            {
                NowColor = MinColor;
                NowSign = 1;
                NowTime = 0;
            }
        }
    }
}
