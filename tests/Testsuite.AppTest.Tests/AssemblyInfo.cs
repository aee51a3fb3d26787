using Xunit;

// The platform stand-in keeps its DLC table, application working context and meta folder per process:
// test classes that start a PlatformHost run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
