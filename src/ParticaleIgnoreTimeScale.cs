/*
 * Moves the attached ParticleSystem forward by real elapsed time each frame through Simulate, so
 * it keeps running when Time.timeScale is scaled or zero.
 */
using UnityEngine;

/// <summary>
/// 粒子程序，不受time scale影响
/// </summary>
public class ParticaleIgnoreTimeScale : MonoBehaviour
{
    double lastTime;

    ParticleSystem particle;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

	void	Start ()
    {
        lastTime = Time.realtimeSinceStartup;
    }
	
	void	Update ()
    {
        float timeTest = Time.realtimeSinceStartup - (float)lastTime;

        // The true includes child systems, and the false keeps the system from restarting on every
        // call.
        particle.Simulate(timeTest, true, false);

        lastTime = Time.realtimeSinceStartup;
    }
}
