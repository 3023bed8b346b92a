/*
 * Builds in memory the object tree the game code reads through public fields: menu, mode screen,
 * recording controls, result panel, four sound groups with tabs, squeak controls and button
 * prefabs. It then offers helpers that act for the player: taps, presses on the record button and
 * clock steps. Press stores its samples in Microphone.samples before pressing, so a recording
 * started from then on hears them. Hold runs Press, Wait and Release in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    static GameObject Obj(string name, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        return obj;
    }

    /// <summary>
    /// The component is added right after its object is created, so a MonoBehaviour on an active
    /// object gets OnEnable and Start before the caller has filled its fields.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// Makes one plain object per name, carrying that name; Art&lt;Sprite&gt;("mic", "micOn") gives
    /// two sprites named mic and micOn.
    /// </summary>
    static List<T> Art<T>(params IEnumerable<string> names) where T : UnityEngine.Object, new() => names.Select(n => new T { name = n }).ToList();

    /// <summary>
    /// Child order is icon, then text, each only if asked for, then lock, which every button made
    /// here gets; the tests read lock state through that child.
    /// </summary>
    static Button Prefab(string name, bool icon, bool text, Transform parent = null)
    {
        Button btn = Add<Button>(name, parent);
        if (icon) Add<Image>("icon", btn.transform);
        if (text) Add<Text>("text", btn.transform);
        Obj("lock", btn.transform);
        return btn;
    }

    public static Game Build()
    {
        Game game = Add<Game>("game");
        // VToast starts at once on the active game object, so it subscribes to showEvent before
        // its text is set; text is used only when a message arrives.
        VToast toast = game.gameObject.AddComponent<VToast>();
        toast.text = Add<Text>("toast", game.transform);
        toast.text.gameObject.SetActive(false);
        game.rxPopup = Add<RxPopup>("popup", game.transform);
        game.rxPopup.gameObject.SetActive(false);
        game.rxPopup.text = Add<Text>("popupText", game.rxPopup.transform);
        // A single placement, so index 0 is the only one btnWatch can look up.
        game.rxPopup.placementL = new List<string> { "rewardedVideo" };
        Add<Button>("watch", game.rxPopup.transform).onClick.AddListener(game.rxPopup.btnWatch);
        VSound.tapClip = new AudioClip { name = "tap" };
        game.menuObj = Obj("menu", game.transform);
        game.modeObj = Obj("mode", game.transform);
        // The mode screen stays inactive while GameMode is added and filled, so its OnEnable and
        // Start wait until btnChoose shows it with every field set.
        game.modeObj.SetActive(false);

        GameMode mode = game.modeObj.AddComponent<GameMode>();
        Transform root = game.modeObj.transform;
        mode.game = game;
        mode.microphone = Add<MicrophoneInput>("microphone", root);
        mode.recordObj = Obj("record", root);
        mode.spr = Art<Sprite>("mic", "micOn").ToArray();
        mode.recordBtnImage = Add<Image>("recordBtn", mode.recordObj.transform);
        mode.recordBtnImage.sprite = mode.spr[0];
        mode.lineRend = Add<LineRenderer>("line", mode.recordObj.transform);
        mode.lineRend.positionCount = 1;
        mode.pathLine = new GameMode.PathLine { v3List = new List<Vector3>() };
        mode.pointTrans = Obj("point", root).transform;
        mode.humanAnimalObjM = new[] { Obj("human", root), Obj("animal", root) };
        mode.indicatorScreen = Add<LoadIndicator>("loading", root);
        mode.restartBtn = Add<Button>("restart", root);
        mode.resultObj = Obj("result", root);
        mode.playBtn = Add<Button>("play", mode.resultObj.transform);
        mode.animalAudioClipL = Art<AudioClip>("cat", "dog", "cow");
        mode.animalText = Add<Text>("phrase", Obj("phraseBox", mode.resultObj.transform).transform);
        mode.animalText.transform.parent.gameObject.SetActive(false);
        mode.enPhrase = "Feed me|Let's play";
        mode.ruPhrase = "Покорми меня|Давай играть";

        mode.soundModeObj = Obj("sounds", root);
        // Four groups of three names. nameL is lazy, so each later Select splits the string again
        // and gets the same names in the same order.
        IEnumerable<string[]> nameL = "cat dog cow|lion wolf bear|duck frog owl|hello bye food".Split('|').Select(n => n.Split(' '));
        mode.groupContentL = nameL.Select(n => new GameMode.GroupContent { clipL = Art<AudioClip>(n), spriteL = Art<Sprite>(n), lockL = new List<bool> { false, true, false } }).ToList();
        mode.groupContentL[3].enPhrase = "Hello|Bye|Food";
        mode.groupContentL[3].ruPhrase = "Привет|Пока|Еда";
        mode.groupTransL = nameL.Select((n, ii) => Obj("group" + ii, mode.soundModeObj.transform).transform).ToList();
        // Only group 3 gets a list child; its phrase buttons are looked up under it.
        Obj("list", mode.groupTransL[3]);
        mode.groupBtnL = nameL.Select((n, ii) => Prefab("tab" + ii, false, false, mode.soundModeObj.transform)).ToList();
        mode.lockCategoryList = new List<bool> { false, false, true, false };
        mode.btnIconPrefab = Prefab("iconBtn", true, false);
        mode.btnPhrasePrefab = Prefab("phraseBtn", false, true);
        mode.btnSqueakPrefPrefab = Prefab("squeakPresetBtn", true, true);

        mode.squeakModeObj = Obj("squeak", root);
        mode.squeakTrans = Obj("presets", mode.squeakModeObj.transform).transform;
        mode.squeakSound = Add<AudioSource>("squeakSound", root);
        mode.squeak2Sound = Add<AudioSource>("squeak2Sound", root);
        mode.squeakBtn = Add<Button>("squeakBtn", mode.squeakModeObj.transform);
        mode.squeakBtn.gameObject.AddComponent<Image>();
        mode.squeakBtnSprites = Art<Sprite>("squeakOff", "squeakOn").ToArray();
        mode.squeakSlider = Add<Slider>("slider", mode.squeakModeObj.transform);
        IEnumerable<int> presetL = Enumerable.Range(1, 10);
        // Ten presets and no clips; lockL is true for presets 8 to 10, which are indexes 7 to 9.
        mode.squeakGroupContent = new GameMode.GroupContent
        {
            spriteL = Art<Sprite>(presetL.Select(ii => "squeak" + ii)),
            lockL = presetL.Select(ii => ii > 7).ToList(),
            enPhrase = string.Join("|", presetL.Select(ii => "Squeak " + ii)),
            ruPhrase = string.Join("|", presetL.Select(ii => "Писк " + ii)),
        };
        mode.isSqueak = new BoolReactiveProperty();
        mode.squeakValue = new FloatReactiveProperty();
        mode.squeakBtn.onClick.AddListener(mode.btnSqueak);
        mode.squeakSlider.onValueChanged.AddListener(mode.SqueakSliderChange);
        return game;
    }

    public static GameMode Mode(Game game) => game.modeObj.GetComponent<GameMode>();

    /// <summary>
    /// onClick runs only while the button is interactable, so a tap on a button set
    /// non-interactable does nothing.
    /// </summary>
    public static void Tap(Button btn) => btn.OnPointerClick(new PointerEventData());

    /// <summary>
    /// Runs, in time order, every item on the main-thread clock that falls due within the span.
    /// </summary>
    public static void Wait(double seconds) => Scheduler.MainThread.AdvanceBy(TimeSpan.FromSeconds(seconds));

    /// <summary>
    /// Gives 100 samples of volume times sin(0.3 i), about 21 samples per cycle; volume 0 gives all
    /// zeros.
    /// </summary>
    public static float[] Tone(float volume) => Enumerable.Range(0, 100).Select(ii => volume * MathF.Sin(ii * 0.3f)).ToArray();

    public static void Press(Game game, float[] samples)
    {
        Microphone.samples = samples;
        // The down trigger exists only once OnPointerDownAsObservable has been called on this
        // image; before that, GetComponent gives null and this call throws.
        Mode(game).recordBtnImage.GetComponent<ObservablePointerDownTrigger>().OnPointerDown(new PointerEventData());
    }

    public static void Release(Game game) => Mode(game).recordBtnImage.GetComponent<ObservablePointerUpTrigger>().OnPointerUp(new PointerEventData());

    public static void Hold(Game game, double seconds, float[] samples)
    {
        Press(game, samples);
        Wait(seconds);
        Release(game);
    }
}
