using System;
using UniRx;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void Loudness()
    {
        MicrophoneInput microphone = new GameObject("microphone").AddComponent<MicrophoneInput>();
        Microphone.samples = new[] { 0.5f, -0.5f };
        microphone.Record();
        Scheduler.MainThread.AdvanceBy(TimeSpan.FromSeconds(0.1));
        Assert.True(microphone.loudness.Value > 1);
        microphone.StopRecord();
        Assert.Equal(0f, microphone.loudness.Value);
        Microphone.samples = new[] { 0f };
        microphone.Record();
        Scheduler.MainThread.AdvanceBy(TimeSpan.FromSeconds(0.1));
        Assert.Equal(0f, microphone.loudness.Value);
    }
}
