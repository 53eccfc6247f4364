/*
 * Each frame, copies m_render_queue, 2000 unless changed, onto this object's material render
 * queue.
 */
using UnityEngine;

[System.Serializable]
public class RenderQueue : MonoBehaviour {
	
	public int m_render_queue ;
	
	public RenderQueue(){
		m_render_queue = 2000 ;
	}
	
	public virtual void Update(  ) {
           gameObject.renderer.material.renderQueue = m_render_queue;
        
    }
	
	public virtual void Main(){}
}
