using Xunit;

// The engine stand-in keeps static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
