/*
 * Runs tutorial guidance: a tip bubble placed and mirrored around a given position, and mask
 * meshes shaped around rectangles to highlight. Each highlight clones the MASKITEM template, moves
 * the clone's mesh vertices onto a grid built from the rectangle through the vers table and
 * GetVal, and keeps the clone in hightList so CloseHighLight can destroy it. InitializeSPUI must
 * run before anything else, because it finds the tip widgets and the template and fills the vertex
 * table. GetUIVector uses the template's OUTLINE child to turn a world position into the mask's
 * local space.
 */
using System;
using System.Globalization;
using UnityEngine;

public class SPUI_Guidance : SPUI_Panel
{
    private UILabel LB_Tip;
    private UISprite SP_Tip;

    public SPUI_Panel.UIVoidDelegate showHeroOver;

    private Mesh mesh;
    private Transform pfb;
    /// <summary>
    /// Widest the tip label may grow. It is also the distance a mirrored label is moved back so it
    /// stays inside the bubble.
    /// </summary>
    private int maxLength = 0x14a;
    /// <summary>
    /// One slot for each rectangle of the latest ShowHighLightArea call, two in total.
    /// </summary>
    private Transform[] hightList = new Transform[2];
    /// <summary>
    /// Maps each row and column of a 4 by 4 grid of points to an index in the mask mesh's vertex
    /// array. As GetVal computes them, row 0 is the top and column 0 the left.
    /// </summary>
    private byte[,] vers = new byte[4, 4];
    /// <summary>
    /// Margin by which the outer grid points lie beyond the rectangle: outer rows sit this far out,
    /// half as far at the corners, and outer columns always sit half as far out.
    /// </summary>
    private float parm = 4f;
    public Transform TR_Tip { get; private set; }

    protected override void InitializeSPUI()
    {
        this.TR_Tip = base.transform.FindChild("Anchor_Center/TipPanel");
        this.SP_Tip = this.TR_Tip.FindChild("Tip/Tip/SP_BG").GetComponent<UISprite>();
        this.LB_Tip = this.TR_Tip.FindChild("Tip/Tip/SP_BG/Label").GetComponent<UILabel>();
        this.pfb = base.transform.FindChild("Anchor_Center/MASK/MASKITEM");
        this.InitMesh();
    }
    /// <summary>
    /// Sizes the label to the text, caps its width, makes the bubble fit around it, then mirrors
    /// the bubble by position. The bubble is 28 wider and 30 taller than the label.
    /// </summary>
    public void ShowTip(string str, Vector3 pos, bool showRadio = false, int tipDir = 0)
    {
		TR_Tip.GetComponent<BoxCollider> ().enabled = true;
        // ResizeFreely lets the label take the text's natural width. ResizeHeight then holds that
        // width, so once it is capped, long text wraps and grows in height instead.
        this.LB_Tip.overflowMethod = UILabel.Overflow.ResizeFreely;
        this.LB_Tip.text = str;
        this.LB_Tip.overflowMethod = UILabel.Overflow.ResizeHeight;
        if (this.LB_Tip.width > this.maxLength)
        {
            this.LB_Tip.width = this.maxLength;
        }
        this.SP_Tip.width = (int)this.LB_Tip.localSize.x + 0x1c;
        this.SP_Tip.height = (int)this.LB_Tip.localSize.y + 30;
        Transform child = this.TR_Tip.FindChild("Tip");
        child.transform.localPosition = pos;
        child.FindChild("Tip").localScale = Vector3.one;
        this.LB_Tip.transform.localScale = Vector3.one;
        this.LB_Tip.transform.localPosition = new Vector3(-11f, 16f, 0f);
        // Left of centre (x < 0), or when tipDir is 1, the bubble flips horizontally. The label
        // gets its own -1 scale to cancel the parent's flip so the text still reads normally, and
        // it is shifted by maxLength + 5.
        if ((pos.x < 0f) || (tipDir == 1))
        {
            child.FindChild("Tip").localScale = new Vector3(-1f, 1f, 1f);
            this.LB_Tip.transform.localScale = new Vector3(-1f, 1f, 1f);
            this.LB_Tip.transform.localPosition -= new Vector3((float)(this.maxLength + 5), 0f, 0f);
        }
        // Above y 170 the bubble flips vertically in the same way, and the label moves up by its
        // own height to stay inside it.
        if (pos.y > 170f)
        {
            child.FindChild("Tip").localScale = new Vector3(child.FindChild("Tip").localScale.x, -1f, 1f);
            this.LB_Tip.transform.localScale = new Vector3(this.LB_Tip.transform.localScale.x, -1f, 1f);
            this.LB_Tip.transform.localPosition += new Vector3(0f, this.LB_Tip.localSize.y, 0f);
        }
        this.TR_Tip.FindChild("SP").gameObject.SetActive(showRadio);
        this.TR_Tip.gameObject.SetActive(true);
    }

