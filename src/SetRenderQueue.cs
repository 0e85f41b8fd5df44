/*
 * On Awake, copies render queue values from m_queues onto the renderer's materials, matched by
 * index.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3020};

    protected void Awake()
    {
        Material[] materials = GetComponent<Renderer>().materials;
        // Pairs values up to the shorter of the two arrays. With the default single 3020, only the
        // first material changes and the others keep their queues.
        for(int i = 0; i < materials.Length && i < m_queues.Length; ++i)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
