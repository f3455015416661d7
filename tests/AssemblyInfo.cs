using Xunit;

// The engine stand-in and the main Lua state are global, as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
