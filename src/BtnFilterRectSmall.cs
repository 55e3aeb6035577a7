/*
 * Button whose raycast hit area is its own rectangle, rebuilt on every query from the button's
 * canvas position, NewSize and MarginVec. Both sizes are scaled by the smaller of width/1920 and
 * height/1080, then shifted for the pivot; points outside it miss the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnFilterRectSmall : Button, ICanvasRaycastFilter {
	[SerializeField]
	public Vector2 MarginVec = new Vector2();
	[SerializeField]
	public Vector2 NewSize = new Vector2();

	protected Rect CheckRect = new Rect();

	public bool IsRaycastLocationValid( Vector2 sp, Camera eventCamera ) {
		CreateCheckRect();
		return CheckRect.Contains(sp);
	}

	protected void CreateCheckRect()
	{
		Canvas canvas = null;
		Transform tr = this.gameObject.transform.parent;
		// Walks up from the parent to the nearest ancestor that holds a Canvas; the button's own
		// object is not checked.
		while(canvas == null)
		{
			canvas = tr.gameObject.GetComponent<Canvas>();
			tr = tr.parent;
		}
		RectTransform r_tr = (RectTransform)this.gameObject.transform;

		CheckRect.center = Util.ConvertRectToWorldPoint( canvas ,r_tr );

		float scale_w = Screen.width / 1920f ,scale_h = Screen.height / 1080f;
		// The smaller ratio is used: 2560x1080 gives 1.333 and 1.0, so 1.0 scales NewSize.
		float scale = scale_w <= scale_h ? scale_w : scale_h;
		CheckRect.size = new Vector2( NewSize.x * scale ,NewSize.y * scale);

		//入力拒否の微調整ベクトル
		CheckRect.position += new Vector2( MarginVec.x * scale ,MarginVec.y * scale );

		//センターの設定が違うからその分ずらす
		CheckRect.center -= new Vector2((r_tr.pivot.x-0.5f) * (r_tr.sizeDelta.x * scale) ,(r_tr.pivot.y-0.5f) * (r_tr.sizeDelta.y * scale));
	}
}
