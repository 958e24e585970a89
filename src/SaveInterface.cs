/*
 * Declares Save, Load and RefreshFromPause hooks; the latter two take a deltaSeconds count.
 */
using UnityEngine;

public interface SaveInterface
{
	void Save ();
	void Load (long deltaSeconds);
	void RefreshFromPause (long deltaSeconds);
}
