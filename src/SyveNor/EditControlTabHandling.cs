/*
 * Names two tab-handling modes for edit controls: Default (zero) and AttemptExit.
 */
namespace SyveNor {

  internal enum EditControlTabHandling { Default = 0, AttemptExit }

}
