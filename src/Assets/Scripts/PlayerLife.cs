/*
 * Tracks the car's durability, applies crash damage and repairs, and updates the durability
 * needle, bar and smoke each frame. When durability reaches zero, Update schedules disabling the
 * controls and then the game-over screen, which stops time, pauses the engine and braking sounds,
 * and shows score and earnings. If durability rises above zero before those calls fire, both are
 * cancelled and the controls are re-enabled. The traffic and obstacle handlers raise the Scorer
 * multiplier before scoring and post the result to the info board.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLife : MonoBehaviour
{
    bool died = false;

    [SerializeField] float timeToDisable = 0.5f;
    [SerializeField] float timeToGameOver = 2f;
    [SerializeField] 
    int durability;
    int startDurability;
    public float frontTrafficDamageMultiplier = 2f;
    public float sideTrafficDamageMultiplier = 4f;
    public float damageToObstacleMultiplier = 2f;
    public int minDamage = 5;
    [SerializeField]
    float collectibleRepairPercent = 0.2f;

    [SerializeField]
    GameObject gameOverMenu;
    [SerializeField]
    TextMeshProUGUI gameOverScoreText;
    [SerializeField]
    TextMeshProUGUI gameOverEarnedText;
    [SerializeField]
    AudioSource gameOverSound;

    [SerializeField]
    InfoBoard info;
    [SerializeField]
    TextMeshProUGUI durabilityText;
    [SerializeField]
    GameObject durabilityBar;

    [SerializeField]
    Transform Durabilitymeter;
    Quaternion initialDurabilitymeter;

    [SerializeField]
    AudioSource impact1;
    [SerializeField]
    AudioSource impact2;
    [SerializeField]
    AudioSource impact3;

    [SerializeField]
    ParticleSystem smoke1;
    [SerializeField]
    ParticleSystem smoke2;

    public Vector3 currentVelocity;
    public Rigidbody rb;
    void Start()
    {
        // The starting value is the full-scale reference for the needle, bar, smoke thresholds and
        // repair cap; SetDurability replaces it.
        startDurability = durability;
        rb = GetComponent<Rigidbody>();
        initialDurabilitymeter = Durabilitymeter.localRotation;
    }

    void Update()
    {
        currentVelocity = rb.velocity;

        // The value is clamped at zero so the UI never shows negatives, and died keeps Die from
        // rescheduling on every frame.
        if (durability <= 0) {
            durability = 0;
            if (! died) {
                died = true;
                Die();
            }
        }

        // A repair that lands before the delayed calls fire cancels them; if DisablePlayer already
        // ran, the controls are turned back on.
        if (died && durability > 0) {
            UnDisablePlayer();
            CancelInvoke("GameOverMenu");
            CancelInvoke("DisablePlayer");
            died = false;
        }

        UpdateDurabilitymeter();
        UpdateUI();
        UpdateParticles();
    }

    void Die() {
        Invoke("DisablePlayer", timeToDisable);
        Invoke("GameOverMenu", timeToGameOver);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Clears vertical velocity on any collision while keeping horizontal motion.
        rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
        
    }

    public float GetDamage(float speedDifferenceZ, float speedDifferenceX, bool side) {
        float damage;
        // A side hit counts the lateral difference fully and the forward difference at 10%: X 8
        // and Z 30 give 11. A front hit sums both and truncates: 12.7 + 3.5 gives 16.
        if (side) {
            damage = speedDifferenceX + speedDifferenceZ * 0.1f;
            Debug.Log("DamageSide: " + damage.ToString());
        } else {
            damage = (int) (speedDifferenceZ + speedDifferenceX);
            Debug.Log("DamageFront: " + damage.ToString());
        }
        return damage;
    }

    public void DestroyTraffic(TrafficDestroyer trafficDs) {
        Scorer sc = GetComponent<Scorer>();

        float scoreMultiplierIncrease = trafficDs.destroyMultiplierIncrease;
        // The multiplier is raised first, so this hit's score already uses the increased value.
        sc.BaseScoreMultiplier += scoreMultiplierIncrease;
        sc.UpdateScoreMultiplier();

        // The score rounds up: a base of 50 at 1.25 gives 62.5, which becomes 63.
        int score = (int) Mathf.Ceil(trafficDs.destroyScore * sc.scoreMultiplier);
        sc.destructionScore += score;

        // The multiplier gain appears in the message only when Scorer.isStreakSpeed is true.
        info.AddInfo("Destroyed traffic  +" + score.ToString() + (sc.isStreakSpeed ? "  +x" + scoreMultiplierIncrease.ToString() : ""));
        Debug.Log(trafficDs.gameObject.name + " Destroyed traffic  +" + score.ToString() + "  +x" + scoreMultiplierIncrease.ToString());
    }

    public void ScratchTraffic(TrafficDestroyer trafficDs) {
        Scorer sc = GetComponent<Scorer>();

        float scoreMultiplierIncrease = trafficDs.scratchMultiplierIncrease;
        sc.BaseScoreMultiplier += scoreMultiplierIncrease;
        sc.UpdateScoreMultiplier();

        int score = (int) Mathf.Ceil(trafficDs.scratchScore * sc.scoreMultiplier);
        sc.destructionScore += score;
        

        info.AddInfo("Scratched traffic  +" + score.ToString() + (sc.isStreakSpeed ? "  +x" + scoreMultiplierIncrease.ToString() : ""));
        Debug.Log(trafficDs.gameObject.name + " Scratched traffic  +" + score.ToString() + "  +x" + scoreMultiplierIncrease.ToString());
    }

    public void DestroyObstacle(ObstacleDestroyer obDs) {
        Scorer sc = GetComponent<Scorer>();
        
        float scoreMultiplierIncrease = obDs.scoreMultiplierIncrease;
        sc.BaseScoreMultiplier += scoreMultiplierIncrease;
        sc.UpdateScoreMultiplier();

        // Obstacle scores truncate instead of rounding up: 50 at 1.25 gives 62.
        int score = (int) (obDs.scoreForDestroy * sc.scoreMultiplier);
        sc.destructionScore += score;

        info.AddInfo("Destroyed obstacle  +" + score.ToString() + (sc.isStreakSpeed ? "  +x" + scoreMultiplierIncrease.ToString() : ""));
        Debug.Log(obDs.gameObject.name + " Destroyed obstacle  +" + score.ToString() + "  +x" + scoreMultiplierIncrease.ToString());
    }

    void DisablePlayer() {
        GetComponent<PlayerMovement>().enabled = false;
        // Expects child objects named Car and CameraPosition, each with a Tilter component.
        transform.Find("Car").GetComponent<Tilter>().enabled = false;
        transform.Find("CameraPosition").GetComponent<Tilter>().enabled = false;
    }

    void UnDisablePlayer() {
        GetComponent<PlayerMovement>().enabled = true;
        transform.Find("Car").GetComponent<Tilter>().enabled = true;
        transform.Find("CameraPosition").GetComponent<Tilter>().enabled = true;
    }

    void GameOverMenu() {
        GameObject.FindGameObjectWithTag("Info").GetComponent<InfoBoard>().RemoveAll();
        GetComponent<PlayerMovement>().pauseSound = true;
        GetComponent<EngineSound>().pause = true;
        GetComponent<EngineSound>().PauseSound();
        gameOverSound.Play();
        // With timeScale at zero, physics and Invoke calls that run on scaled time stop.
        Time.timeScale = 0f;

        Scorer sc = gameObject.GetComponent<Scorer>();
        gameOverScoreText.text = "Score: " + sc.GetScore().ToString();
        gameOverEarnedText.text = "Earned: $" + (sc.GetScore() / 10).ToString();

        sc.enabled = false;

        // Making the body kinematic stops physics from moving the car further.
        rb.isKinematic = true;

        gameOverMenu.SetActive(true);
    }

    void UpdateDurabilitymeter() {
        if (Durabilitymeter == null) {
            Debug.LogWarning("Durabilitymeter is not assigned!");
            return;
        }

        // The ratio is 1 at full durability and 0 when broken. The target angle runs from 0 to
        // -100 as durability rises, so half durability aims at -50 degrees.
        float normalizedDurability = (durability + 0f ) / (startDurability + 0f);

        float zRotation = Mathf.Lerp(0f, -100f, normalizedDurability);

        Quaternion targetRotation = initialDurabilitymeter * Quaternion.Euler(0f, 0f, zRotation);

        // The needle eases toward the target each frame instead of snapping to it.
        Durabilitymeter.localRotation = Quaternion.Lerp(Durabilitymeter.localRotation, targetRotation, Time.deltaTime * 10f);
    }

    void UpdateUI() {
        durabilityText.text = durability.ToString();
        // The bar fill eases toward the durability ratio the same way the needle does.
        float fillAmount = (durability + 0f) / (startDurability + 0f);
        durabilityBar.GetComponent<Image>().fillAmount = Mathf.Lerp(durabilityBar.GetComponent<Image>().fillAmount, fillAmount, Time.deltaTime * 10f);
    }

    void UpdateParticles() {
        float fillAmount = (durability + 0f) / (startDurability + 0f);
        // Heavy smoke plays at or below 10% durability and light smoke up to 30%. Above that
        // neither plays, and the two never play together.
        if (fillAmount <= 0.1) {
            if (! smoke2.isPlaying) {
                smoke2.Play();
            }
            if (smoke1.isPlaying) {
                smoke1.Stop();
            }
        } else if (fillAmount <= 0.3) {
            if (! smoke1.isPlaying) {
                smoke1.Play();
            }
            if (smoke2.isPlaying) {
                smoke2.Stop();
            }
        } else {
            if (smoke1.isPlaying) {
                smoke1.Stop();
            }
            if (smoke2.isPlaying) {
                smoke2.Stop();
            }
        }
    }

    public void dealDamage(int damage) {
        
        // minDamage is subtracted first: 30 incoming with minDamage 5 deals 25. Anything below
        // minDamage is ignored, and exactly minDamage deals zero but still plays the light impact.
        damage -= minDamage;

        if (damage < 0) { return; }

        durability -= damage;

        // The sound thresholds apply to the reduced damage: above 50 plays the heavy sound, above
        // 10 the medium one, and anything else the light one.
        if (damage > 50) {
            impact1.Play();
            return;
        }
        if (damage > 10) {
            impact2.Play();
            return;
        }
        impact3.Play();
    }

    public void CollectibleRepair() {
        // Adds a fixed share of the starting value, truncated and capped at full: a start of 100
        // at 0.2 adds 20.
        durability += (int) (startDurability * collectibleRepairPercent);
        if (durability > startDurability) {
            durability = startDurability;
        }
    }

    public void SetDurability(int dur) {
        // Setting both values together resets every ratio to 1.
        durability = dur;
        startDurability = dur;
    }
}
