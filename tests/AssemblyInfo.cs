// The engine stand-in is single-threaded: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
