/*
 * Destroys its GameObject once every ParticleSystem under it has stopped, checking on each frame.
 */
using UnityEngine;
using System.Linq;

namespace component
{
    public class ParticleOnceBehaviour : MonoBehaviour
    {
        private ParticleSystem[] particleSystems;
        void Start()
        {
            particleSystems = GetComponentsInChildren<ParticleSystem>();
        }

        // Update is called once per frame
        void Update()
        {
            // All is true for an empty array, so with no systems the object is destroyed on its
            // first Update.
            if (particleSystems.All(ps => ps.isStopped))
            {
                Destroy(gameObject);
            }
        }
    }
}
