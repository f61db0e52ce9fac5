/*
 * The instanced copies of a PlanarInstantiator's templates on its plane. For each spawn info it
 * keeps the instances put there (a world point each and its index in its list) and a mask of which
 * of them are shown; dudup hides or shows all of them at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlanarStream : MonoBehaviour
{
    [System.Serializable]
    public class SpawnInfo
    {
        public Transform template;
    }

    public class Instance
    {
        public Vector3 worldPoint;
        public int sourceIndex;
    }

    // The instances of one template; mask[j] is 0x01 while the j-th is shown, 0x00 while hidden.
    public class Instances : IEnumerable<Instance>
    {
        public List<Instance> items = new List<Instance>();
        public byte[] mask = new byte[0];

        public int count
        {
            get { return items.Count; }
        }

        public IEnumerator<Instance> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    // Hides and shows every instance of the stream for an instantiator's HidePlane and ShowPlane.
    public class Dudup
    {
        PlanarStream mStream;

        public Dudup(PlanarStream stream)
        {
            mStream = stream;
        }

        public void SetToHide(PlanarInstantiator instantiator)
        {
            SetAll(0x00);
        }

        public void SetToShow(PlanarInstantiator instantiator)
        {
            SetAll(0x01);
        }

        void SetAll(byte value)
        {
            foreach (var instances in mStream.instances ?? new Instances[0])
            {
                for (int j = 0; j < instances.mask.Length; ++j)
                {
                    instances.mask[j] = value;
                }
            }
        }
    }

    public SpawnInfo[] spawnInfo;
    public Instances[] instances;
    public Dudup dudup;

    void Awake()
    {
        dudup = new Dudup(this);
    }
}
