using System;
using UnityEngine;

/// <summary>
/// 使用メモリ表示
/// Added to the singleton root while the debug view's memory line is switched on; DebugManager
/// draws the text it returns.
/// </summary>
public class UIViewUsedMemory : MonoBehaviour
{
	private const float BYTE_TO_MB = 1.0f / (1024.0f * 1024.0f);

	/// <summary>
	/// 使用メモリのテキストを取得
	/// The managed heap in use as counted by the garbage collector, in megabytes, e.g. "12.34MB".
	/// </summary>
	public string GetMemoryText()
	{
		long used = GC.GetTotalMemory(false);
		return (used * BYTE_TO_MB).ToString("F2") + "MB";
	}
}
