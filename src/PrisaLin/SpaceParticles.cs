/*
 * Particle effect component that finds its ParticleSystem on Awake and subscribes to the ship
 * engine's SpeedChanged event; the handler has an empty body and changes nothing.
 */
using UnityEngine;

namespace PrisaLin
{
    public class SpaceParticles : MonoBehaviour
    {
        private const float BASE_SPEED = 10f;
        private const float COEFF_SPEED = 50f;

        private ParticleSystem _particleSystem;

        private IShipEngine _shipEngine;

		void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
		}

        /// <summary>
        /// Subscribes without any matching unsubscribe in this class.
        /// </summary>
        public void SetDependencies(IShipEngine shipEngine)
        {
            _shipEngine = shipEngine;
            _shipEngine.SpeedChanged += OnSpeedChanged;
        }

        void OnSpeedChanged(object sender, EventArgsGeneric<float, ShipSpeedIntervalData> e)
        {
        }
    }
}
