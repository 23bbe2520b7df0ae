/*
 * Plays or stops every particle system in its serialized array together, and exposes its
 * transform, cached on first access.
 */
using UnityEngine;

public class LineFx : MonoBehaviour
{
    [SerializeField]
    protected ParticleSystem[] particles;

    private Transform cachedTransform;

    public Transform CachedTransform
    {
        get
        {
            // The transform is looked up once and reused on later accesses.
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    public void Show()
    {
        foreach (var particleSystem in particles)
        {
            particleSystem.Play();
        }
    }

    public void Hide()
    {
        foreach (var particleSystem in particles)
        {
            particleSystem.Stop();
        }
    }
}
