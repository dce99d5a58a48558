/*
 * Draws lines with immediate-mode GL after this camera renders. Each pair of transforms in AllLine
 * becomes a green segment. Each point list in CLines becomes a cyan polyline whose screen-space
 * points are mapped into world space through the camera.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DrawLine : MonoBehaviour
{
    public int numberOfPoints = 2;
    public Material lineMaterial;
    public int lineWidth = 1;
    public bool drawLines = true;
    public Dictionary<int, Vector3[]> allLine = new Dictionary<int, Vector3[]>();
    /// <summary>
    /// Each value's from and to transforms are read every frame.
    /// </summary>
    public Dictionary<int, Node> AllLine = new Dictionary<int, Node>();
    public class Node
    {
        public Transform from;
        public Transform to;
    }
    /// <summary>
    /// Points are screen positions in pixels, converted to world space at draw time.
    /// </summary>
    public List<List<Vector2>> CLines = new List<List<Vector2>>();
    private Camera cam;
    private Camera uiCamera;
    void Awake()
    {
        // HideAndDontSave keeps the material out of the hierarchy and out of scene saving;
        // OnApplicationQuit destroys it explicitly.
        lineMaterial.hideFlags = HideFlags.HideAndDontSave;
        lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        cam = GetComponent<Camera>();
    }
    void Start()
    {
        allLine[1] = new[] { Vector3.zero, Vector3.one * 2000};
        allLine[2] = new[] { Vector3.zero, new Vector3(100,200,0)};
    }
    void OnPostRender()
    {
        lineMaterial.SetPass(0);
        foreach (var info in AllLine.Values)
        {
            GL.Begin(GL.LINES);
            GL.Color(Color.green);
            GL.Vertex(info.from.position);
            GL.Vertex(info.to.position);
            GL.End();
        }
        foreach (var line in CLines)
        {
            var n = line.Count;
            if (n > 0)
            {
                for (int i = 0; i < n - 1; i++)
                {
                    GL.Begin(GL.LINES);
                    GL.Color(Color.cyan);
                    var from = MouseToWorld(line[i]);
                    var to = MouseToWorld(line[i + 1]);
                    GL.Vertex(from);
                    GL.Vertex(to);
                    GL.End();
                }
                // A single point, or a list whose first and last points differ, gets a rubber-band
                // segment to the mouse; a list ending where it began counts as closed.
                if (line[0] != line[n - 1] || n==1)
                {
                    GL.Begin(GL.LINES);
                    GL.Color(Color.cyan);
                    var from = MouseToWorld(line[n - 1]);
                    var to = MouseToWorld(Input.mousePosition);
                    GL.Vertex(from);
                    GL.Vertex(to);
                    GL.End();
                }
            }
        }
    }
    /// <summary>
    /// Maps pixels to clamped viewport 0..1, e.g. (960, 540) on 1920x1080 gives (0.5, 0.5); z
    /// passes through as distance from the camera, so CLines points get z 0.
    /// </summary>
    public Vector3 MouseToWorld(Vector3 pos)
    {
        pos.x = Mathf.Clamp01(pos.x / Screen.width);
        pos.y = Mathf.Clamp01(pos.y / Screen.height);
        if (uiCamera == null)
        {
            uiCamera = cam;
        }
        var result = uiCamera.ViewportToWorldPoint(pos);
        return result;

    }
    void OnApplicationQuit()
    {
        DestroyImmediate(lineMaterial);
    }
}
