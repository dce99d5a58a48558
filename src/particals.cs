/*
 * Writes renderQueue to the attached renderer's shared material every frame, in the editor too,
 * which affects every object using that material; with runOnlyOnce it disables itself after the
 * first play-mode Update.
 */
using UnityEngine;

[ExecuteInEditMode]
class particals : MonoBehaviour
{
    public bool runOnlyOnce;
    Renderer r;
    public int renderQueue = 30000;
    void Start()
    {
        r = GetComponent<Renderer>();
    }
    void Update()
    {
        if (r != null && r.sharedMaterial != null)
        {
            r.sharedMaterial.renderQueue = renderQueue;
        }
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
}
