// Stand-in for DigitalRuby.LightningBolt, a renderer: a plain holder of its two end objects.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public GameObject StartObject;
        public GameObject EndObject;
    }
}
