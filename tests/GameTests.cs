/*
 * Each test gets a new GameTests and so a freshly built scene, but static state carries over:
 * PlayerPrefs, VSound's pool, the main-thread clock, Microphone.samples and the permission set.
 * The constructor therefore clears the prefs, sets an English UI culture and grants the microphone
 * permission. The scene is built earlier, in the field initializer, but the mode screen's code
 * starts only at btnChoose, after that reset. Tests act through Scene's taps, presses and Wait.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    Game game = Scene.Build();
    GameMode mode;
    float[] loud = Scene.Tone(0.5f);

    public GameTests()
    {
        mode = Scene.Mode(game);
        PlayerPrefs.DeleteAll();
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        UniAndroidPermission.permitted.Add(AndroidPermission.RECORD_AUDIO);
    }

    bool Playing(AudioClip clip) => VSound.sourceL.Any(s => s.isPlaying && s.clip == clip);

    /// <summary>
    /// Reads the first object named lock under the button; Scene's Prefab gives each button made
    /// from it such a child.
    /// </summary>
    bool Locked(Component btn) => Utils.findChildObj(btn.transform, "lock").activeSelf;

    Button Child(Transform parent, int ii) => parent.GetChild(ii).GetComponent<Button>();

    /// <summary>
    /// The popup's own object holds no Button, so this finds its watch child.
    /// </summary>
    void Watch() => Scene.Tap(game.rxPopup.GetComponentInChildren<Button>());

    [Fact]
    public void PersonToAnimal()
    {
        // With the permission cleared, the first hold has to request it; RequestPermission grants
        // it at once here, and the test expects that hold to leave the loading screen hidden.
        UniAndroidPermission.permitted.Clear();
        game.btnChoose(0);
        Scene.Hold(game, 1, loud);
        Assert.True(UniAndroidPermission.IsPermitted(AndroidPermission.RECORD_AUDIO));
        Assert.False(mode.indicatorScreen.gameObject.activeSelf);
        Scene.Press(game, loud);
        Scene.Wait(1);
        Assert.Equal(50, mode.lineRend.positionCount);
        Scene.Release(game);
        Assert.True(mode.indicatorScreen.gameObject.activeSelf);
        Scene.Wait(2);
        Assert.False(mode.indicatorScreen.gameObject.activeSelf);
        Assert.True(mode.resultObj.activeSelf && mode.playBtn.gameObject.activeSelf);
        Scene.Tap(mode.playBtn);
        Assert.Contains(mode.animalAudioClipL, Playing);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void AnimalToPerson(bool ru)
    {
        // Application.systemLanguage reads CurrentUICulture, so switching to ru-RU here makes the
        // phrase come from ruPhrase.
        if (ru) CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        game.btnChoose(1);
        Scene.Hold(game, 1, loud);
        Scene.Wait(2);
        Assert.True(mode.resultObj.activeSelf && mode.animalText.transform.parent.gameObject.activeSelf);
        Assert.False(mode.playBtn.gameObject.activeSelf);
        Assert.Contains(mode.animalText.text, (ru ? mode.ruPhrase : mode.enPhrase).Split('|'));
    }

    /// <summary>
    /// Two failures: a loud hold of only 0.4 s, and a full second of silence.
    /// </summary>
    [Theory, InlineData(0.4, 0.5f), InlineData(1, 0f)]
    public void FailedRecord(double seconds, float volume)
    {
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Text toast = game.GetComponent<VToast>().text;
        game.btnChoose(1);
        Scene.Press(game, Scene.Tone(volume));
        Scene.Wait(seconds);
        // A 0.5 tone gives loudness about 32 and silence gives 0, so the threshold of 1 tells them
        // apart before release.
        Assert.Equal(volume > 0, mode.microphone.loudness.Value > 1);
        Scene.Release(game);
        Assert.Equal(0f, mode.microphone.loudness.Value);
        Assert.True(toast.gameObject.activeSelf);
        Assert.Equal("Запись не удалась", toast.text);
        Scene.Wait(2.5);
        Assert.False(toast.gameObject.activeSelf || mode.indicatorScreen.gameObject.activeSelf || mode.resultObj.activeSelf);
    }

    [Fact]
    public void Restart()
    {
        game.btnChoose(0);
        Scene.Press(game, loud);
        Scene.Wait(1);
        Scene.Tap(mode.restartBtn);
        Assert.True(game.menuObj.activeSelf);
        Assert.False(game.modeObj.activeSelf);
        Assert.Equal(1, mode.lineRend.positionCount);
        game.btnChoose(2);
        Scene.Tap(mode.groupBtnL[2]);
        Scene.Tap(mode.restartBtn);
        // Restart with the lock popup open must close it and leave no tap sound playing.
        Assert.False(game.rxPopup.gameObject.activeSelf || Playing(VSound.tapClip));
        game.btnChoose(3);
        Scene.Tap(mode.squeakBtn);
        Scene.Tap(mode.restartBtn);
        Assert.False(mode.squeakSound.isPlaying);
    }

    [Fact]
    public void SoundBoard()
    {
        game.btnChoose(2);
        Scene.Tap(mode.groupBtnL[1]);
        Assert.Equal(new[] { false, true, false, false }, mode.groupTransL.Select(t => t.gameObject.activeSelf));
        Assert.False(mode.groupBtnL[1].interactable);
        Button btn = Child(mode.groupTransL[1], 1);
        // lockL marks item 1 of every group, yet with empty prefs this item is expected unlocked;
        // SoundLock expects group 0's to be locked once its pref is set.
        Assert.False(Locked(btn));
        Scene.Tap(btn);
        Assert.True(Playing(mode.groupContentL[1].clipL[1]));
        // Group 3's phrase buttons sit under its list child and must show the English phrases in
        // order.
        Assert.Equal(mode.groupContentL[3].enPhrase.Split('|'), Enumerable.Range(0, 3).Select(ii => Child(mode.groupTransL[3].GetChild(0), ii).GetComponentInChildren<Text>().text));
    }

    [Fact]
    public void CategoryLock()
    {
        game.btnChoose(2);
        Button tab = mode.groupBtnL[2];
        Assert.True(Locked(tab));
        Scene.Tap(tab);
        Assert.True(game.rxPopup.gameObject.activeSelf);
        Assert.False(mode.groupTransL[2].gameObject.activeSelf);
        // Advertisement.Show calls its callback at once here, so the popup should be closed and
        // the tab unlocked as soon as Watch returns.
        Watch();
        Assert.False(game.rxPopup.gameObject.activeSelf || Locked(tab));
        Scene.Tap(tab);
        Assert.True(mode.groupTransL[2].gameObject.activeSelf);
        // A newly built scene must still show tab 2 unlocked, so the unlock has to outlive the old
        // scene's objects.
        game = Scene.Build();
        game.btnChoose(2);
        Assert.False(Locked(Scene.Mode(game).groupBtnL[2]));
    }

    [Fact]
    public void SoundLock()
    {
        PlayerPrefs.SetInt("sound_0_0", 1);
        game.btnChoose(2);
        Button btn = Child(mode.groupTransL[0], 1);
        Assert.True(Locked(btn));
        Scene.Tap(btn);
        Assert.True(game.rxPopup.gameObject.activeSelf);
        Assert.False(Playing(mode.groupContentL[0].clipL[1]));
        Watch();
        Assert.False(game.rxPopup.gameObject.activeSelf || Locked(btn));
        Scene.Tap(btn);
        Assert.True(Playing(mode.groupContentL[0].clipL[1]));
        Assert.False(Locked(mode.groupBtnL[2]));
        Scene.Tap(mode.groupBtnL[2]);
        Assert.True(mode.groupTransL[2].gameObject.activeSelf);
    }

    [Fact]
    public void Squeak()
    {
        game.btnChoose(3);
        Scene.Tap(mode.squeakBtn);
        Assert.True(mode.squeakSound.isPlaying);
        Assert.Equal(mode.squeakBtnSprites[1], mode.squeakBtn.image.sprite);
        mode.squeakSlider.value = 2f;
        Assert.Equal(2f, mode.squeakSound.pitch);
        Scene.Tap(mode.squeakBtn);
        Assert.False(mode.squeakSound.isPlaying);
        Assert.Equal(mode.squeakBtnSprites[0], mode.squeakBtn.image.sprite);
    }

    [Fact]
    public void SqueakPresets()
    {
        game.btnChoose(3);
        Scene.Tap(mode.squeakBtn);
        // Preset index 1 must stop the looping squeak and play squeak2 at pitch 2.75, finishing
        // within a second.
        Scene.Tap(Child(mode.squeakTrans, 1));
        Assert.False(mode.squeakSound.isPlaying);
        Assert.True(mode.squeak2Sound.isPlaying);
        Assert.Equal(2.75f, mode.squeak2Sound.pitch);
        Scene.Wait(1);
        Assert.False(mode.squeak2Sound.isPlaying);
        // Index 9 is preset 10, which is locked, so the popup opens and nothing plays.
        Scene.Tap(Child(mode.squeakTrans, 9));
        Assert.True(game.rxPopup.gameObject.activeSelf);
        Assert.False(mode.squeak2Sound.isPlaying);
    }

    [Fact]
    public void SqueakPresetFades()
    {
        game.btnChoose(3);
        // Index 6, preset 7, runs longer: after 1 s it still plays at a volume between 0.6 and
        // 0.7, and by 3 s it has stopped.
        Scene.Tap(Child(mode.squeakTrans, 6));
        Scene.Wait(1);
        Assert.True(mode.squeak2Sound.isPlaying);
        Assert.InRange(mode.squeak2Sound.volume, 0.6f, 0.7f);
        Scene.Wait(2);
        Assert.False(mode.squeak2Sound.isPlaying);
    }
}
