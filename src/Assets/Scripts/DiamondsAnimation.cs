/*
 * Plays the attached particle system with an emission rate scaled by a size factor.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class DiamondsAnimation : MonoBehaviour
{
    [SerializeField]
    protected int maxEmissionRate;

    public void Show(float size)
    {
        // For example, max 10 and size 0.34 give 3.4 + 0.5, which truncates to 3, so the emitted
        // rate is 4.
        var emissionRate =(int) (maxEmissionRate * size + 0.5f);

        particleSystem.emissionRate = emissionRate+1;
        particleSystem.Play(true);
    }
}
