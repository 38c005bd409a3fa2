/*
 * Opens the database inside a TestApp and pins what the helpers return. This covers a note's data
 * with its pictures and the signs of each side, empty results for a note that has no rows, texts
 * in the current language, picture pairs swapped for the back, and sign and string lookups. The
 * expected ids tie the notes together: the 200 is modification 1 with signs 1 to 7, and the 2000
 * is modification 2 with signs 8 to 15.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Db;
using UnityEngine;
using Xunit;

/// <summary>The shipped database, opened as the app opens it: OnAppStart's copy, then DbConnection.</summary>
public class DataTests
{
    [Theory]
    [InlineData("200", 1, new long[] { 1, 2, 3, 4, 5 }, new long[] { 6, 7 })]
    [InlineData("2000", 2, new long[] { 8, 9, 10, 11, 12, 13 }, new long[] { 14, 15 })]
    public void BanknoteDataHoldsTheNoteItsPicturesAndTheSignsOfEachSide(string nominal, long modId, long[] front, long[] back)
    {
        using var app = new TestApp();
        var data = BanknoteDbHelper.GetBanknoteData(nominal, "2017", "1", "vl");
        Assert.Equal(modId, data.modification_id);
        Assert.Equal(nominal + " roubles", data.modification_name);
        Assert.True(data.modification_verifiability);
        Assert.Equal(new[] { "vl" }, data.Lights);
        Assert.Equal(new[] { 2017L }, data.Modifications);
        Assert.Equal("Image/Banknotes/" + nominal + "/2017/vl_a.png", data.pic_a);
        Assert.Equal("Image/Banknotes/" + nominal + "/2017/vl_r.png", data.pic_r);
        Assert.Equal(front, data.SignsFront.Select(s => s.Id));
        Assert.Equal(back, data.SignsBottom.Select(s => s.Id));
        // Distinct keeps first-appearance order, so this also pins the order in which the four
        // kinds first occur among the front signs.
        Assert.Equal(new[] { SignType.Lumen, SignType.Loupe, SignType.Incline, SignType.Touch }, data.SignsFront.Select(s => s.SignType).Distinct());
        // With the back ids 6 and 7 in that order, sign 6 is the loupe and sign 7 the lumen.
        Assert.Equal(new[] { SignType.Loupe, SignType.Lumen }, data.SignsBottom.Select(s => s.SignType));
        Assert.Equal((0.5f, 0.12f), (data.SignsFront[0].X, data.SignsFront[0].Y));
    }

    [Fact]
    public void AnUnknownNoteFindsNothing()
    {
        using var app = new TestApp();
        // "500" has no rows; the result is zeroed, but its lists are empty rather than null, so
        // callers can enumerate them.
        var data = BanknoteDbHelper.GetBanknoteData("500", "2017", "1", "vl");
        Assert.Equal(0, data.modification_id);
        Assert.Empty(data.Lights);
        Assert.Empty(data.Modifications);
        Assert.Null(data.pic_a);
        Assert.Empty(data.SignsFront.Concat(data.SignsBottom));
    }

    [Theory]
    [InlineData(SystemLanguage.English, "200 roubles", "Bank of Russia 200-rouble note, 2017 issue", "Size 150×65 mm.")]
    [InlineData(SystemLanguage.Russian, "200 рублей", "Банкнота Банка России 200 рублей образца 2017 года", "Размер 150×65 мм.")]
    public void BanknoteInfoIsInTheCurrentLanguage(SystemLanguage language, string name, string fullName, string param)
    {
        using var app = new TestApp();
        // With no stored choice the language follows the system one, as LanguageTests pins.
        Application.SetSystemLanguage(language);
        var info = BanknoteDbHelper.GetBanknoteInfo("200", "2017");
        Assert.Equal(name, info.modification_name);
        Assert.Equal(fullName, info.modification_fullname);
        // StartsWith, since the parameter text goes on after the size.
        Assert.StartsWith(param, info.modification_param);
        Assert.NotEmpty(info.modification_description);
    }

    [Fact]
    public void BanknoteImageSwapsThePairForTheBack()
    {
        using var app = new TestApp();
        // Modification 2 is the 2000 note; side "2" gives the same two paths in swapped roles.
        var front = BanknoteDbHelper.GetBanknoteImage(2, "1");
        var back = BanknoteDbHelper.GetBanknoteImage(2, "2");
        Assert.Equal(("Image/Banknotes/2000/2017/vl_a.png", "Image/Banknotes/2000/2017/vl_r.png"), (front.ImagePath, front.BackImagePath));
        Assert.Equal((front.BackImagePath, front.ImagePath), (back.ImagePath, back.BackImagePath));
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(14, 2)]
    [InlineData(99, -1)]
    public void SignModificationIdIsMinusOneForAnUnknownSign(long signId, long modId)
    {
        using var app = new TestApp();
        // Sign 1 belongs to the 200 note and sign 14 to the 2000; a sign with no row gives -1, not
        // 0.
        Assert.Equal(modId, SignDbHelper.GetSignModificationId(signId));
    }

    [Fact]
    public void SignInfoItemsAreTheSignsOfTheKindOnTheSideWithResourcesAndTexts()
    {
        using var app = new TestApp();
        // Passing sign 2 returns every front sign of its kind, here the lumen signs 1 and 2.
        var lumen = SignDbHelper.GetSignInfoItemsForBnkByType(1, "1", 2);
        Assert.Equal(new long[] { 1, 2 }, lumen.Select(i => i.sign_id));
        var watermark = lumen[0];
        Assert.Equal(("Watermark", "Feature seen against the light"), (watermark.sign_name, watermark.sign_type_description));
        Assert.StartsWith("Against the light, the blank field", watermark.sign_description);
        Assert.Equal(new[] { "Image/Signs/200/2017/watermark.png", "Image/Signs/200/2017/watermark_light.png" },
            watermark.NotNullSignResources.Select(r => r.res_path));
        Assert.Equal(1L, watermark.sign_res2.layer);
        Assert.Equal(35f, watermark.sign_view_rotate_angle);
        // Compared to three decimal places.
        Assert.Equal(288f, watermark.SignWidth, 3);

        // An unknown sign gives the whole side, sorted by kind: the back's lumen before its loupe.
        var back = SignDbHelper.GetSignInfoItemsForBnkByType(1, "2", 99);
        Assert.Equal(new long[] { 7, 6 }, back.Select(i => i.sign_id));
        // The second item is sign 6, the back's loupe, with its zoom scale and movement bounds.
        Assert.Equal(3.5f, back[1].sign_loupe_scale_value);
        Assert.Equal((-250f, 250f), (back[1].sign_res1.move_min_x, back[1].sign_res1.move_max_y));
    }

    [Fact]
    public void NoStringIdsGiveNoStrings()
    {
        using var app = new TestApp();
        // An empty id list yields an empty collection, not null.
        Assert.Empty(StringDbHelper.GetStringResourcesByIds(new List<long>()));
    }
}
