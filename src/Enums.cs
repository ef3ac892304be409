namespace SelmeTor
{
    /// <summary>
    /// enum to pecify the action to be taken based upon particular registry,service checks
    /// </summary>
    enum ActionOnCheckFailure
    {
        ContinueExecution,
        ExitExecution,
        SkipExecution
    }
    /// <summary>
    /// Declaration order fixes each member's underlying integer, starting at zero.
    /// </summary>
    enum ExecutionContext
    {
        DeviceLevel,
        GlobalAttributes,
        UserLevel
    }
}
