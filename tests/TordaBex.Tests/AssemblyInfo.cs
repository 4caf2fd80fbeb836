using Xunit;

// The tests share one database stand-in and the program's static start data: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
