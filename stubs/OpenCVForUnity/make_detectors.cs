// Generator of the stand-in detectors for OpenCV for Unity's HOGDescriptor.setSVMDetector (the
// trained cascade_*.vect files can't be had). Run from the repo root:
//   dotnet run stubs/OpenCVForUnity/make_detectors.cs [OUTPUT_ROOT]
// It writes the eight files under OUTPUT_ROOT (default src/Assets/StreamingAssets).
//
// Each detector answers to the outline of a rectangle of its window's shape. For a window W x H
// (HOG block 8x8, block stride 4x4, cell 8x8, 9 bins) the outline is a frame 3 px thick whose
// outer edge lies 3 px inside the window: the pixels with 3 <= x <= W-4 and 3 <= y <= H-4 and
// (x <= 5 or x >= W-6 or y <= 5 or y >= H-6), in strong contrast (e.g. black) to a uniform light
// background; inside the frame any uniform colour. So both edges of each side lie in the outer
// ring of blocks (x 0..7, x W-8..W-1, y 0..7, y H-8..H-1). Scaled by s >= 1 (window sW x sH) the
// offset and thickness scale too (3s px); the pyramid finds it.
//
// Weights, in the HOGDescriptor stand-in's layout (blocks x outer, y inner; 9 bins each, bin k
// centred at 20k+10 degrees; unsigned gradient direction, so a vertical line gives bins 0 and 8,
// a horizontal line bin 4):
// - left/right ring blocks, by in 2..nby-3: +aV on bins 0 and 8, -2aV on bin 4;
// - top/bottom ring blocks, bx in 2..nbx-3: +aH on bin 4, -aH/2 on bins 0 and 8;
//   aV and aH are set so that each of the four sides, matched, adds S = 4; each block's weights
//   sum to 0, so a uniform area, noisy or not, adds about nothing;
// - all other blocks (corners, the blocks next to them, the inside): 0, which leaves a few px of
//   slack for the pyramid's scale steps and the window stride.
// The bias is -3.27 S: the full outline scores up to +0.73 S; with a side missing (another aspect
// ratio, a shift of a cell) or a uniform area the score is negative. Camera noise does lower a
// matched window: in a block that holds a side it shares the block's L2-Hys norm and falls partly
// on the negative bins. Lines of different outlines can also line up as one window. Both margins
// were measured on the tests' frames: at -3.2 S the 200 note's top, bottom and right side with its
// digits' window's right side were found as the turned 200's digits' window, from -3.21 S not; the
// 2000 notes and their marks under +-5 per channel noise were all found down to -3.32 S and some
// lost from -3.34 S. -3.27 S lies between, keeping enough of the windows around the outline over
// the callers' hit thresholds (0.4 to 0.6) for the grouping.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

string root = args.Length > 0 ? args[0] : "src/Assets/StreamingAssets";
var detectors = new (string Path, int W, int H)[]
{
    ("Cascades/Bnk200/cascade_200_pos1.vect", 88, 36), ("Cascades/Bnk200/cascade_200_pos1_1.vect", 68, 52),
    ("Cascades/Bnk200/cascade_200_pos2.vect", 96, 36), ("Cascades/Bnk200/cascade_200_pos2_1.vect", 76, 56),
    ("Cascades/Bnk2000/cascade_2000_pos1.vect", 88, 48), ("Cascades/Bnk2000/cascade_2000_pos1_1.vect", 60, 40),
    ("Cascades/Bnk2000/cascade_2000_pos2.vect", 96, 36), ("Cascades/Bnk2000/cascade_2000_pos2_1.vect", 64, 32),
};
const double S = 4;
foreach (var (path, W, H) in detectors)
{
    int nbx = (W - 8) / 4 + 1, nby = (H - 8) / 4 + 1;
    double aV = S / (Math.Sqrt(2) * (nby - 4)), aH = S / (nbx - 4);
    var values = new List<double>();
    for (int bx = 0; bx < nbx; bx++)
        for (int by = 0; by < nby; by++)
            for (int k = 0; k < 9; k++)
            {
                bool ringX = bx == 0 || bx == nbx - 1, ringY = by == 0 || by == nby - 1;
                bool midX = bx >= 2 && bx <= nbx - 3, midY = by >= 2 && by <= nby - 3;
                double v = 0;
                if (ringX && midY) v = k == 0 || k == 8 ? aV : k == 4 ? -2 * aV : 0;
                else if (ringY && midX) v = k == 4 ? aH : k == 0 || k == 8 ? -aH / 2 : 0;
                values.Add(v);
            }
    values.Add(-3.27 * S);
    var text = new StringBuilder();
    text.Append($"# Stand-in HOG detector, not trained ({W}x{H} window, block 8x8, stride 4x4, cell 8x8, 9 bins; " +
        $"{values.Count - 1} weights then the bias): answers to a dark frame 3 px thick whose outer edge is 3 px inside " +
        $"the window, i.e. the pixels 3<=x<={W - 4}, 3<=y<={H - 4} with x<=5 or x>={W - 6} or y<=5 or y>={H - 6}, " +
        "on a light uniform background, any uniform fill; scaled by s the offset and thickness are 3s. " +
        "See stubs/OpenCVForUnity/make_detectors.cs.\n");
    text.Append(string.Join(" ", values.ConvertAll(v => Math.Round(v, 2).ToString("0.##", CultureInfo.InvariantCulture))));
    text.Append('\n');
    string file = Path.Combine(root, path);
    Directory.CreateDirectory(Path.GetDirectoryName(file));
    File.WriteAllText(file, text.ToString());
    Console.WriteLine($"{file}: {values.Count - 1} weights + bias");
}
