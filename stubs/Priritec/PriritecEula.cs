// Stand-in for PriritecEula (the publisher's SDK): privacy-policy consent, stored as the agreed version in a file.
using System.IO;
using UnityEngine;

public class PriritecEula : MonoBehaviour
{
	// QUESTION: the policy version the real SDK reports is unknown; 1 is the stand-in's own.
	private const int VERSION = 1;
	private const string FILE_NAME = "priritec_eula.txt";

	/// <summary>Version the user last agreed to (0 = never).</summary>
	private int m_agreed_version;

	public static int GetVersion()
	{
		return VERSION;
	}

	/// <summary>The policy text would open here; the stand-in has no page to show.</summary>
	public static void ShowPrivacy()
	{
		Debug.Log("PriritecEula: privacy policy requested (nothing to show).");
	}

	/// <summary>Reads the stored agreement.</summary>
	public void Create()
	{
		m_agreed_version = 0;
		string path = GetPath();
		if (File.Exists(path))
		{
			int.TryParse(File.ReadAllText(path).Trim(), out m_agreed_version);
		}
	}

	/// <summary>True while the user has not yet agreed to the current version.</summary>
	public bool CheckUpCheck()
	{
		return m_agreed_version < VERSION;
	}

	/// <summary>Records the user's agreement to the current version.</summary>
	public void UpCheckOK()
	{
		m_agreed_version = VERSION;
		string path = GetPath();
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, VERSION.ToString());
	}

	private static string GetPath()
	{
		return Path.Combine(Application.persistentDataPath, FILE_NAME);
	}
}
