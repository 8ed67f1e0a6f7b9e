// Stand-in for the Everyplay video-recording SDK: whether this device can record (no, unless its host says so) and the recording calls, which print.
using System;

public static class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);

    static bool readyForRecording;

    static ReadyForRecordingDelegate readyForRecordingHandlers;

    /// <summary>A new subscriber is told the current value at once.</summary>
    public static event ReadyForRecordingDelegate ReadyForRecording
    {
        add
        {
            readyForRecordingHandlers += value;
            value(readyForRecording);
        }
        remove
        {
            readyForRecordingHandlers -= value;
        }
    }

    public static void SetReadyForRecording(bool enabled)
    {
        readyForRecording = enabled;
        readyForRecordingHandlers?.Invoke(enabled);
    }

    public static void StartRecording()
    {
        Console.WriteLine("Everyplay: StartRecording");
    }

    public static void StopRecording()
    {
        Console.WriteLine("Everyplay: StopRecording");
    }

    public static void PlayLastRecording()
    {
        Console.WriteLine("Everyplay: PlayLastRecording");
    }

    internal static void Reset()
    {
        readyForRecording = false;
        readyForRecordingHandlers = null;
    }
}
