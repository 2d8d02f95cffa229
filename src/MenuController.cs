/*
 * Runs the main menu's upgrade shop. Awake restores the balance, planet number and upgrade stats
 * from PlayerPrefs, reports two of them to KongregateAPI and fills the labels. Each upgrade button
 * spends money, raises one stat, doubles its price, refreshes the labels and saves. Save writes
 * under the same keys Awake reads, so the two lists must change together, and gameReset wipes all
 * preferences and reloads the scene so Awake starts again from the field defaults.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu script. Upgrades.
/// </summary>
public class MenuController : MonoBehaviour {

    public Text scoreText;
    /// <value>Score value</value>
    private float score;
    public Text speedText;
    public Text speedCostText;
    public Text agileText;
    public Text agileCostText;
    public Text healthText;
    public Text healthCostText;
    public Text scoreMultText;
    public Text scoreCostText;
    public Text levelText;
    public GameObject resetButton;

    /// <value>Engine power</value>
    private float enginePower = 200;
    /// <value>Engine power upgrade cost</value>
    private int speedCost = 1000;

    /// <value>Agile</value>
    private float agileSpeed = 20;
    /// <value>Agile upgrade cost</value>
    private int agileCost = 1000;

    /// <value>Health</value>
    private int healthMax = 60;
    /// <value>Health upgrade cost</value>
    private int healthCost = 500;

    /// <value>Score upgrade</value>
    private float scorePerSecMult = 1.0f;
    /// <value>Score upgrade cost</value>
    private int scoreCost = 4000;

    /// <value>Game level</value>
    private int level = 1;

    /// <value>The flyer material.</value>
    public Material flyerMaterial;

    /// <value>Spacaship colour</value>
    public Color flyerColor;

    /// <value>The terrain3.</value>
    public Material terrain3;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.HasKey("Score"))
        {
            score = PlayerPrefs.GetFloat("Score");
        } 
        else
        {
            // With no saved Score there is nothing to reset, so the button is hidden and score
            // stays 0.
            resetButton.SetActive(false);
        }

        if (PlayerPrefs.HasKey("level"))
        {
            level = PlayerPrefs.GetInt("level");
        }

        KongregateAPI.SubmitData("Money", Mathf.RoundToInt(score));
        // The reported level is one below the stored planet number, which starts at 1.
        KongregateAPI.SubmitData("Level", level - 1);

        // Each value keeps its field default unless its key exists. Getter types match the setters
        // in Save.
        if (PlayerPrefs.HasKey("enginePower"))
        {
            enginePower = PlayerPrefs.GetFloat("enginePower");
        }
        if (PlayerPrefs.HasKey("speedCost"))
        {
            speedCost = PlayerPrefs.GetInt("speedCost");
        }
        if (PlayerPrefs.HasKey("agileSpeed"))
        {
            agileSpeed = PlayerPrefs.GetFloat("agileSpeed");
        }
        if (PlayerPrefs.HasKey("agileCost"))
        {
            agileCost = PlayerPrefs.GetInt("agileCost");
        }
        if (PlayerPrefs.HasKey("healthMax"))
        {
            healthMax = PlayerPrefs.GetInt("healthMax");
        }
        if (PlayerPrefs.HasKey("healthCost"))
        {
            healthCost = PlayerPrefs.GetInt("healthCost");
        }
        if (PlayerPrefs.HasKey("scorePerSecMult"))
        {
            scorePerSecMult = PlayerPrefs.GetFloat("scorePerSecMult");
        }
        if (PlayerPrefs.HasKey("scoreCost"))
        {
            scoreCost = PlayerPrefs.GetInt("scoreCost");
        }
        // Labels are filled only after every saved value is loaded.
        upgradeUpdate();
        // Sets colours on the assigned materials: the flyer gets flyerColor and terrain3 a fixed
        // mid grey.
        flyerMaterial.color = flyerColor;

        terrain3.color = new Color(0.5f, 0.5f, 0.5f, 1);

    }

    /// <summary>
    /// Start the game by clicking button.
    /// </summary>
    public void gameStart()
    {
        Application.LoadLevel("Level1");
    }

    /// <summary>
    /// clear game data and reload the level
    /// </summary>
    public void gameReset()
    {
        // DeleteAll removes every key, including the SoundSwitch setting and level, not only
        // upgrade values.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // Reloading the current scene reruns Awake, which then finds no keys, shows the defaults
        // and hides the reset button.
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Save game data
    /// </summary>
    private void Save()
    {
        PlayerPrefs.SetFloat("Score", score);
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.SetFloat("enginePower", enginePower);
        PlayerPrefs.SetInt("speedCost", speedCost);
        PlayerPrefs.SetFloat("agileSpeed", agileSpeed);
        PlayerPrefs.SetInt("agileCost", agileCost);
        PlayerPrefs.SetInt("healthMax", healthMax);
        PlayerPrefs.SetInt("healthCost", healthCost);
        PlayerPrefs.SetFloat("scorePerSecMult", scorePerSecMult);
        PlayerPrefs.SetInt("scoreCost", scoreCost);

        // PlayerPrefs.Save writes to disk now instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Update interface with current values
    /// </summary>
    void upgradeUpdate()
    {
        // Values are rounded up for display, so a score of 1234.2 shows as "$ 1235".
        scoreText.text = "$ " + Mathf.CeilToInt(score).ToString();
        levelText.text = "Planet #" + level.ToString();
        speedText.text = "Acceleration:  " + Mathf.CeilToInt(enginePower).ToString();
        speedCostText.text = "$ " + speedCost.ToString();
        agileText.text = "Agile:  " + Mathf.CeilToInt(agileSpeed).ToString();
        agileCostText.text = "$ " + agileCost.ToString();
        healthText.text = "Durability:  " + healthMax.ToString();
        healthCostText.text = "$ " + healthCost.ToString();
        scoreMultText.text = "Income multplier:  x" + scorePerSecMult.ToString();
        scoreCostText.text = "$ " + scoreCost.ToString();

    }

    /// <summary>
    /// Upgrade acceleration
    /// </summary>
    public void upgradeSpeed()
    {
        // The check is strict, so a balance exactly equal to the price cannot buy. Each purchase
        // adds 100 power and doubles the price: 1000, 2000, 4000.
        if (score > speedCost) {
            score = score - speedCost;
            enginePower = enginePower + 100;
            speedCost = speedCost * 2;
            upgradeUpdate();
            // This writes the whole state, not just this upgrade.
            Save();
        }
        
    }

    /// <summary>
    /// Upgrade health
    /// </summary>
    public void upgradeHealth()
    {
        // Same pattern: +20 durability, with the price doubling from 500. Nothing changes when
        // money is short.
        if (score > healthCost)
        {
            score = score - healthCost;
            healthMax = healthMax + 20;
            healthCost = healthCost * 2;
            upgradeUpdate();
            Save();
        }
    }

    /// <summary>
    /// Upgrade agility
    /// </summary>
    public void upgradeAgile()
    {
        if (score > agileCost)
        {
            score = score - agileCost;
            // Adds 10 agility per purchase, and the price doubles from 1000.
            agileSpeed = agileSpeed + 10;
            agileCost = agileCost * 2;
            upgradeUpdate();
            Save();
        }
    }

    /// <summary>
    /// Upgrade income 
    /// </summary>
    public void upgradeScore()
    {
        if (score > scoreCost)
        {
            score = score - scoreCost;
            // The multiplier rises in whole steps, shown as x2, x3 and so on, and the price
            // doubles from 4000.
            scorePerSecMult++;
            scoreCost = scoreCost * 2;
            upgradeUpdate();
            Save();
        }
    }
	
    // Update is called once per frame
    void Update()
    {
        
    }
}
