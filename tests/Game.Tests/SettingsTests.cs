/*
 * Checks the settings window and the audio settings. Two host runs share one data directory, so
 * the toggles set in the first are read back in the second. A third run opens the debug panel by
 * holding the settings button. In-process tests set GameData.toggleAudio and watch AudioListener
 * and AudioHelper follow it.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SoundAndVibrationToggleAndAreKeptAcrossARestart()
    {
        // Both runs use this one directory, which is what lets the second run see the first run's
        // saved toggles.
        string dir = HostRun.NewDataDir();
        string first = HostRun.Run("click MainWindow/main/settingBtn\nclick SettingWindow/soundBtn\nclick SettingWindow/vibrationBtn\nquit\n", dir);
        // Both on when the window opens, each button off after its click; the interstitial is asked for.
        Assert.Matches(@"(?s)> click MainWindow/main/settingBtn\n(\[[^\n]*\n)*[^\n]*ShowInterstitialAd.*soundBtn \[Button\] selected\n\s*vibrationBtn \[Button\] selected\n.*"
            + @"> click SettingWindow/soundBtn\n.*soundBtn \[Button\]\n\s*vibrationBtn \[Button\] selected\n.*"
            + @"> click SettingWindow/vibrationBtn\n.*soundBtn \[Button\]\n\s*vibrationBtn \[Button\]\n", first);
        // Here both toggles open off, as saved. Selecting sound again and then closing leaves no
        // SettingWindow in the output after the 30 frames.
        string second = HostRun.Run("click MainWindow/main/settingBtn\nclick SettingWindow/soundBtn\nclick SettingWindow/closeBtn\nframes 30\nquit\n", dir);
        Assert.Matches(@"(?s)> click MainWindow/main/settingBtn\n.*soundBtn \[Button\]\n\s*vibrationBtn \[Button\]\n.*"
            + @"> click SettingWindow/soundBtn\n.*soundBtn \[Button\] selected\n\s*vibrationBtn \[Button\]\n.*> frames 30\n", second);
        Assert.DoesNotContain("SettingWindow", second.Substring(second.IndexOf("> frames 30")));
    }

    [Fact]
    public void DebugPanelAppliesLevelAndGold()
    {
        // Row 0 gets 3 and row 1 gets 500. A fresh data directory starts at 900000 gold, so 900500
        // shows the 500 added to it. The tap afterwards starts stage 3.
        string output = HostRun.Run("click MainWindow/main/settingBtn\nclick SettingWindow/closeBtn\nframes 30\n"
            + "hold MainWindow/main/settingBtn 1.5\ntype MainWindow/debugComp/itemList/0/valueInTxt 3\n"
            + "type MainWindow/debugComp/itemList/1/valueInTxt 500\nclick MainWindow/debugComp/okBtn\n"
            + "click MainWindow/main/touchBeginLoader\nframes 30\nquit\n");
        // A short click opens no panel; a long hold does, and OK applies the rows and hides it.
        Assert.DoesNotContain("debugComp [Component]", output.Substring(0, output.IndexOf("> hold")));
        // Only the first row's title is checked; the typed values rely on the rows staying in this
        // order.
        Assert.Matches(@"(?s)> hold .*debugComp \[Component\]\n\s*itemList \[List\]\n\s*#0 \[Component\]\n\s*titleTxt \[TextField\] ""关卡""", output);
        string after = output.Substring(output.IndexOf("> click MainWindow/debugComp/okBtn"));
        Assert.DoesNotContain("debugComp [Component]", after);
        Assert.Contains("goldBtn [Button] \"900500\"", after);
        Assert.Contains("PushGameCtr.Singleton.curLevelId:3,", after);
    }

    [Fact]
    public void SoundSettingRulesTheListenerAndAudioHelper()
    {
        // toggleAudio is static. Off sets the listener volume to 0, and Play then makes no object
        // named after the clip. On sets the volume to 1, and the clip plays on a new object of
        // that name.
        GameData.toggleAudio = false;
        Assert.Equal(0f, AudioListener.volume);
        AudioHelper.Singleton.Play("sound_skill_1");
        Assert.Null(GameObject.Find("sound_skill_1"));
        GameData.toggleAudio = true;
        Assert.Equal(1f, AudioListener.volume);
        AudioHelper.Singleton.Play("sound_skill_1");
        Assert.True(GameObject.Find("sound_skill_1").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AnotherBackgroundTrackReplacesThePlayingOne()
    {
        GameData.toggleAudio = true;
        // bgm is private, so it is read by reflection to get the playing source before and after
        // the swap.
        var bgm = typeof(AudioHelper).GetField("bgm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        AudioHelper.Singleton.PlayBGM("sound_skill_1");
        AudioSource first = (AudioSource)bgm.GetValue(AudioHelper.Singleton);
        AudioHelper.Singleton.PlayBGM("sound_skill_2");
        AudioSource second = (AudioSource)bgm.GetValue(AudioHelper.Singleton);
        Assert.Equal("sound_skill_2", second.name);
        Assert.True(second.isPlaying);
        Assert.False(first.isPlaying);
        // Stops the track so no music keeps playing into later tests.
        AudioHelper.Singleton.StopBGM();
    }
}
