/*
 * On wake, gives each material of this object's renderer the serialized render queue value at the
 * same index.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
    [SerializeField]
    protected int[] m_queues = new int[]{3000};

    protected void Awake() {
        Material[] materials = GetComponent<Renderer>().materials;
        // Stops at the shorter array, so with one queue value and three materials only the first
        // material changes.
        for ( int i = 0; i < materials.Length && i < m_queues.Length; ++i ) {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
