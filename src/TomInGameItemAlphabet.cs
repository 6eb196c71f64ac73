/*
 * Shows only the child letter mesh named Alphabet_ plus the given letter. All 26 children are
 * looked up again on each call, and every other letter is deactivated; a string that matches none
 * of A–Z hides all of them.
 */
using UnityEngine;

public class TomInGameItemAlphabet : TomInGameItem 
{

	private Transform[] alphabet;

	public void SetLetter(string letter)
	{
		alphabet = new Transform[26];

		for (int i = 0; i < 26; i++)
		{
			string l = ((char)('A' + i)).ToString();
			alphabet[i] = Util.FindChildIncludingDeactivated(transform, "Alphabet_"+l);

			if (alphabet[i] != null )
			{
				alphabet[i].gameObject.SetActive(letter == l);
			}
		}
	}
}