    public void CloseFR()
    {
        this.TR_Tip.gameObject.SetActive(false);
    }

    public void BlackFG()
    {
        this.pfb.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves the template's OUTLINE to the world position and reads its local position back, giving
    /// that point in the mask's local space; the outline is left at the new position.
    /// </summary>
    public Vector3 GetUIVector(Vector3 pos)
    {
        Transform child = this.pfb.transform.FindChild("OUTLINE");
        child.position = pos;
        return child.localPosition;

    }
    /// <summary>
    /// Rectangles are separated by '_' and each is written as x,y,width,height, where x and y are
    /// the centre. They are parsed with the invariant culture, so '.' is always the decimal mark;
    /// for example, "0,0,100,50_200,10,40,40" makes two highlights. Returns the first child of the
    /// last clone, or null for a null or empty string. The mask parent is shown in either case.
    /// </summary>
    public GameObject ShowHighLightArea(string str, bool show = false)
    {
        Transform transform = null;
        if (!string.IsNullOrEmpty(str))
        {
            string[] strArray = str.Split(new char[] { '_' });
            for (int i = 0; i < strArray.Length; i++)
            {
                string[] arr = strArray[i].Split(new char[] { ',' });
                Rect rect_inner = new Rect(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture), float.Parse(arr[3], CultureInfo.InvariantCulture));
                transform = (Transform)UnityEngine.Object.Instantiate(this.pfb);
                this.hightList[i] = transform;
                this.SetMeshVets(rect_inner, transform);
                transform.transform.FindChild("Fig").gameObject.SetActive(show);
            }
        }
        this.pfb.transform.parent.gameObject.SetActive(true);
        if (null == transform)
        {
            return null;
        }
        return transform.GetChild(0).gameObject;


    }

