/*
 * Exposes the scene's spawn points; array order sets grid positions.
 */
using UnityEngine;

namespace Ralleria.Race
{
    public class RaceGrid : MonoBehaviour {

        [SerializeField]
        private GameObject[] spawnPoint;

        public GameObject[] SpawnPoint
        {
            get { return spawnPoint; }
        }

    }
}
