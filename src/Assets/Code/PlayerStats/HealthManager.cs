/*
 * Changes player health over time and on contact, and shows it as four bar objects. A
 * System.Timers timer ticks each second and only counts ticks. Update spends those ticks on the
 * main thread: each one heals in a safe zone or deals 1 damage outside it, and is skipped while
 * UIManager reports a pause. Trigger tags toggle the safe-zone flag, add sphere health capped at
 * 100, or start a fast drain. Update then turns the Linea objects on or off by health band.
 */
using System.Collections;
using System.Timers;
using UnityEngine;

public class HealthManager : MonoBehaviour
{
    public AudioManager audioManager;

    public UIManager UIManager;

    public float HealthGaindFromSphere = 15f;

    private bool _isPlayerInSafeZone;

    private Health _health;

    private Timer _timer;
    private int _ticks;

    public GameObject Linea1;
    public GameObject Linea2;
    public GameObject Linea3;
    public GameObject Linea4;

    // Start is called before the first frame update
    void Start()
    {
        _health = GetComponent<Health>();
        // The interval is in milliseconds. The timer runs on real time, so ticks keep arriving
        // whatever Time.timeScale is.
        _timer = new Timer(1000);
        // The timer ticks on a pool thread: it only counts, and Update handles each tick on the main thread.
        _timer.Elapsed += (source, e) => System.Threading.Interlocked.Increment(ref _ticks);
        _timer.AutoReset = true;
        _timer.Enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Ticks that piled up between frames all apply here: three pending ticks make three
        // HandleHealth calls.
        while (_ticks > 0)
        {
            System.Threading.Interlocked.Decrement(ref _ticks);
            HandleHealth(this, null);
        }

        // Bands: at 60, Linea2 to Linea4 are on; at 30, Linea3 and Linea4; at 10, only Linea4; at
        // 0 or less, none; above 75, all four.
        if (_health.CurrentHealth <= 75 && _health.CurrentHealth > 50)
        {
            Linea1.SetActive(false);
            if (!Linea2.activeSelf)
            {
                Linea2.SetActive(true);
            }

            if (!Linea3.activeSelf)
            {
                Linea3.SetActive(true);
            }

            if (!Linea4.activeSelf)
            {
                Linea4.SetActive(true);
            }
        }
        else if (_health.CurrentHealth <= 50 && _health.CurrentHealth > 25)
        {
            Linea1.SetActive(false);
            Linea2.SetActive(false);
            if (!Linea3.activeSelf)
            {
                Linea3.SetActive(true);
            }

            if (!Linea4.activeSelf)
            {
                Linea4.SetActive(true);
            }
        }
        else if (_health.CurrentHealth <= 25 && _health.CurrentHealth > 0)
        {
            Linea1.SetActive(false);
            Linea2.SetActive(false);
            Linea3.SetActive(false);
            if (!Linea4.activeSelf)
            {
                Linea4.SetActive(true);
            }
        }
        else if (_health.CurrentHealth <= 0)
        {
            Linea1.SetActive(false);
            Linea2.SetActive(false);
            Linea3.SetActive(false);
            Linea4.SetActive(false);
        }
        else
        {
            Linea1.SetActive(true);
            Linea2.SetActive(true);
            Linea3.SetActive(true);
            Linea4.SetActive(true);
        }
    }

    /// <summary>
    /// The arguments are unused; Update calls this directly with null.
    /// </summary>
    private void HandleHealth(System.Object source, ElapsedEventArgs e)
    {
        if (!UIManager.gameIsPause)
        {
            if (_isPlayerInSafeZone)
            {
                _health.Heal();
            }
            else
            {
                _health.TakeDamage();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("SafeZone"))
        {
            _isPlayerInSafeZone = true;
        }

        else if (other.gameObject.tag.Equals("EnergySphere"))
        {
            audioManager.PlaySpherePickedup();
            // Health is added directly rather than through Health.Heal, so it also applies at 0
            // health: 0 becomes 15.
            var hp = _health.CurrentHealth + HealthGaindFromSphere;
            if (hp > 100)
            {
                hp = 100;
            }

            _health.CurrentHealth = hp;
        }
        else if (other.gameObject.tag.Equals("WaterInfect"))
        {
            StartCoroutine(DrainHealth());
        }
    }

    private IEnumerator DrainHealth()
    {
        // The step count is fixed from health on entry: at 40 health it makes 40 TakeDamage calls
        // about 0.02 s apart, each lowering health by 1 while it is above 0.
        float maxStep = _health.CurrentHealth;
        while (maxStep > 0)
        {
            _health.TakeDamage();
            yield return new WaitForSeconds(0.02f);
            maxStep--;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Equals("SafeZone"))
        {
            _isPlayerInSafeZone = false;
        }
    }

    void OnDestroy()
    {
        // Disposing stops the timer from ticking after this object is gone.
        _timer.Dispose();
    }
}
