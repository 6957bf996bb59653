// Stand-in for the Everyplay video-recording service: plain, it records nothing, reports that
// recording is not supported and never starts a face-cam session. Only a test sets Supported, and
// then the device grants the face-cam permission when asked.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static recording entry points that record nothing in this stub, unlike the Everyplay SDK, which
/// records gameplay video: start, stop and face-cam session calls do nothing or only log, state
/// queries return false, and support answers and the permission event follow Supported.
/// </summary>
public static class Everyplay
{
    public enum FaceCamPreviewOrigin { TopLeft, TopRight, BottomLeft, BottomRight }

    public delegate void FaceCamSessionStartedDelegate();
    public delegate void FaceCamSessionStoppedDelegate();
    public delegate void FaceCamRecordingPermissionDelegate(bool granted);

    public static event FaceCamSessionStartedDelegate FaceCamSessionStarted;
    public static event FaceCamSessionStoppedDelegate FaceCamSessionStopped;
    public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;

    public static bool Supported;

    public static bool IsRecordingSupported() { return Supported; }
    public static bool IsRecording() { return false; }
    public static bool IsPaused() { return false; }
    public static void StartRecording() { Debug.Log("Everyplay: recording is not supported here"); }
    public static void StopRecording() { }
    public static void PauseRecording() { }
    public static void ResumeRecording() { }
    public static void Show() { Debug.Log("Everyplay.Show"); }
    public static void ShowSharingModal() { Debug.Log("Everyplay.ShowSharingModal"); }
    public static void SetMetadata(Dictionary<string, object> values) { }

    public static bool FaceCamIsVideoRecordingSupported() { return Supported; }
    public static bool FaceCamIsAudioRecordingSupported() { return Supported; }
    public static bool FaceCamIsRecordingPermissionGranted() { return false; }
    public static bool FaceCamIsSessionRunning() { return false; }
    public static void FaceCamRequestRecordingPermission() { if (FaceCamRecordingPermission != null) FaceCamRecordingPermission(Supported); }
    public static void FaceCamStartSession() { }
    public static void FaceCamStopSession() { }
    public static void FaceCamSetPreviewOrigin(FaceCamPreviewOrigin origin) { }
    public static void FaceCamSetPreviewPositionY(int y) { }
    public static void FaceCamSetPreviewVisible(bool visible) { }
    public static void FaceCamSetAudioOnly(bool audioOnly) { }
}
