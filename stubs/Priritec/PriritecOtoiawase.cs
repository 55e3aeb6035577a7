// Stand-in for PriritecOtoiawase (the publisher's SDK): the contact form; there is no form to open, so the request is logged.
using UnityEngine;

public static class PriritecOtoiawase
{
	public static void Otoiawase()
	{
		Debug.Log("PriritecOtoiawase: contact form requested (no form in the stand-in).");
	}
}
