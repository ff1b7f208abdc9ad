/*
 * Pools 50 child cubes for a short burst effect. Start creates them, hides them and gives each a
 * random size. playEffect recentres and shows them, pushes each one mostly upward with a random
 * force and spin, and hides them again after one second. setColor tints every cube's own material
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorbeVan
{
    public class CubePhysicsBurstEffect : MonoBehaviour
    {
        public static CubePhysicsBurstEffect Instance;
        public GameObject cubePrefab;
        [SerializeField]
        private List<GameObject> cubes;
        int cubesCount = 50;
        public float minScale = 0.05f;
        public float maxScale = 0.2f;
        public float minForce = 1f;
        public float maxForce = 30f;

        void Start()
        {
            Instance = this;
            createCubes();
            setCubeState(false);
            setRandomScale();
        }

        /// <summary>
        /// OnEnable can run before Start on the first enable, when the list is still empty. The
        /// loop then does nothing.
        /// </summary>
        void OnEnable()
        {
            setCubeState(false);
        }

        void OnDisable()
        {
            setCubeState(false);
            CancelInvoke();
        }

        void createCubes()
        {
            for (int i = 0; i < cubesCount; i++)
            {
                GameObject cube = Instantiate(cubePrefab, transform.position, transform.rotation);
                cube.transform.parent = transform;
                // This spawn offset is overwritten by resetPositionAndRotation before every burst.
                cube.transform.localPosition = Vector3.up;
                cubes.Add(cube);
            }
        }

        void setRandomScale()
        {
            foreach (GameObject cube in cubes)
            {
                cube.transform.localScale = Random.Range(minScale, maxScale) * Vector3.one;
            }
        }

        public void setColor(Color color)
        {
            foreach (GameObject cube in cubes)
            {
                cube.GetComponent<MeshRenderer>().material.color = color;
            }
        }

        void resetPositionAndRotation()
        {
            foreach (GameObject cube in cubes)
            {
                cube.transform.localPosition = Vector3.zero;
                cube.transform.localRotation = Quaternion.identity;
            }
        }

        void pushInRandomDirection(bool withTrail)
        {
            foreach (GameObject cube in cubes)
            {
                float force = Random.Range(minForce, maxForce);
                Rigidbody body = cube.GetComponent<Rigidbody>();
                // Sideways parts stay within ±0.5 while the upward part is 0.8–1.5, so the cubes
                // fan out upward.
                Vector3 direction = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(0.8f, 1.5f), Random.Range(-0.5f, 0.5f));
                body.AddForce(direction * force);
                // This int Random.Range returns 100–199.
                body.angularVelocity = new Vector3(0, Random.Range(100, 200), 0);
                cube.GetComponent<TrailRenderer>().enabled = withTrail;
            }
        }

        public void playEffect(bool withTrail)
        {
            // Cancelling first stops a pending disableEffect from an earlier burst hiding this one
            // early.
            CancelInvoke();
            resetPositionAndRotation();
            setCubeState(true);
            pushInRandomDirection(withTrail);
            Invoke("disableEffect", 1f);
        }

        void disableEffect()
        {
            setCubeState(false);
        }

        void setCubeState(bool state)
        {
            foreach (GameObject cube in cubes)
            {
                cube.SetActive(state);
            }
        }
    }
}
