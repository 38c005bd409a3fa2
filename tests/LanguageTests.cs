/*
 * Checks how the current language is chosen, that the two string tables agree key by key and link
 * by link, and which boxed values the database converters accept.
 */
using Assets.Resources;
using Assets.Resources.StringResources;
using Assets.Scripts;
using Assets.Scripts.Db;
using UnityEngine;
using Xunit;

public class LanguageTests
{
    /// <summary>
    /// A stored Language of 0 means Russian and 1 means English, whatever the system says; with
    /// none stored, the system language decides.
    /// </summary>
    [Theory]
    [InlineData(null, SystemLanguage.Russian, Language.Rus, "Настройки")]
    [InlineData(null, SystemLanguage.English, Language.Eng, "Settings")]
    [InlineData(0, SystemLanguage.English, Language.Rus, "Настройки")]
    [InlineData(1, SystemLanguage.Russian, Language.Eng, "Settings")]
    public void StoredChoiceWinsAndAutoFollowsTheSystem(int? stored, SystemLanguage system, Language expected, string settings)
    {
        // A TestApp argument seeds one preference as name, type and value, separated by tabs.
        using var app = stored == null ? new TestApp() : new TestApp("Language\tint\t" + stored);
        Application.SetSystemLanguage(system);
        Assert.Equal(expected, AppResources.GetCurrentLanguage());
        Assert.Equal(settings, StringResourcesHelper.GetResource(StringResources.Settings));
    }

    [Fact]
    public void BothTablesHoldEveryKeyAndTheSameLinks()
    {
        foreach (StringResources key in System.Enum.GetValues(typeof(StringResources)))
        {
            // Substring(0, 1) throws on an empty entry, so an empty string fails the test as well
            // as one starting with "[".
            Assert.DoesNotContain("[", StringResourcesEng.GetResource(key).Substring(0, 1));
            Assert.DoesNotContain("[", StringResourcesRus.GetResource(key).Substring(0, 1));
        }
        // Setting the text makes TextMeshPro parse its link tags; the two tables must hold the
        // same link ids in the same order.
        var rus = new TMPro.TextMeshProUGUI { text = StringResourcesRus.GetResource(StringResources.AboutAppDescription) }.textInfo.linkInfo;
        var eng = new TMPro.TextMeshProUGUI { text = StringResourcesEng.GetResource(StringResources.AboutAppDescription) }.textInfo.linkInfo;
        Assert.Equal(System.Array.ConvertAll(rus, l => l.GetLinkID()), System.Array.ConvertAll(eng, l => l.GetLinkID()));
    }

    [Fact]
    public void DbConverterTakesOnlyLongsAndParsableFloats()
    {
        Assert.Equal(5L, ((object)5L).GetNullLong());
        // Only a boxed long counts: a boxed int gives null rather than a widened value.
        Assert.Null(((object)5).GetNullLong());
        Assert.Null(System.DBNull.Value.GetNullLong());
        // GetNullFloat takes a boxed double or long, but returns null for DBNull and for text that
        // is not a number.
        Assert.Equal(2.5f, ((object)2.5).GetNullFloat());
        Assert.Equal(3f, ((object)3L).GetNullFloat());
        Assert.Null(System.DBNull.Value.GetNullFloat());
        Assert.Null(((object)"x").GetNullFloat());
    }
}
