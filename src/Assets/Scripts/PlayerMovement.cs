/*
 * Drives the car from raw Horizontal and Vertical input in FixedUpdate, and updates the speed and
 * gear text, dashboard needles and braking sound in Update. Speed in km/h and RPM come from
 * forward velocity and the current gear ratio. Gears shift up near maxRPM and down when the lower
 * gear would stay well under it. Each shift puts the car in neutral for NeutralDuration, which
 * cuts acceleration, and blocks further shifts, including into or out of reverse, for
 * ShiftCooldown. EngineSound reads the RPM and accelerating fields, and PlayerLife toggles
 * pauseSound and enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI speedText;
    [SerializeField]
    TextMeshProUGUI gearText;
    [SerializeField]
    AudioSource brakingSound;
    [SerializeField]
    AudioSource gearshiftSound;
    public float Power;

    public float brakingPower;

    public float handling;
    [SerializeField]
    float handlingAcceleration;
    [SerializeField]
    float handlingDrag;

    [SerializeField]
    float[] gearRatios = {1, 2, 3, 4};
    [SerializeField]
    float reverseGear = 1.0f;
    [SerializeField]
    int maxRPM = 7000, minRPM = 1000;

    [SerializeField]
    float NeutralDuration = 0.5f;
    [SerializeField]
    float ShiftCooldown = 1.0f;
    [SerializeField]
    float UpdateSpeedCooldown = 0.5f;

    bool canShift = true;

    bool updateSpeedUI = true;

    [SerializeField]
    float accelerationDrag = 0.5f;
    [SerializeField]
    float normalDrag = 0.2f;

    [SerializeField]
    Transform Speedometer;
    Quaternion initialSpeedometer;
    [SerializeField]
    Transform RPMmeter;
    Quaternion initialRPMmeter;

    float powerBoost = 0;

    [SerializeField]
    float collectibleBoostAmount = 0.2f;
    [SerializeField]
    float collectibleBoostDuration = 10f;

    public float speed;
    public bool neutral;
    public bool braking;
    public bool reverse;
    public bool accelerating;
    int gear = 0;
    public float RPM;
    public bool pauseSound;

    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;
        speedText.text = "0";
        initialSpeedometer = Speedometer.localRotation;
        initialRPMmeter = RPMmeter.localRotation;
        RPM = 0f;
    }

    void Update()
    {
        UpdateUI();
        UpdateDashboard();
        BrakingSound();
    }

    private void FixedUpdate() 
    {
        // Converts m/s to km/h using only the forward axis, so sideways motion adds no speed.
        speed = Mathf.Abs(rb.velocity.z) * 3.6f;
        if (!reverse) {
            // A higher ratio gives lower RPM at the same speed: 100 km/h at ratio 20 gives
            // 100/20*1000+1000 = 6000.
            RPM = speed / (gearRatios[gear]) * 1000 + minRPM;
        } else {
            RPM = speed / (reverseGear) * 1000 + minRPM;
        }
        

        HorizontalInput();
        ReverseCheck();
        Acceleration();
        UpdateGear();
    }

    void HorizontalInput() {
        float horizontal = Input.GetAxisRaw("Horizontal");
        if (horizontal != 0) {
            // The sideways push scales with forward speed, capped at 100, so steering has no
            // effect when the car is stopped. VelocityChange ignores mass.
            rb.AddForce(
                new Vector3(horizontal * Mathf.Clamp(Mathf.Abs(rb.velocity.z), 0, 100) * 1f * handling * handlingAcceleration * Time.fixedDeltaTime,
                0,
                0),
                ForceMode.VelocityChange
                );
        } else if (Mathf.Abs(rb.velocity.x) > 0.1f) {
            // With no input, sideways drift shrinks by a fixed step each physics tick until it
            // drops under 0.1.
            rb.AddForce(
                new Vector3(handlingDrag * -Mathf.Sign(rb.velocity.x) * 100f * Time.fixedDeltaTime, 0, 0),
                ForceMode.VelocityChange
                );
        }

        // handling also serves as the maximum sideways speed.
        if (Mathf.Abs(rb.velocity.x) > handling) {
            rb.velocity = new Vector3(Mathf.Sign(rb.velocity.x) * handling, rb.velocity.y, rb.velocity.z);
        }
    }

    void ReverseCheck() {
        float vertical = Input.GetAxisRaw("Vertical");
        // Reverse engages only when the car is nearly stopped or rolling back, back is pressed and
        // no shift cooldown is active. The 0.1 margins let either switch happen around zero speed.
        if (rb.velocity.z < 0.1f && vertical < 0 && canShift && !reverse) {
            reverse = true;
            GearChange();
            Debug.Log("Reverse");
        } else if  (rb.velocity.z > -0.1f && vertical > 0 && canShift && reverse) {
            reverse = false;
            GearChange();
            Debug.Log("No Reverse");
        }
    }

    void Acceleration() {
        

        float vertical = Input.GetAxisRaw("Vertical");
        accelerating = false;
        braking = false;
        if (vertical != 0) {
            
            if (!neutral) {
                rb.drag = accelerationDrag;
            } else {
                rb.drag = normalDrag;
            }
            
            // Input against the direction of motion brakes, and braking works in neutral too.
            if (rb.velocity.z > 0 && vertical < 0 || rb.velocity.z < 0 && vertical > 0) {
                braking = true;
                float acc = vertical * brakingPower * 10f * Time.fixedDeltaTime;
                rb.AddForce(new Vector3(0, 0,acc), ForceMode.VelocityChange);
            } else if (!neutral && RPM <= maxRPM && ( 
                vertical > 0 && !reverse || vertical < 0 && reverse && !neutral && RPM <= maxRPM)) {
                // Acceleration needs a gear engaged, RPM at or below maxRPM, and input in the
                // direction that matches the reverse state. A boost of 0.2 gives 1.2x Power.
                accelerating = true;
                float acc = vertical * (Power + Power*powerBoost) * 10f * Time.fixedDeltaTime;
                rb.AddForce(new Vector3(0,0,acc), ForceMode.VelocityChange);
            }
        } else {
            rb.drag = normalDrag;
        }

    }

    void UpdateGear() {
        // There is no automatic shifting in reverse or during the cooldown.
        if (!canShift || reverse) {return;}

        // Upshift happens 100 below maxRPM. Downshift happens only if the lower gear would run at
        // or below maxRPM-500 at this speed, and that gap keeps the gearbox from shifting straight
        // back up.
        if (gear < gearRatios.Length - 1 && RPM >= maxRPM - 100) {
            gear += 1;
            GearChange();
        } else
        if (gear > 0 && speed / (gearRatios[gear - 1]) * 1000 + minRPM <= maxRPM - 500) {
            gear -= 1;
            GearChange();
        }
    }

    void GearChange() {
        gearshiftSound.Play();
        neutral = true;
        // The neutral window and the shift lockout run on separate timers, so they can differ in
        // length.
        Invoke("ResetNeutral", NeutralDuration);
        canShift = false;
        Invoke("ResetShift", ShiftCooldown);
    }

    void ResetNeutral() {
        neutral = false;
    }

    void ResetShift() {
        canShift = true;
    }

    void UpdateUI() {
        string gear_string = "";
        // The gear shows 1-based; neutral overrides reverse, and reverse overrides the gear
        // number.
        gear_string += (gear + 1).ToString();
        if (reverse) {
            gear_string = "R";
        }
        if (neutral) {
            gear_string = "N";
        }
        gearText.text = gear_string;

        // The speed text refreshes at most once per UpdateSpeedCooldown, while the gear text
        // updates every frame.
        if (!updateSpeedUI) {return;}

        speedText.text = ((int)speed).ToString();

        updateSpeedUI = false;
        Invoke("ResetUpdateSpeed", UpdateSpeedCooldown);
    }

    void UpdateDashboard() {
        // Needle angles are in degrees: speed divided by 1% of Power, and RPM/30, so 6000 RPM
        // turns the needle 200 degrees.
        float speedometer = speed / (Power * 0.01f);
        float rpmmeter = RPM / 30f;

        Quaternion targetRotation = initialSpeedometer * Quaternion.Euler(0, 0, -speedometer);
        Speedometer.localRotation = Quaternion.Lerp(Speedometer.localRotation, targetRotation, Time.deltaTime * 40f);

        targetRotation = initialRPMmeter * Quaternion.Euler(0, 0, -rpmmeter);
        RPMmeter.localRotation = Quaternion.Lerp(RPMmeter.localRotation, targetRotation, Time.deltaTime * 10f);
    }

    void ResetUpdateSpeed() {
        updateSpeedUI = true;
    }

    void BrakingSound() {
        if (pauseSound) {
            // The sound is paused rather than stopped while pauseSound is set.
            if (brakingSound.isPlaying) { brakingSound.Pause(); }
        } else 
        if (braking && speed > 5f) {
            if (!brakingSound.isPlaying) {
                brakingSound.Play();
            }
        } else if (brakingSound.isPlaying) {
            brakingSound.Stop();
        }
    }

    public void CollectiblePowerBoost() {
        powerBoost = collectibleBoostAmount;
        // Collecting again restarts the full boost duration; boosts don't stack.
        CancelInvoke("ResetBoost");
        Invoke("ResetBoost", collectibleBoostDuration);
    }

    void ResetBoost() {
        powerBoost = 0;
    }

    public void SetPower(float power) {
        Power = power;

        for (int i = 0; i < gearRatios.Length; i++) {
            // Multiplies the current ratios in place, so each call scales them again: two calls
            // with 200 give 4x the inspector values.
            gearRatios[i] *= Power / 100f;
        }
    }
}
