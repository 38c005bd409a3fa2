// Stand-in for OpenCV for Unity's Utils: a WebCamTexture's or Texture2D's pixels into a Mat. Unity
// keeps rows from the bottom up (GetPixels32); with flip (the default, as in OpenCV for Unity) the
// Mat's row 0 is the image's top. The Mat must already have the texture's size and 1, 3 or 4 channels.
using System;
using UnityEngine;

namespace OpenCVForUnity
{
    public static class Utils
    {
        public static void webCamTextureToMat(WebCamTexture webCamTexture, Mat mat, Color32[] bufferColors = null, bool flip = true)
        {
            ToMat(webCamTexture.GetPixels32(), webCamTexture.width, webCamTexture.height, mat, flip);
        }

        public static void texture2DToMat(Texture2D texture2D, Mat mat, bool flip = true)
        {
            ToMat(texture2D.GetPixels32(), texture2D.width, texture2D.height, mat, flip);
        }

        private static void ToMat(Color32[] pixels, int width, int height, Mat mat, bool flip)
        {
            if (pixels == null || mat.cols() != width || mat.rows() != height)
                throw new ArgumentException("The Mat's size must be the texture's (" + width + "x" + height + ")");
            int ch = mat.channels();
            for (int y = 0; y < height; y++)
            {
                int p = mat.At(y, 0), source = (flip ? height - 1 - y : y) * width;
                for (int x = 0; x < width; x++, p += ch)
                {
                    Color32 c = pixels[source + x];
                    if (ch == 1)
                    {
                        mat.data[p] = Mat.Sat(0.299 * c.r + 0.587 * c.g + 0.114 * c.b);
                        continue;
                    }
                    mat.data[p] = c.r;
                    mat.data[p + 1] = c.g;
                    mat.data[p + 2] = c.b;
                    if (ch == 4) mat.data[p + 3] = c.a;
                }
            }
        }
    }
}
