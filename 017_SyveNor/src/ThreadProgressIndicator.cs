using SyveNor;

namespace SyveNor
{
    /// <summary>
    /// Progress states a password worker reports; only the two Completed values mean success.
    /// </summary>
    public enum ThreadProgressIndicator
    {
        InProgress, UserCancelled, ErrorOccurred, CannotContinueWithMessage, CompletedResetPassword, CompletedChangePassword
    }
}
