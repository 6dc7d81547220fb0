// The stand-in's scene, time and input are global: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
