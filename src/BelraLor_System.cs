/*
 * Loads packed binary resources from Resources/Bin into 30 numbered slots (0 to 29) and turns the
 * encoded images inside them into Unity sprites. LoadResourceData fetches the bytes and
 * SetResourceData parses a header and an offset table into per-slot arrays. CreateResSprite and
 * CreateResSpriteSlice then copy one entry out by its offset and size and decode it into a
 * texture. The filter mode set by TextureLoadFilterSettinjg is shared by every later decode, so it
 * must be set first. Debug-only static timers log elapsed seconds per index.
 */
using System;
using System.Diagnostics;
using UnityEngine;

/**
システム系
*/

public class BelraLor_System : SingletonMonoBehaviour<BelraLor_System> {
  /// <summary> データ数 </summary>
  private const int RESDEV_MAX = 30;
  /// <summary> BINパス </summary>
  private const string BIN_PATH = "Bin/";


  /// <summary> 初期化時間 </summary>
  private static DateTime[] timeWatchLastTime = new DateTime[20];

  /// <summary> ロード時のテクスチャフィルタ </summary>
  private FilterMode loadFilterMode;




#region　アセットのデータ格納用


  /// <summary> リソースデータ </summary>
  private byte[][] resData = new byte[RESDEV_MAX][];
  /// <summary> リソースの数 </summary>
  private int[] resNumber = new int[RESDEV_MAX];
  /// <summary> リソースの座標 </summary>
  private int[][][] resPos = new int[RESDEV_MAX][][];
  /// <summary> リソースの名前 </summary>
  private string[][] resName = new string[RESDEV_MAX][];
  /// <summary> ファイルサイズ </summary>
  private int[] resFileSize = new int[RESDEV_MAX];
#endregion


#region 初期化とか



  /// <summary> 初期化 </summary>
  private void Awake(){
    CheckInstance();
    Initialize();
  }

  /// <summary> 初期化 </summary>
  private void Initialize(){
  }



#endregion 　初期化とか







#region アセット系

  /// <summary> 指定リソースバッファ取得 </summary>
  public byte[] GetLoadResourceBuffer(string _fileName){
    // Builds the path Bin/ plus the file name in the shared Util.UtilFS builder; Resources.Load
    // yields null for a missing asset or one that is not a TextAsset.
    Util.UtilFS.Set(BIN_PATH);
    Util.UtilFS.Append(_fileName);
    TextAsset _data = Resources.Load( Util.UtilFS.ToString() ) as TextAsset;
    if( _data == null ) return null;
    return _data.bytes;
  }

  /// <summary> 指定リソースを開く </summary>
  public bool LoadResourceData(int _resNumber, string _fileName){
    // A missing asset returns false and leaves the slot untouched; otherwise the slot's previous
    // contents are replaced.
    byte[] _buffer = GetLoadResourceBuffer(_fileName);
    if( _buffer == null ) return false;
    return SetResourceData( _resNumber, _buffer );
  }

  /// <summary> 受け取ったバッファから分析して自分にセットする </summary>
  public bool SetResourceData( int _resNumber, byte[] _buffer ){
    // Clears the slot first so nothing from an earlier load survives, including resName, which
    // this parse never fills.
    ResFree(_resNumber);

    //ファイルのサイズを取得
    resFileSize[_resNumber] = Util.ConnectRead( _buffer , 0 , 4 );
    // The payload array is sized from the 4-byte header at offset 0, not from the buffer, so that
    // value must be at least the buffer length minus the table end or the Array.Copy below throws;
    // with 3 entries the table ends at 6+24=30 and everything after it is copied.
    resData[_resNumber] = new byte[ resFileSize[_resNumber] ];

    // 扱うリソースのデータが何個あるのか
    resNumber[_resNumber] = Util.ConnectRead( _buffer , 4 , 2 ) & 0xffff;
    // The 2-byte count at offset 4 is masked to 0..65535, so it is never negative; zero gives an
    // empty table and the whole rest of the buffer as payload.
    resPos[_resNumber] = new int[resNumber[_resNumber]][];

    // Each table entry is 8 bytes from offset 6: entry i holds its payload offset at 6+8i and its
    // size at 10+8i, so entry 2 reads offsets 22 and 26; the offsets count from the start of the
    // payload, not the file.
    for( int i = 0 ; i < resNumber[_resNumber] ; i++ ){
      resPos[_resNumber][i]    = new int[2];
      resPos[_resNumber][i][0] = Util.ConnectRead( _buffer , (i<<3)+6 , 4 );
      resPos[_resNumber][i][1] = Util.ConnectRead( _buffer , (i<<3)+6+4 , 4 );
    }

    // データを格納
    Array.Copy( _buffer , 6 + ( resNumber[_resNumber] << 3 ) , resData[_resNumber] , 0 , _buffer.Length - ( 6 + ( resNumber[_resNumber] << 3 ) ) );
    _buffer = null;
    // Forces a full collection on every load.
    System.GC.Collect();
    return true;
  }


  /// <summary> その領域を開放 </summary>
  public void ResFree(int _fileNumber){
    // With these references gone, CreateResSprite on this slot throws until the slot is loaded
    // again.
    resData[_fileNumber] = null;
    resNumber[_fileNumber] = 0;
    resPos[_fileNumber] = null;
    resName[_fileNumber] = null;
    resFileSize[_fileNumber] = 0;
  }



  /// <summary> テクスチャのフォーマット取得 </summary>
  public TextureFormat GetTextureFormat(){
    // Every texture this class creates uses RGBA32.
    return TextureFormat.RGBA32;
  }

  /// <summary> スプライトロード時のフィルタ設定 </summary>
  public void TextureLoadFilterSettinjg( FilterMode _filter ){
    // Only textures created after this call use the new mode; sprites already made keep theirs.
    loadFilterMode = _filter;
  }




