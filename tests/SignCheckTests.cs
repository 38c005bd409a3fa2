/*
 * Tests the feature check in two layers. SignCheckFrame paints synthetic camera frames into a
 * row-major RGB byte buffer, using a grey background, dark outlines and coloured fills, and saves
 * them as PNG files that the camera command feeds to the check scene. Fills paint over each other
 * in call order, so the order of the chained calls decides which shape is on top. SignCheckTests
 * first drives the whole flow: the help screen, the two views of a note, and the accept or reject
 * image. It then calls the detector thread, the result rules of the 2000 and 200 cascades, the
 * position finders, the 2000 line scanner and the 200 digit finder directly.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Assets.Scenes.SignCheck.Scripts;
using Assets.Scenes.SignCheck.Scripts.BanknotesCascades;
using Assets.Scenes.SignCheck.Scripts.Cascades;
using OpenCVForUnity;
using UnityEngine;
using Xunit;
using Rect = OpenCVForUnity.Rect;

/// <summary>
/// A camera frame drawn for the stand-in detectors: each detector answers to a dark outline 3 px thick,
/// 3 px inside its window, on a light background; drawn at s times the window, offsets scale by s.
/// </summary>
public class SignCheckFrame
{
    public readonly int W, H;
    /// <summary>
    /// Three bytes per pixel in R, G, B order, rows top to bottom; pixel (i, j) starts at (j * W +
    /// i) * 3.
    /// </summary>
    public readonly byte[] Rgb;

    public SignCheckFrame(int w = 640, int h = 480)
    {
        W = w;
        H = h;
        Rgb = new byte[w * h * 3];
        // Every frame starts as uniform grey 200, the light background that the dark outlines
        // stand out from.
        Fill(0, 0, w, h, 200, 200, 200);
    }

    public SignCheckFrame Fill(double x, double y, double w, double h, int r, int g, int b)
    {
        // Edges are rounded and clipped to the frame. Fill(0.4, 0, 1.2, 1, …) covers columns from
        // round(0.4) = 0 up to round(1.6) = 2, exclusive, so columns 0 and 1. Parts outside the
        // frame are dropped, and an empty or negative size draws nothing.
        for (int j = Math.Max(0, (int)Math.Round(y)); j < Math.Min(H, (int)Math.Round(y + h)); j++)
            for (int i = Math.Max(0, (int)Math.Round(x)); i < Math.Min(W, (int)Math.Round(x + w)); i++)
            {
                int p = (j * W + i) * 3;
                Rgb[p] = (byte)r;
                Rgb[p + 1] = (byte)g;
                Rgb[p + 2] = (byte)b;
            }
        // Returning this lets the factory methods chain fills.
        return this;
    }

    /// <summary>The outline a detector of a winW x winH window answers to, the window at (x, y) scaled by s.</summary>
    public SignCheckFrame Outline(double x, double y, int winW, int winH, double s) =>
        Fill(x + 3 * s, y + 3 * s, (winW - 6) * s, 3 * s, 30, 30, 30).Fill(x + 3 * s, y + (winH - 6) * s, (winW - 6) * s, 3 * s, 30, 30, 30)
            .Fill(x + 3 * s, y + 3 * s, 3 * s, (winH - 6) * s, 30, 30, 30).Fill(x + (winW - 6) * s, y + 3 * s, 3 * s, (winH - 6) * s, 30, 30, 30);

    /// <summary>The 2000 note seen straight: the note (88x48) and in it the moving-line mark (60x40, scale 2) with a
    /// grey line at the right (Rub2000Scanner's right line) and the green moving line at row lineRow of the mark.</summary>
    public static SignCheckFrame Front2000(int lineRow) => new SignCheckFrame().Outline(100, 120, 88, 48, 5).Outline(325, 190, 60, 40, 2)
        .Fill(421, 230, 12, 4, 150, 150, 150).Fill(439, 230, 12, 4, 150, 150, 150).Fill(349, 190 + 2 * lineRow, 72, 4, 60, 160, 60);

    /// <summary>Tilted: the note (96x36) and the mark (64x32).</summary>
    public static SignCheckFrame Angle2000(int lineRow) => new SignCheckFrame().Outline(80, 150, 96, 36, 5).Outline(352, 204, 64, 32, 2)
        .Fill(456, 244, 12, 4, 150, 150, 150).Fill(474, 244, 18, 4, 150, 150, 150).Fill(376, 204 + 2 * lineRow, 80, 4, 60, 160, 60);

    /// <summary>The 200 note straight (88x36) and its digits' area (68x52, scale 1.886) with the digits drawn in their colour, given in
    /// the digit finder's 324x252 image of the area: the blocks under the area's outline, the stripe at the right over it.</summary>
    public static SignCheckFrame Normal200(int r, int g, int b)
    {
        // The area is 68 x 52 at scale 1.886, about 128.2 x 98.1 px. Stretched maps the finder's
        // 324 x 252 coordinates onto it, so the block (100, 40, 200, 140) starts at x = 140 + 100
        // * 128.248 / 324 ≈ 179.6.
        const double s = 1.886;
        // Stretched is called twice over the same area, once before the area's outline and once
        // after it, because each call paints over whatever is already there.
        return new SignCheckFrame().Outline(70, 150, 88, 36, 5.17)
            .Stretched(140, 200, 68 * s, 52 * s, 324, 252, r, g, b, 100, 40, 200, 140, 80, 130, 145, 165, 40, 160, 148, 230, 150, 190, 200, 230)
            .Outline(140, 200, 68, 52, s).Stretched(140, 200, 68 * s, 52 * s, 324, 252, r, g, b, 280, 0, 288, 80);
    }

    /// <summary>The 200 note turned by 180° (96x36), digits' area 76x56 at scale 2.079, the digits in the reverse finder's 312x264 image.</summary>
    public static SignCheckFrame Reverse200(int r, int g, int b)
    {
        // Here the area's outline comes first and the digits are painted over it, with no stripe.
        const double s = 2.079;
        return new SignCheckFrame().Outline(40, 160, 96, 36, 5.17).Outline(330, 210, 76, 56, s)
            .Stretched(330, 210, 76 * s, 56 * s, 312, 264, r, g, b, 130, 40, 230, 160, 120, 160, 235, 228, 270, 160, 278, 262);
    }

    /// <summary>Rects (left, top, right, bottom) given in a workW x workH image stretched over the w x h area at (x, y), in one colour.</summary>
    private SignCheckFrame Stretched(double x, double y, double w, double h, int workW, int workH, int r, int g, int b, params int[] rects)
    {
        // The condition i + 3 < Length takes whole groups of four only, so a trailing incomplete
        // group is ignored; each corner is scaled by w / workW and h / workH.
        for (int i = 0; i + 3 < rects.Length; i += 4)
            Fill(x + rects[i] * w / workW, y + rects[i + 1] * h / workH, (rects[i + 2] - rects[i]) * w / workW, (rects[i + 3] - rects[i + 1]) * h / workH, r, g, b);
        return this;
    }

    /// <summary>Camera noise: each channel of each pixel moved by up to amplitude either way, the same for the same seed.</summary>
    public SignCheckFrame Noise(int amplitude, int seed)
    {
        var random = new Random(seed);
        // Next's upper bound is exclusive, hence amplitude + 1; sums are clamped to 0..255 before
        // the cast so they don't wrap.
        for (int i = 0; i < Rgb.Length; i++)
            Rgb[i] = (byte)Math.Clamp(Rgb[i] + random.Next(-amplitude, amplitude + 1), 0, 255);
        return this;
    }

    /// <summary>
    /// The Mat gets a clone of the buffer, so later changes to Rgb, such as Noise, don't touch the
    /// array it was built from.
    /// </summary>
    public Mat ToMat() => new Mat(H, W, CvType.CV_8UC3, (byte[])Rgb.Clone());

    /// <summary>Writes an RGB PNG (zlib-compressed rows, filter 0) and returns its path.</summary>
    public string Save(string folder, string name)
    {
        // Compressed rows collect in memory. The zlib stream must be disposed before idat is read,
        // so that its final block and checksum are written; leaveOpen true keeps idat usable after
        // that.
        var idat = new MemoryStream();
        using (var z = new ZLibStream(idat, CompressionLevel.Fastest, true))
            for (int y = 0; y < H; y++)
            {
                // Each row starts with filter type 0 (None), so the row bytes follow unchanged.
                z.WriteByte(0);
                z.Write(Rgb, y * W * 3, W * 3);
            }
        string path = Path.Combine(folder, name + ".png");
        using var file = File.Create(path);
        // The fixed PNG signature comes first, then the chunks.
        file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        // IHDR holds width and height big-endian, then bit depth 8, colour type 2 (RGB), and zero
        // compression, filter and interlace methods.
        Chunk(file, "IHDR", Be(W).Concat(Be(H)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
        Chunk(file, "IDAT", idat.ToArray());
        Chunk(file, "IEND", new byte[0]);
        return path;
    }

    /// <summary>
    /// The four bytes of a 32-bit int, most significant first, as PNG needs for lengths and sizes.
    /// </summary>
    private static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    private static void Chunk(Stream s, string type, byte[] data)
    {
        // The CRC covers the chunk type and data, but not the length.
        byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        foreach (byte b in body)
        {
            crc ^= b;
            // Bitwise CRC-32 with the reflected polynomial 0xEDB88320, starting from all ones.
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        // The length counts only the data, not the type.
        s.Write(Be(data.Length));
        s.Write(body);
        // Inverting the register finishes the CRC-32; the int cast keeps its bits for Be.
        s.Write(Be((int)~crc));
    }
}

public class SignCheckTests
{
    /// <summary>
    /// Folder of the check scene's images, matched against the dumped RawImage lines.
    /// </summary>
    private const string Image = "Image/UI/SignCheck/";

    /// <summary>
    /// Reaches the check button of the given note's overview from the start screen.
    /// </summary>
    private static string OpenCheck(TestApp app, string nominal) => app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Banknotes",
        "click Canvas/Banknote" + nominal, "click Canvas/SignTypesOnRight/CheckBanknoteButton");

    /// <summary>
    /// The trailing space after the path keeps a node from matching a longer name that starts the
    /// same way; null means the node isn't shown.
    /// </summary>
    internal static string Shown(TestApp app, string path) => app.Dump().FirstOrDefault(l => l.StartsWith("Canvas/" + path + " "));

    [Fact]
    public void TheCheckButtonOpensTheHelpUntilItIsToldNotTo()
    {
        using var app = new TestApp();
        OpenCheck(app, "2000");
        Assert.Equal("SignCheckHelp", Host.CurrentScene);
        // NotShow starts off.
        Assert.Equal("Canvas/NotShow  Toggle off", Shown(app, "NotShow"));
        app.Run("click Canvas/Back");
        // Back from the help goes to the menu.
        Assert.Equal("FirstScene", Host.CurrentScene);

        // With NotShow set, Continue enters the check scene and turns a portrait screen to
        // LandscapeLeft.
        app.Run("click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Banknote2000", "click Canvas/SignTypesOnRight/CheckBanknoteButton",
            "toggle Canvas/NotShow on", "orientation Portrait");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        app.Run("click Canvas/Continue");
        Assert.Equal("SignCheckSceneOpenCv", Host.CurrentScene);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        // The choice is stored as NotShowSignHelp = 1.
        Assert.Contains("NotShowSignHelp = 1", app.Run("prefs"));
        Assert.Equal("Canvas/Prompt  Text \"Align the frame with the banknote\"", Shown(app, "Prompt"));
        Assert.Equal("Canvas/Border  RawImage " + Image + "Border2000_1.png #FFFFFFFF", Shown(app, "Border"));

        // With NotShow stored, the check button skips the help and opens the check scene directly,
        // again turning the screen, here for the 200 note.
        app.Run("orientation LandscapeLeft", "key Escape", "click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Banknote200", "orientation Portrait",
            "click Canvas/SignTypesOnRight/CheckBanknoteButton");
        Assert.Equal("SignCheckSceneOpenCv", Host.CurrentScene);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal("Canvas/Border  RawImage " + Image + "Border200_1.png #FFFFFFFF", Shown(app, "Border"));
    }

    [Theory]
    [InlineData(13, "SignAcceptEng")]
    [InlineData(9, "SignNotAcceptEng")]
    public void The2000IsAcceptedWhenItsLineMovesBetweenTheFrontAndTheTiltedView(int tiltedLineRow, string result)
    {
        // Seeding NotShowSignHelp = 1 skips the help, so OpenCheck lands in the check scene.
        using var app = new TestApp("NotShowSignHelp\tint\t1");
        OpenCheck(app, "2000");
        // The frame that brings the image hands it to the detectors' threads and does not wait for them.
        app.Run("camera " + SignCheckFrame.Front2000(8).Save(app.DataPath, "front"));
        Assert.Equal("Canvas/Prompt  Text \"Align the frame with the banknote\"", Shown(app, "Prompt"));
        app.Run("wait 1");
        // Once the front view is found, the check asks for the second view and shows the second
        // border.
        Assert.Equal("Canvas/Prompt  Text \"Turn the banknote by 180°\"", Shown(app, "Prompt"));
        Assert.Equal("Canvas/Border  RawImage " + Image + "Border2000_2.png #FFFFFFFF", Shown(app, "Border"));
        Assert.Null(Shown(app, "Result"));

        // The front line sits at row 8; a tilted line at row 13 counts as moved, and one at row 9
        // does not.
        app.Run("camera " + SignCheckFrame.Angle2000(tiltedLineRow).Save(app.DataPath, "tilted"), "wait 2");
        // The result image replaces the border and the prompt.
        Assert.Equal("Canvas/Result  RawImage " + Image + result + ".png #FFFFFFFF", Shown(app, "Result"));
        Assert.Null(Shown(app, "Border"));
        Assert.Null(Shown(app, "Prompt"));
    }

    [Theory]
    [InlineData(150, 80, 190, "SignAcceptEng")]
    [InlineData(90, 120, 200, "SignNotAcceptEng")]
    public void The200IsAcceptedWhenItsDigitsChangeHueWhenTurned(int r, int g, int b, string result)
    {
        using var app = new TestApp("NotShowSignHelp\tint\t1");
        OpenCheck(app, "200");
        // The digits are painted (90, 120, 200) in the normal view; the turned view is accepted
        // only in a colour that differs enough, and the same colour is rejected.
        app.Run("camera " + SignCheckFrame.Normal200(90, 120, 200).Save(app.DataPath, "normal"), "wait 2");
        Assert.Equal("Canvas/Border  RawImage " + Image + "Border200_2.png #FFFFFFFF", Shown(app, "Border"));
        app.Run("camera " + SignCheckFrame.Reverse200(r, g, b).Save(app.DataPath, "turned"), "wait 2");
        Assert.Equal("Canvas/Result  RawImage " + Image + result + ".png #FFFFFFFF", Shown(app, "Result"));
        // The colours come from the rects of the digits that the digit finder found in both views.
        Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Bnk17 numbers")));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("NULL numbers") || l.StartsWith("HogRunnable"));
    }

    [Fact]
    public void WithoutANoteForFiveSecondsTheNotFoundImageShowsAndTheDebugLineFollows()
    {
        // IsDebug = 1 adds the Debug text line.
        using var app = new TestApp("NotShowSignHelp\tint\t1", "IsDebug\tint\t1");
        OpenCheck(app, "2000");
        app.Run("camera " + new SignCheckFrame().Save(app.DataPath, "empty"), "wait 4s");
        Assert.Null(Shown(app, "Result"));
        // -100 marks a value not measured yet, as the result rule tested below treats it.
        Assert.Equal("Canvas/Debug  Text \"f=-100 a=-100 eps=-100\"", Shown(app, "Debug"));
        app.Run("wait 1s");
        // After five seconds without a note, the reject image shows while the border stays on the
        // first step.
        Assert.Equal("Canvas/Result  RawImage " + Image + "SignNotAcceptEng.png #FFFFFFFF", Shown(app, "Result"));
        Assert.Equal("Canvas/Border  RawImage " + Image + "Border2000_1.png #FFFFFFFF", Shown(app, "Border"));

        app.Run("camera " + SignCheckFrame.Front2000(8).Save(app.DataPath, "front"), "wait 2");
        Assert.Null(Shown(app, "Result"));
        // Finding the front view clears the image and fills in f, while a and eps stay unmeasured.
        Assert.Matches("^Canvas/Debug  Text \"f=0[.,][0-9]+ a=-100 eps=-100\"$", Shown(app, "Debug"));
    }

    [Fact]
    public void TheDetectorThreadFindsTheDrawnNoteAndItsMarkButNotAnotherShape()
    {
        using var app = new TestApp();
        // Fresh positions are set before the cascades are built; the noise test tells cascades
        // apart by comparing them with FrontBanknote.
        BanknotePositions.FrontBanknote = new BanknotePosition();
        BanknotePositions.AngleBanknote = new BanknotePosition();
        var cascade = Cascades2000.Get2000HogCascades().HogCascades[0];
        // The detector and its runnable refer to each other, so the runnable is built after the
        // detector and assigned back to it.
        var detector = new HogDetector { HogCascade = cascade };
        detector.HogRunnable = new HogRunnable(detector);
        // The thread starts here and is stopped in finally, so a failed assertion does not leave
        // it running.
        detector.HogRunnable.Start();
        try
        {
            detector.HogRunnable.SetFrame(SignCheckFrame.Front2000(8).ToMat());
            // The test fails if WaitForPass returns false instead of reporting a finished pass.
            Assert.True(detector.HogRunnable.WaitForPass(20000));
            // Outline(100, 120, 88, 48, 5) draws its bars 15 px inside a 440 x 240 window at (100,
            // 120); the found rect must match that window within 44 px, a tenth of its width.
            AssertNear(new Rect(100, 120, 440, 240), detector.DetectorResult.FoundRect);
            // The mark, drawn at (325, 190) as 60 x 40 at scale 2, must be the single inside rect,
            // 120 x 80.
            AssertNear(new Rect(325, 190, 120, 80), detector.DetectorResult.InsideRects.Single());
            var mark = cascade.InsideCascades[0].Cascade;
            // With the green line at row 8, the reported position must lie between 0.25 and 0.4.
            Assert.InRange(mark.ExtremumPos, 0.25, 0.4);
            Assert.Equal(1, mark.FindCount);

            detector.HogRunnable.SetFrame(SignCheckFrame.Angle2000(8).ToMat());
            Assert.True(detector.HogRunnable.WaitForPass(20000));
            // The front cascade does not find the tilted note: the result is cleared, and the
            // counts record one hit and one miss.
            Assert.Null(detector.DetectorResult);
            Assert.Equal((1, 1), (cascade.FindCount, cascade.NotFindCount));
        }
        finally
        {
            detector.HogRunnable.Stop();
        }
    }

    [Fact]
    public void BothViewsOfThe2000AndTheirMarksAreFoundUnderMildCameraNoise()
    {
        using var app = new TestApp();
        BanknotePositions.FrontBanknote = new BanknotePosition();
        BanknotePositions.AngleBanknote = new BanknotePosition();
        foreach (var cascade in Cascades2000.Get2000HogCascades().HogCascades)
        {
            var detector = new HogDetector { HogCascade = cascade };
            detector.HogRunnable = new HogRunnable(detector);
            detector.HogRunnable.Start();
            try
            {
                // Line rows 4 to 17 move the green line across the mark; each frame gets noise of
                // amplitude 3 seeded by the row, so a failure is reproducible.
                for (int lineRow = 4; lineRow < 18; lineRow++)
                {
                    var frame = cascade.BanknotePosition == BanknotePositions.FrontBanknote ? SignCheckFrame.Front2000(lineRow) : SignCheckFrame.Angle2000(lineRow);
                    detector.HogRunnable.SetFrame(frame.Noise(3, lineRow).ToMat());
                    Assert.True(detector.HogRunnable.WaitForPass(20000));
                    // The message names the cascade and the row that lost the mark.
                    Assert.True(detector.DetectorResult?.InsideRects.Count == 1, cascade.Name + " lost at line row " + lineRow);
                }
            }
            finally
            {
                detector.HogRunnable.Stop();
            }
        }
    }

    private static void AssertNear(Rect expected, Rect actual)
    {
        // Integer division gives a tolerance of 44 for a width of 440 and 12 for 120; every edge
        // and size must lie within it.
        int tolerance = expected.width / 10;
        Assert.True(Math.Abs(expected.x - actual.x) <= tolerance && Math.Abs(expected.y - actual.y) <= tolerance &&
            Math.Abs(expected.width - actual.width) <= tolerance && Math.Abs(expected.height - actual.height) <= tolerance, "found " + actual);
    }

    [Theory]
    [InlineData(-100, 0.5, SignCheckResult.NotComplete)]
    [InlineData(0.3, -100, SignCheckResult.NotComplete)]
    [InlineData(0, 0.11, SignCheckResult.Accept)]
    [InlineData(0.6, 0.2, SignCheckResult.Accept)]
    [InlineData(0.3, 0.38, SignCheckResult.NotAccept)]
    public void TheLineMustMoveByPositiveEpsilon(double front, double angle, SignCheckResult expected)
    {
        // The cases bound the rule: a move of 0.11 up or 0.4 down is accepted, a move of 0.08 is
        // not, and -100 on either side gives NotComplete.
        var changes = Cascades2000.Get2000HogCascades().ExtremumChangesCascade;
        changes.FrontCascade.ExtremumPos = front;
        changes.AngleCascade.ExtremumPos = angle;
        Assert.Equal(expected, changes.GetSignCheckResult());
    }

    [Theory]
    [InlineData(80, 170, 160, 200, 110, 170, SignCheckResult.Accept)] // hue 87 against 160
    [InlineData(200, 150, 60, 150, 112, 45, SignCheckResult.Accept)] // same hue, LAB b 181 against 170
    [InlineData(80, 170, 160, 90, 170, 160, SignCheckResult.NotAccept)] // hue and b within 1
    [InlineData(80, 170, 160, -1, 0, 0, SignCheckResult.NotComplete)]
    public void TheDigitsMustChangeHueOrLabB(int r1, int g1, int b1, int r2, int g2, int b2, SignCheckResult expected)
    {
        var changes = Cascades200.Get200HogCascades().AveredgeColorChangesCascade;
        // Every averaged colour of each view gets the same RGB; a negative r2 leaves the turned
        // view's colours null.
        foreach (var color in changes.NormalCascade.AveredgeColors)
            color.AvColor = new RGB { R = r1, G = g1, B = b1 };
        foreach (var color in changes.ReverceCascade.AveredgeColors)
            color.AvColor = r2 < 0 ? null : new RGB { R = r2, G = g2, B = b2 };
        Assert.Equal(expected, changes.GetSignCheckResult());
        // Removing the turned view's colour list also gives NotComplete.
        changes.ReverceCascade.AveredgeColors = null;
        Assert.Equal(SignCheckResult.NotComplete, changes.GetSignCheckResult());
    }

    /// <summary>A one-channel Mat of the given rows, each row's value in every column.</summary>
    private static Mat Rows(int cols, params int[] rows)
    {
        var mat = new Mat(rows.Length, cols, CvType.CV_8UC1);
        for (int y = 0; y < rows.Length; y++)
            for (int x = 0; x < cols; x++)
                mat.put(y, x, rows[y]);
        return mat;
    }

    [Fact]
    public void PositionsAreFoundHalfwayBetweenTheAveragedExtremes()
    {
        // The column falls from 200 to 40 over rows 3 to 5 and rises from 40 to 200 over rows 8
        // and 9; false must give 4 and true 8. A flat column gives 0, and the short dip 200, 40,
        // 40, 200, 200 throws InvalidOperationException.
        var rows = Rows(4, 200, 200, 200, 160, 90, 40, 40, 40, 60, 200);
        Assert.Equal(4, PositionsFinder.GetColorChangePositionByRows(rows, false));
        Assert.Equal(8, PositionsFinder.GetColorChangePositionByRows(rows, true));
        Assert.Equal(0, PositionsFinder.GetColorChangePositionByRows(Rows(4, Enumerable.Repeat(90, 10).ToArray()), false));
        Assert.Throws<InvalidOperationException>(() => PositionsFinder.GetColorChangePositionByRows(Rows(4, 200, 40, 40, 200, 200), false));

        var columns = new Mat(2, 20, CvType.CV_8UC1, new Scalar(200));
        // Row 0 is zeroed at columns 3, 6, 10 and 15 on a background of 200.
        foreach (int col in new[] { 3, 6, 10, 15 })
            columns.put(0, col, 0);
        var band = PositionsFinder.GetLeftRihtPosForInverceRow(columns);
        // Left 3 and Right 10 give Width 7 = 10 - 3, so the zero at column 15 falls outside the
        // band; a Mat with no dark columns gives null.
        Assert.Equal((3, 10, 7), (band.Left, band.Right, band.Width));
        Assert.Null(PositionsFinder.GetLeftRihtPosForInverceRow(new Mat(2, 20, CvType.CV_8UC1, new Scalar(200))));
    }

    /// <summary>The mark's crop as the scanner gets it (60x44 at scale 3): the outline, the grey right line and the green moving line.</summary>
    private static double ScanFront(bool rightLine, bool movingLine)
    {
        // The crop is 60 x 44 at scale 3 (180 x 132), with the 40-row mark drawn 12 px down; the
        // grey segments sit at y 72 and the green line at y 36.
        var crop = new SignCheckFrame(180, 132).Outline(0, 12, 60, 40, 3);
        if (rightLine)
            crop.Fill(144, 72, 18, 6, 150, 150, 150).Fill(171, 72, 9, 6, 150, 150, 150);
        if (movingLine)
            crop.Fill(36, 36, 108, 6, 60, 160, 60);
        return Rub2000Scanner.GetLineInNormalPosition(crop.ToMat());
    }

    [Fact]
    public void TheScannerNeedsTheRightLineAndAColouredMovingLine()
    {
        // With both lines the position lands between 0.3 and 0.35; dropping either line gives -1.
        Assert.InRange(ScanFront(true, true), 0.3, 0.35);
        Assert.Equal(-1, ScanFront(false, true));
        Assert.Equal(-1, ScanFront(true, false));
    }

    [Theory]
    [InlineData(100, true)]
    [InlineData(130, false)]
    [InlineData(80, false)]
    public void TheDigitFinderWantsTheUpperRowAlmostAsWideAsTheLower(int upperWidth, bool found)
    {
        using var app = new TestApp();
        // A 324 x 252 image with a light background, the stripe at x 300, one upper block 100 px
        // tall of the given width at x 100, and a lower row of two blocks spanning x 40 to 170,
        // 130 px wide.
        var digits = new SignCheckFrame(324, 252).Fill(0, 0, 324, 252, 220, 220, 220).Fill(300, 0, 6, 252, 40, 60, 200)
            .Fill(100, 40, upperWidth, 100, 40, 60, 200).Fill(40, 160, 110, 70, 40, 60, 200).Fill(150, 190, 20, 40, 40, 60, 200);
        var rects = Rub200NumbersFinder.GetNumbersRectsForNormalPosition(digits.ToMat());
        // An upper width of 100 is found; 80 and 130, the lower row's full span, are not.
        Assert.Equal(found, rects != null);
        // Found digits give exactly three rects lying strictly between rows 40 and 230.
        Assert.Equal(found ? 3 : 0, rects?.Count(r => r.y > 40 && r.y + r.height < 230) ?? 0);
        Assert.Contains(Host.Log, l => l.StartsWith(found ? "Bnk17 numbers" : "NULL numbers"));
        // A uniform frame makes the finder throw NullReferenceException rather than return null.
        Assert.Throws<NullReferenceException>(() => Rub200NumbersFinder.GetNumbersRectsForNormalPosition(new SignCheckFrame(324, 252).ToMat()));
    }
}
