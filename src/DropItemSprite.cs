/*
 * Sets a quad's texture coordinates to one named sprite in an atlas, and sizes the object to that
 * sprite's pixel width and aspect ratio. All the work happens when spriteName is assigned.
 */
using UnityEngine;

public class DropItemSprite : MonoBehaviour
{
    // 图集源
    public UIAtlas atlas;

    // 当前使用的sprite名
    private string _spriteName = string.Empty;

    /// <summary>
    /// sprite的大小比例,默认0.8
    /// </summary>
    public float spriteSize = 0.8f;

    /// <summary>
    /// 1单位权重的宽像素值
    /// </summary>
    private float unitWidth = 78f;

    public string spriteName
    {
        set
        {
            _spriteName = value;
            UISpriteData s = atlas.GetSprite(_spriteName);
            float H = atlas.texture.height;
            float perH = (float)atlas.texture.height / atlas.texture.width;

            // Atlas y counts down from the top, so v is flipped as (H - y)/H. Because perH/H
            // equals 1/width, u is simply x divided by the texture width.
            Vector2 uv1 = new Vector2(s.x * perH / H, (H - s.y - s.height) / H);
            Vector2 uv2 = new Vector2((s.x + s.width) * perH / H, (H - s.y) / H);
            Vector2 uv3 = new Vector2((s.x + s.width) * perH / H, (H - s.y - s.height) / H);
            Vector2 uv4 = new Vector2(s.x * perH / H, (H - s.y) / H);

            Vector2[] newUV = { uv3, uv4, uv1, uv2 };
            GetComponent<MeshFilter>().mesh.uv = newUV;
            float W = s.width / unitWidth;
            // A 156x78 sprite gives W = 156/78 = 2 and height 78*2/156 = 1, so the scale is
            // (2,1,1) times 0.8, which is (1.6,0.8,1).
            transform.localScale = new Vector3(W, s.height * W / s.width, 1) * spriteSize;
        }
    }
}
