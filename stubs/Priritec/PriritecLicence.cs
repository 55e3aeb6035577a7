// Stand-in for PriritecLicence (the publisher's SDK): the licence check; there is no licence server, so the check always refuses.
using UnityEngine;

public static class PriritecLicence
{
	/// <summary>
	/// True when the copy is not licensed; the game then turns off the features it guards. Refused from the
	/// first read and again after StandIn.Reset.
	/// </summary>
	public static bool m_licence_crack = true;

	static PriritecLicence() { StandIn.OnReset += () => m_licence_crack = true; }

	/// <summary>
	/// Asks the licence server about this copy. The stand-in has no server to ask, so the answer is
	/// always "not licensed".
	/// </summary>
	public static void Initialize()
	{
		m_licence_crack = true;
		Debug.Log("PriritecLicence: no licence server; this copy is not licensed.");
	}
}
