// The program keeps process-wide state (settings file, favourites database path): test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
