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

    /// <summary>
    /// Builds a 192x192 texture by repeating the source's 64x64 corner across the grid.
    /// </summary>
    public Sprite MergeTex(SpriteRenderer texs)
    {
        int textureWidth = 192;
        int textureHeight = 192;
        int count_X = 64;
        int count_Y = 64;
        Texture2D mergeTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.ARGB32, true);
        Color[] colorArr = new Color[textureWidth * textureHeight];
        int index = 0;
        for (int y = 0; y < textureHeight; y++)
        {
            for (int x = 0; x < textureWidth; x++)
            {
                // Moves an offset up by one tile once the coordinate passes it by 64 or more, before
                // the read. For example, y=128 raises count_Y from 64 to 128.
                if (y - count_Y >= 64) count_Y += height;
                if (x - count_X >= 64) count_X += width;
                if (x < width && y < height)
                {
                    colorArr[index] =  texs.sprite.texture.GetPixel(x, y); 
                }
                else if (x < count_X && y - count_Y >= 0)
                {
                    colorArr[index] = texs.sprite.texture.GetPixel(x, y - count_Y ); 
                }
                else if (x - count_X >= 0 && y < count_Y)
                {
                    colorArr[index] = texs.sprite.texture.GetPixel(x - count_X, y ); 
                }
                else if (x - count_X >= 0 && y - count_Y >= 0)
                {
                    colorArr[index] = texs.sprite.texture.GetPixel(x - count_X, y - count_Y ); 
                }
                index++;
            }
            // The horizontal offset restarts for every row.
            count_X = width;
        }
        mergeTexture.SetPixels(colorArr);
        mergeTexture.Apply();
        //创建一个新的Sprite
        Sprite spriteNew = Sprite.Create(
            mergeTexture,
            new Rect(0, 0, mergeTexture.width, mergeTexture.height),
            Vector2.one * 0.5f
        );
        return spriteNew;
    }

    
}
