/*
 * One public static delegate per server step, mostly grouped per request into Started, Success,
 * Done or Finished, and Failed delegates; each Failed one takes a string.
 */
using UnityEngine;

/// <summary>
/// What MathRunServer reports. Each starts with an empty handler, so it can be invoked with no
/// listeners.
/// </summary>
public static class ServerEvents
{
    /// <summary>
    /// These are fields, not events: assigning with = instead of += drops every listener, and
    /// assigning null makes a later call throw NullReferenceException.
    /// </summary>
    public static UAction OnServerInitiated = delegate { };

    public static UAction OnRegisterStarted = delegate { };
    public static UAction OnRegisterSuccess = delegate { };
    public static UAction<string> OnRegisterFailed = delegate { };

    public static UAction OnLoginStarted = delegate { };
    public static UAction OnLoginSuccess = delegate { };
    public static UAction<string> OnLoginFailed = delegate { };
    public static UAction onLoggedOut = delegate { };

    public static UAction OnUploadScoreStarted = delegate { };
    public static UAction OnUploadScoreSuccess = delegate { };
    public static UAction<string> OnUploadScoreFailed = delegate { };

    public static UAction onUpdatetopResponseAsyncStarted = delegate { };
    public static UAction<string> onUpdatetopResponseAsyncFailed = delegate { };
    /// <summary>
    /// Hands listeners the array of top-list rows.
    /// </summary>
    public static UAction<TOPResponseTOPUserInfo[]> onUpdatetopResponseAsyncDone = delegate { };

    public static UAction OnUploadItemsToServerStarted = delegate { };
    public static UAction OnUploadItemsToServerFinished = delegate { };
    public static UAction<string, int> onResetItemBalanceFinished = delegate { };
}
