/*
 * Scrolls five renderers' textures sideways at different rates every frame, which gives a layered
 * parallax effect. Each frame, Update multiplies each layer's running offset by that layer's speed
 * factor, writes the result as the texture's X offset, then lowers the running offset by a step
 * set for that layer. StopAllAnim halts the scrolling and resets the offsets and textures to zero.
 * StartAnim then resumes from that zero position.
 */
using UnityEngine;

public class ParallaxScroll : MonoBehaviour
{
    public Renderer ground;
    public Renderer grass1;
    public Renderer grass2;
    public Renderer grass3;
    public Renderer trees;

    private float grass1speed = 0.1f;
    private float groundspeed = 0.15f;
    private float grass2speed = 0.1f;
    private float grass3speed = 0.1f;
    private float treespeed = 0.05f;

    private float groundOffset;
    private float grass1Offset;
    private float grass2Offset;
    private float grass3Offset;
    private float treeOffset;


    public bool isAnimStop;


    void Update()
    {
        if (!isAnimStop)
        {
            // The visible shift per frame is step times speed. For example, ground moves 0.005 ×
            // 0.15 = 0.00075, grass1 moves 0.01 × 0.1 = 0.001 and the trees move 0.002 × 0.05 =
            // 0.0001. The steps are not scaled by frame time.
            float groundOffSetValue = groundOffset * groundspeed;
            float grass1OffSetValue = grass1Offset * grass1speed;
            float grass2OffSetValue = grass2Offset * grass2speed;
            float grass3OffSetValue = grass3Offset * grass3speed;
            float treeOffSetValue = treeOffset * treespeed;
            ground.material.mainTextureOffset = new Vector2(groundOffSetValue, 0);
            trees.material.mainTextureOffset = new Vector2(treeOffSetValue, 0);
            grass1.material.mainTextureOffset = new Vector2(grass1OffSetValue, 0);
            grass2.material.mainTextureOffset = new Vector2(grass2OffSetValue, 0);
            grass3.material.mainTextureOffset = new Vector2(grass3OffSetValue, 0);

            grass1Offset = grass1Offset - 0.01f;
            groundOffset -= 0.005f;
            grass2Offset = grass2Offset - 0.005f;
            grass3Offset = grass3Offset - 0.003f;
            treeOffset = treeOffset - 0.002f;
        }
    }

    public void StartAnim()
    {
        isAnimStop = false;
    }

    public void StopAllAnim()
    {
        isAnimStop = true;

        // Zeroing the running offsets means a later StartAnim begins from the original texture
        // position rather than where scrolling stopped.
        groundOffset = grass1Offset = grass2Offset = grass3Offset = treeOffset = 0;

        ground.material.mainTextureOffset = new Vector2(0, 0);
        trees.material.mainTextureOffset = new Vector2(0, 0);
        grass1.material.mainTextureOffset = new Vector2(0, 0);
        grass2.material.mainTextureOffset = new Vector2(0, 0);
        grass3.material.mainTextureOffset = new Vector2(0, 0);
    }
}
