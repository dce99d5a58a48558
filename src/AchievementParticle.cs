/*
 * At Awake, writes two fixed floats into the _MinY and _MaxY properties of the four particle
 * systems' materials.
 */
using UnityEngine;


public class AchievementParticle : MonoBehaviour {
    public ParticleSystem p1;
    public ParticleSystem p2;
    public ParticleSystem p3;
    public ParticleSystem p4;

    float miny;
    float maxy;

    public void Awake()
    {
        Set();
    }

    void Set()
    {
        miny = 999.3f;
        maxy = 1000.3f;
        SetD(p1);
        SetD(p2);
        SetD(p3);
        SetD(p4);
    }

    void SetD(ParticleSystem particleSystem)
    {
        // sharedMaterial edits the shared material, so every renderer using it sees these values.
        particleSystem.GetComponent<Renderer>().sharedMaterial.SetFloat("_MinY", miny);
        particleSystem.GetComponent<Renderer>().sharedMaterial.SetFloat("_MaxY", maxy);
    }

}
