/*
 * Forces the render queue of this object's shared material to a set value in both edit mode and
 * play mode. Changing the shared material affects every renderer that uses it.
 */
using UnityEngine;

public enum RenderQueueMax
{
    Geometry = 2500,
    AlphaTest = 2450,
    Transparent = 3000,
    Overlay = 4000
}
[ExecuteInEditMode]
public class UIFixRenderQueue : MonoBehaviour
{
    /// <summary>
    /// The default of 3010 draws after Unity's standard transparent queue of 3000.
    /// </summary>
    public int renderQueue = (int)RenderQueueMax.Transparent + 10;

    public bool runOnlyOnce = false;

    void Start () {
        Update();
    }
	
	void Update () {

        if (this.renderer != null && this.renderer.sharedMaterial != null)
        {
            this.renderer.sharedMaterial.renderQueue = this.renderQueue;
        }

        // In edit mode the component stays enabled even with runOnlyOnce set.
        if (runOnlyOnce && Application.isPlaying)
        {
            this.enabled = false;
        }
    }
}
