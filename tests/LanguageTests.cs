/*
 * Switches the language through the toggles on the language screen and checks the locale, the
 * saved preference, that the screen is rebuilt and that later screens use the new texts. The
 * second test checks that clicking the current language or switching both toggles off changes
 * nothing.
 */
using UnityEngine;
using Xunit;

public class LanguageTests
{
    static UIToggle Toggle(string name) { return Scene.Find(name).GetComponent<UIToggle>(); }

    static string Label(Component screen, string field) { return Engine.Get<UILabel>(screen, field).text; }

    [Fact]
    public void ChooseRussianRestartsScreensAndIsKept()
    {
        TestScene.Fresh();
        Scene.Click("LanguageButton");
        Assert.True(Toggle("English").value);
        Assert.False(Toggle("Russian").value);
        var old = ScreenController.instance.currentScreen;

        Scene.Click("Russian");
        var screen = ScreenController.instance.currentScreen;
        Assert.Equal(LocaleContainer.Lang.Russian, LocaleContainer.Instance.Current);
        // The choice is saved under the "Language" key, with Russian as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
        // The old screen has been destroyed, which Unity's object test reports as false.
        Assert.False(old);
        Assert.IsType<ChooseLanguageScreen>(screen);
        // The rebuilt screen's first animator is already at the end of its state.
        Assert.True(screen.screenAnimators[0].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
        Assert.True(Toggle("Russian").value);
        Assert.False(Toggle("English").value);

        ScreenController.instance.SelectScreen<ResultScreen>();
        Engine.Frame();
        var result = ScreenController.instance.currentScreen;
        Assert.Equal("Осталось 1000 м", Label(result, "remainLabel"));
        Assert.StartsWith("Далее: ", Label(result, "nextLabel"));
        Assert.StartsWith("Открыто: ", Label(result, "completeLabel"));

        // The choice survives a restart through the saved preference.
        TestScene.Restart();
        Assert.Equal(LocaleContainer.Lang.Russian, LocaleContainer.Instance.Current);
        Scene.Click("LanguageButton");
        Assert.True(Toggle("Russian").value);
    }

    [Fact]
    public void CurrentOrSwitchedOffToggleChangesNothing()
    {
        TestScene.Fresh();
        Scene.Click("LanguageButton");
        var screen = ScreenController.instance.currentScreen;
        Scene.Click("English");
        Toggle("English").value = false;
        Toggle("Russian").value = false;
        Engine.Frame();
        Assert.Equal(LocaleContainer.Lang.English, LocaleContainer.Instance.Current);
        Assert.True(screen);
        // Nothing is saved when the language does not change.
        Assert.False(PlayerPrefs.HasKey("Language"));
    }
}
