/*
 * Serialized timings, an alpha curve and a logo prefab list for the logo sequence, stored as a
 * ScriptableObject whose saved asset values replace these defaults. Logos stays null until
 * assigned.
 */
using UnityEngine;


public class LogoSceneObject : ScriptableObject
{
	// ゲーム本来の初期ウエイト中、みたいな画面が一定時間表示される
	[SerializeField] public float InitWaitTime = 0.5f;

	// ロゴが一つ毎に表示される時間
	[SerializeField] public float LogoViewTime = 1.0f;

	// ロゴを見せる際の透過値の動き
	[SerializeField] public AnimationCurve LogoAlphaMotion = new AnimationCurve();

	// ロゴが裏で消える時間
	[SerializeField] public float BackEndTime = 0.15f;

	// 一つのロゴが終わり、別のロゴを呼び出すまでのロゴ表示が行われない時間
	[SerializeField] public float IntervalTime = 0.25f;

    // 表示ロゴのアセット
    [SerializeField] public GameObject[] Logos = null;

}
