/*
 * On entering a trigger tagged Collectible, plays the sound and calls Collect if the object has an
 * OnCollect component, then destroys the object either way.
 */
using UnityEngine;

public class Collector : MonoBehaviour
{
    [SerializeField] private AudioSource sound;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Collectible"))
        {
            OnCollect collectible = other.gameObject.GetComponent<OnCollect>();
            if (collectible != null)
            {
                sound.Play();
                collectible.Collect();
            }
            Destroy(other.gameObject);
        }
    }
}
