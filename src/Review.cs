/*
 * Opens the store page for a review unless the licence-crack flag is set; with _flag_on it records
 * in save data that the request was used, which makes CheckCanReviewEvent return false from then
 * on.
 */
using UnityEngine;

public class Review : MonoBehaviour {
	//	_non_pop_up	レビュー依頼表示　依頼フラグ
	//	_flag_on	レビュー依頼表示　使用済みフラグ

	public static void RequestReview( bool _non_pop_up = true , bool _flag_on = false ) {
		//	クラック
		if( PriritecLicence.m_licence_crack ){
			return;
		}

		Application.OpenURL("market://details?id=com.example.legerrior");
		if ( _flag_on ) {
			//	レビュー依頼のフラグをオン
			SaveDataManager.Instance.Sys_SetReviewUsed( true );
            SaveDataManager.Instance.Auto_All(false, true);
		}
	}

	public static bool CheckCanReviewEvent(){
		if(SaveDataManager.Instance.Sys_GetReviewUsed()){return false;}
		return true;
	}

}
