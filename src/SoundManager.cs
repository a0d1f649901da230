/*
 * Plays a one-shot clip for a character name, choosing the trigger or die array and indexing it by
 * the number the name maps to.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip[] trigger;
	public AudioClip[] die;

	AudioSource sounder;

	void Start () 
	{
		sounder = GetComponent<AudioSource>();
	}	

	public void PlaySound(string name, bool dead)
	{
		// Unlisted names give -1, which no array index accepts; both arrays need entries at every
		// index a listed name maps to, up to 20.
		int c = CharacterNumber(name);
		if (dead)
			sounder.PlayOneShot(die[c]);
		else
			sounder.PlayOneShot(trigger[c]);
	}

	public int CharacterNumber(string s)
	{
		// Example: "Fox" maps to 6, so PlaySound("Fox", true) plays die[6].
		switch (s)
		{
			case "Bear": return 0;
			case "Boar": return 1;
			case "Chicken": return 2;
			case "Cow": return 3;
			case "Crocodile": return 4;
			case "Elephant": return 5;
			case "Fox": return 6;
			case "Goat": return 7;
			case "Hippo": return 8;
			case "Pig": return 9;
			case "Rabbit": return 10;
			case "Rhino": return 11;
			case "Sheep": return 12;
			case "Stag": return 13;
			case "Wolf": return 14;
			case "Zebra": return 15;
			case "Crow": return 16;
			case "Eagle": return 17;
			case "Owl": return 18;
			case "Pigeon": return 19;
			case "Sparrow": return 20;
			default: return -1;
		}
	}
}
