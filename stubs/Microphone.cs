// Stand-in for a device's microphone: it hears the samples that the host puts into `samples`, looped, on the main-thread clock.
using System;
using UniRx;

namespace UnityEngine
{
    public static class Microphone
    {
        public static float[] samples = { 0f };
        static DateTimeOffset start;
        static int length, frequency;
        /// <summary>
        /// The clip's length is that of samples, not lengthSec × frequency.
        /// </summary>
        public static AudioClip Start(string device, bool loop, int lengthSec, int frequency)
        {
            start = Scheduler.MainThread.Now;
            Microphone.frequency = frequency;
            length = lengthSec * frequency;
            return new AudioClip { data = samples };
        }
        public static int GetPosition(string device) => length == 0 ? 0 : (int)((Scheduler.MainThread.Now - start).TotalSeconds * frequency) % length;
        public static void End(string device) => length = 0;
    }
}
