 
using UnityEngine;
 
public static class ScreenShotMaker
{
 
    static byte[] lastScreenShotBytes;
    static byte[] originalLastScreenShotBytes;

    public static byte[] getLastScreenShotBytes
    {
        get { return lastScreenShotBytes; }
    }
 
    static Texture2D currentWaterMark;

    /// <summary>
    /// Captures a square as wide as the screen from its top edge; call it after rendering, since
    /// ReadPixels reads the active render target.
    /// </summary>
    public static byte[] MakeScreenShot()
    {
        int size = Screen.width;

        Texture2D screenTexture = new Texture2D(size,size);
        // The rect starts at height minus width, so on a portrait screen of 1080x1920 it starts at
        // y = 840.
        screenTexture.ReadPixels(new Rect(0, (Screen.height-size), size, size), 0, 0);
        screenTexture.Apply();
        
		// Both fields hold the same PNG encoding; the watermark is not applied here.
		originalLastScreenShotBytes = screenTexture.EncodeToPNG();
		lastScreenShotBytes = screenTexture.EncodeToPNG();

        return lastScreenShotBytes;

    }

    public static Texture2D getWaterMark
    {
        get
        {
            // Loaded on first use and then cached; the getter returns null if the resource cannot
            // be found.
            if (!currentWaterMark)
            {
                currentWaterMark = Resources.Load("GUI/photo_frame_5", typeof(Texture2D)) as Texture2D;
            }
            return currentWaterMark;
        }
    }

    static byte[] MergeTextures(Texture2D background,Texture2D watermark)
    {
        Texture2D merged = new Texture2D(background.width, background.height);
        float scale = 1f;
        // The scale makes the watermark width match the background, whether wider or narrower.
        if (background.width < watermark.width)
        {
            scale = (float)background.width / (float)watermark.width;
        }

        if (background.width > watermark.width)
        {
            scale = (float)background.width / (float)watermark.width;
        }

        watermark = ResizeTexture(watermark, true, scale);

        merged.SetPixels(background.GetPixels());

        // The watermark sits in the top-right corner, and offsets give its lower-left start on the
        // background.
        int offset_X = background.width - watermark.width;
        int offset_Y = background.height - watermark.height;

        for (int x = 0; x < background.width; x++)
        {
            for (int y = 0; y < background.height; y++)
            {

                Color watermarkColor = new Color(0, 0, 0, 0);

                if (x >= offset_X && y >= offset_Y)
                {
                    // The watermark is sampled shifted by the offsets, matching its placement.
                    watermarkColor = watermark.GetPixel(x - offset_X, y - offset_Y) * watermark.GetPixel(x - offset_X, y - offset_Y).a;
                }


                // Standard over blending: background weight is one minus watermark alpha, and the
                // watermark color is premultiplied by its alpha.
                Color backgroundColor = background.GetPixel(x, y) * (1 - watermarkColor.a);

                Color finalColor = backgroundColor + watermarkColor;
				merged.SetPixel(x, y, finalColor);
            }
        }
				merged.Apply();
			
			return merged.EncodeToPNG();
    }

    /// <summary>
    /// Resizes the texture.
    /// </summary>
    /// <param name="pSource">Texture the texture to resize</param>
    /// <param name="useNearestFilter">bool if you are scaling the texture down, use true, if scaling up, use false</param>
    /// <param name="pScale">float scale factor applied to width and height</param>
    /// <returns>Texture the resultant texture</returns>
    public static Texture2D ResizeTexture(Texture2D pSource, bool useNearestFilter,float pScale)
    {
        //*** Get All the source pixels
        int i;
        Color[] aSourceColor = pSource.GetPixels(0);
        Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

        //*** Calculate New Size
        float destWidth = Mathf.RoundToInt(pSource.width * pScale);
        float destHeight = Mathf.RoundToInt(pSource.height * pScale);

        //*** Make New
        Texture2D oNewTex = new Texture2D((int)destWidth, (int)destHeight, TextureFormat.RGBA32, false);

        //*** Make destination array
        int xLength = (int)destWidth * (int)destHeight;
        Color[] aColor = new Color[xLength];

        Vector2 vPixelSize = new Vector2(vSourceSize.x / destWidth, vSourceSize.y / destHeight);

        //*** Loop through destination pixels and process
        Vector2 vCenter = new Vector2();
        for (i = 0; i < xLength; i++)
        {

            //*** Figure out x&y
            float xX = (float)i % destWidth;
            // Integer division on i before conversion gives the row index.
            float xY = Mathf.Floor(i / destWidth);

            //*** Calculate Center
			vCenter.x = ( xX / destWidth) * vSourceSize.x;
			vCenter.y = ( xY / destHeight) * vSourceSize.y;

			//*** Do Nearest Neighbor
            if (useNearestFilter)
            {

                //*** Round to nearest pixel
                vCenter.x = (Mathf.Round(vCenter.x));
                vCenter.y = (Mathf.Round(vCenter.y));


				//*** Get Source Index 
				int xSourceIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);


				//*** Copy Pixel

				aColor[i] = aSourceColor[xSourceIndex];
				
            } else
            {

                // The averaging box is half a source-pixel span on each side of the center,
                // clamped to the source bounds.
                int xXFrom = (int)Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
                int xXTo = (int)Mathf.Min(Mathf.Ceil(vCenter.x + (vPixelSize.x * 0.5f)), vSourceSize.x);

                int xYFrom = (int)Mathf.Max(Mathf.Floor(vCenter.y - (vPixelSize.y * 0.5f)), 0);
                int xYTo = (int)Mathf.Min(Mathf.Ceil(vCenter.y + (vPixelSize.y * 0.5f)), vSourceSize.y);

				Color oColorTemp = new Color();
                float xGridCount = 0;
                for (int iy = xYFrom; iy < xYTo; iy++)
                {
                    for (int ix = xXFrom; ix < xXTo; ix++)
                    {

                        //*** Get Source Index 
                        int xSourceIndex = (int)((iy * vSourceSize.x) + ix);


                        //*** Copy Pixel
						oColorTemp += aSourceColor[xSourceIndex];


						xGridCount++;
                    }
                }
				// xGridCount is zero only if the clamped box is empty.
				aColor[i] = oColorTemp / xGridCount;
            }


        }

        //*** Set Pixels
        oNewTex.SetPixels(aColor);
        oNewTex.Apply();

        //*** Return
        return oNewTex;
    }
}
