/*
 * Animates a horizontal strip of frames on a quad by rewriting the mesh UVs to show one
 * frame-sized window of the texture at a time. Update steps through frames on a timer; with manual
 * control set, callers pick frames through SetSpriteXY instead.
 */
using UnityEngine;

public class SpriteSheet : MonoBehaviour
{
  public float spriteWidth;
  public float framesPerSecond;
  public bool isLoop;
  public bool destroyOnComplete;
  public bool manualControl;

  public bool isFinished { get; private set; }
  public int currentFrame { get; private set; }

  int totalFrames;

  float animationTimer;
  float animationDelay;

  float spriteHeight;

  Mesh mesh;
  Vector2[] uvs;
  Texture texture;
  Vector2 pixelDims;

  void Awake ()
  {
    texture = renderer.material.mainTexture;
    mesh = GetComponent<MeshFilter>().mesh;

    spriteHeight = texture.height;
    // Integer division: a 256-pixel-wide texture with 64-pixel frames gives 4 frames, and leftover
    // pixels are ignored.
    totalFrames = texture.width / (int)spriteWidth;

    if(framesPerSecond == 0)
    {
      framesPerSecond = 1;
    }

    animationDelay = 1.0f / framesPerSecond;

    SetSpriteXY(0, 0);
  }

  public void Reset ()
  {
    isFinished = false;
    currentFrame = 0;
    SetSpriteXY(0, 0);
  }

  void Update ()
  {
    if(!manualControl)
    {
      animationTimer -= Time.deltaTime;

      if(animationTimer <= 0)
      {
        // On the last frame, a non-looping sheet keeps showing that frame with isFinished set.
        if(currentFrame == totalFrames-1)
        {
          isFinished = true;

          if(isLoop)
          {
            currentFrame = 0;
          }

          if(destroyOnComplete)
          {
            Destroy(gameObject);
          }
        }
        else
        {
          currentFrame += 1;
        }

        SetSpriteXY(currentFrame, 0);

        animationTimer = animationDelay;
      }
    }
  }

  public void SetSpriteXY (float spriteX, float spriteY)
  {
    spriteX *= spriteWidth;
    spriteY *= spriteHeight;

    if(mesh == null)
    {
      return;
    }

    uvs = new Vector2[mesh.uv.Length];

    pixelDims = new Vector2(spriteWidth / texture.width, (-spriteHeight / texture.height));
    // V is measured from the top: frame 1 of 64 pixels on a 256-wide texture starts at u = 0.25, v
    // = 1, and the negative height offset reaches downward.
    Vector2 baseUV = new Vector2(spriteX / texture.width, 1 - spriteY / texture.height);

    uvs[0] = baseUV + new Vector2(pixelDims.x * 0, pixelDims.y * 1);
    uvs[2] = baseUV + new Vector2(pixelDims.x * 1, pixelDims.y * 1);
    uvs[3] = baseUV + new Vector2(pixelDims.x * 0, pixelDims.y * 0);
    uvs[1] = baseUV + new Vector2(pixelDims.x * 1, pixelDims.y * 0);
    mesh.uv = uvs;

    // Setting any frame, manual or automatic, restarts the full delay before the next automatic
    // step.
    animationTimer = animationDelay;
  }
}
