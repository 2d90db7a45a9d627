using SyveNor;

namespace SyveNor
{
    /// <summary>
    /// Progress states a password worker reports; only Success and the Completed values mean success.
    /// The file workers (005) use the aliases: a run still going reports the NotInitialised value.
    /// </summary>
    public enum ThreadProgressIndicator
    {
        InProgress, UserCancelled, ErrorOccurred, CannotContinueWithMessage, CompletedResetPassword, CompletedChangePassword,
        Success, Completed = Success, In_Progress = InProgress, NotInitialised = InProgress, Cancelled = UserCancelled, Canceled = UserCancelled, Failed = ErrorOccurred
    }
}
