using System.Collections;

namespace Talnoria
{
    /// <summary>
    /// Numbering is implicit from 0 through 14 in declaration order, so inserting or reordering
    /// members shifts every later value.
    /// </summary>
    public enum XplodePromotionEventType : uint
    {
        PromotionWillOpen = 0,           // The Promotion is about to be opened on screen
        PromotionDidOpen,                // The Promotion has been opened on screen
        PromotionWillClose,              // The Promotion is about to be closed
        PromotionDidClose,               // The Promotion has been closed
        PromotionWillLoad,               // A new creative is about to be loaded
        PromotionDidLoad,                // A new creative has been loaded
        PromotionFailLoading,            // An error has occurred while loading the creative

        PromotionWillShowDock,           // The dock is going to be shown on screen
        PromotionDidShowDock,            // The dock is shown on screen
        PromotionWillHideDock,           // The dock is going to hide
        PromotionDidHideDock,            // The dock has been hidden

        PromotionDidStartPlayback,       // Video playback has begun
        PromotionDidAbortPlayback,       // Video playback was aborted
        PromotionDidFinishPlayback,      // Video playback has completed

        PromotionDidClick,               // Creative was clicked
    }


    /// <summary>
    /// Default is 0, IAd 1 and IAB 2, so new sizes belong at the end.
    /// </summary>
    public enum XplodePromotionDockDimensions : uint
    {
        PromotionDockDimensionsDefault = 0,
        PromotionDockDimensionsIAd,
        PromotionDockDimensionsIAB
    }


    public delegate void XplodeGenericCallback();
    public delegate void XplodePromotionLoadingCallback(bool isReadyToPresent, string error);
    /// <summary>
    /// The event type comes with a breakpoint string naming where it fired.
    /// </summary>
    public delegate void XplodePromotionEventHandler(XplodePromotionEventType eventType, string breakpoint);
    /// <summary>
    /// Rewards arrive in a non-generic ArrayList, so each element has to be cast by the receiver.
    /// </summary>
    public delegate void XplodeAvailableRewardsCallback(ArrayList rewards);
    public delegate void XplodeRewardsLinkCallback(string link);
    public delegate void XplodeErrorCallback(string error);
    public delegate void XplodeBackgroundFetchCallback(uint result);


}
