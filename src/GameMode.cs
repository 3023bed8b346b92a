/*
 * Runs one game screen whose panel is chosen by game.choose. Values 0 and 1 show a hold-to-record
 * microphone panel, 2 shows category grids of sound buttons, and 3 shows a squeak panel. OnEnable
 * resets the panels and adds per-visit subscriptions to CompositeDisposables that OnDisable
 * clears, while Start builds the buttons once and ties their subscriptions to the object's
 * lifetime. Locked items open the shared rxPopup, and the first value from getResult stores an
 * unlock key in PlayerPrefs. Recording runs btnDown, then a 0.05 s sampling loop feeding pathLine
 * and lineRend, then btnUp, which judges the take by timer and max.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using System;
using DG.Tweening;
using UniRx;
using UnityEngine.Advertisements;

public class GameMode : MonoBehaviour
{

    /// <summary>
    /// Used for choose (mode), btnBack (restart button) and rxPopup (unlock popup).
    /// </summary>
    public Game game;
    public MicrophoneInput microphone;

    [Header("UI")]

    public Image recordBtnImage;
    public Button restartBtn, playBtn;

    [Header("Ресурсы Объекты")]

    public GameObject recordObj;
    public LineRenderer lineRend;
    public PathLine pathLine;
    public Transform pointTrans;
    /// <summary>
    /// Entry 0 is shown when choose is 0 and entry 1 when it is 1, so at least two entries are
    /// needed.
    /// </summary>
    public GameObject[] humanAnimalObjM;
    public LoadIndicator indicatorScreen;
    public GameObject resultObj;
    /// <summary>
    /// One clip is picked at random on each OnEnable and replayed by playBtn until the next enable.
    /// </summary>
    public List<AudioClip> animalAudioClipL;
    public Text animalText;

    public GameObject soundModeObj;

    [Header("Параметры Настройки")]

    public string ruPhrase, enPhrase;
    public List<string> phraseL;

    public int numGroup;

    /// <summary>
    /// One entry per category, in the same order as groupTransL and groupBtnL; entry 3 gets text
    /// phrase buttons instead of icons, so Start needs at least four entries.
    /// </summary>
    public List<GroupContent> groupContentL;
    public List<Transform> groupTransL;
    public Button btnIconPrefab, btnPhrasePrefab;
    public List<Button> groupBtnL;

    /// <summary>
    /// dis lives for one enable; disBtn holds the sampling loop of one press; adsDisposible holds
    /// the single pending popup result; disSqueak holds the timers of the current squeak pattern.
    /// </summary>
    CompositeDisposable dis;
    CompositeDisposable disBtn;
    CompositeDisposable adsDisposible;
    CompositeDisposable disSqueak;
    Tweener tween;

    /// <summary>
    /// timer is seconds held in the current press and max its peak loudness; btnUp reads both.
    /// </summary>
    float timer, max;

    [Serializable]
    public class PathLine
    {
        /// <summary>
        /// Rolling buffer of at most 50 sampled points, oldest first.
        /// </summary>
        public List<Vector3> v3List;
    }

    [Serializable]
    public class GroupContent
    {
        public List<AudioClip> clipL;
        /// <summary>
        /// Parallel to clipL by index; true marks an item that can need an unlock.
        /// </summary>
        public List<bool> lockL;
        public List<Sprite> spriteL;
        public string enPhrase, ruPhrase;
    }

    void OnEnable()
    {

        dis = new CompositeDisposable();
        disBtn = new CompositeDisposable();
        adsDisposible = new CompositeDisposable();
        disSqueak = new CompositeDisposable();

        if (game.choose == 0)
        {
            humanAnimalObjM[0].SetActive(true);
            humanAnimalObjM[1].SetActive(false);
        }
        else if (game.choose == 1)
        {
            humanAnimalObjM[1].SetActive(true);
            humanAnimalObjM[0].SetActive(false);
        }
        else
        {
            humanAnimalObjM[0].SetActive(false);
            humanAnimalObjM[1].SetActive(false);
        }

        // Puts the line on the UI sorting layer at order 10, so its draw order is ranked with the
        // other renderers on that layer.
        lineRend.sortingLayerName = "UI";
        lineRend.sortingOrder = 10;

        // Press and release drive recording; these go into dis, so they are removed on disable and
        // added again on the next enable.
        recordBtnImage.OnPointerDownAsObservable()
            .Subscribe(_ => btnDown()).AddTo(dis);
        recordBtnImage.OnPointerUpAsObservable()
            .Subscribe(_ => btnUp()).AddTo(dis);

        restartBtn.OnClickAsObservable().Subscribe(_ =>
        {
            game.btnBack();
        }).AddTo(dis);


        int randSoundIndex = UnityEngine.Random.Range(0, animalAudioClipL.Count);
        playBtn.OnClickAsObservable().Subscribe(_ =>
        {
            VSound.Play(animalAudioClipL[randSoundIndex]);
        }).AddTo(dis);



        // Refilled on every enable from the phrase string of the system language, using "|" as the
        // separator.
        phraseL = Utils.parseString(Application.systemLanguage == SystemLanguage.Russian ? ruPhrase : enPhrase, "|");
        int randPhrase = UnityEngine.Random.Range(0, phraseL.Count);
        animalText.text = phraseL[randPhrase];

        // Each panel is active only for its own mode, so a choose value outside 0–3 shows none of
        // them.
        recordObj.SetActive(game.choose < 2);
        soundModeObj.SetActive(game.choose == 2);
        squeakModeObj.SetActive(game.choose == 3);

        resultObj.SetActive(false);
        indicatorScreen.gameObject.SetActive(false);

        // Brings back the record button that a successful btnUp hid.
        recordBtnImage.raycastTarget = true;
        recordBtnImage.gameObject.SetActive(true);

        // Shows the off sprite and puts the slider back to 1; pitch follows only when
        // SqueakSliderChange runs.
        squeakBtn.image.sprite = squeakBtnSprites[0];
        squeakSlider.value = 1f;
    }

    void Start()
    {
        // Must run before the buttons are built, because their lock icons and click tests read
        // isOldPlayer.
        CheckOldPlayer();

        // Labels for category 3 are indexed by clip index, so there must be at least as many
        // phrases as clips in that group.
        List<string> categoryRestrictPhraseL = Utils.parseString(Application.systemLanguage == SystemLanguage.Russian ? groupContentL[3].ruPhrase : groupContentL[3].enPhrase, "|");

        for (int ii = 0; ii < groupContentL.Count; ii++)
        {
            for (int jj = 0; jj < groupContentL[ii].clipL.Count; jj++)
            {
                // Category 3 buttons go under the first child of its container, the others
                // directly under theirs; both kinds get the same lock and click wiring.
                if (ii != 3)
                {
                    Button btn = Instantiate(btnIconPrefab);
                    btn.transform.SetParent(groupTransL[ii]);
                    btn.transform.localScale = Vector3.one;
                    Utils.findChildObj(btn.transform, "icon").GetComponent<Image>().sprite = groupContentL[ii].spriteL[jj];

                    BtnClickAndLock(btn, ii, jj);

                }
                else
                {
                    Button btn2 = Instantiate(btnPhrasePrefab);
                    btn2.transform.SetParent(groupTransL[ii].GetChild(0));
                    btn2.transform.localScale = Vector3.one;
                    btn2.GetComponentInChildren<Text>().text = categoryRestrictPhraseL[jj];

                    BtnClickAndLock(btn2, ii, jj);
                }

            }
        }

        for (int ii = 0; ii < groupBtnL.Count; ii++)
        {
            // A per-iteration copy, so each click handler keeps its own category index.
            int iii = ii;
            // The lock shows when the category is flagged in lockCategoryList, its
            // "category_<index>" key is not 1, and the player is not old; the click handler
            // repeats this test.
            Utils.findChildObj(groupBtnL[iii].transform, "lock").SetActive(lockCategoryList[iii] && PlayerPrefs.GetInt("category_" + iii, 0) == 0 && !isOldPlayer);

            groupBtnL[iii].OnClickAsObservable().Subscribe(_ =>
            {
                VSound.Tap();

                if (!lockCategoryList[iii] || PlayerPrefs.GetInt("category_" + iii, 0) == 1 || isOldPlayer)
                {
                    btnGroup(iii);
                }
                else
                {
                    // Drops any earlier pending popup result, so only the most recent tap's item
                    // gets unlocked.
                    adsDisposible.Clear();

                    game.rxPopup.init(0, 0);
                    // Take(1) lets one popup result unlock the item and then ends the
                    // subscription.
                    game.rxPopup.getResult
                        .Take(1)
                        .Select(r => r == ShowResult.Finished)
                        .Subscribe(__ =>

                        {
                            game.rxPopup.gameObject.SetActive(false);
                            // Stores the unlock and refreshes the icon with the same test; the
                            // category does not open until it is tapped again.
                            PlayerPrefs.SetInt("category_" + iii, 1);
                            Utils.findChildObj(groupBtnL[iii].transform, "lock").SetActive(lockCategoryList[iii] && PlayerPrefs.GetInt("category_" + iii, 0) == 0 && !isOldPlayer);
                        })
                        .AddTo(adsDisposible);
                }
            }).AddTo(this);

        }

        // Starts with the first category open.
        btnGroup(0);

        //Squeak mode

        List<string> squeakGroupLevelPhraseL = Utils.parseString(Application.systemLanguage == SystemLanguage.Russian ? squeakGroupContent.ruPhrase : squeakGroupContent.enPhrase, "|");

        // One button per squeak sprite; the phrase list and lockL are read at the same index.
        for (int ii = 0; ii < squeakGroupContent.spriteL.Count; ii++)
        {
            int iii = ii;
            Button btn = Instantiate(btnSqueakPrefPrefab);
            btn.transform.SetParent(squeakTrans);
            btn.transform.localScale = Vector3.one;
            Utils.findChildObj(btn.transform, "icon").GetComponent<Image>().sprite = squeakGroupContent.spriteL[ii];
            btn.GetComponentInChildren<Text>().text = squeakGroupLevelPhraseL[ii];

            Utils.findChildObj(btn.transform, "lock").SetActive(squeakGroupContent.lockL[iii] && PlayerPrefs.GetInt("sound_squeak_" + iii, 0) == 0);

            btn.OnClickAsObservable().Subscribe(_ =>
            {
                VSound.StopAllSounds();

                // Turns off the continuous squeak before a pattern button is handled.
                isSqueak.Value = false;

                if (!squeakGroupContent.lockL[iii] || PlayerPrefs.GetInt("sound_squeak_" + iii, 0) == 1)
                {
                    // Cancels the previous pattern's timers so their Stop calls cannot cut off the
                    // new pattern.
                    disSqueak.Clear();
                    SqueakPlay(iii);
                }
                else
                {
                    adsDisposible.Clear();

                    game.rxPopup.init(0, 0);
                    game.rxPopup.getResult
                        .Take(1)
                        .Select(r => r == ShowResult.Finished)
                        .Subscribe(__ =>
                        {
                            game.rxPopup.gameObject.SetActive(false);
                            PlayerPrefs.SetInt("sound_squeak_" + iii, 1);
                            Utils.findChildObj(btn.transform, "lock").SetActive(squeakGroupContent.lockL[iii] && PlayerPrefs.GetInt("sound_squeak_" + iii, 0) == 0);
                        })
                        .AddTo(adsDisposible);
                }
            }).AddTo(this);
        }


        // A reactive property sends its current value on subscribe, so the initial sound state and
        // sprite (0 off, 1 on) are applied at once.
        isSqueak.Subscribe(b =>
        {
            if (b)
                squeakSound.Play();
            else
                squeakSound.Stop();

            squeakBtn.image.sprite = squeakBtnSprites[b ? 1 : 0];
        }).AddTo(this);

        squeakValue.Subscribe(x => squeakSound.pitch = x).AddTo(this);
    }

    /// <summary>
    /// The key is "sound_&lt;group&gt;_&lt;sound&gt;". As written, the icon shows only for an old
    /// player with a locked, unkeyed item, and a click plays the clip when the item is unlocked,
    /// keyed, or the player is not old. For example, a new player plays every clip at once, while
    /// an old player gets the popup for locked items. The refresh after unlocking leaves out
    /// isOldPlayer and hides the icon because the key is now 1.
    /// </summary>
    private void BtnClickAndLock(Button btn, int group, int sound)
    {
        Utils.findChildObj(btn.transform, "lock").SetActive(groupContentL[group].lockL[sound] && PlayerPrefs.GetInt("sound_" + group + "_" + sound, 0) == 0 && isOldPlayer);

        btn.OnClickAsObservable().Subscribe(_ =>
        {

            // Stops whatever is playing so clips never overlap.
            VSound.StopAllSounds();

            if (!groupContentL[group].lockL[sound] || PlayerPrefs.GetInt("sound_" + group + "_" + sound, 0) == 1 || !isOldPlayer)
            {
                VSound.Play(groupContentL[group].clipL[sound]);
            }
            else
            {
                adsDisposible.Clear();

                game.rxPopup.init(0, 0);
                game.rxPopup.getResult
                    .Take(1)
                    .Select(r => r == ShowResult.Finished)
                    .Subscribe(__ =>

                    {
                        game.rxPopup.gameObject.SetActive(false);
                        PlayerPrefs.SetInt("sound_" + group + "_" + sound, 1);
                        Utils.findChildObj(btn.transform, "lock").SetActive(groupContentL[group].lockL[sound] && PlayerPrefs.GetInt("sound_" + group + "_" + sound, 0) == 0);
                    })
                    .AddTo(adsDisposible);
            }
        }).AddTo(this);
    }

    /// <summary>
    /// All tabs are enabled and all panels hidden, then the chosen tab is disabled and its panel
    /// shown; groupBtnL and groupTransL must share order and length.
    /// </summary>
    void btnGroup(int ii)
    {
        foreach (Button b in groupBtnL)
            b.interactable = true;

        foreach (Transform t in groupTransL)
            t.gameObject.SetActive(false);

        groupBtnL[ii].interactable = false;
        groupTransL[ii].gameObject.SetActive(true);

    }

    /// <summary>
    /// timer and max are reset before the permission check, so a refused press still clears them.
    /// </summary>
    public void btnDown()
    {
        // counter persists across ticks and flips the sign of each point. Point 1 gives counter 1
        // (negative), point 2 resets it to 0 (positive). Since 50 is even, every tick starts
        // negative.
        int counter = 0;
        int pointCount = 50;
        timer = max = 0f;
        if (!RequestPermissionMicro())
            return;

        // spr[1] is the pressed sprite; btnUp restores spr[0].
        recordBtnImage.sprite = spr[1];

        microphone.Record();
        Observable.Interval(TimeSpan.FromSeconds(0.05f))
            .Subscribe(_ =>
            {

                // The same 0.05 step as the interval, so timer tracks the hold time in ticks.
                timer += 0.05f;
                max = Mathf.Max(max, microphone.loudness.Value);

                for (int i = 0; i < pointCount; i++)
                {
                    // Loudness is clamped to 0.3–15, scaled by a random 2–5, then shaped by a
                    // triangle peaking mid-line. With pointCount 50 the factor is 1 at i=25, 0.4
                    // at i=10 (1 - 15/25) and 0 at i=0.
                    float x = Mathf.Clamp(microphone.loudness.Value, 0.3f, 15f) * UnityEngine.Random.Range(2f, 5f) * (1f - Mathf.Abs(i - pointCount / 2) / (pointCount / 2f));

                    counter++;
                    if (counter % 2 == 0) counter = 0;
                    x *= counter == 0 ? 1f : -1f;

                    pointTrans.localPosition = new Vector3(pointTrans.localPosition.x, x, pointTrans.localPosition.z);
                    // The first point is added twice so the line has two positions from the start.
                    pathLine.v3List.Add(pointTrans.transform.localPosition);
                    if (pathLine.v3List.Count < 2)
                        pathLine.v3List.Add(pointTrans.transform.localPosition);

                    // Keeps only the newest 50 points.
                    if (pathLine.v3List.Count > pointCount)
                        pathLine.v3List.RemoveAt(0);

                    // Grows one position per point up to 50; the buffer is always at least as long
                    // as this, so the indexing below stays in range.
                    if (lineRend.positionCount < pointCount)
                        lineRend.positionCount += 1;

                    for (int ii = 0; ii < lineRend.positionCount; ii++)
                    {
                        // Index ii is shifted right by 10 × (positionCount - 1 - ii), so the
                        // newest point sits at offset 0 and, with 50 positions, the oldest is 490
                        // units to the right.
                        lineRend.SetPosition(ii, pathLine.v3List[ii] + Vector3.right * 10f * (lineRend.positionCount - 1 - ii));
                    }
                }
            }).AddTo(disBtn);
    }

    public void btnUp()
    {
        // Ends the sampling loop before the mic stops, so no tick reads loudness afterwards.
        disBtn.Clear();
        tween.Kill();
        recordBtnImage.sprite = spr[0];
        microphone.StopRecord();

        // A take counts only when held over 0.5 s with a peak loudness above 1; a loud 0.3 s tap
        // still fails.
        if (timer > 0.5 && max > 1)
        {
            // Hides the button during the 2 s wait so a new press cannot start, and collapses the
            // line.
            recordBtnImage.raycastTarget = false;
            recordBtnImage.gameObject.SetActive(false);
            lineRend.positionCount = 1;

            indicatorScreen.gameObject.SetActive(true);

            // Added to dis, so disabling the screen during the wait cancels the result reveal.
            Observable.Timer(TimeSpan.FromSeconds(2))
                .Subscribe(_ =>
                {
                    indicatorScreen.gameObject.SetActive(false);

                    recordObj.SetActive(false);
                    resultObj.SetActive(true);

                    // Mode 0 shows the play button and mode 1 the phrase text; other modes leave
                    // both as they are.
                    if (game.choose == 0)
                    {
                        playBtn.gameObject.SetActive(true);
                        animalText.transform.parent.gameObject.SetActive(false);
                    }
                    else if (game.choose == 1)
                    {
                        playBtn.gameObject.SetActive(false);
                        animalText.transform.parent.gameObject.SetActive(true);
                    }


                }).AddTo(dis);
        }
        else
        {
            // Shows the localized "record_failed" toast; only timer is reset, max is reset on the
            // next press.
            VToast.showEvent.OnNext(LanguageController.GetString("record_failed"));
            timer = 0f;
        }
    }


    [Header("Режим писка")]

    public GameObject squeakModeObj;
    public Transform squeakTrans;
    public Button btnSqueakPrefPrefab;
    public AudioSource squeakSound, squeak2Sound;
    public Button squeakBtn;
    public Sprite[] squeakBtnSprites;
    public Slider squeakSlider;

    public GroupContent squeakGroupContent;
    /// <summary>
    /// Toggled by btnSqueak, and set false by pattern buttons and OnDisable.
    /// </summary>
    public BoolReactiveProperty isSqueak;
    public FloatReactiveProperty squeakValue;

    public void btnSqueak()
    {
        // Stops the pattern sound first so it does not play over the continuous squeak.
        squeak2Sound.Stop();
        isSqueak.Value = !isSqueak.Value;
    }

    public void SqueakSliderChange()
    {
        // Pushes the slider value into squeakValue, whose subscription in Start sets squeakSound's
        // pitch.
        squeakValue.Value = squeakSlider.value;
    }

    /// <summary>
    /// Pitch and volume are reset to 1 and the sound stopped before each pattern, because some
    /// cases change them. All timers go into disSqueak and end on disable; an index outside 0–9
    /// leaves the sound stopped.
    /// </summary>
    void SqueakPlay(int num)
    {
        squeak2Sound.pitch = 1f;
        squeak2Sound.volume = 1f;
        squeak2Sound.Stop();
        switch (num)
        {
            case 0:
                squeak2Sound.volume = 0.5f;
                squeak2Sound.Play();
                Observable.Timer(TimeSpan.FromSeconds(1)).TakeUntilDisable(this)
                    .Subscribe(_ => { squeak2Sound.Stop(); })
                    .AddTo(disSqueak);
                break;

            case 1:
                squeak2Sound.pitch = 2.75f;
                squeak2Sound.Play();
                Observable.Timer(TimeSpan.FromSeconds(1d)).TakeUntilDisable(this)
                    .Subscribe(_ => { squeak2Sound.Stop(); })
                    .AddTo(disSqueak);
                break;

            case 2:
                // StartWith(0) fires at once, then at 0.3, 0.6 and 0.9 s, giving four 0.2 s blips.
                Observable.Interval(TimeSpan.FromSeconds(0.3f)).StartWith(0).Take(4)
                    .Subscribe(_ =>
                    {
                        squeak2Sound.Play();
                        Observable.Timer(TimeSpan.FromSeconds(0.2f)).TakeUntilDisable(this)
                            .Subscribe(__ => { squeak2Sound.Stop(); })
                            .AddTo(disSqueak);
                    })
                    .AddTo(disSqueak);
                break;

            case 3:
                // Two 0.4 s blips, at 0 and 0.6 s.
                Observable.Interval(TimeSpan.FromSeconds(0.6f)).StartWith(0).Take(2)
                    .Subscribe(_ =>
                    {
                        squeak2Sound.Play();
                        Observable.Timer(TimeSpan.FromSeconds(0.4f)).TakeUntilDisable(this)
                            .Subscribe(__ => { squeak2Sound.Stop(); })
                            .AddTo(disSqueak);
                    })
                    .AddTo(disSqueak);
                break;

            case 4:
                squeak2Sound.Play();
                Observable.Timer(TimeSpan.FromSeconds(0.2f)).TakeUntilDisable(this)
                    .Subscribe(__ => { squeak2Sound.Stop(); })
                    .AddTo(disSqueak);
                break;

            case 5:
                squeak2Sound.Play();
                // Ten random pitches between 1 and 3, one every 0.1 s, until the 1 s stop.
                Observable.Interval(TimeSpan.FromSeconds(0.1f)).StartWith(0).Take(10)
                    .Subscribe(_ =>
                    {
                        squeak2Sound.pitch = UnityEngine.Random.Range(1f, 3f);
                    })
                    .AddTo(disSqueak);
                Observable.Timer(TimeSpan.FromSeconds(1)).TakeUntilDisable(this)
                    .Subscribe(_ => { squeak2Sound.Stop(); })
                    .AddTo(disSqueak);
                break;

            case 6:
                squeak2Sound.Play();
                // Thirty steps of 0.033 take volume from 1 to about 0.01 by 2.9 s, just before the
                // 3 s stop.
                Observable.Interval(TimeSpan.FromSeconds(0.1f)).StartWith(0).Take(30)
                    .Subscribe(_ =>
                    {
                        squeak2Sound.volume -= 0.033f;
                    })
                    .AddTo(disSqueak);
                Observable.Timer(TimeSpan.FromSeconds(3d)).TakeUntilDisable(this)
                    .Subscribe(_ => { squeak2Sound.Stop(); })
                    .AddTo(disSqueak);
                break;

            case 7:
                squeak2Sound.Play();
                Observable.Timer(TimeSpan.FromSeconds(0.4f)).TakeUntilDisable(this)
                    .Subscribe(__ => { squeak2Sound.Stop(); })
                    .AddTo(disSqueak);
                break;

            case 8:
                // Two 0.2 s blips, at 0 and 0.3 s.
                Observable.Interval(TimeSpan.FromSeconds(0.3f)).StartWith(0).Take(2)
                    .Subscribe(_ =>
                    {
                        squeak2Sound.Play();
                        Observable.Timer(TimeSpan.FromSeconds(0.2f)).TakeUntilDisable(this)
                            .Subscribe(__ => { squeak2Sound.Stop(); })
                            .AddTo(disSqueak);
                    })
                    .AddTo(disSqueak);
                break;

            case 9:
                squeak2Sound.pitch = 3f;
                squeak2Sound.Play();
                Observable.Timer(TimeSpan.FromSeconds(1d)).TakeUntilDisable(this)
                    .Subscribe(_ => { squeak2Sound.Stop(); })
                    .AddTo(disSqueak);
                break;
        }


    }

    [Header("...")]

    public Sprite[] spr;
    /// <summary>
    /// Set by CheckOldPlayer in Start; affects category locks and sound locks in opposite
    /// directions.
    /// </summary>
    public bool isOldPlayer;

    /// <summary>
    /// Indexed like groupBtnL; true marks a category that needs an unlock.
    /// </summary>
    public List<bool> lockCategoryList;


    /// <summary>
    /// True when any "sound_&lt;group&gt;_&lt;index&gt;" key in groupContentL is 1; the scan stops
    /// at the first one found.
    /// </summary>
    void CheckOldPlayer()
    {
        isOldPlayer = false;
        for (int ii = 0; ii < groupContentL.Count; ii++)
        {
            for (int jj = 0; jj < groupContentL[ii].clipL.Count; jj++)
            {
                if (PlayerPrefs.GetInt("sound_" + ii + "_" + jj, 0) == 1)
                {
                    isOldPlayer = true;
                    return;
                }
            }
        }
    }



    /// <summary>
    /// Clears every per-enable subscription and resets the recording line for the next visit;
    /// subscriptions made in Start with AddTo(this) stay.
    /// </summary>
    void OnDisable()
    {
        isSqueak.Value = false;
        squeak2Sound.Stop();
        microphone.StopRecord();
        dis.Clear();
        disBtn.Clear();
        adsDisposible.Clear();
        disSqueak.Clear();
        game.rxPopup.gameObject.SetActive(false);
        VSound.StopAllSounds();
        VSound.DestroyAllSounds();
        pathLine.v3List.Clear();
        lineRend.positionCount = 1;
        pointTrans.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns true when RECORD_AUDIO is already granted. Otherwise it starts a request and returns
    /// permitted, which is still false, so btnDown exits; a grant later starts microphone.Record
    /// from the callback.
    /// </summary>
    public bool RequestPermissionMicro()
    {
        if (UniAndroidPermission.IsPermitted(AndroidPermission.RECORD_AUDIO))
        {
            return true;
        }
        bool permitted = false;

        UniAndroidPermission.RequestPermission(AndroidPermission.RECORD_AUDIO,
            () => microphone.Record(),
            () => permitted = false
        );
        return permitted;
    }

}
