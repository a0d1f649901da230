/*
 * Runs a numbered chain of quests, each asking for kills of two animal types. Start reads the
 * quest number, and SetCurrentQuest fills both quest slots from a fixed table, restoring saved
 * kill counts. EnemyDead is called with an animal name, counts it toward an unfinished quest and
 * saves it. When both quests are finished, it awards experience through GameManager, advances the
 * quest number and loads the next pair. CharacterSprite maps animal names to portraits for this
 * class and GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour
{
	[Header("STATS")]
	int currentQuest;
	float experience;
	public Text experienceText;
	public Sprite[] characterImages;
	public GameObject completedPanel;
	public Text completedBonus;

	[Header("QUEST(1)")]
	public Text nameText1;	
	public Text killText1;
	public GameObject tick1;
	public Image icon1;
	/// <summary>
	/// name1 holds the animal still wanted. It is set to null once the quest is done, so EnemyDead
	/// stops matching it.
	/// </summary>
	string name1;
	int killCount1;
	int killed1;
	
	[Header("QUEST(2)")]
	public Text nameText2;	
	public Text killText2;
	public GameObject tick2;
	public Image icon2;
	string name2;
	int killCount2;
	int killed2;

	bool quest1Finish;
	bool quest2Finish;
	GameManager manager;

	public AudioClip questCompleted;
	public GameObject questPanel;

	void Start () 
	{
		currentQuest = PlayerPrefs.GetInt("Quest", 1);
		// Requires a GameManager on the same GameObject, which is used for experience and sound.
		manager = GetComponent<GameManager>();
		SetCurrentQuest();
	}	

	void SetCurrentQuest()
	{
		switch (currentQuest)
		{
			case 1: SetQuestStats("Chicken", 1, "Rabbit", 1); break;
			case 2: SetQuestStats("Rabbit", 2, "Chicken", 2); break;
			case 3: SetQuestStats("Sheep", 1, "Chicken", 3); break;
			case 4: SetQuestStats("Rabbit", 2, "Sheep", 2); break;
			case 5: SetQuestStats("Pig", 2, "Sheep", 2); break;
			case 6: SetQuestStats("Fox", 1, "Chicken", 4); break;
			case 7: SetQuestStats("Sheep", 3, "Goat", 2); break;
			case 8: SetQuestStats("Pig", 3, "Boar", 1); break;
			case 9: SetQuestStats("Goat", 3, "Pig", 3); break;
			case 10: SetQuestStats("Boar", 2, "Fox", 3); break;
			case 11: SetQuestStats("Pig", 3, "Cow", 1); break;
			case 12: SetQuestStats("Rabbit", 5, "Fox", 2); break;
			case 13: SetQuestStats("Chicken", 5, "Fox", 3); break;
			case 14: SetQuestStats("Fox", 3, "Cow", 3); break;
			case 15: SetQuestStats("Zebra", 1, "Goat", 3); break;
			case 16: SetQuestStats("Stag", 1, "Boar", 3); break;
			case 17: SetQuestStats("Cow", 3, "Wolf", 1); break;
			case 18: SetQuestStats("Goat", 3, "Stag", 2); break;
			case 19: SetQuestStats("Rabbit", 5, "Boar", 3); break;
			case 20: SetQuestStats("Stag", 1, "Wolf", 3); break;
			case 21: SetQuestStats("Sheep", 3, "Stag", 2); break;
			case 22: SetQuestStats("Fox", 3, "Chicken", 5); break;
			case 23: SetQuestStats("Zebra", 1, "Boar", 3); break;
			case 24: SetQuestStats("Cow", 3, "Crocodile", 1); break;
			case 25: SetQuestStats("Zebra", 2, "Goat", 3); break;
			case 26: SetQuestStats("Crocodile", 2, "Stag", 2); break;
			case 27: SetQuestStats("Pig", 4, "Crocodile", 2); break;
			case 28: SetQuestStats("Bear", 1, "Wolf", 2); break;
			case 29: SetQuestStats("Zebra", 2, "Crocodile", 2); break;
			case 30: SetQuestStats("Bear", 2, "Hippo", 1); break;
			case 31: SetQuestStats("Rhino", 1, "Goat", 3); break;
			case 32: SetQuestStats("Bear", 2, "Cow", 4); break;
			case 33: SetQuestStats("Wolf", 3, "Fox", 3); break;
			case 34: SetQuestStats("Stag", 3, "Bear", 2); break;
			case 35: SetQuestStats("Elephant", 1, "Zebra", 3); break;
			case 36: SetQuestStats("Boar", 2, "Wolf", 3); break;
			case 37: SetQuestStats("Hippo", 2, "Sheep", 4); break;
			case 38: SetQuestStats("Zebra", 3, "Crocodile", 3); break;
			case 39: SetQuestStats("Rhino", 2, "Elephant", 1); break;
			case 40: SetQuestStats("Bear", 3, "Rhino", 2); break;
			case 41: SetQuestStats("Hippo", 2, "Fox", 5); break;
			case 42: SetQuestStats("Boar", 5, "Wolf", 3); break;
			case 43: SetQuestStats("Zebra", 3, "Elephant", 2); break;
			case 44: SetQuestStats("Rhino", 3, "Stag", 3); break;
			case 45: SetQuestStats("Bear", 3, "Rabbit", 5); break;
			case 46: SetQuestStats("Wolf", 3, "Hippo", 3); break;
			case 47: SetQuestStats("Cow", 5, "Crocodile", 3); break;
			case 48: SetQuestStats("Hippo", 3, "Pig", 5); break;
			case 49: SetQuestStats("Crocodile", 3, "Bear", 3); break;
			case 50: SetQuestStats("Elephant", 3, "Rhino", 3); break;
			default: SetQuestStats("Elephant", 5, "Rhino", 5); break;
		}
		questPanel.SetActive(true);
	}

	void SetQuestStats(string animal1, int kills1, string animal2, int kills2)
	{
		SetQuest1(animal1, kills1);
		SetQuest2(animal2, kills2);
		// The reward is 500 per quest number, so quest 3 gives 1500. Every quest past 50 gives a
		// flat 25000.
		if (currentQuest > 50)
			experience = 25000;
		else
			experience = currentQuest*500;
		experienceText.text = experience.ToString();
	}

	void SetQuest1(string animal, int kills)
	{
		killCount1 = kills;
		// The kill progress for both slots is saved under "Killed1" and "Killed2" whatever the
		// quest number, which is why a finished quest resets them to 0.
		killed1 = PlayerPrefs.GetInt("Killed1");
		nameText1.text = animal;
		killText1.text = killed1+" / "+killCount1;
		// A slot counts as done only when its saved kills exactly equal the target.
		if (killed1 == killCount1)
		{	
			quest1Finish = true;
			name1 = null;
			tick1.SetActive(true);
		}
		else
		{
			name1 = animal;
			quest1Finish = false;
			tick1.SetActive(false);
		}
		icon1.sprite = CharacterSprite(animal);
	}

	void SetQuest2(string animal, int kills)
	{
		killCount2 = kills;
		killed2 = PlayerPrefs.GetInt("Killed2");
		nameText2.text = animal;
		killText2.text = killed2+" / "+killCount2;
		if (killed2 == killCount2)
		{
			quest2Finish = true;
			name2 = null;
			tick2.SetActive(true);
		}
		else
		{
			name2 = animal;
			quest2Finish = false;
			tick2.SetActive(false);
		}
		icon2.sprite = CharacterSprite(animal);
	}

	public void EnemyDead(string s)
	{
		// Because of the else-if, one kill counts toward at most one quest, and quest 1 is checked
		// first.
		if (s == name1 && !quest1Finish)
		{
			killed1++;
			PlayerPrefs.SetInt("Killed1", killed1);			 
			quest1Finish = killed1==killCount1;
			if (quest1Finish)
			{
				name1 = null;
				tick1.SetActive(true);
			}
			killText1.text = killed1+" / "+killCount1;
		}
		else if (s == name2 && !quest2Finish)
		{
			killed2++;
			PlayerPrefs.SetInt("Killed2", killed2);
			quest2Finish = killed2==killCount2;
			if (quest2Finish)
			{
				name2 = null;
				tick2.SetActive(true);
			}
			killText2.text = killed2+" / "+killCount2;
		}
		
		// On completion, the next quest number is saved, both counters are zeroed and the reward
		// is paid. The bonus panel shows for 5 seconds, and SetCurrentQuest then loads the next
		// pair, reading the zeroed counters.
		if (quest1Finish && quest2Finish)
		{
			currentQuest++;
			PlayerPrefs.SetInt("Quest", currentQuest);
			PlayerPrefs.SetInt("Killed1", 0);
			PlayerPrefs.SetInt("Killed2", 0);
			manager.AddExp(experience);
			completedBonus.text = "+"+experience;
			completedPanel.SetActive(true);
			Invoke("DisableCompletedPanel", 5);
			manager.sounder.PlayOneShot(questCompleted);
			SetCurrentQuest();
		}
	}

	void DisableCompletedPanel()
	{
		completedPanel.SetActive(false);
	}

	/// <summary>
	/// Maps an animal name to a fixed index, so characterImages needs these 16 sprites in exactly
	/// this order. Any other name returns null.
	/// </summary>
	public Sprite CharacterSprite(string s)
	{
		switch (s)
		{
			case "Bear": return characterImages[0];
			case "Boar": return characterImages[1];
			case "Chicken": return characterImages[2];
			case "Cow": return characterImages[3];
			case "Crocodile": return characterImages[4];
			case "Elephant": return characterImages[5];
			case "Fox": return characterImages[6];
			case "Goat": return characterImages[7];
			case "Hippo": return characterImages[8];
			case "Pig": return characterImages[9];
			case "Rabbit": return characterImages[10];
			case "Rhino": return characterImages[11];
			case "Sheep": return characterImages[12];
			case "Stag": return characterImages[13];
			case "Wolf": return characterImages[14];
			case "Zebra": return characterImages[15];
			default: return null;
		}
	}
}
