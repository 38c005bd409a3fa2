// Stand-in for OpenCV for Unity's Utils: a WebCamTexture's pixels into a Mat. Unity keeps rows from
// the bottom up (GetPixels32); as in OpenCV for Unity the Mat's row 0 is the image's top. The Mat
// must already have the texture's size and 3 or 4 channels.
using System;
using UnityEngine;

namespace OpenCVForUnity
{
    public static class Utils
    {
        public static void webCamTextureToMat(WebCamTexture webCamTexture, Mat mat)
        {
            Color32[] pixels = webCamTexture.GetPixels32();
            int width = webCamTexture.width, height = webCamTexture.height, ch = mat.channels();
            if (pixels == null || mat.cols() != width || mat.rows() != height)
                throw new ArgumentException("The Mat's size must be the texture's (" + width + "x" + height + ")");
            for (int y = 0; y < height; y++)
            {
                int p = mat.At(y, 0), source = (height - 1 - y) * width;
                for (int x = 0; x < width; x++, p += ch)
                {
                    Color32 c = pixels[source + x];
                    mat.data[p] = c.r;
                    mat.data[p + 1] = c.g;
                    mat.data[p + 2] = c.b;
                    if (ch == 4) mat.data[p + 3] = c.a;
                }
            }
        }
    }
}
