/*
 * Builds a 192×192 sprite that repeats the 64×64 bottom-left block of texs's texture three times
 * across and three times up, and assigns it to ssss at start.
 */
using UnityEngine;

public class TiledSprite : MonoBehaviour
{
    public SpriteRenderer texs;
    public SpriteRenderer ssss;


    int width=64;
    int height = 64;
    // Start is called before the first frame update
    void Start()
    {
        
        ssss.sprite = MergeTex(texs);
    }

    public Sprite MergeTex(SpriteRenderer texs)
    {
        int textureWidth = 192;
        int textureHeight = 192;
        int offset_X = width;
        int offset_Y = height;
        // Mipmaps are enabled. The source texture must be readable for GetPixel to work.
        Texture2D mergeTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.ARGB32, true);
        Color[] colorArr = new Color[textureWidth * textureHeight];
        int index = 0;
        // Rows run bottom-up and x runs left to right, which is the order SetPixels expects for
        // colorArr.
        for (int y = 0; y < textureHeight; y++)
        {
            for (int x = 0; x < textureWidth; x++)
            {
                // Moves an offset up by one tile once the coordinate passes it by 64 or more, before
                // the read. For example, y=128 raises offset_Y from 64 to 128.
                if (y - offset_Y >= height) offset_Y += height;
                if (x - offset_X >= width) offset_X += width;
                // Traced cases: (70,10) reads (6,10), (10,130) reads (10,2), and (130,130) reads
                // (2,2).
                if (x < width && y < height)
                {
                    colorArr[index] =  texs.sprite.texture.GetPixel(x, y); 
                }
                else if (x < offset_X && y - offset_Y >= 0)
                {
                    colorArr[index] = texs.sprite.texture.GetPixel(x, y - offset_Y ); 
                }
                else if (x - offset_X >= 0 && y < offset_Y)
                {
                    colorArr[index] = texs.sprite.texture.GetPixel(x - offset_X, y ); 
                }
                else if (x - offset_X >= 0 && y - offset_Y >= 0)
                {
                    colorArr[index] = texs.sprite.texture.GetPixel(x - offset_X, y - offset_Y ); 
                }
                index++;
            }
            // offset_X restarts on each row, while offset_Y only grows because y never decreases.
            offset_X = width;
        }
        mergeTexture.SetPixels(colorArr);
        // Apply uploads the pixels. The sprite covers the whole texture with its pivot at the
        // centre.
        mergeTexture.Apply();
        //创建一个新的Sprite
        return Sprite.Create(
            mergeTexture,
            new Rect(0, 0, mergeTexture.width, mergeTexture.height),
            Vector2.one * 0.5f
        );
    }

    
}
