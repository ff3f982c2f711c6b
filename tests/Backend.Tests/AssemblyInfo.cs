using Xunit;

// The client's state is process-wide (GlobalData, XmlGrobal, UcfContext.T2, the quote SDK's sessions):
// the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
