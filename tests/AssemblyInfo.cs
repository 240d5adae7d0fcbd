using Xunit;

// The engine stand-in keeps one world (objects, time, scenes) in static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
