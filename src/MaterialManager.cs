using UnityEngine;

/// <summary>
/// Hands out materials by index from the MaterialManagerObject found in the shared scriptable
/// object list.
/// </summary>
public class MaterialManager : SingletonMonoBehaviour<MaterialManager>
{

    private MaterialManagerObject SelfData;

    /// <summary>
    /// MaterialList indices: 0 is the default material, 1 the grayscale one (as PlayerUIController uses them).
    /// </summary>
    public enum eMatKind
    {
        DEFAULT = 0,
        GRAYSCALE = 1,
    }


    private void Awake()
    {
        CheckInstance();

        // リストから作成
        var list = Util.GetScriptableObjectList();

        //データ
        SelfData = list.GetData<MaterialManagerObject>();
    }


    /// <summary>
    /// No bounds check, so an id outside MaterialList throws.
    /// </summary>
    public Material GerMaterial(int _id)
    {
        return SelfData.MaterialList[_id];
    }
}
