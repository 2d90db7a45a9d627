using Xunit;

// The features' tests build the main window, its dock windows and the shared settings and
// translations; run side by side on several threads they clash (a duplicate translation key, or
// Mono's WinForms crashing the test host), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
