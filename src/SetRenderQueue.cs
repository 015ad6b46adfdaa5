/*
 * On Awake, gives each material the render queue from the matching m_queues entry; surplus entries
 * on either side are left alone.
 */
using UnityEngine;
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
	[SerializeField]
	protected int[] m_queues = new int[]{3000};
	protected void Awake () {
		Material[] materials = renderer.materials; // gets a copy of the materials array
		
		for(int i = 0 ; i < materials.Length && i < m_queues.Length; i++) {
			materials[i].renderQueue = m_queues[i];
		}
	}
}
