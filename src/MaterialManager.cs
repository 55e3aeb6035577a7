using UnityEngine;

/// <summary>
/// Hands out materials by index from the MaterialManagerObject found in the shared scriptable
/// object list.
/// </summary>
public class MaterialManager : SingletonMonoBehaviour<MaterialManager>
{

    private MaterialManagerObject SelfData;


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
