using System;
using UnityEngine;

/// <summary>
/// ボタンのシーケンスに続いて連続演出させる要素の間の処理待ち方法
/// </summary>
[Serializable]
public enum eChildUIDelayType {
	/// <summary>
	/// 前要素が演出終わり次第演出開始する
	/// </summary>
	FrontProcEnd,
	/// <summary>
	/// 待機時間を設ける
	/// </summary>
	Time,
	/// <summary>
	/// 一定時間のランダム幅を持たせる
	/// </summary>
	TimeRandom,
}

/// <summary>
/// ボタンのシーケンスに連続演出させる要素の順番
/// </summary>
[Serializable]
public enum eChildUIOrderType {
	/// <summary>
	/// リストの一番最初から順に
	/// </summary>
	All,
	/// <summary>
	/// リストの一番最初から順に
	/// </summary>
	Normal,
	/// <summary>
	/// リストの一番最後から順に
	/// </summary>
	Reverse,
	/// <summary>
	/// 中心から両端へ
	/// </summary>
	Center,
	/// <summary>
	/// 両端から中心へ
	/// </summary>
	BothEnds,
	/// <summary>
	/// ランダム
	/// </summary>
	Random
}

/// <summary>
/// ボタンのシーケンスに続いて連続演出させる要素の処理内容
/// </summary>
[Serializable]
[Flags]
public enum eChildUIProcType {
	/// <summary>
	/// フェードアウトする
	/// </summary>
	Fading			= 1,
	/// <summary>
	/// スケール変更
	/// </summary>
	Scaling			= 2,
	/// <summary>
	/// 上に移動
	/// </summary>
	Moving_Up		= 4,
	/// <summary>
	/// 下に移動
	/// </summary>
	Moving_Down		= 8,
	/// <summary>
	/// 右に移動
	/// </summary>
	Moving_Right	= 16,
	/// <summary>
	/// 左に移動
	/// </summary>
	Moving_Left		= 32,
}
