/*
 * Fires this object's particle system again and again, each time at a random X tilt from -70 to
 * -116 degrees, with waits of 4 to 7 s between shots.
 */
using System.Collections;
using UnityEngine;

public class BigGunController : MonoBehaviour
{
    private ParticleSystem Particle;

    void Start()
    {
        Particle = transform.GetComponent<ParticleSystem>();
        // The first shot fires at once; the time argument is the wait that follows it.
        StartCoroutine(waitToShot(Random.Range(4f, 7f)));
    }

    IEnumerator waitToShot(float time)
    {
        transform.localEulerAngles = new Vector3(Random.Range(-70f, -116f), transform.localEulerAngles.y,
            transform.localEulerAngles.z);
        Particle.Play();
        yield return new WaitForSeconds(time);
        // Starts a new coroutine for the next shot.
        StartCoroutine(waitToShot(Random.Range(4f, 7f)));
    }
}