  /// <summary> リソースから画像を生成 </summary>
  public Sprite CreateResSprite( int _res , int _data ){
    // The slot must be loaded and _data below its entry count, or an index or null error is
    // thrown.
    return CreateSprite(
          resData[_res],
          resPos[_res][_data][0],
          resPos[_res][_data][1]
    );
  }

  /// <summary> ソースから画像を生成 </summary>
  public Sprite CreateSprite( byte[] _buffer , int _index , int _size ){
    // Copies the entry into its own array so LoadImage sees exactly one encoded image.
    byte[] _data = new byte[_size];
    System.Array.Copy( _buffer , _index , _data , 0 , _size );
    return CreateSprite( _data );
  }
  /// <summary> ソースから画像を生成 </summary>
  public Sprite CreateSprite( byte[] _buffer , float _pivot_x = 0.5f , float _pivot_y = 0.5f ){
    // The 2x2 size is a placeholder: LoadImage resizes the texture to the decoded image, which the
    // Rect below then covers in full.
    Texture2D texture2d = new Texture2D(2 , 2 , GetTextureFormat() , false);
    texture2d.filterMode = loadFilterMode;
    texture2d.LoadImage(_buffer);
    Vector2 _piv = new Vector2( _pivot_x , _pivot_y );
    Sprite sprite = Sprite.Create(
      texture2d ,
      new Rect( 0 , 0 , texture2d.width , texture2d.height ) ,
      _piv
    );
    // Apply with makeNoLongerReadable true drops the CPU copy, so this texture's pixels cannot be
    // read back afterwards.
    texture2d.Apply( true , true );
    return sprite;
  }




  /// <summary> リソースから画像を生成 </summary>
  public void CreateResSpriteSlice( int _res , int _data , Sprite[] _dst , int _pos , int _width , int _height ){
    CreateSpriteSlice(
      resData[_res],
      resPos[_res][_data][0],
      resPos[_res][_data][1],
      _dst ,
      _pos ,
      _width ,
      _height
    );
  }

  /// <summary> ソースから画像を生成 </summary>
  public void CreateSpriteSlice( byte[] _buffer , int _index , int _size , Sprite[] _dst , int _pos , int _width , int _height ){
    byte[] _data = new byte[_size];
    System.Array.Copy( _buffer , _index , _data , 0 , _size );
    CreateSpriteSlice( _data , _dst , _pos , _width , _height );
  }
  /// <summary> ソースから画像を生成 </summary>
  public void CreateSpriteSlice( byte[] _buffer , Sprite[] _dst , int _pos , int _width , int _height , float _pivot_x = 0.5f , float _pivot_y = 0.5f ){
    Texture2D texture2d = new Texture2D(2 , 2 , GetTextureFormat() , false);
    texture2d.filterMode = loadFilterMode;
    texture2d.LoadImage(_buffer);
    Vector2 _piv = new Vector2( _pivot_x , _pivot_y );

    int _count = 0;
    int _posX  = 0;
    int _posY  = 0;

    int _texWidth  = texture2d.width;
    int _texHeight = texture2d.height;

    int _dstLength = _dst.Length;

    _posX = 0;
    int divWidth = _texWidth / _width;
    // Unity rects count y from the bottom, so the top row starts at texture height minus cell
    // height; cells are taken left to right, then downward.
    _posY = _texHeight - _height;

    // Example: a 256x128 texture cut into 64x64 cells fills eight sprites, four at y 64 and four
    // at y 0, then stops when y would reach -64; it stops sooner once _dst is full.
    while(true){
      // The first cell is stored before any bound check, so _pos must be a valid index of _dst.
      _dst[_pos+_count] = Sprite.Create(
        texture2d,
        new Rect( _posX , _posY , _width , _height ),
        _piv
      );

      ++_count;
      if( _pos + _count >= _dstLength ) break;
      _posX += _width;
      // A row ends when the next cell would pass the right edge; leftover width narrower than a
      // cell is skipped.
      if( _posX + _width > _texWidth ){
        _posX  = 0;
        _posY -= _height;
        if( _posY < 0 ) break;
      }
    }
    texture2d.Apply( true , true );
  }



#endregion






  /// <summary>
  /// Conditional removes every call unless BUILD_TYPE_DEBUG is defined, so the arguments are not
  /// evaluated either.
  /// </summary>
  [Conditional("BUILD_TYPE_DEBUG")]
  /// <summary> 時間を計測開始の設定 </summary>
  public static void TimeWatchStart(int _index){
    // _index must be below 20, the timer array length.
    timeWatchLastTime[_index] = DateTime.Now;
  }

  [Conditional("BUILD_TYPE_DEBUG")]
  /// <summary> 計測開始から経過時間出力と計測開始設定 </summary>
  public static void TimeWatchNowAndNext( int _index ,string message){
    // Ticks are 100 ns, so dividing by 10,000,000 gives seconds with three decimals; 15,000,000
    // ticks prints 1.500s.
    UnityEngine.Debug.LogFormat("{0}:[{1}]{2}s", message, _index, (( DateTime.Now - timeWatchLastTime[_index] ).Ticks/10000000.0).ToString("F3"));
    // Restarting here makes the next call measure only the following step.
    timeWatchLastTime[_index] = DateTime.Now;
  }

  [Conditional("BUILD_TYPE_DEBUG")]
  /// <summary> 計測開始から経過時間出力 </summary>
  public static void TimeWatchNow(int _index, string message){
    UnityEngine.Debug.LogFormat("{0}:[{1}]{2}s", message, _index, (( DateTime.Now - timeWatchLastTime[_index] ).Ticks/10000000.0).ToString("F3"));
  }
}
