/*
 * Tracks the hero's health, stamina, experience, level and upgrade points, and keeps the HUD bars,
 * stats panel and pop-up panels in step with them. Awake reads saved values from PlayerPrefs,
 * derives the live stats from the stored upgrade counts, and pushes damage and speed to the hero's
 * Controller and Character. Each frame, Update regenerates health and drains or refills stamina.
 * Enemies and quests report through SendDamageText, EnemyDeadPoints and AddExp. Upgrades,
 * level-ups and SavePrefs write the values back to PlayerPrefs. Damage numbers and death effects
 * come from two pools of reusable objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// currentExp is the progress within the current level only; it is reset by subtracting
    /// expForLevel on each level-up, and expForLevel is always currentLevel times levelExp.
    /// </summary>
    private int currentLevel;
    private float currentExp;
    private float expForLevel;
    
    /// <summary>
    /// These stored counts are the number of upgrades bought per stat; the live totals are derived
    /// from them, for example totalHealth = count*5 + 100.
    /// </summary>
    public int totalHealthPrefs;
    public int totalStaminaPrefs;
    public int moveSpeedPrefs;
    public int damagePrefs;
    public int upgradePointsPrefs;

    [Header("HERO SLIDER")]
    public Image healthSlider;
    public Text healthText;
    public Image staminaSlider;
    public Text staminaText;
    public Image expSlider;
    public Text levelText;

    [Header("ENEMY SLIDER")]
    public GameObject enemySliderObje;
    public Image enemySliderIcon;
    public Image enemySlider;

    [Header("SCREEN TEXTS")]
    public GameObject damageText;
    public Transform canvas;
    [Header("STATS PANEL")]
    public RectTransform statsPanel;
    public Text statUpgradePoints;

    [Space(10)]
    public Text statPower;
    public Text statDamage;
    public Text statRunSpeed;
    public Text statMoveSpeed;
    public Text statHealth;
    public Text statStamina;

    [Header("COLLECT")]
    public GameObject collectPanel;
    public Text collectHealth;
    public Text collectStamina;
    public Text collectExp;

    [Header("MINIMAP")]
    public RectTransform minimap;
    public GameObject minimapCam;
    float damage;
    float moveSpeed;

    [Header("REFERENCES")]
    public GameObject unlemIcon;
    public GameObject deadPanel;
    public RectTransform optionsPanel;
    public RectTransform questsPanel;
    public RectTransform pausePanel;
    public Text soundText;
    public GameObject levelUp;
    public GameObject dieEffect;
    public Slider soundSlider;

    [Header("SOUNDS")]
    public AudioClip upgradeSound;
    public AudioClip levelUpSound;
    /// <summary>
    /// Pools of reusable objects; an entry counts as free when it is inactive in the hierarchy.
    /// </summary>
    List<GameObject> damagePool = new List<GameObject>();
    List<GameObject> diePool = new List<GameObject>();

    [HideInInspector] public AudioSource sounder;
    /// <summary>
    /// World-space offset added before projecting, so damage numbers appear one unit above the hit
    /// point.
    /// </summary>
    Vector3 damageDistance = Vector3.up;
    float totalHealth;
    float currentHealth;
    float totalStamina;
    [HideInInspector] public float currentStamina;
    bool heroDead;
    Controller controller;
    Character character;
    QuestManager quester;

    /// <summary>
    /// Experience per level step: level 1 needs 500, level 2 needs 1000, and so on.
    /// </summary>
    float levelExp = 500;

    void Awake () 
    {
        quester = GetComponent<QuestManager>();
        sounder = GetComponent<AudioSource>();
        AudioListener.volume = PlayerPrefs.GetFloat("Sound");
        soundSlider.value = AudioListener.volume;
        // Level defaults to 1 on a first run, so expForLevel starts at 500 rather than zero.
        currentLevel = PlayerPrefs.GetInt("Level", 1);
        levelText.text = currentLevel.ToString();
        
        expForLevel = currentLevel * levelExp;

        currentExp = PlayerPrefs.GetFloat("CurrentExp");
        SetExpTexts();

        GameObject hero = GameObject.FindGameObjectWithTag("Player");
        controller = hero.GetComponent<Controller>();
        character = hero.GetComponent<Character>();
        // The scene's own damageText object is the first pool entry, so it is reused before any
        // clone is made.
        damagePool.Add(damageText);
        
        //STATS
        damagePrefs = PlayerPrefs.GetInt("Damage");
        // Each damage upgrade adds one point to a base of 5; with 7 upgrades damage is 12.
        damage = damagePrefs + 5;
        controller.damage = damage;
        statPower.text = damage.ToString();
        // The shown range is damage plus or minus a sixth, truncated; 12 displays as "10-14".
        statDamage.text = (int)(damage-damage/6) + "-" + (int)(damage+damage/6);
        
        moveSpeedPrefs = PlayerPrefs.GetInt("MoveSpeed");
        // Each speed upgrade adds 0.02 to a base of 2. With 10 upgrades the speed is 2.2, the move
        // stat shows 110 and the run stat shows 220.
        moveSpeed = moveSpeedPrefs*0.02f + 2;
        int speed = Mathf.RoundToInt(moveSpeed/0.02f);
        statRunSpeed.text = (speed*2).ToString();
        statMoveSpeed.text = speed.ToString();
        SetMoveSpeedStats();

        totalHealthPrefs = PlayerPrefs.GetInt("TotalHealth");
        totalHealth = totalHealthPrefs*5 + 100;
        currentHealth = PlayerPrefs.GetFloat("CurrentH");
        // A missing key reads as 0, so this floor keeps the hero from starting a session below 10
        // health.
        if (currentHealth < 10) currentHealth = 10;
        statHealth.text = totalHealth.ToString();

        totalStaminaPrefs = PlayerPrefs.GetInt("TotalStamina");
        totalStamina = totalStaminaPrefs*5 + 100;
        currentStamina = PlayerPrefs.GetFloat("CurrentS");
        if (currentStamina < 10) currentStamina = 10;
        statStamina.text = totalStamina.ToString();

        upgradePointsPrefs = PlayerPrefs.GetInt("UpgradePoints");
        // Passing false only refreshes the points text, its colour and the icon; it spends
        // nothing.
        CheckUnlemIcon(false);
    }

	void Update () 
    {    
        // Escape is checked before the death guard, so pausing still works after the hero dies.
        if (Input.GetKeyDown (KeyCode.Escape)) 
            OpenClosePause();
        
        if (heroDead) return;

        // Health regenerates at 0.4 per second. SetHealthStats clamps the value to the current
        // maximum.
        currentHealth += Time.deltaTime/2.5f;
        SetHealthStats();
        
        float time = Time.deltaTime;
        // Stamina refills at 2.5 per second while standing still and at 1 per second while
        // walking, and drains at 1 per second while running.
        currentStamina += controller.directionVector==Vector3.zero ? time*2.5f : (character.run ? -time : time);
        SetStaminaStats();    
    }

    /// <summary>
    /// When enemy is true, an enemy hit the hero, so the number is also subtracted from health.
    /// Otherwise the hero hit an enemy, and the enemy bar shows enemyCurrent/enemyTotal with the
    /// portrait chosen from icon.
    /// </summary>
    public void SendDamageText(Vector3 pos, float damage, Color col, bool enemy, float enemyCurrent, float enemyTotal, string icon)
    {
        if (heroDead) return;

        GameObject dmg = GetPooledDamageText();
        dmg.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, pos+damageDistance);
        dmg.SetActive(true);
        
        Text dmgText = dmg.GetComponentInChildren<Text>();
        dmgText.text = damage.ToString();
        dmgText.color = col;

        if (enemy)
            DamageToHero(damage);
        else
        {
            enemySliderObje.SetActive(true);
            enemySliderIcon.sprite = quester.CharacterSprite(icon);
            enemySlider.fillAmount = enemyCurrent/enemyTotal;
            // The enemy bar hides 3 seconds after a hit that empties it and 5 seconds after any
            // other hit. CancelInvoke restarts the timer on every hit.
            float cancel = enemySlider.fillAmount==0 ? 3 : 5;
            CancelInvoke("DisableEnemySlider");
            Invoke("DisableEnemySlider", cancel);
        }
    }

    void DisableEnemySlider()
    {
        enemySliderObje.SetActive(false);
    }

    /// <summary>
    /// Health is not clamped here on a normal hit. The next Update call clamps it and redraws it.
    /// </summary>
    void DamageToHero(float damage)
    {
        if (heroDead) return;

        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            heroDead = true;
            character.motor.Die();
            SetHealthStats();
            // The dead panel opens two seconds after death. Once heroDead is set, Update stops
            // regeneration and further damage is ignored.
            Invoke("OpenDeadPanel", 2f);
        }
    }

    void OpenDeadPanel()
    {
        deadPanel.SetActive(true);
    }

    /// <summary>
    /// Returns the first inactive pooled text. If none is free, it clones the template under the
    /// canvas and resets the clone's scale, so the pool grows only as far as the number of texts on
    /// screen at once.
    /// </summary>
    GameObject GetPooledDamageText()
    {
       for (int i = 0; i < damagePool.Count; i++)
       {
           if (!damagePool[i].activeInHierarchy)
                return damagePool[i];
       }
       
       GameObject newDmg = Instantiate(damageText);
       newDmg.transform.SetParent(canvas);
       newDmg.transform.localScale = Vector3.one;
       damagePool.Add(newDmg);
	   return newDmg;
    }

    public void SendDieEffect(Vector3 pos)
    {
        GameObject effect = GetPooledDieEffect();
        effect.transform.position = pos;
        effect.SetActive(true);
    }

    /// <summary>
    /// Works like GetPooledDamageText, except that new effects are not parented.
    /// </summary>
    GameObject GetPooledDieEffect()
    {
       for (int i = 0; i < diePool.Count; i++)
       {
           if (!diePool[i].activeInHierarchy)
                return diePool[i];
       }
       
       GameObject newEffect = Instantiate(dieEffect);
       diePool.Add(newEffect);
	   return newEffect;
    }

    void SetHealthStats()
    {
        // Clamping here is where overflow from regeneration, pickups and upgrades is cut back to
        // the range 0 to totalHealth.
        currentHealth = Mathf.Clamp(currentHealth, 0, totalHealth);
        healthSlider.fillAmount = currentHealth/totalHealth;
        healthText.text = (int)currentHealth+"/"+totalHealth;
    }

    void SetStaminaStats()
    {
        currentStamina = Mathf.Clamp(currentStamina, 0, totalStamina);
        // Empty stamina forces the character out of running, so the drain in Update stops.
        if (currentStamina == 0)
        {
            character.motor.running = false;
            character.run = false;
        }
        staminaSlider.fillAmount = currentStamina/totalStamina;
        staminaText.text = (int)currentStamina+"/"+totalStamina;
    }

    void SetMoveSpeedStats()
    {
        character.SetMoveSpeed(moveSpeed);
    }

    /// <summary>
    /// Shows the rewards from a killed enemy for 3 seconds, restarting that timer on each kill. The
    /// health and stamina gains may overshoot the maximum until the next Update clamps them.
    /// </summary>
    public void EnemyDeadPoints(float health, float stamina, float exp)
    {
        collectHealth.text = "+"+health;
        collectStamina.text = "+"+stamina;
        collectExp.text = "+"+exp;

        CancelInvoke("DisableCollect");
        Invoke("DisableCollect", 3f);
        collectPanel.SetActive(true);
 
        currentHealth += health;
        currentStamina += stamina;
        AddExp(exp);
        SetExpTexts();
    }

    void DisableCollect()
    {
        collectPanel.SetActive(false);
    }

    /// <summary>
    /// Example: at level 3, expForLevel is 1500. With 1400 stored, adding 700 gives 2100. The loop
    /// raises the level to 4, leaves 600 experience, sets the need to 2000 and adds 2 points. One
    /// large gain can pass several levels, with 2 points for each.
    /// </summary>
    public void AddExp(float f)
    {
        currentExp += f;
        
        if (currentExp >= expForLevel)
        {
            while (currentExp >= expForLevel)
            {
                currentLevel++;
                currentExp = currentExp - expForLevel;
                expForLevel = currentLevel*levelExp;
                upgradePointsPrefs += 2;
            }

            levelText.text = currentLevel.ToString();

            // Any level-up fully refills health and stamina.
            currentHealth = totalHealth;
            currentStamina = totalStamina;

            // Turning the object off and on again restarts its level-up display even if it is
            // still active.
            levelUp.SetActive(false);
            levelUp.SetActive(true);
            CheckUnlemIcon(false);
            sounder.PlayOneShot(levelUpSound);

            PlayerPrefs.SetInt("UpgradePoints", upgradePointsPrefs);
            PlayerPrefs.SetInt("Level", currentLevel);
        }

        // Experience is saved on every gain, not only at SavePrefs.
        PlayerPrefs.SetFloat("CurrentExp", currentExp);
        SetExpTexts();
    }

    /// <summary>
    /// With minus set to true, one upgrade point is spent and saved. The icon shows only while
    /// points remain, and the text turns red at zero.
    /// </summary>
    void CheckUnlemIcon(bool minus)
    {
        if (minus)
        {
            upgradePointsPrefs--;
            PlayerPrefs.SetInt("UpgradePoints", upgradePointsPrefs);
        }        
        statUpgradePoints.text = "REMAINING POINTS: "+upgradePointsPrefs;
        statUpgradePoints.color = upgradePointsPrefs==0 ? Color.red : Color.green;
        unlemIcon.SetActive(upgradePointsPrefs>0);
    }

    void SetExpTexts()
    {
        expSlider.fillAmount = currentExp/expForLevel;
    }

    /// <summary>
    /// Toggles the panel. When it opens, SetAsLastSibling draws it above its sibling panels. The
    /// other OpenClose methods follow the same pattern.
    /// </summary>
    public void OpenCloseStats()
    {
        bool open = statsPanel.gameObject.activeInHierarchy;
        open = !open;
        statsPanel.gameObject.SetActive(open);
        if (open)
            statsPanel.SetAsLastSibling();
    }

    public void OpenCloseMinimap()
    {
        bool open = minimap.gameObject.activeInHierarchy;
        open = !open;
        minimap.gameObject.SetActive(open);
        if (open)
            minimap.SetAsLastSibling();
        // The minimap camera runs only while the minimap is visible.
        minimapCam.SetActive(open);      
    }

    public void OpenCloseQuests()
    {
        bool open = questsPanel.gameObject.activeInHierarchy;
        open = !open;
        questsPanel.gameObject.SetActive(open);
        if (open)
            questsPanel.SetAsLastSibling();
    }

    public void OpenCloseOptions()
    {
        bool open = optionsPanel.gameObject.activeInHierarchy;
        open = !open;
        optionsPanel.gameObject.SetActive(open);
        if (open)
            optionsPanel.SetAsLastSibling();
    }

    public void OpenClosePause()
    {
        bool open = pausePanel.gameObject.activeInHierarchy;
        open = !open;
        pausePanel.gameObject.SetActive(open);
        if (open)
            pausePanel.SetAsLastSibling();
    }

    /// <summary>
    /// All four upgrade methods follow the same order: stop if no points are left, raise the stored
    /// count, recompute the stat and its text, spend a point, then save the count.
    /// </summary>
    public void UpgradeHealth()
    {
        if (upgradePointsPrefs == 0) return;

        totalHealthPrefs++;
        totalHealth = totalHealthPrefs*5 + 100;
        // Current health rises by the same 5 as the maximum, so the missing amount stays the same.
        currentHealth += 5;
        statHealth.text = totalHealth.ToString();
        CheckUnlemIcon(true);

        PlayerPrefs.SetInt("TotalHealth", totalHealthPrefs);
        sounder.PlayOneShot(upgradeSound);
    }

    public void UpgradeStamina()
    {
        if (upgradePointsPrefs == 0) return;

        totalStaminaPrefs++;
        totalStamina = totalStaminaPrefs*5 + 100;
        currentStamina += 5;
        statStamina.text = totalStamina.ToString();
        CheckUnlemIcon(true);

        PlayerPrefs.SetInt("TotalStamina", totalStaminaPrefs);
        sounder.PlayOneShot(upgradeSound);
    }

    public void UpgradeMoveSpeed()
    {
        if (upgradePointsPrefs == 0) return;

        moveSpeedPrefs++;
        moveSpeed = moveSpeedPrefs*0.02f + 2;
        int speed = Mathf.RoundToInt(moveSpeed/0.02f);
        statRunSpeed.text = (speed*2).ToString();
        statMoveSpeed.text = speed.ToString();
        SetMoveSpeedStats();
        CheckUnlemIcon(true);

        PlayerPrefs.SetInt("MoveSpeed", moveSpeedPrefs);
        sounder.PlayOneShot(upgradeSound);
    }

    public void UpgradeDamage()
    {
        if (upgradePointsPrefs == 0) return;

        damagePrefs++;
        damage = damagePrefs + 5;
        controller.damage = damage;
        statPower.text = damage.ToString();
        statDamage.text = (int)(damage-damage/6) + "-" + (int)(damage+damage/6);
        CheckUnlemIcon(true);

        PlayerPrefs.SetInt("Damage", damagePrefs);
        sounder.PlayOneShot(upgradeSound);
    }

    /// <summary>
    /// The volume is shown as a percentage, for example 0.75 becomes "%75". It is written to
    /// PlayerPrefs only in SavePrefs.
    /// </summary>
    public void SetSound(float f)
    {
        AudioListener.volume = f;
        soundText.text = "%" + (int)(f*100);
    }

    public void RateMore (string s)
    {
        Application.OpenURL(s);
    }

    public void RestartLevel()
    {
        SavePrefs();
        SceneManager.LoadScene("Level");
    }

    public void Exit()
    {
        SavePrefs();
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Called before either scene load. Current health and stamina are saved only here, so values
    /// left over at quit without these paths stay at their last saved numbers.
    /// </summary>
    void SavePrefs()
    {
        Camera.main.GetComponent<CameraBack>().SaveStats();
        PlayerPrefs.SetFloat("Sound", AudioListener.volume);
        FindObjectOfType<TOD_Time>().SavePrefs();
        PlayerPrefs.SetFloat("CurrentS", currentStamina);
        PlayerPrefs.SetFloat("CurrentH", currentHealth);
    }
}
