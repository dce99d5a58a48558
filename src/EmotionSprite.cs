/*
 * Maps one named atlas sprite onto a quad's texture coordinates and scales the quad to match, as
 * DropItemSprite does. The differences are a fixed u factor, 56 pixels per unit and a different
 * corner order.
 */
using UnityEngine;

public class EmotionSprite : MonoBehaviour
{

    // 图集源
    public UIAtlas atlas;

    // 当前使用的sprite名
    private string _spriteName = string.Empty;

    /// <summary>
    /// sprite的大小比例,默认1
    /// </summary>
    public float spriteSize = 1f;

    /// <summary>
    /// 1单位权重的宽像素值
    /// </summary>
    private float unitWidth = 56f;

    public string spriteName
    {
        set
        {
            _spriteName = value;
            UISpriteData s = atlas.GetSprite(_spriteName);
            float H = atlas.texture.height;

            // u is x*0.5/H, which equals x divided by the width only when the atlas is twice as
            // wide as it is tall.
            Vector2 uv1 = new Vector2(s.x *0.5f / H, (H - s.y - s.height) / H);
            Vector2 uv2 = new Vector2((s.x + s.width) * 0.5f / H, (H - s.y) / H);
            Vector2 uv3 = new Vector2((s.x + s.width) * 0.5f / H, (H - s.y - s.height) / H);
            Vector2 uv4 = new Vector2(s.x *0.5f / H, (H - s.y) / H);

            Vector2[] newUV = { uv3, uv2, uv4, uv1 };
            GetComponent<MeshFilter>().mesh.uv = newUV;
            float W = s.width / unitWidth;
            transform.localScale = new Vector3(W, s.height * W / s.width, 1) * spriteSize;
        }
    }
}
