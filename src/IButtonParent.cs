/*
 * Caches, in Start, every IButtonAnimation found on this object and its active children, for
 * subclasses to use.
 */
using UnityEngine;

public class IButtonParent : MonoBehaviour
{
	// IButtonアニメーション持ち個所
	protected IButtonAnimation[] ButtonDatas;


    /// <summary>
    /// リセット関数
    /// IButtonを取得する
    /// </summary>
    protected virtual void Start()
    {
		ButtonDatas = gameObject.GetComponentsInChildren<IButtonAnimation>();
    }
}
