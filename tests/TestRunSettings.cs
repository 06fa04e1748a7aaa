// The job tests drive one device stand-in, serial threads and windows; run one test at a time so
// that their timeouts are not eaten by other tests.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
