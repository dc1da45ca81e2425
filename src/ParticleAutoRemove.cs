/*
 * Each frame it checks the ParticleSystem on this object, ignoring its children, and destroys the
 * GameObject once no particles are alive. With no ParticleSystem it never destroys anything.
 */
using UnityEngine;

public sealed class ParticleAutoRemove : MonoBehaviour
{
    private ParticleSystem particle;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if(particle && particle.IsAlive(false) == false)
        {
            Destroy(gameObject);
        }
    }
}
