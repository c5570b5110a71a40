using Xunit;

// The game's state is static: every test runs in one collection, one at a time.
[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly, DisableTestParallelization = true)]
