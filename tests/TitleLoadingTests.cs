/*
 * Drives the title and loading scenes through Play's scripted waits and taps, then checks the
 * static state they leave behind. Each test sets its inputs before Play.Start: the UI culture, a
 * save folder, or the language code and target scene. A fresh start takes its language from the
 * culture, while a stored save's language wins.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleLoadingTests
{
    /// <summary>
    /// Returns the text of the first Text object with that name, or null when there is none, so an
    /// unshown prompt reads as null.
    /// </summary>
    static string Text(string name)
    {
        foreach (Text t in Object.FindObjectsOfType(typeof(Text)))
        {
            if (t.name == name) return t.text;
        }
        return null;
    }

    [Fact]
    public void TitleFollowsLocaleThenBrightensAndATapLeadsANewPlayerToTheTutorial()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
        Play.Start(0);
        Play.Run("wait 1");
        Assert.Equal((int)LANGUAGECODE.ZH_TW, LanguageManager.languagecode);
        Play.Run("wait 5.5", "tap 360 640", "wait 2.5");
        Assert.NotNull(Object.FindObjectOfType(typeof(TitleManager)));
        // With no save, the second tap marks the tutorial and picks scene 3; a saved game picks
        // scene 2, as the next test checks.
        Play.Run("tap 360 640", "wait 2.5");
        Assert.NotNull(Object.FindObjectOfType(typeof(LoadingManager)));
        Assert.True(TutorialManager_PlayScene.ifTutorial);
        Assert.Equal(3, LoadingManager.sceneNum);
    }

    [Fact]
    public void ReturningPlayerKeepsTheSavedLanguageAndGoesToTheMenu()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        // The save holds only a language code, differing from the en-US culture set above.
        string folder = Directory.CreateTempSubdirectory("save").FullName;
        using (var file = File.Create(Path.Combine(folder, "data.dat")))
        {
#pragma warning disable SYSLIB0011
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new SaveData { languageCode = (int)LANGUAGECODE.ZH_CN });
#pragma warning restore SYSLIB0011
        }
        Play.Start(0, folder);
        Play.Run("wait 8.5", "tap 360 640", "wait 2.5");
        Assert.Equal((int)LANGUAGECODE.ZH_CN, LanguageManager.languagecode);
        Assert.False(TutorialManager_PlayScene.ifTutorial);
        Assert.Equal(2, LoadingManager.sceneNum);
    }

    [Fact]
    public void LoadingFillsItsBarThenATapEntersTheChosenScene()
    {
        LanguageManager.languagecode = (int)LANGUAGECODE.ZH_CN;
        LoadingManager.sceneNum = 99;
        bool entered = false;
        // Scene 99 is a probe whose callback records when loading hands over.
        UnityEngine.SceneManagement.SceneManager.AddScene(99, "probe", () => entered = true);
        Play.Start(1);
        // A tap at 2.5 seconds does nothing; one second more brings the prompt and a full bar.
        Play.Run("tap 360 640", "wait 2.5");
        Assert.False(entered);
        Assert.Null(Text("tap_text"));
        Play.Run("wait 1");
        Assert.Equal("点击开始", Text("tap_text"));
        Assert.Equal(1f, LoadingManager.current.loadingBar_inside.fillAmount);
        Play.Run("tap 360 640", "wait 0.1");
        Assert.True(entered);
    }
}
