/*
 * Builds a flat regular polygon mesh as a triangle fan around a centre vertex. Each rim vertex can
 * then be pulled toward the centre by a value from 0 to 1. CreateMesh must run first, because
 * SetSectionValue uses its vertex array, mesh and angle step. SetList then draws segments between
 * the adjusted points on LineRenderers under root.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolyPlane : MonoBehaviour {

	private float deltaDegree;
	private Mesh m_Mesh;
	private Vector3[] m_Vertices;
	private int[] m_Indices;
	private Vector3[] m_Normals;
	private Vector2[] m_UVs;
	public int m_Ncount = 3;
	public float m_Radius = 1.9f;
    private List<Vector2> vs = new List<Vector2>();
    public Transform root;

	void Awake ()
	{
		GetComponent<Renderer>().sortingOrder = 1;
	}

	public Mesh GetMesh() {
		return m_Mesh;
	}

	/// <summary>
	/// Rim vertices 0..count-1 sit on a circle of the given radius, starting at angle 0 and
	/// stepping 2π/count. The extra vertex at index count stays at the origin as the fan centre. A
	/// count below 3 logs an error and changes nothing.
	/// </summary>
	public void CreateMesh(int count,float radius, Color color) {

		if( count < 3 ) {
			Debug.LogError ("Count Error!");
			return;
		}

		m_Ncount = count;
        m_Radius = radius;

	  	deltaDegree = (Mathf.PI * 2) / m_Ncount;


		float Degree = 0.0f;
		
		m_Vertices = new Vector3[m_Ncount+1];
		m_Indices = new int[m_Ncount*3];
		m_Normals = new Vector3[m_Ncount+1];

		m_UVs = new Vector2[m_Ncount+1];

		m_Vertices[m_Ncount - 1].x = 0;
		m_Vertices[m_Ncount - 1].y = 0;
		m_Vertices[m_Ncount - 1].z = 0;
		for( int i = 0; i < m_Ncount; i++) {
			m_Vertices[i].x = m_Radius * (Mathf.Cos(Degree));
			m_Vertices[i].y = m_Radius * (Mathf.Sin(Degree));
			m_Vertices[i].z = 0;

			Degree += deltaDegree;
		}

		int j = 0;
		// Each triangle is (rim j, centre, next rim); e.g. count 3 gives 0,3,1, 1,3,2, 2,3,0, with
		// the modulo closing the fan back to vertex 0.
		for(int i = 0; i < m_Ncount * 3; i = i + 3) {
			m_Indices[i + 0] = j;
			m_Indices[i + 1] = m_Ncount;
			j = (j + 1) % m_Ncount;
			m_Indices[i + 2] = j;
		}

		for(int i = 0; i < m_Ncount + 1; i++) {
			m_Normals[i].x = 1;
			m_Normals[i].y = 1;
			m_Normals[i].z = 1;
			// UVs are set only for indices 0–8, walking the unit square's border with index 8 at
			// its middle; with count 8 the centre gets (0.5, 0.5), while indices above 8 keep (0,
			// 0).
			if(i == 0)
				m_UVs[i] = new Vector2(0, 0);
			if(i == 1)
				m_UVs[i] = new Vector2(0, 0.5f);
			if(i == 2)
				m_UVs[i] = new Vector2(0, 1);
			if(i == 3)
				m_UVs[i] = new Vector2(0.5f, 1);
			if(i == 4)
				m_UVs[i] = new Vector2(1, 1);
			if(i == 5)
				m_UVs[i] = new Vector2(1, 0.5f);
			if(i == 6)
				m_UVs[i] = new Vector2(1, 0);
			if(i == 7)
				m_UVs[i] = new Vector2(0.5f, 0);
			if(i == 8)
				m_UVs[i] = new Vector2(0.5f, 0.5f);
		}

		m_Mesh = new Mesh();
		m_Mesh.vertices = m_Vertices;
		m_Mesh.triangles = m_Indices;
		m_Mesh.normals = m_Normals;
		m_Mesh.uv = m_UVs;

		GetComponent<MeshFilter>().mesh = m_Mesh;
	}

	/// <summary>
	/// Places rim vertex index at value×radius along its angle, after clamping value to [0, 1];
	/// e.g. radius 1.9, value 0.5, index 0 gives (0.95, 0). vs only grows by appending, so the
	/// first call for each index must come in order from 0.
	/// </summary>
	public void SetSectionValue(int index, float value) {
		value = Mathf.Clamp01(value);

        float Degree = (float)index * deltaDegree;
        if ( vs.Count > index)
        {
            vs[index] = new Vector2(m_Radius * value * (Mathf.Cos(Degree)), m_Radius * value * (Mathf.Sin(Degree)));
        }
        else
        {
            vs.Add(new Vector2(m_Radius * value * (Mathf.Cos(Degree)), m_Radius * value * (Mathf.Sin(Degree))));
        }
		m_Vertices[index] = vs[index];

		m_Mesh.vertices = m_Vertices;

		GetComponent<MeshFilter>().mesh = m_Mesh;
	}

    /// <summary>
    /// For each stored point, LineRenderer child i of root joins point i to the next, wrapping to
    /// 0. Points are rotated −22.5° about Z, divided by 5.6, added to this object's position and
    /// shifted −0.5 on Z. root needs at least vs.Count such children.
    /// </summary>
    public void SetList()
    {
        LineRenderer l = null;
        Quaternion q = Quaternion.Euler(0f, 0f, -22.5f);
        for (var i = 0; i < vs.Count; i++)
        {
            var nv1 = q * (Vector3)vs[i];
            var nv2 = q * (Vector3)vs[(i+1)%vs.Count];
            l = root.GetChild(i).GetComponent <LineRenderer>();
            l.SetPosition(0, this.transform.position + nv1 / 5.6f + new Vector3(0, 0, -0.5f));
            l.SetPosition(1, this.transform.position + nv2 / 5.6f + new Vector3(0, 0, -0.5f));

        }
    }
}
