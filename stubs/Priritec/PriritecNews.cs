// Stand-in for PriritecNews (the publisher's SDK): the title-screen news banner; there is no news server, so it shows nothing.
using UnityEngine;

public class PriritecNews : MonoBehaviour
{
	private string m_language = string.Empty;
	private bool m_show;

	/// <summary>Sets up the banner for a language ("ja", "en").</summary>
	public void Create(string _language)
	{
		m_language = _language;
		m_show = false;
	}

	/// <summary>There is no news to fetch, so the banner stays empty.</summary>
	public void Show()
	{
		m_show = true;
	}

	public void Hide()
	{
		m_show = false;
	}

	public void RequestDestroy()
	{
		m_show = false;
		Destroy(this);
	}
}
