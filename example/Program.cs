/*
 * Builds the scene, then walks modes 0 to 3 through scripted taps, microphone holds and clock
 * steps. After each step it prints one row: the step name left-aligned in 26 characters, then what
 * the screen or sounds show. loud is a half-volume sine tone and Tone(0f) is silence. Time moves
 * only inside Scene.Wait, which Hold also calls, so anything timed on the main-thread clock fires
 * only there.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Game game = Scene.Build();
GameMode mode = Scene.Mode(game);
float[] loud = Scene.Tone(0.5f);
void Say(string step, string shows) => Console.WriteLine($"{step,-26} | {shows}");
string On(Component c) => c.gameObject.activeSelf ? "shown" : "hidden";
string Groups() => string.Join(" ", mode.groupTransL.Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name));
string Playing() => string.Join(" ", VSound.sourceL.Where(s => s.isPlaying).Select(s => s.clip.name));

game.btnChoose(0);
// This first hold runs before the microphone permission is granted; the row after it shows whether
// asking granted it.
Scene.Hold(game, 1, loud);
Say("0 person>animal: press", $"mic permitted {UniAndroidPermission.IsPermitted(AndroidPermission.RECORD_AUDIO)}, toast \"{game.GetComponent<VToast>().text.text}\"");
Scene.Press(game, loud);
Scene.Wait(1.5);
Say("hold 1.5 s, loud tone", $"loudness {mode.microphone.loudness.Value:0.0}, waveform {mode.lineRend.positionCount} points");
Scene.Release(game);
Say("release", $"loading {On(mode.indicatorScreen)}, record button {On(mode.recordBtnImage)}");
Scene.Wait(2);
Say("2 s later", $"loading {On(mode.indicatorScreen)}, result {On(mode.resultObj.transform)}, play {On(mode.playBtn)}");
Scene.Tap(mode.playBtn);
Say("tap play", "playing " + Playing());
Scene.Tap(mode.restartBtn);
Say("restart", $"menu {On(game.menuObj.transform)}, mode screen {On(game.modeObj.transform)}");

game.btnChoose(1);
Scene.Hold(game, 1, Scene.Tone(0f));
Say("1 animal>person: silent", $"toast {On(game.GetComponent<VToast>().text)}, result {On(mode.resultObj.transform)}");
Scene.Hold(game, 1, loud);
Scene.Wait(2);
Say("loud hold, 2 s later", $"phrase \"{mode.animalText.text}\" {On(mode.animalText.transform.parent)}");
Scene.Tap(mode.restartBtn);

game.btnChoose(2);
Scene.Tap(mode.groupBtnL[1]);
Scene.Tap(mode.groupTransL[1].GetChild(2).GetComponent<Button>());
Say("2 board: tab 1, sound", $"groups shown {Groups()}, playing {Playing()}");
Scene.Tap(mode.groupBtnL[3]);
// Group 3 keeps its phrase buttons under its first child, the list object Build adds, hence the
// second GetChild.
Button phraseBtn = mode.groupTransL[3].GetChild(0).GetChild(0).GetComponent<Button>();
Scene.Tap(phraseBtn);
Say("tab 3, phrase", $"\"{phraseBtn.GetComponentInChildren<Text>().text}\", playing {Playing()}");
Scene.Tap(mode.groupBtnL[2]);
// Tab 2 starts locked through lockCategoryList, so this tap should bring up the popup rather than
// the group.
Say("locked tab 2", $"popup {On(game.rxPopup)} \"{game.rxPopup.text.text}\", groups shown {Groups()}");
Scene.Tap(game.rxPopup.GetComponentInChildren<Button>());
Scene.Tap(mode.groupBtnL[2]);
Say("watch the ad, tab 2", $"popup {On(game.rxPopup)}, groups shown {Groups()}");
Scene.Tap(mode.restartBtn);

game.btnChoose(3);
Scene.Tap(mode.squeakBtn);
mode.squeakSlider.value = 2f;
Say("3 squeak on, slider to 2", $"squeak {mode.squeakSound.isPlaying} at pitch {mode.squeakSound.pitch}, {mode.squeakBtn.image.sprite.name}");
Scene.Tap(mode.squeakBtn);
Say("squeak off", $"squeak {mode.squeakSound.isPlaying}, {mode.squeakBtn.image.sprite.name}");
// Indexes 1 and 6 are presets 2 and 7, both below index 7 where the locked presets begin.
foreach (int ii in new[] { 1, 6 })
{
    Scene.Tap(mode.squeakTrans.GetChild(ii).GetComponent<Button>());
    Scene.Wait(0.5);
    Say($"preset {ii + 1}, 0.5 s in", $"playing {mode.squeak2Sound.isPlaying}, pitch {mode.squeak2Sound.pitch:0.00}, volume {mode.squeak2Sound.volume:0.00}");
    Scene.Wait(3);
    Say("3 s later", $"playing {mode.squeak2Sound.isPlaying}");
}