    /// <summary>
    /// Fills the grid-to-vertex table. It must match the vertex order of the MASKITEM mesh, because
    /// SetMeshVets writes vertices through these indices.
    /// </summary>
    private void InitMesh()
    {
        this.vers[0, 0] = 13;
        this.vers[0, 1] = 12;
        this.vers[0, 2] = 14;
        this.vers[0, 3] = 15;
        this.vers[1, 0] = 9;
        this.vers[1, 1] = 8;
        this.vers[1, 2] = 10;
        this.vers[1, 3] = 11;
        this.vers[2, 0] = 1;
        this.vers[2, 1] = 2;
        this.vers[2, 2] = 4;
        this.vers[2, 3] = 6;
        this.vers[3, 0] = 0;
        this.vers[3, 1] = 3;
        this.vers[3, 2] = 5;
        this.vers[3, 3] = 7;
    }
    private void SetMeshVets(Rect Inner, Transform trans)
    {
        // MeshFilter.mesh gives this clone its own copy of the mesh, so reshaping it leaves the
        // template unchanged.
        this.mesh = trans.GetComponent<MeshFilter>().mesh;
        trans.parent = this.pfb.parent;
        trans.localScale = Vector3.one;
        trans.localPosition = new Vector3(0f, 0f, -7f);
        Vector3[] vectorArray = this.mesh.vertices;
        for (byte i = 0; i < 4; i++)
        {
            for (byte j = 0; j < 4; j++)
            {
                vectorArray[this.vers[i, j]] = this.GetVal(i, j, Inner);
            }
        }
        this.mesh.vertices = vectorArray;
        // Bounds are recomputed so the moved vertices are not culled against the old bounds.
        this.mesh.RecalculateBounds();
        Transform transform2 = trans.FindChild("OUTLINE");
        Transform transform = trans.FindChild("Fig");
        transform2.localPosition = new Vector3(Inner.x, Inner.y, -7f);
        transform.localPosition = new Vector3(Inner.x + 30f, Inner.y - 40f, -7f);
        transform.localEulerAngles = new Vector3(0f, 0f, 25f);
        // The outline and its collider are 44 wider and 50 taller than the rectangle and centred
        // on it; Fig sits 30 right of and 40 below the centre, turned 25 degrees.
        transform2.GetComponent<UIWidget>().width = ((int)Inner.width) + 0x2c;
        transform2.GetComponent<UIWidget>().height = ((int)Inner.height) + 50;
        transform2.GetComponent<BoxCollider>().center = Vector3.zero;
        transform2.GetComponent<BoxCollider>().size = new Vector3(Inner.width + 44f, Inner.height + 50f, 0f);
        trans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Places grid point (i, j) relative to the rectangle's centre. Example with centre (0, 0),
    /// size 100 by 50 and parm 4: row 1 has y 25 and row 2 has y -25, while row 0 has y 29 in the
    /// middle columns and 27 in the corner columns. Column 0 has x -52 and column 3 has x 52.
    /// </summary>
    private Vector3 GetVal(byte i, byte j, Rect Inner)
    {
        float x = 0f;
        float y = 0f;
        switch (i)
        {
            case 0:
                if ((j == 0) || (j == 3))
                {
                    y = (Inner.y + (Inner.height / 2f)) + (this.parm / 2f);
                }
                else
                {
                    y = (Inner.y + (Inner.height / 2f)) + this.parm;
                }
                break;
            case 1:
                y = Inner.y + (Inner.height / 2f);
                break;
            case 2:
                y = Inner.y - (Inner.height / 2f);
                break;
            case 3:
                if ((j == 0) || (j == 3))
                {
                    y = (Inner.y - (Inner.height / 2f)) - (this.parm / 2f);
                }
                else
                {
                    y = (Inner.y - (Inner.height / 2f)) - this.parm;
                }
                break;
        }
        switch (j)
        {
            case 0:
                if ((j == 0) || (j == 3))
                {
                    x = (Inner.x - (Inner.width / 2f)) - (this.parm / 2f);
                }
                else
                {
                    x = (Inner.x - (Inner.width / 2f)) - this.parm;
                }
                break;
            case 1:
                x = Inner.x - (Inner.width / 2f);
                break;
            case 2:
                x = Inner.x + (Inner.width / 2f);
                break;
            case 3:
                if ((j == 0) || (j == 3))
                {
                    x = (Inner.x + (Inner.width / 2f)) + (this.parm / 2f);
                }
                else
                {
                    x = (Inner.x + (Inner.width / 2f)) + this.parm;
                }
                break;
        }
        return new Vector3(x, y, 0f);
    }
    /// <summary>
    /// Destroys every stored clone at once and hides the mask parent. The slots still refer to the
    /// destroyed objects, which Unity's null comparison treats as null on later calls.
    /// </summary>
    public void CloseHighLight()
    {
        for (int i = 0; i < this.hightList.Length; i++)
        {
            if (null != this.hightList[i])
            {
                UnityEngine.Object.DestroyImmediate(this.hightList[i].gameObject);
            }
        }
        this.pfb.parent.gameObject.SetActive(false);
    }
}
